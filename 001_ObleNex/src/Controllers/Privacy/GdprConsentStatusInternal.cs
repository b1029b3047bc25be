namespace ObleNex.Controllers.Privacy
{
    /// <summary>
    /// Represents the internal GDPR consent status
    /// </summary>
    internal enum GdprConsentStatusInternal
    {
        /// <summary>
        /// Indicates that the consent status of the user is unknown.
        /// </summary>
        ConsentUnknown = 0,

        /// <summary>
        /// Indicates that the user has accepted consent.
        /// </summary>
        ConsentAccepted = 1,

        /// <summary>
        /// Indicates that the user has denied consent.
        /// </summary>
        ConsentDenied = 2,

        /// <summary>
        /// Indicates that the user has implicitly denied consent, usually because the session timed out without a decision being made.
        /// </summary>
        ConsentDeniedByTimeout = 3
    }
}
