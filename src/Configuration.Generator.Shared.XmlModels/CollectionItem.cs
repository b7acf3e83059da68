namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// One choice of a dropdown.
    /// </summary>
    public class CollectionItem
    {
        public string Name { get; set; }

        public int Value { get; set; }
    }
}
