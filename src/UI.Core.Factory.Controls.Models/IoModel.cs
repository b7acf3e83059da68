using System.Collections.ObjectModel;

namespace UI.Core.Factory.Controls.Models
{
    /// <summary>
    /// The IO rows a control shows.
    /// </summary>
    public class IoModel
    {
        public ObservableCollection<IoRow> Rows { get; } = new ObservableCollection<IoRow>();
    }
}
