namespace torneTec.Veos.Common.Libraries.BuilderTypes.Build
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;

    /// <summary>
    /// A make package: source, object and library files with defined extensions.
    /// </summary>
    public class MakePackage : IMakePackage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MakePackage" /> class.
        /// </summary>
        /// <param name="definedMakeFileExtensions">The file extensions the package may hold.</param>
        public MakePackage(IEnumerable<string> definedMakeFileExtensions)
        {
            DefinedMakeFileExtensions = definedMakeFileExtensions.ToList();
        }

        /// <inheritdoc />
        public IEnumerable<string> DefinedMakeFileExtensions { get; }

        /// <inheritdoc />
        public IList<string> Files { get; } = new List<string>();

        /// <inheritdoc />
        public void FillFromXmlModuleConfiguration(XmlDocument moduleConfiguration)
        {
            var root = moduleConfiguration.DocumentElement;
            if (root?.Name != "ModuleConfiguration")
            {
                throw new Exception("Format of the module configuration is not supported.");
            }

            var uri = moduleConfiguration.BaseURI;
            var folder = uri.Length > 0 ? Path.GetDirectoryName(new Uri(uri).LocalPath) : Environment.CurrentDirectory;
            foreach (XmlElement file in root.SelectNodes("File"))
            {
                var name = Path.GetFullPath(file.GetAttribute("Name"), folder);
                if (!DefinedMakeFileExtensions.Contains(Path.GetExtension(name), StringComparer.OrdinalIgnoreCase))
                {
                    throw new Exception("Format of the file " + name + " is not supported.");
                }

                Files.Add(name);
            }
        }
    }
}
