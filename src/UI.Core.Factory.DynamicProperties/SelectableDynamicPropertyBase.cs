using Teltonika.WPF.Base;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// A named choice of a dropdown that can be hidden from it.
    /// </summary>
    public class SelectableDynamicPropertyBase<T> : BindableBase
    {
        private T _value;
        private bool _isVisible = true;

        public SelectableDynamicPropertyBase(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public T Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value); }
        }
    }
}
