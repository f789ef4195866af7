/*
 * An atomic on/off flag that background work can poll. Enabled and Disabled switch it, and
 * WaitUntilEnabledThread awaits in steps of the configured delay until the flag is on.
 */
using BusinessLayers.Configs;
using System.Threading;
using System.Threading.Tasks;

namespace BusinessLayers.Antiplagiarism
{
    public class AntiplagiarismThread
    {
        /// <summary>
        /// Starts at 0, so a new instance is disabled until Enabled is called.
        /// </summary>
        int isEnabled;

        public void Enabled()
        {
            // The check and the update are one atomic step, so the flag never passes 1.
            Interlocked.CompareExchange(ref isEnabled, 1, 0);
        }

        public void Disabled()
        {
            Interlocked.CompareExchange(ref isEnabled, 0, 1);
        }

        public bool IsEnabled()
        {
            return 1.Equals(isEnabled);
        }

        public bool IsDisabled()
        {
            return 0.Equals(isEnabled);
        }

        public async Task WaitUntilEnabledThread()
        {
            while (IsDisabled())
            {
                // Checks again every 2000 ms, so resuming can lag by up to that long.
                await Task.Delay(AntiplagiarismParametersConfig.DelayMillisecondUiThread);
            }
        }
    }
}
