namespace Ralvolio.Core {
    /// <summary>
    /// Features that a client tells the server it supports; sent as hex in the FeatureFlag header.
    /// </summary>
    [System.Flags]
    public enum FeatureFlag {
        AuthHandler = 1
    }
}
