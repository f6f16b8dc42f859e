/*
 * Holds the url, the named parameters and the target region name used to initialize a view.
 */
using System.Collections.Generic;

namespace PrismNavigationFramework.MVVM
{
    public class ViewInitializationData
    {
        public string Url { get; set; }

        public Dictionary<string, string> Parameters = new Dictionary<string, string>();

        public string RegionName { get; set; }
    }
}
