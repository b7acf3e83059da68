using UI.Core.Conventions;

namespace UI.Core.Device
{
    /// <summary>
    /// The device the program works on; the program registers it in ResourceLocator.
    /// </summary>
    public class CurrentDevice
    {
        public ConfigurationType ConfigurationType { get; set; }

        public StatusProtocolFeatures StatusProtocolFeatures { get; set; }
    }
}
