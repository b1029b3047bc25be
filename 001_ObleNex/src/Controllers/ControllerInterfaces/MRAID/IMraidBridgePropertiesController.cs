/*
 * Builds the JSON properties object given to an MRAID creative when it initializes, from the
 * template name and the incentivized flag.
 */
using ObleNex.Controllers.ControllerInterfaces.Privacy;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ObleNex.Controllers.ControllerInterfaces.MRAID
{
    internal interface IMraidBridgePropertiesController :
        IBaseController
    {
        JsonObject GetInitializeProperties(string templateName, bool isIncentivized);
    }
}
