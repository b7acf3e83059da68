using Configuration.Generator.Shared.XmlModels;
using Teltonika.WPF.Base;

namespace UI.Core.Factory.Controls.Models
{
    /// <summary>
    /// One IO item and its last scanned value.
    /// </summary>
    public class IoRow : BindableBase
    {
        private string _value;

        public IoRow(IoItem item)
        {
            Item = item;
        }

        public IoItem Item { get; }

        public string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }
    }
}
