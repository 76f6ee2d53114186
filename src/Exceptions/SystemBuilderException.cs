namespace torneTec.Veos.Common.Components.SystemBuilder.Exceptions
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.Exceptions;
    using System;

    /// <summary>
    /// The SystemBuilderException can be used to throw exceptions during any step of a build process
    /// </summary>
    public class SystemBuilderException : BuildException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemBuilderException" /> class.
        /// </summary>
        /// <param name="message">Exception message</param>
        public SystemBuilderException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemBuilderException" /> class.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">Inner exception</param>
        public SystemBuilderException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
