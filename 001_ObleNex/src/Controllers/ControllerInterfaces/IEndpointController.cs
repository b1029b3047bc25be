namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface IEndpointController:
        IBaseController
    {
        /// <summary>
        /// The config endpoint is set through AddConfigPathToUrl, which appends the config path.
        /// </summary>
        string ConfigEndpoint { get; set; }

        string NewEndpoint { get; set; }

        string AdsEndpoint { get; set; }

        string LogEndpoint { get; set; }

        string EarlyRewardEndpoint { get; set; }

        string SdkBiEndpoint { get; set; }

        /// <summary>
        /// Appends "/config" and any config extension to
        /// endpoint and stores as ConfigEndpoint
        /// </summary>
        void AddConfigPathToUrl(string endpoint);
    }
}
