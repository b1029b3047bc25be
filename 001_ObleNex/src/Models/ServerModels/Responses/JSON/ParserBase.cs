/*
 * Common base for JSON response readers. The constructor parses the text once into m_jsonResponse.
 * Typed Safely* helpers read a key from a JsonObject, log any conversion error, and return an
 * empty string, false, 0 or null instead of throwing. JsonObjectHasKeyAndValue is the shared gate
 * that treats a null object, an absent key and a JSON null value alike.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using ObleNex.CrossCuttingConcerns;
#nullable enable

namespace ObleNex.Models.ServerModels.Responses.JSON
{
    class ParserBase
    {
        /// <summary>
        /// Stays null when parsing throws or when the text is the JSON literal null; FailedToParse
        /// reports exactly that state.
        /// </summary>
        protected JsonNode? m_jsonResponse = null;

        public ParserBase(string jsonText)
        {
            try
            {
                m_jsonResponse = JsonNode.Parse(jsonText);
            }
            catch (Exception ex)
            {
                // A parse error is only logged and construction still succeeds, so callers must
                // check FailedToParse.
                Instrumentation.LogException(ex, ".ctor");
            }
        }


        /***************  Protected MEMBER FUNCTIONS - Make people do the right thing. **************/

        protected JsonObject? SafelyGetMainObject()
        {
            // Returns null when nothing was parsed.
            return m_jsonResponse?.AsObject();
        }

        protected JsonObject? SafelyGetObject(JsonObject jsonObject, string key)
        {
            try
            {
                // A value of another kind makes AsObject throw; that is logged and turned into
                // null, the same result as a missing key.
                return jsonObject[key]?.AsObject();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, "SafelyGetObject");
                return null;
            }
        }

        internal bool FailedToParse()
        {
            return m_jsonResponse == null;
        }

        protected JsonArray? SafelyGetArray(JsonObject jsonObject, string key)
        {
            try
            {
                return jsonObject[key]?.AsArray();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SafelyGetArray));
                return null;
            }
        }

        protected JsonObject? SafelyGetFirstArrayElement(JsonArray jsonObject) => jsonObject[0]!.AsObject();

        protected string SafelyGetStringValue(JsonObject jsonObject, string key)
        {
            try
            {
                // The explicit string conversion throws for a non-string JSON value, so {"id": 5}
                // gives an empty string here, not "5".
                if (JsonObjectHasKeyAndValue(jsonObject, key))
                {
                    return (string)jsonObject[key]!;
                }
                return string.Empty;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SafelyGetStringValue));
                return string.Empty;
            }
        }

        protected bool SafelyGetBoolValue(JsonObject jsonObject, string key)
        {
            try
            {
                if (JsonObjectHasKeyAndValue(jsonObject, key))
                {
                    // Only a JSON true or false converts; a string "true" is logged and read as
                    // false.
                    return (bool)jsonObject[key]!;
                }
                return false;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SafelyGetBoolValue));
                return false;
            }
        }

        protected int SafelyGetIntValue(JsonObject jsonObject, string key)
        {
            try
            {
                if (JsonObjectHasKeyAndValue(jsonObject, key))
                {
                    // A number that does not fit an int, or that has a fraction, is logged and
                    // read as 0.
                    return (int)jsonObject[key]!;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SafelyGetIntValue));
                return 0;
            }
        }

        protected long SafelyGetLongValue(JsonObject jsonObject, string key)
        {
            try
            {
                if (JsonObjectHasKeyAndValue(jsonObject, key))
                {
                    return (long)jsonObject[key]!;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SafelyGetLongValue));
                return 0;
            }
        }

        protected double SafelyGetDoubleValue(JsonObject jsonObject, string key)
        {
            try
            {
                if (JsonObjectHasKeyAndValue(jsonObject, key))
                {
                    // Integers convert as well, so {"expiry": 3600} gives 3600.0.
                    return (double)jsonObject[key]!;
                }
                return 0;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, "SafelyGetDoubleValue");
                return 0;
            }
        }

        protected JsonArray? SafelyGetList(JsonObject jsonObject, string key)
        {
            try
            {
                return jsonObject[key]?.AsArray();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SafelyGetList));
                return null;
            }
        }


        protected List<string> GetStringListFromJson(JsonArray array)
        {
            var result = new List<string>();
            try
            {
                foreach (var node in array)
                {
                    try
                    {
                        // Only JsonValue elements holding strings are collected. A non-string
                        // value throws in GetValue and is logged, while objects and nested arrays
                        // are skipped silently. The outer catch keeps whatever was collected
                        // before a failure.
                        if (node is JsonValue jsonv)
                        {
                            var v = jsonv.GetValue<string>();
                            if (v != null) result.Add(v);
                        }
                    }
                    catch (Exception exInner)
                    {
                        Instrumentation.LogException(exInner, nameof(GetStringListFromJson));
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetStringListFromJson));
                return result;   // return what was collected so far if exception.
            }
        }

        /***************  Methods For Initial Unpacking of the JsonObject type ***************/

        internal static bool JsonObjectHasKeyAndValue(JsonObject jsonObject, string key)
        {
            if (jsonObject == null) return false;
            if (!jsonObject.ContainsKey(key))
            {
                return false;
            }

            // The indexer returns null for both a missing key and an explicit JSON null, so {"k":
            // null} counts as having no value.
            if (jsonObject[key] == null)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
#nullable disable
