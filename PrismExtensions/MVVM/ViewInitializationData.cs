/*
 * Holds a view's URL, target region name and string parameters; the parameter dictionary starts
 * empty rather than null.
 */
using System.Collections.Generic;

namespace PrismExtensions.MVVM
{
	public class ViewInitializationData
	{
		public string Url { get; set; }
		public string RegionName { get; set; }
		public Dictionary<string,string> Parameters = new Dictionary<string, string>();
	}
}
