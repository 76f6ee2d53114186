namespace torneTec.Veos.Common.Components.SystemBuilder
{
    /// <summary>
    /// Defines a interface that gives information about TargetSupportModule (TSM) settings 
    /// </summary>
    public interface ITsmInformation
    {
        /// <summary>
        /// Gets the compiler user name.
        /// </summary>
        /// <value>
        /// The compiler user name.
        /// </value>
        string CompilerUserName { get; }

        /// <summary>
        /// Gets the name of the compiler.
        /// </summary>
        /// <value>
        /// The name of the compiler.
        /// </value>
        string CompilerName { get; }

        /// <summary>
        /// Gets the compiler version.
        /// </summary>
        /// <value>
        /// The compiler version.
        /// </value>
        string CompilerVersion { get; }

        /// <summary>
        /// Gets the target board.
        /// </summary>
        /// <value>
        /// The target board.
        /// </value>
        string TargetBoard { get; }

        /// <summary>
        /// Gets the TSM string.
        /// </summary>
        /// <value>
        /// The TSM string.
        /// </value>
        string TsmString { get; }

        /// <summary>
        /// Gets the object file extension.
        /// </summary>
        /// <value>
        /// The object file extension.
        /// </value>
        string ObjectFileExtension { get; }

        /// <summary>
        /// Gets the library file extension.
        /// </summary>
        /// <value>
        /// The library file extension.
        /// </value>
        string LibraryFileExtension { get; }

        /// <summary>
        /// Gets a value indicating whether [code coverage supported] by this TSM setting.
        /// </summary>
        /// <value>
        /// <c>true</c> if [code coverage supported]; otherwise, <c>false</c>.
        /// </value>
        bool CodeCoverageSupported { get; }

        /// <summary>
        /// Gets a value indicating whether [code size analysis supported] by this TSM setting.
        /// </summary>
        /// <value>
        /// <c>true</c> if [code size analysis supported]; otherwise, <c>false</c>.
        /// </value>
        bool CodeSizeAnalysisSupported { get; }
    }
}
