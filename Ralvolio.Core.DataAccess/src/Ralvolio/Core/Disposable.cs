using System;

namespace Ralvolio.Core
{
    /// <summary>
    /// Base class for the disposable Ralvolio types: Dispose calls the subclass's DoDispose once,
    /// however often it is called.
    /// </summary>
    public abstract class Disposable : IDisposable
    {
        /// <summary>
        /// Set by the first Dispose call.
        /// </summary>
        private bool m_IsDisposed;

        /// <summary>
        /// Releases the resources of the subclass.
        /// </summary>
        public void Dispose()
        {
            if (m_IsDisposed)
            {
                return;
            }

            m_IsDisposed = true;
            DoDispose();
        }

        /// <summary>
        /// Releases the resources that the subclass holds.
        /// </summary>
        protected abstract void DoDispose();
    }
}
