namespace torneTec.Veos.Common.Libraries.Logging
{
    using System.Diagnostics;

    /// <summary>
    /// Writes log messages through <see cref="Trace" />, so that a caller's own trace listener receives them.
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Logs one message line.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="level">The severity.</param>
        /// <param name="indentLevel">The count of indent steps.</param>
        public static void Log(string message, LogLevel level, int indentLevel)
        {
            Trace.WriteLine(new string(' ', 4 * indentLevel) + level + ": " + message);
        }
    }
}
