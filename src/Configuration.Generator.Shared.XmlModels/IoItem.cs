namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// One IO of the device.
    /// </summary>
    public class IoItem
    {
        public string Name { get; set; }

        public int IoId { get; set; }

        public string CustomIoItemName { get; set; }
    }
}
