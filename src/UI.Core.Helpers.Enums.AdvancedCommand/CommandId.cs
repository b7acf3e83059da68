namespace UI.Core.Helpers.Enums.AdvancedCommand
{
    /// <summary>
    /// Ids of requests to the device; the device answers a request with id N by N + 1 when it
    /// succeeds.
    /// </summary>
    public enum CommandId : ushort
    {
        FileUpload = 0x0100,
        FileDownload = 0x0102,
        FileInfo = 0x0104,
        FileDelete = 0x0106,
        IoRead = 0x0108
    }
}
