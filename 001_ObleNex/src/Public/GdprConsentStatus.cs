namespace ObleNex.Public
{
    /// <summary>
    /// GDPR status.
    /// </summary>
    public enum GdprConsentStatus
    {
        /// <summary>
        /// Denotes consent accepted status.
        /// </summary>
        ConsentAccepted = 1,

        /// <summary>
        /// Denotes consent denied status.
        /// </summary>
        ConsentDenied = 2,
    }
}
