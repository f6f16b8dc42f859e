/*
 * Converts between a dictionary and a flat string of alternating keys and values joined by
 * Separator, URL-encoding values when writing and decoding them when reading. Separator and
 * NumberOfItemsToSkip are read on every call, so set them before parsing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Browser;

namespace PrismExtensions.Infrastructure
{
	public class SeparatedKeyValuePairsParsingService : IKeyValuePairsParsingService
	{
		public SeparatedKeyValuePairsParsingService()
		{
			Separator = "/";
			NumberOfItemsToSkip = 0;
		}

		#region IKeyValuePairsParsingService Members

		public string Separator { get; set; }
		public int NumberOfItemsToSkip { get; set; }

		public string SerializeKeysAndValues(IDictionary<string, string> keysAndValues)
		{
			var builder = new StringBuilder();

			foreach (var pair in keysAndValues)
			{
				builder.AppendFormat("{0}{1}{2}{3}", pair.Key, Separator, HttpUtility.UrlEncode(pair.Value), Separator);
			}

			// Drops the last character; with the default "/" this is the trailing separator, so
			// {a:"1", b:"2"} gives "a/1/b/2".
			if (builder.Length > 1)
				builder.Length = builder.Length - 1;

			return builder.ToString();
		}

		public Dictionary<string, string> ExtractKeysAndValues(string rawData)
		{
			var result = new Dictionary<string, string>();

			if (string.IsNullOrEmpty(rawData))
				return result;

			rawData = rawData.Trim();
			var splitted = rawData.Split(new[] {Separator}, StringSplitOptions.RemoveEmptyEntries);

			if (NumberOfItemsToSkip > 0 && splitted.Length <= NumberOfItemsToSkip)
				return result;

			// Keys are the items at even offsets after the skipped ones and values the items after
			// them; with skip 1, "page/a/1/b/2" yields a→1, b→2.
			var keys = splitted.Skip(NumberOfItemsToSkip);
			var values = splitted.Skip(NumberOfItemsToSkip + 1);

			while(keys.Any())
			{
				var value = values.Take(1).FirstOrDefault();
				var decoded = HttpUtility.UrlDecode(value);
				// An odd item count leaves the last key with no value, and a repeated key makes
				// Add throw.
				result.Add(keys.Take(1).First(), decoded);
				keys = keys.Skip(2);
				values = values.Skip(2);
			}

			return result;
		}

		#endregion
	}
}
