namespace torneTec.Veos.Common.Libraries.BuilderTypes.Build
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// A make package: the additional source, object and library files that are built into a VPU.
    /// </summary>
    public interface IMakePackage
    {
        /// <summary>
        /// Gets the file extensions a make package may hold.
        /// </summary>
        /// <value>The defined file extensions (with leading dot).</value>
        IEnumerable<string> DefinedMakeFileExtensions { get; }

        /// <summary>
        /// Gets the files of this make package.
        /// </summary>
        /// <value>The full paths of the files to build.</value>
        IList<string> Files { get; }

        /// <summary>
        /// Fills this make package from an xml module configuration.
        /// </summary>
        /// <param name="moduleConfiguration">The module configuration.</param>
        /// <exception cref="System.Exception">Format of the <paramref name="moduleConfiguration" /> is not supported.</exception>
        void FillFromXmlModuleConfiguration(XmlDocument moduleConfiguration);
    }
}
