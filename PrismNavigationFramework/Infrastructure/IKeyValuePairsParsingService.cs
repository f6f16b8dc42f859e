using System.Collections.Generic;

namespace PrismNavigationFramework.Infrastructure
{
    /// <summary>
    /// Interface used to extract and serialize keys and values separated using an sepecified format.
    /// </summary>
    public interface IKeyValuePairsParsingService
    {
        /// <summary>
        /// The string that will act as a separator.
        /// </summary>
        string Separator { get; set; }

        /// <summary>
        /// Sometimes the string may start with configuration key-pair values, this property allows you to skip some values in the beginning of the string.
        /// </summary>
        int NumberOfItemsToSkip { get; set; }

        /// <summary>
        /// Extracts the keys and values from the <paramref name="rawData"/>.
        /// The format is a bit like a string tokenized by "/" but with ", : -" returning the individual values and keys.
        /// I.e. 1/A/2/B would yield a key of 1 and value of A, and key of 2 and value of B.
        /// </summary>
        /// <param name="rawData">The raw data.</param>
        /// <returns>All the keys and values contained in the <paramref name="rawData"/> object.</returns>
        Dictionary<string, string> ExtractKeysAndValues(string rawData);

        /// <summary>
        /// Serializes the Key Value Pairs in the appropriate format.
        /// </summary>
        /// <param name="keysAndValues">The key value pairs that will be serialized into a string.</param>
        /// <returns>A serialized string with the specified key value pair information.</returns>
        string SerializeKeysAndValues(IDictionary<string, string> keysAndValues);
    }
}
