/*
 * Assembles the JSON object sent to an MRAID creative when it initializes. The top level holds
 * fixed platform values, the placement type and the incentivized flag, plus GDPR consent texts
 * when a GDPR controller exists. The app size feeds the maxSize, screenSize, defaultPosition and
 * currentPosition objects, and a supports object declares every listed capability false. Building
 * the object also starts the GDPR consent timeout watch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Controllers.ControllerInterfaces.MRAID;
using ObleNex.Models.SerializationModels;
using ObleNex.Controllers.ControllerInterfaces.Privacy;
using System.Text.Json.Nodes;

namespace ObleNex.Controllers.MRAID
{
    internal class MraidBridgePropertiesController :
        IMraidBridgePropertiesController
    {
        /// <summary>
        /// Booleans go through bool.ToString, so these values read "True" or "False", while the
        /// capability flags below are the lowercase string "false".
        /// </summary>
        public JsonObject GetInitializeProperties(string templateType, bool isIncentivized)
        {
            //
            // Init Noninvasive properties
            //
            Dictionary<string, string> nonInvasiveProperties = new Dictionary<string, string>();
            nonInvasiveProperties["os"] = "windows";
            nonInvasiveProperties["osVersion"] = "Win10";
            nonInvasiveProperties["version"] = "1.0";
            nonInvasiveProperties["isViewable"] = bool.TrueString;
            nonInvasiveProperties["enableBackImmediately"] = bool.FalseString;
            // The caller's template type is sent as placementType without any checking.
            nonInvasiveProperties["placementType"] = templateType;
            nonInvasiveProperties["incentivized"] = isIncentivized.ToString();

            //
            // Init GDPR data
            //
            if (InstanceController.GdprController != null)
            {
                nonInvasiveProperties["consentRequired"] = InstanceController.GdprController.ConsentRequired.ToString();
                nonInvasiveProperties["consentTitleText"] = InstanceController.GdprController.ConsentTitle;
                nonInvasiveProperties["consentBodyText"] = InstanceController.GdprController.ConsentMessage;
                nonInvasiveProperties["consentAcceptButtonText"] = InstanceController.GdprController.ConsentAcceptButtonText;
                nonInvasiveProperties["consentDenyButtonText"] = InstanceController.GdprController.ConsentDenyButtonText;

                //
                // Users should have a chance to see the ad
                //
                InstanceController.GdprController.WatchForTimeout();
            }

            //
            // Init Invasive Properties
            //

            Dictionary<string, string> invasiveProperties = new Dictionary<string, string>();

            // All four stay as empty objects when there is no device info controller, so the
            // creative still receives every key.
            JsonObject maxSize = new JsonObject();
            JsonObject screenSize = new JsonObject();
            JsonObject defaultPosition = new JsonObject();
            JsonObject currentPosition = new JsonObject();

            if (InstanceController.DeviceInfoController != null)
            {
                // The size is sent as a string; for example, an app height of 720 becomes "720".
                invasiveProperties["height"] = InstanceController.DeviceInfoController.GetAppHeight().ToString();
                invasiveProperties["width"] = InstanceController.DeviceInfoController.GetAppWidth().ToString();

                // These two are converted while the dictionary holds only height and width. The x
                // and y values are set afterwards, for the two position objects.
                maxSize = JsonDictionaryModel.DictionaryToJson(invasiveProperties);
                screenSize = JsonDictionaryModel.DictionaryToJson(invasiveProperties);

                invasiveProperties["x"] = "0";
                invasiveProperties["y"] = "0";

                defaultPosition = JsonDictionaryModel.DictionaryToJson(invasiveProperties);
                currentPosition = JsonDictionaryModel.DictionaryToJson(invasiveProperties);
            }

            //
            // Init Capabilities
            //
            Dictionary<string, string> capabilities = new Dictionary<string, string>();
            // Every capability is declared unsupported, as lowercase strings.
            capabilities["inlineVideo"] = "false";
            capabilities["sms"] = "false";
            capabilities["storePicture"] = "false";
            capabilities["calendar"] = "false";
            capabilities["tel"] = "false";

            JsonObject supports = JsonDictionaryModel.DictionaryToJson(capabilities);

            //
            // Combine Our JSON objects
            //
            JsonObject returnJson = JsonDictionaryModel.DictionaryToJson(nonInvasiveProperties);
            // JsonObject.Add throws if the key already exists, so none of these five names may
            // also appear among the top-level property keys above.
            returnJson.Add("maxSize", maxSize);
            returnJson.Add("screenSize", screenSize);
            returnJson.Add("defaultPosition", defaultPosition);
            returnJson.Add("currentPosition", currentPosition);
            returnJson.Add("supports", supports);

            return returnJson;
        }

        /// <summary>
        /// There is nothing to prepare, so readiness is reported immediately.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            //
            // For right now, all of our calls are synchronous, so we
            // don't need to do anything aysnc right now.
            //
            await Task.CompletedTask;

            return true;
        }
    }
}
