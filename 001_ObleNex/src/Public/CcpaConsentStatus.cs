namespace ObleNex.Public
{
    /// <summary>
    /// CCPA status.
    /// </summary>
    public enum CcpaConsentStatus
    {
        /// <summary>
        /// Denotes opted in CCPA status.
        /// </summary>
        OptedIn = 1,

        /// <summary>
        /// Denotes opted out CCPA status.
        /// </summary>
        OptedOut = 2
    }
}
