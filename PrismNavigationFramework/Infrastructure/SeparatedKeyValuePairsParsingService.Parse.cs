/*
 * Parses "a=1;b=2" into a=1 and b=2. Empty entries between semicolons are skipped, a pair without
 * '=' or a repeated key throws, and for "a=1=2" only 1 is kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrismNavigationFramework.Infrastructure
{
	public partial class SeparatedKeyValuePairsParsingService : IKeyValuePairsParsingService
	{
		public IDictionary<string, string> Parse(string stringToParse)
		{
			var separatedKeyValuePairs = stringToParse.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
			
			return separatedKeyValuePairs.Select(each => each.Split('='))
			                             .ToDictionary(split => split[0], split => split[1]);
		}
	}
}
