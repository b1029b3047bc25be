namespace ObleNex.Controllers.Privacy
{
    /// <summary>
    /// Represents the internal CCPA consent status
    /// </summary>
    internal enum CcpaConsentStatusInternal
    {
        /// <summary>
        /// Allow Tracking
        /// </summary>
        OptedIn = 1,

        /// <summary>
        /// Don't Allow Tracking
        /// </summary>
        OptedOut = 2,

        /// <summary>
        /// Unknonwn
        /// </summary>
        Unknown = 3
    }
}
