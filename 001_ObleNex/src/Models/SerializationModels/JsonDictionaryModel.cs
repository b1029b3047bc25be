/*
 * Converts flat string pairs with bracket-path keys, such as request[placements], into a nested
 * JsonObject, and also builds or splits such pairs. DictionaryToJson cuts each key into segments
 * for the recursive SetValue. SetValue creates the intermediate objects and types each leaf as a
 * number, bool, parsed JSON or string. FillDictionaryWithPlacementInfo produces pairs in exactly
 * that form.
 */
#nullable enable

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Models.SerializationModels
{
    /// <summary>
    /// Converts ConcurrentDictionary&lt;string, string&gt;  into JsonObject.
    /// </summary>
    class JsonDictionaryModel
    {
        public static JsonObject DictionaryToJson(ICollection<KeyValuePair<string, string>>? dict, bool forceStringType=false)
        {
            JsonObject result = new JsonObject();
            if (dict == null) return result;

            // Splitting on both brackets leaves empty pieces ("a[b]" gives "a", "b", ""), and
            // those are filtered out.
            foreach (var kv in dict)
                SetValue(result, kv.Key.Split('[', ']').Where(s => s != string.Empty).ToArray(), kv.Value, forceStringType);

            ReplaceToArray(result);
            return result;
        }

        private static void SetValue(JsonObject root, string[] key, string value, bool forceStringType)
        {
            if (key.Length == 0 || value == null)
                return;
            if (key.Length == 1)
            {
                // An s(...) wrapper is stripped to the inner name and keeps the value a string, so
                // "user[s(zip)]" with "007" stores "007", not 7.
                if (key[0].StartsWith("s(") && key[0].EndsWith(")"))
                {
                    key[0] = key[0].Substring(2, key[0].Length - 3);
                    forceStringType = true;
                }

                double d = 0;
                // en-US with NumberStyles.Number reads "1,234.5" as 1234.5 and rejects exponent
                // forms. A forced string skips this branch and the bool branch, but not the '['
                // branch below.
                if (double.TryParse(value, System.Globalization.NumberStyles.Number, new System.Globalization.CultureInfo("en-US"), out d) && !forceStringType)
                {
                    // A non-finite result is dropped, so the key is absent from the output.
                    if(!double.IsNaN(d) && !double.IsInfinity(d))
                        root.Add(key[0], JsonValue.Create(d));
                }
                else if ((value.ToLower() == "true" || value.ToLower() == "false") && !forceStringType)
                    root.Add(key[0], JsonValue.Create(bool.Parse(value)));
                else if (value.Contains("["))
                {
                    // Array text from FillDictionaryWithPlacementInfo comes back as a JSON array
                    // here. Any other text containing '[' that is not valid JSON throws.
                    root.Add(key[0], JsonNode.Parse(value));
                }
                else
                {
                    // Both sentinel strings end up stored as an empty string.
                    if ("---EMPTY---_JSON--VALUE--".Equals(value))
                    {
                        value = string.Empty;
                    }
                    if ("---NULL---_JSON--VALUE--".Equals(value))
                    {
                        root.Add(key[0], JsonValue.Create(string.Empty));
                    }
                    else
                    {
                        root.Add(key[0], JsonValue.Create(value));
                    }
                }
            }
            else
            {
                // Conflicting keys such as "a" and "a[b]" throw. AsObject fails on an earlier
                // plain value, and Add fails on a repeated leaf.
                if (!root.ContainsKey(key[0]))
                {
                    root.Add(key[0], new JsonObject());
                }
                SetValue(root[key[0]].AsObject(), key.Skip(1).ToArray(), value, forceStringType);
            }
        }

        /// <summary>
        /// Leaves the JsonObject unchanged.
        /// </summary>
        /// <param name="rootObj"></param>
        /// <returns>always true</returns>
        private static bool ReplaceToArray(JsonObject rootObj)
        {
            return true;
        }

        /// <summary>
        /// The "True" or "False" produced by ToString() becomes a bool again in SetValue's
        /// case-insensitive check.
        /// </summary>
        internal static ConcurrentDictionary<string, string> FillDictionaryWithPlacementInfo(string placementName, bool isHeaderBidding)
        {
            var placementArr = new JsonArray();
            placementArr.Add(placementName);

            ConcurrentDictionary<string, string> placementInfo = new ConcurrentDictionary<string, string>();
            placementInfo.TryAdd("request[header_bidding]", isHeaderBidding.ToString());
            placementInfo.TryAdd("request[placements]", placementArr.ToString());

            return placementInfo;
        }

        public static Dictionary<string, string> SplitJSCommandToDictionary(string jsCommand)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();

            // Sometimes we are given an empty js command.
            if (jsCommand == string.Empty)
            {
                return result;
            }

            // Every '?' is removed, not only a leading one, so "?a=1&b=2" gives {a: 1, b: 2}.
            jsCommand = jsCommand.Replace("?", "");
            var pairs = jsCommand.Split('&');
            foreach (var pair in pairs)
            {
                var pairParts = pair.Split('=');
                System.Diagnostics.Debug.Assert(pairParts.Length == 2);
                // A piece without exactly one '=', such as "a" or "a=b=c", is dropped in release
                // builds. A repeated key keeps its last value.
                if (pairParts.Length == 2)
                {
                    result[pairParts[0]] = pairParts[1];
                }
            }

            return result;
        }
    }
}
#nullable disable
