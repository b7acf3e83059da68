/*
 * Checks that TabControl adds a second tab with an empty header when it is given one tab, and
 * leaves two tabs unchanged.
 */
using System.Collections.ObjectModel;
using System.Linq;
using UI.Core.Factory.Controls;
using Xunit;

namespace UI.Core.Tests
{
    public class TabControlTests
    {
        [Fact]
        public void LoneTabGetsEmptyCompanionButTwoTabsStayTwo()
        {
            var single = new TabControl("wiki") { TabItems = new ObservableCollection<TabItem> { new TabItem { Header = "IO" } } };
            var pair = new TabControl("wiki")
            {
                TabItems = new ObservableCollection<TabItem> { new TabItem { Header = "IO" }, new TabItem { Header = "GPS" } }
            };

            // The added tab has string.Empty, not null, as its header.
            Assert.Equal(new[] { "IO", string.Empty }, single.TabItems.Select(tab => tab.Header));
            Assert.Equal(new[] { "IO", "GPS" }, pair.TabItems.Select(tab => tab.Header));
        }
    }
}
