using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using Configuration.Generator.Conventions;
using Configuration.Generator.Shared.XmlModels;
using UI.Core.Factory.Controls.Models;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// Builds up to three pairs of dropdowns, each pairing an IO choice with a dependency mode,
    /// where an IO picked in one pair is hidden from the others.
    /// </summary>
    public class IoDependencyControl : ControlBase
    {
        private const int MaximumIoDependencyItems = 3;

        public override ControlType ControlType => ControlType.IoDependency;

        public IoDependencyControl(int itemCount, IEnumerable<IoItem> ioItems,
            CollectionConfiguration ioDependencyModeCollectionConfiguration, int startId)
        {
            if (ioItems == null)
            {
                throw new ArgumentNullException(nameof(ioItems));
            }

            if (ioDependencyModeCollectionConfiguration == null)
            {
                throw new ArgumentNullException(nameof(ioDependencyModeCollectionConfiguration));
            }

            Items = new ObservableCollection<IoDependencyItem>();

            // Zero or negative counts give an empty control; the null checks above still apply.
            if (itemCount <= 0)
            {
                return;
            }

            // Counts above three are clamped silently.
            itemCount = Math.Min(itemCount, MaximumIoDependencyItems);

            for (int i = 0; i < itemCount; i++)
            {
                // Every pair gets its own collection so visibility can differ per dropdown.
                var selectable = new ObservableCollection<SelectableDynamicPropertyBase<int>>(ioItems.
                    Select(ioItem => new SelectableDynamicPropertyBase<int>(ioItem.Name) { Value = ioItem.IoId }));

                UiControl ioProperty = new UiControl
                {
                    ControlType = ControlType.ComboBoxControl,
                    ParameterId = startId + (i * 2),
                    ParameterType = typeof(int).Name
                };

                var ioPropertyControl = ComboBoxControl.Create(ioProperty);
                ioPropertyControl.Collection = selectable;

                var uiControl = new UiControl
                {
                    ControlType = ControlType.ComboBoxControl,
                    ParameterId = ioProperty.ParameterId + 1,
                    CollectionConfiguration = ioDependencyModeCollectionConfiguration
                };

                var ioDependencyModeControl = ComboBoxControl.Create(uiControl);
                var item = new IoDependencyItem { IoProperty = ioPropertyControl, IoDependencyMode = ioDependencyModeControl };
                Items.Add(item);
            }

            foreach (var ioDependencyItem in Items)
            {
                ioDependencyItem.IoProperty.SelectionChanged +=
                    (sender, args) =>
                    {
                        var unselectedItem = args.RemovedItems.Cast<SelectableDynamicPropertyBase<int>>().FirstOrDefault();
                        var selectedItem = args.AddedItems.Cast<SelectableDynamicPropertyBase<int>>().FirstOrDefault();

                        // The dropdown that changed keeps its own list unchanged; only the other
                        // pairs are updated.
                        foreach (var item in Items.Where(i => i != ioDependencyItem))
                        {
                            // A value of zero is treated as "no IO" and is never hidden. Single
                            // throws if the IO id is missing from a collection or appears in it
                            // twice, so IO ids must be unique.
                            if (selectedItem != null && selectedItem.Value != default(int))
                            {
                                item.IoProperty.Collection.Single(i => i.Value == selectedItem.Value).IsVisible = false;
                            }

                            // The previously chosen IO becomes available again in the other
                            // dropdowns.
                            if (unselectedItem != null && unselectedItem.Value != default(int))
                            {
                                item.IoProperty.Collection.Single(i => i.Value == unselectedItem.Value).IsVisible = true;
                            }
                        }
                    };
            }
        }

        public ObservableCollection<IoDependencyItem> Items { get; set; }

        public static IoDependencyControl Create(int itemCount, IEnumerable<IoItem> ioItems,
            CollectionConfiguration ioDependencyModeCollection, int startId)
        {
            return new IoDependencyControl(itemCount, ioItems, ioDependencyModeCollection, startId);
        }
    }

    public class IoDependencyItem
    {
        public ComboBoxControl IoProperty { get; set; }

        public ComboBoxControl IoDependencyMode { get; set; }
    }
}
