namespace UI.Core.Helpers.Enums.AdvancedCommand
{
    /// <summary>
    /// Ids of the device's answers.
    /// </summary>
    public enum ResponseId : ushort
    {
        /// <summary>
        /// A failed request; the payload is the reason in ASCII.
        /// </summary>
        Nack = 0xFFFF
    }
}
