/*
 * Holds the 2000 ms polling delay used by AntiplagiarismThread.
 */
namespace BusinessLayers.Configs
{
    public static class AntiplagiarismParametersConfig
    {
        public static int DelayMillisecondUiThread { get; } = 2000;
    }
}
