namespace Configuration.Generator.Conventions
{
    /// <summary>
    /// The kind of a control in the UI description.
    /// </summary>
    public enum ControlType
    {
        Button,
        ComboBoxControl,
        CustomIo,
        FileTransfer,
        Group,
        IoDependency,
        TabControl
    }
}
