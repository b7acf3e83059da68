namespace UI.Core.Conventions
{
    /// <summary>
    /// Whether the program works on a connected device or on a configuration alone.
    /// </summary>
    public enum ConfigurationType
    {
        Offline,
        Online
    }
}
