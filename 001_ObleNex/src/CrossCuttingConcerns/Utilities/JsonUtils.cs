using System;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ObleNex.CrossCuttingConcerns.Utilities
{
    internal static class JsonUtils
    {
        /// <summary>
        /// The object as compact JSON text; empty when it can't be written.
        /// </summary>
        internal static string SafelyGetJsonObjectAsString(JsonObject jsonObject)
        {
            try
            {
                return jsonObject.ToJsonString();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SafelyGetJsonObjectAsString));
                return string.Empty;
            }
        }

        /// <summary>
        /// The same JSON written indented; text that does not parse is returned as it was.
        /// </summary>
        internal static string FormatJson(string json)
        {
            try
            {
                return JsonNode.Parse(json)!.ToJsonString(new JsonSerializerOptions { WriteIndented = true });
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(FormatJson));
                return json;
            }
        }
    }
}
