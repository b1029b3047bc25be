namespace ObleNex.Public
{
    /// <summary>
    /// Diagnostic logging level.
    /// </summary>
    public enum DiagnosticLogLevel
    {
        /// <summary>
        /// Denotes tracing logs.
        /// </summary>
        Trace = 0,

        /// <summary>
        /// Denotes debug logs.
        /// </summary>
        Debug = 1,

        /// <summary>
        /// Denotes information logs.
        /// </summary>
        Info = 2,

        /// <summary>
        /// Denotes warning logs.
        /// </summary>
        Warn = 3,

        /// <summary>
        /// Denotes error logs.
        /// </summary>
        Error = 4,

        /// <summary>
        /// Denotes fatal logs.
        /// </summary>
        Fatal = 5,
    }
}
