namespace UI.Core.Device
{
    /// <summary>
    /// A file on the device: when it was written, in Unix seconds, and its size in bytes.
    /// </summary>
    public class DeviceFileInfo
    {
        public DeviceFileInfo(uint timeStamp, uint fileSize)
        {
            TimeStamp = timeStamp;
            FileSize = fileSize;
        }

        public uint TimeStamp { get; }

        public uint FileSize { get; }
    }
}
