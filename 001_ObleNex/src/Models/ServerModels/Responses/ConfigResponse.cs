/*
 * Carries the placement configs of a response; the list starts empty rather than null.
 */
using System.Collections.Generic;

namespace ObleNex.Models.ServerModels.Responses
{
    internal class ConfigResponse : ResponseBase
    {
        public List<PlacementConfigFromServer> Placements { get; set; } = new List<PlacementConfigFromServer>();
    }
}
