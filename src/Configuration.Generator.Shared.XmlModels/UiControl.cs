using Configuration.Generator.Conventions;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// One control of the UI description; each kind of control reads only its own properties.
    /// </summary>
    public class UiControl
    {
        public ControlType ControlType { get; set; }

        public int ParameterId { get; set; }

        public string ParameterType { get; set; }

        public CollectionConfiguration CollectionConfiguration { get; set; }

        public ButtonConfiguration Button { get; set; }

        public string Label { get; set; }

        public string CustomIoItemName { get; set; }

        public string Path { get; set; }

        public TransferType TransferType { get; set; }

        public bool AllowDelete { get; set; }
    }
}
