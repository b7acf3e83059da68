namespace UI.Core.Factory.Controls
{
    /// <summary>
    /// One tab of a TabControl.
    /// </summary>
    public class TabItem
    {
        public string Header { get; set; }
    }
}
