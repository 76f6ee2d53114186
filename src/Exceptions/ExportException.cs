namespace torneTec.Veos.Common.Components.SystemBuilder.Exceptions
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.Exceptions;
    using System;

    /// <summary>
    /// The ExportException is thrown if a build object can't be added to or exported from a system.
    /// </summary>
    public class ExportException : BuildException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportException" /> class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public ExportException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExportException" /> class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public ExportException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
