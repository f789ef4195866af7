using BusinessLayers.Configs;
using System.Threading;
using System.Threading.Tasks;

namespace BusinessLayers.Antiplagiarism
{
    /// <summary>
    /// A pause and resume switch that async work polls before it continues.
    /// </summary>
    public class AntiplagiarismThread
    {
        int isEnabled;

        public void Enabled()
        {
            // The check and the update are separate steps, so two concurrent calls can both pass
            // the check and push the flag past 1.
            if (0.Equals(isEnabled))
            {
                Interlocked.Add(ref isEnabled, 1);
            }
        }

        public void Disabled()
        {
            if (1.Equals(isEnabled))
            {
                Interlocked.Add(ref isEnabled, -1);
            }
        }

        public bool IsEnabled()
        {
            return 1.Equals(isEnabled);
        }

        public bool IsDisabled()
        {
            return 0.Equals(isEnabled);
        }

        /// <summary>
        /// Returns only after the flag becomes 1, checking every DelayMillisecondUiThread
        /// milliseconds.
        /// </summary>
        public async Task WaitUntilEnabledThread()
        {
            while (IsDisabled())
            {
                await Task.Delay(AntiplagiarismParametersConfig.DelayMillisecondUiThread);
            }
        }
    }
}
