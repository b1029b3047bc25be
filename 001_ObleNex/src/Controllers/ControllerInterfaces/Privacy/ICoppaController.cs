using ObleNex.Models.ServerModels.Requests;
using System.Collections.Generic;

namespace ObleNex.Controllers.ControllerInterfaces.Privacy
{
    internal interface ICoppaController :
        IBaseController
    {
        /// <summary>
        /// COPPA MRAD index 426 - "...upon disabling of COPPA status (false then null), all the saved ad tokens related to Coppa should be removed" - Zenteza Product Spec
        /// </summary>
        void ClearOldDataAfterCoppaChange();

        /// <summary>
        /// Used to serialize the state of our Coppa controller so that the publisher can get it back next time they run
        /// </summary>
        Dictionary<string, string> GetDataAsDictionary();

        /// <summary>
        /// Allows us to attach state to an ad request
        /// </summary>
        Dictionary<string, string> AsRealtimeAdUrlPost();


        /// <summary>
        /// Retrieve the COPPA status
        /// </summary>
        bool? GetCoppaStatus();


        /// <summary>
        /// Only true or false can be set here. A null status comes from clearing the settings
        /// instead.
        /// </summary>
        void SetCoppaStatus(bool consent);


        /// <summary>
        /// Compares the status sent with the request to the current status and updates it if it
        /// differs.
        /// </summary>
        void UpdateCoppaStatusInCaseItChanged(RequestBase request);
    }
}
