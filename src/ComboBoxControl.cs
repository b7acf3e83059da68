/*
 * Turns a UiControl's collection configuration into a list of named int choices and holds the
 * selected one. SelectedItem raises SelectionChanged only when BindableBase.SetProperty reports a
 * real change. The event passes the previous item as removed and the new one as added.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// A dropdown of named int choices for one parameter.
    /// </summary>
    public class ComboBoxControl : ControlBase
    {
        private ObservableCollection<SelectableDynamicPropertyBase<int>> _collection;
        private SelectableDynamicPropertyBase<int> _selectedItem;

        /// <summary>
        /// Raised when SelectedItem changes, with the old item removed and the new one added.
        /// </summary>
        public event SelectionChangedEventHandler SelectionChanged;

        public override ControlType ControlType => ControlType.ComboBoxControl;

        public int ParameterId { get; private set; }

        public ObservableCollection<SelectableDynamicPropertyBase<int>> Collection
        {
            get { return _collection; }
            set { SetProperty(ref _collection, value); }
        }

        public SelectableDynamicPropertyBase<int> SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The old item has to be read before SetProperty overwrites the field; on the
                // first selection it is null, so the removed array holds a single null.
                SelectableDynamicPropertyBase<int> removed = _selectedItem;
                if (SetProperty(ref _selectedItem, value))
                {
                    SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                        new[] { removed }, new[] { value }));
                }
            }
        }

        /// <summary>
        /// A control with no collection configuration starts with no choices.
        /// </summary>
        public static ComboBoxControl Create(UiControl uiControl)
        {
            // Each configured item keeps its order, name and value; for example, items Off=0 and
            // On=1 become two choices, both visible by default. A null CollectionConfiguration
            // gives an empty collection.
            return new ComboBoxControl
            {
                ParameterId = uiControl.ParameterId,
                Collection = new ObservableCollection<SelectableDynamicPropertyBase<int>>(
                    uiControl.CollectionConfiguration?.Items.Select(item =>
                        new SelectableDynamicPropertyBase<int>(item.Name) { Value = item.Value }) ??
                    Enumerable.Empty<SelectableDynamicPropertyBase<int>>())
            };
        }
    }
}
