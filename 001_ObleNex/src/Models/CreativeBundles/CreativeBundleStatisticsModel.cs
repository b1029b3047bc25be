using System.Collections.Concurrent;

namespace ObleNex.Models.CreativeBundles
{
    /// <summary>
    /// Actions are keyed by UtcNow, so two actions in the same clock tick collide and the second is
    /// dropped by TryAdd.
    /// </summary>
    internal class CreativeBundleStatisticsModel
    {
        ConcurrentDictionary<DateTime, KeyValuePair<string, string>> ActionsWithValues { get; set; }
             = new ConcurrentDictionary<DateTime, KeyValuePair<string, string>>();

        internal void RememberActionWithValue(string action, string actionValue)
        {
            var now = DateTime.UtcNow;
            ActionsWithValues.TryAdd(now, new KeyValuePair<string, string>(action, actionValue));
        }
    }
}
