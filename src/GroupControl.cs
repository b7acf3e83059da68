using System.Collections.ObjectModel;
using System.Windows.Controls;
using Configuration.Generator.Conventions;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Container that lays out child controls in one orientation.
    /// </summary>
    public class GroupControl : ControlBase, ILocalizable
    {
        private ObservableCollection<ControlBase> _controls;
        private Orientation _orientation;

        public GroupControl(Orientation orientation)
        {
            Orientation = orientation;
            // Starts with an empty list so children can be added without a null check.
            Controls = new ObservableCollection<ControlBase>();
        }

        public ObservableCollection<ControlBase> Controls
        {
            get { return _controls; }
            set { SetProperty(ref _controls, value); }
        }

        public Orientation Orientation
        {
            get { return _orientation; }
            set { SetProperty(ref _orientation, value); }
        }

        public override ControlType ControlType => ControlType.Group;

        public string PropertyId { get; }

        public string LocalizationKey { get; }

        public string TooltipLocalizationKey { get; }

        public string UnlocalizedValue { get; }

        public object[] Params { get; }

        public string ParameterGroupName { get; set; }
    }
}
