using System;
using System.Diagnostics;
using System.Collections.ObjectModel;
using Configuration.Generator.Conventions;
using Teltonika.WPF.Base;

namespace UI.Core.Factory.Controls
{
    public class TabControl : ControlBase
    {
        private ObservableCollection<TabItem> _tabItems;

        public ObservableCollection<TabItem> TabItems
        {
            get
            {
                return _tabItems;
            }
            set
            {
                _tabItems = value;
                
                // A lone tab is given an empty-header companion tab, so a single real tab is never
                // shown alone. The setter raises no change notification and does not accept null.
                if (_tabItems.Count == 1)
                {
                    _tabItems.Add(new TabItem { Header = string.Empty });
                }
            }
        }

        public override ControlType ControlType => ControlType.TabControl;

        public RelayCommand<string> NavigateToUrl { get; }

        public string WikiUrl { get; }

        public TabControl(string wikiUrl)
        {
            WikiUrl = wikiUrl;
            NavigateToUrl = new RelayCommand<string>(OnNavigateToUrl);
        }

        /// <summary>
        /// Any failure to open the link is ignored so a bad link cannot crash the tool.
        /// </summary>
        private void OnNavigateToUrl(string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (Exception)
            {
            }
        }
    }
}
