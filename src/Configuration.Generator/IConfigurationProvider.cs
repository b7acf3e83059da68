using Teltonika.Functional;

namespace Configuration.Generator
{
    /// <summary>
    /// Gives the device configuration; the library's caller hands one in.
    /// </summary>
    public interface IConfigurationProvider
    {
        Result<Shared.XmlModels.Configuration> Provide();
    }
}
