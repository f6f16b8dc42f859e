using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Browser;

namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Class to extract config information from a specified format.
    /// </summary>
    public partial class SeparatedKeyValuePairsParsingService : IKeyValuePairsParsingService
    {
        public SeparatedKeyValuePairsParsingService()
        {
            Separator = "/";
            NumberOfItemsToSkip = 0;
        }

        /// <summary>
        /// The string that will act as a separator.
        /// </summary>
        public string Separator { get; set; }

        /// <summary>
        /// Sometimes the string may start with configuration key-pair values, this property alllows you to skipp some values in the beggining of the string.
        /// </summary>
        public int NumberOfItemsToSkip { get; set; }

        /// <summary>
        /// "a"→"1", "b"→"2" gives "a/1/b/2/"; the final trim then leaves "a/1/b/2". Values are
        /// url-encoded, as ExtractKeysAndValues decodes them.
        /// </summary>
        public string SerializeKeysAndValues(IDictionary<string, string> keysAndValues)
        {
            var resultString = new StringBuilder();
            foreach (KeyValuePair<string, string> keyValuePair in keysAndValues)
            {
                resultString.AppendFormat("{0}{1}{2}{3}", keyValuePair.Key, Separator, HttpUtility.UrlEncode(keyValuePair.Value), Separator);
            }

            // Trimming drops one character only, which matches a separator just one character
            // long; an empty dictionary gives "".
            if (resultString.Length > 1)
            {
                resultString.Length--;
            }

            return resultString.ToString();
        }

        public Dictionary<string, string> ExtractKeysAndValues(string rawData)
        {
            var keyValueResult = new Dictionary<string, string>();

            if (string.IsNullOrEmpty(rawData))
            {
                return keyValueResult;
            }

            rawData = rawData.Trim();

            // Empty parts are removed, so "a//1" reads as "a/1", and an empty value cannot
            // round-trip.
            string[] stringResult = rawData.Split(new[] { Separator }, System.StringSplitOptions.RemoveEmptyEntries);

            // When every item is skipped, the result is empty.
            if (NumberOfItemsToSkip > 0 && stringResult.Length <= NumberOfItemsToSkip)
            {
                return keyValueResult;
            }

            //read the keys first, skipping any config param.
            IEnumerable<string> readKeys = stringResult.Skip(NumberOfItemsToSkip);
            //read the values second, skipping any config param.
            IEnumerable<string> readValues = stringResult.Skip(NumberOfItemsToSkip + 1);
            // With an odd count the last key gets the decoded value of a missing item; a repeated
            // key throws from Dictionary.Add.
            while (readKeys.Any())
            {
                string takeValue = readValues.Take(1).FirstOrDefault();
                // Only values are url-decoded; keys are kept as written.
                string urlDecodedValue = HttpUtility.UrlDecode(takeValue);
                keyValueResult.Add(readKeys.Take(1).First(), urlDecodedValue);
                readKeys = readKeys.Skip(2);
                readValues = readValues.Skip(2);
            }

            return keyValueResult;
        }
    }
}
