using System.Collections.Generic;

namespace Configuration.Generator.Shared.XmlModels
{
    /// <summary>
    /// The choices of a dropdown.
    /// </summary>
    public class CollectionConfiguration
    {
        public List<CollectionItem> Items { get; set; } = new List<CollectionItem>();
    }
}
