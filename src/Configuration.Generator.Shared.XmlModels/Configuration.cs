using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// The device configuration the controls are built from.
    /// </summary>
    public class Configuration
    {
        public List<IoConfiguration> IoConfigurations { get; set; } = new List<IoConfiguration>();
    }
}
