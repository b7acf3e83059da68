using System.Threading;
using System.Threading.Tasks;
using Configuration.Generator;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using Teltonika.Functional;
using UI.Core.Factory.Controls.Models;
using UI.Core.Localization;
using UI.Core.Utils;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Shows only the IO items whose custom name matches this control's CustomIoItemName, and
    /// allows continuous scanning of their values.
    /// </summary>
    public class CustomIoControl : ControlBase, ILocalizable
    {
        private readonly IoGenerator _ioGenerator;
        private string _header;

        public CustomIoControl(UiControl uiControl, IConfigurationProvider configurationProvider)
        {
            Model = new IoModel();
            // A missing name becomes empty so LocalizationKey can lower-case it without a null
            // check.
            Header = uiControl.CustomIoItemName ?? string.Empty;
            _ioGenerator = new IoGenerator(Model, configurationProvider);
            CreateCustomControls(uiControl, configurationProvider);
        }

        public IoModel Model { get; set; }

        public string ParameterGroupName { get; set; }

        public string Header
        {
            get { return _header; }
            set { SetProperty(ref _header, value); }
        }

        public override bool AllowIoScan => true;

        public void CreateCustomControls(UiControl uiControl, IConfigurationProvider configurationProvider)
        {
            // Value is read without checking for failure, so the provider must succeed when this
            // control is built.
            Result<Configuration.Generator.Shared.XmlModels.Configuration> configuration = configurationProvider.Provide();
            foreach (IoConfiguration ioConfiguration in configuration.Value.IoConfigurations)
            {
                // Filtering works on a shallow copy so the provider's configuration keeps its full
                // item list for other controls.
                IoConfiguration copy = (IoConfiguration)ioConfiguration.ShallowCopy();
                copy.IoItems = ioConfiguration.IoItems.FindAll(x => x.CustomIoItemName == uiControl.CustomIoItemName);
                _ioGenerator.CreateControls(copy, null, true);
            }
        }

        public override async Task CustomControlScan(CancellationToken cancellationToken)
        {
            // Runs until the token is cancelled.
            await _ioGenerator.InfiniteScan(cancellationToken);
        }

        public override ControlType ControlType => ControlType.CustomIo;

        public string PropertyId { get; }

        public string LocalizationKey => "customio." + Header.ToLowerInvariant().Replace("/", "_").Replace(" ", "_");

        public string TooltipLocalizationKey => LocalizationKey + ".tooltip";

        public string UnlocalizedValue => Header;

        public object[] Params { get; }
    }
}
