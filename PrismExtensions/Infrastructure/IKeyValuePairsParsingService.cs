/*
 * Contract for converting between string key/value dictionaries and one delimited string, with a
 * settable separator and leading-item skip count.
 */
using System.Collections.Generic;

namespace PrismExtensions.Infrastructure
{
	public interface IKeyValuePairsParsingService
	{
		string Separator { get; set; }
		int NumberOfItemsToSkip { get; set; }

		Dictionary<string, string> ExtractKeysAndValues(string rawData);
		string SerializeKeysAndValues(IDictionary<string, string> keysAndValues);
	}
}
