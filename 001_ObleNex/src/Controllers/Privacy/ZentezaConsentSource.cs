namespace ObleNex.Controllers.Privacy
{
    /// <summary>
    /// Specifies the source of GDPR consent
    /// </summary>
    public enum ZentezaConsentSource
    {
        /// <summary>
        /// Specifies that the publisher provided the consent status.
        /// </summary>
        Publisher = 0,

        /// <summary>
        /// Specifies that the Zenteza consent modal provided the consent status.
        /// </summary>
        ZentezaModal = 1,
    }
}
