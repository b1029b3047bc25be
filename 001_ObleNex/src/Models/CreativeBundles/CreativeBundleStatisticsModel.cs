using System.Collections.Concurrent;

namespace ObleNex.Models.CreativeBundles
{
    /// <summary>
    /// Actions are keyed by UtcNow; an action in the same clock tick as an earlier one takes the
    /// next free tick.
    /// </summary>
    internal class CreativeBundleStatisticsModel
    {
        ConcurrentDictionary<DateTime, KeyValuePair<string, string>> ActionsWithValues { get; set; }
             = new ConcurrentDictionary<DateTime, KeyValuePair<string, string>>();

        internal void RememberActionWithValue(string action, string actionValue)
        {
            var now = DateTime.UtcNow;
            while (!ActionsWithValues.TryAdd(now, new KeyValuePair<string, string>(action, actionValue)))
            {
                now = now.AddTicks(1);
            }
        }
    }
}
