// Stand-in for the maker's MVVM library, which no registry serves: the program registers shared
// services by name and the controls find them.
using System.Collections.Concurrent;

namespace Teltonika.WPF.Base
{
    public static class ResourceLocator
    {
        private static readonly ConcurrentDictionary<string, object> Resources = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// A later registration under the same name replaces the earlier one.
        /// </summary>
        public static void Register(string name, object resource)
        {
            Resources[name] = resource;
        }

        /// <summary>
        /// Gives the default of T when nothing is registered under the name.
        /// </summary>
        public static T Find<T>(string name)
        {
            return Resources.TryGetValue(name, out object resource) ? (T)resource : default(T);
        }
    }
}
