namespace torneTec.Veos.Common.Libraries.BuilderTypes.Exceptions
{
    using System;

    /// <summary>
    /// Base exception of all errors reported by a build process.
    /// </summary>
    public class BuildException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BuildException" /> class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public BuildException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BuildException" /> class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public BuildException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
