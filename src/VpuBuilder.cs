/*
 * Compiles one VPU's C base file plus any make package files into a shared module with the TSM
 * compiler, uses nm to write a variable description, and finally writes a meta data file with the
 * hashes of all inputs. Imports are collected first through the AddAdditionalImport overloads;
 * PrepareBuild hashes the inputs, and the next build compares those hashes with the stored meta
 * data to skip unchanged VPUs. Build runs on the caller's thread and checks a volatile stop flag
 * between steps, while Abort can kill the tool process currently running.
 */
namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Components.SystemBuilder.Delegates;
    using torneTec.Veos.Common.Components.SystemBuilder.Exceptions;
    using torneTec.Veos.Common.Libraries.BuilderTypes.Build;
    using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;
    using torneTec.Veos.Common.Libraries.Logging;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Xml;
    using System.Xml.Linq;

    /// <summary>
    /// Builds one VPU: compiles its C sources with the TSM compiler into a loadable module.
    /// </summary>
    public class VpuBuilder : IVpuBuilder
    {
        /// <summary>
        /// Plain import files are only hashed, never compiled, so a change in them still forces a
        /// rebuild.
        /// </summary>
        private readonly List<string> imports = new List<string>();
        /// <summary>
        /// Full path to SHA-256 hex of each input, refreshed by PrepareBuild, compared with and
        /// written into the meta data.
        /// </summary>
        private Dictionary<string, string> hashes;
        private volatile bool stopRequested;
        /// <summary>
        /// The tool process most recently started, kept so Abort can kill it.
        /// </summary>
        private Process tool;
        private bool log;

        internal VpuBuilder(string baseFileName, Guid id, ITsmInformation tsm)
        {
            BaseFile = Path.GetFullPath(baseFileName);
            Id = id;
            // Defaults to the base file name without extension: /src/engine.c gives engine, which
            // also names each output file.
            Name = Path.GetFileNameWithoutExtension(BaseFile);
            TargetPlatform.Tsm = tsm;
        }

        /// <inheritdoc />
        public event BuildProgressChangedEventHandler BuildProgressChanged;

        /// <inheritdoc />
        public event GenerationErrorEventHandler GenerationError;

        /// <inheritdoc />
        public Guid Id { get; }

        /// <inheritdoc />
        public string Name { get; set; }

        /// <inheritdoc />
        public string Description { get; set; }

        /// <inheritdoc />
        public string Author { get; set; }

        /// <inheritdoc />
        public string TargetDirectory { get; set; }

        /// <inheritdoc />
        public BuildState State { get; private set; }

        /// <inheritdoc />
        public bool RebuildVpu { get; set; }

        /// <inheritdoc />
        public IVpuConfiguration BuildSettings { get; } = new VpuConfiguration();

        /// <inheritdoc />
        public IRuntimeConfiguration RuntimeSettings { get; } = new RuntimeConfiguration();

        /// <inheritdoc />
        public IAnalysisSettings CodeAnalysisSettings { get; } = new AnalysisSettings();

        /// <inheritdoc />
        public IMakePackage MakePackage { get; private set; }

        /// <inheritdoc />
        public IVpuBuildResult LastBuildResult { get; private set; }

        /// <inheritdoc />
        public ITargetPlatform TargetPlatform { get; } = new TargetPlatform();

        /// <inheritdoc />
        public bool PreserveIdentificationData { get; set; }

        /// <summary>
        /// Gets the full path of the base file of this VPU.
        /// </summary>
        internal string BaseFile { get; }

        /// <summary>
        /// Base file first, then make package files; this order feeds both the compiler arguments
        /// and the hash sequence compared in the up-to-date check.
        /// </summary>
        private IEnumerable<string> Sources => new[] { BaseFile }.Concat(MakePackage?.Files ?? Enumerable.Empty<string>());

        /// <inheritdoc />
        public void AddAdditionalImport(string file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            // Files ending in .xml, in any case, are read as module configurations and become the
            // make package; anything else is tracked as an import.
            if (string.Equals(Path.GetExtension(file), ".xml", StringComparison.OrdinalIgnoreCase))
            {
                var document = new XmlDocument();
                document.Load(file);
                AddAdditionalImport(document);
            }
            else
            {
                imports.Add(Path.GetFullPath(file));
            }
        }

        /// <inheritdoc />
        public void AddAdditionalImport(XmlDocument moduleConfiguration)
        {
            if (moduleConfiguration == null)
            {
                throw new ArgumentNullException(nameof(moduleConfiguration));
            }

            // The package accepts only .c and the TSM's object and library extensions, and it is
            // filled before the single-package check below.
            var package = CreateNewMakePackage<MakePackage>();
            package.FillFromXmlModuleConfiguration(moduleConfiguration);
            AddAdditionalImport(package);
        }

        /// <inheritdoc />
        public void AddAdditionalImport(IMakePackage makePackage)
        {
            if (makePackage == null)
            {
                throw new ArgumentNullException(nameof(makePackage));
            }

            // Only one make package per VPU; a second throws and leaves the first in place.
            MakePackage = MakePackage == null ? makePackage : throw new InvalidOperationException("More then one make package is not allowed.");
        }

        /// <inheritdoc />
        public void AddAdditionalImport(object genericObjectToImport)
        {
            switch (genericObjectToImport)
            {
                case null:
                    throw new ArgumentNullException(nameof(genericObjectToImport));
                case IMakePackage makePackage:
                    AddAdditionalImport(makePackage);
                    break;
                case XmlDocument moduleConfiguration:
                    AddAdditionalImport(moduleConfiguration);
                    break;
                case string file:
                    AddAdditionalImport(file);
                    break;
                default:
                    throw new ArgumentException("Only make packages, module configurations and import files are supported.", nameof(genericObjectToImport));
            }
        }

        /// <inheritdoc />
        public void PrepareBuild()
        {
            // Distinct hashes a file listed both as source and import once; any missing file
            // throws, which makes the build Invalid.
            hashes = Sources.Concat(imports).Distinct().ToDictionary(file => file, Hash);
        }

        /// <inheritdoc />
        public TMakePackage CreateNewMakePackage<TMakePackage>()
            where TMakePackage : class, IMakePackage
        {
            var tsm = TargetPlatform.Tsm;
            return new MakePackage(new[] { ".c", tsm?.ObjectFileExtension ?? ".o", tsm?.LibraryFileExtension ?? ".a" }) as TMakePackage;
        }

        /// <inheritdoc />
        public void Stop()
        {
            if (State == BuildState.Running)
            {
                // Only sets the flag; a running tool keeps going and the build stops at its next
                // progress check.
                stopRequested = true;
            }
        }

        /// <inheritdoc />
        public void Abort(uint millisecondsTimeout)
        {
            Stop();
            if (!SpinWait.SpinUntil(() => State != BuildState.Running, (int)millisecondsTimeout))
            {
                // Kills the whole process tree of the current tool; its nonzero exit then makes
                // RunTool throw, which counts as Stopped since the flag is set.
                tool?.Kill(true);
            }
        }

        /// <summary>
        /// Returns the SHA-256 (hex) of a file.
        /// </summary>
        internal static string Hash(string file)
        {
            return Convert.ToHexString(SHA256.HashData(File.ReadAllBytes(file)));
        }

        /// <summary>
        /// Builds the VPU into the modules folder of the target directory and returns its new state.
        /// </summary>
        internal BuildState Build(string targetDirectory, bool logging)
        {
            log = logging;
            stopRequested = false;
            State = BuildState.Running;
            var result = new VpuBuildResult();
            BuildState state;
            try
            {
                // Outputs go to .build/Modules below the target: /out gives /out/.build/Modules.
                state = Build(Path.Combine(targetDirectory, ".build", "Modules"), result);
            }
            catch (Exception exception) when (!stopRequested)
            {
                Log(exception.Message, LogLevel.Error);
                GenerationError?.Invoke(this, exception);
                state = BuildState.Invalid;
            }
            catch (Exception)
            {
                // Any failure after a stop request ends here, unreported, as Stopped.
                state = BuildState.Stopped;
            }

            // The result holds whatever paths were set before a failure or stop.
            LastBuildResult = result;
            return State = state;
        }

        private BuildState Build(string directory, VpuBuildResult result)
        {
            string Output(string extension) => Path.Combine(directory, Name + extension);
            Log("Preparing the build of " + Name, LogLevel.Info);
            PrepareBuild();
            Directory.CreateDirectory(directory);
            var metaDataFile = Output(".vecd");
            // Earlier meta data is read for the up-to-date check and to reuse its ModuleId.
            var metaData = File.Exists(metaDataFile) ? XElement.Load(metaDataFile) : null;
            var tsm = TargetPlatform.Tsm;
            // Without a compiler only the meta data is written; the module, map and variable paths
            // stay null.
            if (tsm == null)
            {
                WriteMetaData(metaDataFile, metaData, result);
                Progress(100);
                return BuildState.ValidNoSimulationPossible;
            }

            result.ModuleFile = Output(".vpu");
            result.SymbolTableFile = Output(".map");
            result.GeneratedVariableDescriptionFile = Output(".vvar");
            // Up to date only when not forced, the module exists and the stored File entries match
            // the current name=hash pairs one for one in order; any added, removed, changed or
            // reordered input rebuilds. The meta data is left untouched here.
            if (!RebuildVpu && File.Exists(result.ModuleFile) && metaData != null && metaData.Elements("File")
                .Select(file => (string)file.Attribute("Name") + "=" + (string)file.Attribute("Hash")).SequenceEqual(hashes.Select(hash => hash.Key + "=" + hash.Value)))
            {
                Log(Name + " is up to date", LogLevel.Info);
                result.GeneratedMetaDataFile = metaDataFile;
                Progress(100);
                return BuildState.Valid;
            }

            // Progress returns false once Stop has been called, so each check ends the build
            // between steps.
            if (!Progress(25))
            {
                return BuildState.Stopped;
            }

            var extensions = CreateNewMakePackage<MakePackage>().DefinedMakeFileExtensions;
            // Extension matching here is case-sensitive, so a base file like main.C, or a header,
            // is hashed but not compiled.
            var sources = Sources.Where(file => extensions.Contains(Path.GetExtension(file)));
            // Builds a position-independent shared library; the output and map names are relative
            // and land in the working directory, the modules folder.
            RunTool(tsm.CompilerName, new[] { "-shared", "-fPIC", "-o", Name + ".vpu" }.Concat(sources).Append("-Wl,-Map=" + Name + ".map"), directory);
            if (!Progress(50))
            {
                return BuildState.Stopped;
            }

            // Keeps nm lines with address, size, type and name whose type is D, B or R:
            // 0000000000004010 0000000000000010 B counter gives counter at 0x0000000000004010 with
            // size 16. Lines without a size have three fields and are dropped.
            var symbols = RunTool("nm", new[] { "--defined-only", "--extern-only", "-S", result.ModuleFile }, directory).Split('\n')
                .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries)).Where(fields => fields.Length == 4 && "DBR".Contains(fields[2]));
            new XElement("Variables", new XAttribute("Vpu", Name), symbols.Select(fields => new XElement("Variable", new XAttribute("Name", fields[3]),
                new XAttribute("Address", "0x" + fields[0]), new XAttribute("Size", Convert.ToInt64(fields[1], 16))))).Save(result.GeneratedVariableDescriptionFile);
            if (!Progress(75))
            {
                return BuildState.Stopped;
            }

            // The meta data goes last, so its hashes are stored only after every output was
            // produced.
            WriteMetaData(metaDataFile, metaData, result);
            Progress(100);
            return BuildState.Valid;
        }

        private void WriteMetaData(string file, XElement existing, VpuBuildResult result)
        {
            Log("Writing the meta data of " + Name, LogLevel.Info);
            // The old ModuleId is kept only with PreserveIdentificationData and an existing value;
            // otherwise each write gets a new GUID. Unset runtime settings become empty elements.
            var moduleId = PreserveIdentificationData ? (string)existing?.Attribute("ModuleId") : null;
            new XElement("Vpu", new XAttribute("Id", Id), new XAttribute("Name", Name), new XAttribute("Tsm", TargetPlatform.Tsm?.TsmString ?? string.Empty),
                new XAttribute("ModuleId", moduleId ?? Guid.NewGuid().ToString()), new XElement("RuntimeSettings", new XElement("TimerDrift", RuntimeSettings.TimerDrift),
                    new XElement("TimerOffSet", RuntimeSettings.TimerOffSet), new XElement("SerialCommunicationPortId", RuntimeSettings.SerialCommunicationPortId)),
                hashes.Select(hash => new XElement("File", new XAttribute("Name", hash.Key), new XAttribute("Hash", hash.Value)))).Save(file);
            result.GeneratedMetaDataFile = file;
        }

        private string RunTool(string file, IEnumerable<string> arguments, string directory)
        {
            Log(file + " " + string.Join(" ", arguments), LogLevel.Info);
            // The callback stores the process before its output is read, so Abort can reach it
            // during the run.
            var exitCode = TsmInformation.Run(file, arguments, out var output, process => tool = process, directory);
            Log(output, LogLevel.Info);
            // A nonzero exit throws with the combined stdout and stderr as message.
            return exitCode == 0 ? output : throw new SystemBuilderException(output);
        }

        private bool Progress(uint percent)
        {
            BuildProgressChanged?.Invoke(percent);
            return !stopRequested;
        }

        private void Log(string message, LogLevel level)
        {
            // Errors are logged even with logging off; one indent step places VPU lines under the
            // system's.
            if (log || level == LogLevel.Error)
            {
                Logger.Log(message, level, 1);
            }
        }
    }
}
