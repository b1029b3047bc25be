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

        /// <summary>
        /// Denotes consent denied because the user did not answer in time.
        /// </summary>
        ConsentDeniedByTimeout = 3,

        /// <summary>
        /// Denotes a status that could not be determined.
        /// </summary>
        UnknownDueToError = 4,
    }
}
