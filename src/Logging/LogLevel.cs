namespace torneTec.Veos.Common.Libraries.Logging
{
    /// <summary>
    /// Severity of a log message.
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Information message.
        /// </summary>
        Info,

        /// <summary>
        /// Warning message.
        /// </summary>
        Warning,

        /// <summary>
        /// Error message.
        /// </summary>
        Error
    }
}
