using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// A list of the device's IO items.
    /// </summary>
    public class IoConfiguration
    {
        public List<IoItem> IoItems { get; set; } = new List<IoItem>();

        /// <summary>
        /// The copy shares the item list until the caller gives it one of its own.
        /// </summary>
        public object ShallowCopy()
        {
            return MemberwiseClone();
        }
    }
}
