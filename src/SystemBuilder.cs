/*
 * Creates simulation system builders, either empty with a given id or filled from a
 * schema-validated XML file, and owns the list of C compilers found on this machine. Each system
 * builder keeps a reference back to this factory, takes its default TSM for new VPUs, and calls
 * RaiseTargetBuildFinished when a VPU or the whole system finishes.
 */
namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Components.SystemBuilder.Delegates;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Factory of simulation system builders; holds the TSMs available on this system.
    /// </summary>
    public class SystemBuilder : ISystemBuilder
    {
        private readonly List<ITsmInformation> tsms;

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemBuilder" /> class and looks up the available TSMs.
        /// </summary>
        public SystemBuilder()
        {
            // Probes gcc, then clang, keeping those that run; DefaultTsm is the first found, so
            // gcc wins when both exist, and it is null when neither does.
            tsms = new[] { "gcc", "clang" }.Select(TsmInformation.Find).Where(tsm => tsm != null).ToList<ITsmInformation>();
        }

        /// <inheritdoc />
        public event SystemBuilderFinishedEventHandler OnTargetBuildFinished;

        /// <inheritdoc />
        public ITsmInformation DefaultTsm => tsms.FirstOrDefault();

        /// <inheritdoc />
        public IEnumerable<ITsmInformation> AvailableTsmList => tsms;

        /// <inheritdoc />
        public ISimulationSystemBuilder CreateSimulationSystemBuilder(Guid systemId)
        {
            return new SimulationSystemBuilder(this, systemId);
        }

        /// <inheritdoc />
        public ISimulationSystemBuilder CreateSimulationSystemBuilder(string fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException(nameof(fileName));
            }

            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            // The schema comes from an embedded resource and is read completely by Add, so its
            // reader can be disposed at once.
            using (var schema = XmlReader.Create(typeof(SystemBuilder).Assembly.GetManifestResourceStream("SimulationSystem.xsd")))
            {
                settings.Schemas.Add(null, schema);
            }

            XElement root;
            using (var reader = XmlReader.Create(fileName, settings))
            {
                // Validation happens while loading, so a file that breaks the schema throws here
                // before any builder exists.
                root = XDocument.Load(reader).Root;
            }

            var sourceFile = Path.GetFullPath(fileName);
            var folder = Path.GetDirectoryName(sourceFile);
            var id = (string)root.Attribute("Id");
            var target = (string)root.Attribute("TargetDirectory");
            // A missing Id yields a fresh GUID; a present one must parse as a GUID.
            var system = new SimulationSystemBuilder(this, id == null ? Guid.NewGuid() : Guid.Parse(id)) { SourceFile = sourceFile };
            system.Name = (string)root.Attribute("Name") ?? system.Name;
            system.Description = (string)root.Attribute("Description");
            system.Author = (string)root.Attribute("Author");
            // Relative paths are resolved against the XML file's folder: /p/sys.xml with "out"
            // gives /p/out. Without the attribute the target stays null and building throws until
            // one is set.
            system.TargetDirectory = target == null ? null : Path.GetFullPath(target, folder);
            foreach (var element in root.Elements("Vpu"))
            {
                id = (string)element.Attribute("Id");
                var baseFile = Path.GetFullPath((string)element.Attribute("BaseFile"), folder);
                // VPUs are added in file order, which is also their build order; duplicate base
                // file names throw ExportException.
                var vpu = id == null ? system.AddNewVpuBuilder(baseFile) : system.AddNewVpuBuilder(baseFile, Guid.Parse(id));
                vpu.Name = (string)element.Attribute("Name") ?? vpu.Name;
            }

            return system;
        }

        /// <summary>
        /// Raises <see cref="OnTargetBuildFinished" /> for a finished build.
        /// </summary>
        internal void RaiseTargetBuildFinished(ITargetBuilderBase source, BuildState state)
        {
            OnTargetBuildFinished?.Invoke(source, state);
        }
    }
}
