/*
 * Exercises the system builder end to end through xUnit facts. xUnit creates a new instance of the
 * class for each fact, so every fact gets a fresh SystemBuilder and its own temporary folder,
 * which Dispose deletes with all its contents. The helper Write puts text files into that folder.
 * The helper System builds a simulation system with one VPU per C source, named vpu0.c, vpu1.c and
 * so on, writing output to an "out" subfolder. The facts then load systems from XML, add imports,
 * build synchronously or through a completion callback, and check states, events, generated files
 * and error cases.
 */
namespace torneTec.Veos.Common.Components.SystemBuilder.Tests
{
    using torneTec.Veos.Common.Components.SystemBuilder.Exceptions;
    using torneTec.Veos.Common.Libraries.BuilderTypes.Build;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Schema;
    using Xunit;

    /// <summary>
    /// Tests of the jobs of the system builder, each in its own temp folder.
    /// </summary>
    public class SystemBuilderTests : IDisposable
    {
        private readonly SystemBuilder factory = new SystemBuilder();
        /// <summary>
        /// The folder is created when the instance is constructed, so each fact starts in an empty
        /// directory that no other fact shares.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory().FullName;

        public void Dispose() => Directory.Delete(folder, true);

        [Fact]
        public void ListsGccAsDefaultTsm()
        {
            // Single fails the test unless exactly one TSM uses gcc. Its TSM string is expected to
            // be the board, "_gcc_" and the compiler version joined together.
            var tsm = factory.AvailableTsmList.Single(t => t.CompilerName == "gcc");
            Assert.Same(tsm, factory.DefaultTsm);
            Assert.Equal(tsm.TargetBoard + "_gcc_" + tsm.CompilerVersion, tsm.TsmString);
        }

        [Fact]
        public void CreatesBlankSystem()
        {
            var id = Guid.NewGuid();
            var system = factory.CreateSimulationSystemBuilder(id);
            Assert.Equal(id.ToString(), system.Name);
            Assert.Empty(system.VpuBuilders);
        }

        [Fact]
        public void LoadsSystemFromSourceFile()
        {
            // The second Vpu has no Name attribute, so its name is expected to come from the base
            // file name without extension, "b" for b.c. The relative TargetDirectory 'out' is
            // expected to resolve against the folder of the XML file.
            var system = factory.CreateSimulationSystemBuilder(Write("s.xml", "<SimulationSystem TargetDirectory='out'><Vpu BaseFile='a.c' Name='A'/><Vpu BaseFile='b.c'/></SimulationSystem>"));
            Assert.Equal(new[] { "A", "b" }, system.VpuBuilders.Select(vpu => vpu.Name));
            Assert.Equal(Path.Combine(folder, "out"), system.TargetDirectory);
            // A Vpu element without BaseFile must fail schema validation, and a null path must be
            // refused before any file is read.
            Assert.Throws<XmlSchemaValidationException>(() => factory.CreateSimulationSystemBuilder(Write("x.xml", "<SimulationSystem><Vpu/></SimulationSystem>")));
            Assert.Throws<ArgumentNullException>(() => factory.CreateSimulationSystemBuilder((string)null));
        }

        [Fact]
        public void RefusesDuplicateBaseFile()
        {
            var system = System("int a;");
            // This path differs from vpu0.c in both folder and letter case, yet it is still
            // refused. Base files are therefore expected to clash by file name alone, ignoring
            // case.
            Assert.Throws<ExportException>(() => system.AddNewVpuBuilder(Path.Combine(folder, "other", "VPU0.C")));
        }

        [Fact]
        public void LinksMakePackageFromXmlFile()
        {
            var system = System("int a;");
            var vpu = system.VpuBuilders.Single();
            Write("p.c", "int fromPackage = 2;");
            // The path is passed as object, and p.c must be linked into the VPU, since its
            // variable has to appear in the generated variable description.
            vpu.AddAdditionalImport((object)Write("p.xml", "<ModuleConfiguration><File Name='p.c'/></ModuleConfiguration>"));
            Assert.Equal(BuildState.Valid, system.BuildSynchronous());
            Assert.Contains("fromPackage", File.ReadAllText(vpu.LastBuildResult.GeneratedVariableDescriptionFile));
        }

        [Fact]
        public void RefusesUnsupportedImports()
        {
            var vpu = System("int a;").VpuBuilders.Single();
            Assert.Throws<ArgumentException>(() => vpu.AddAdditionalImport(42));
            // Assert.Throws matches the exact type Exception. A root element other than
            // ModuleConfiguration is refused, and so is a listed file that is not a C source.
            Assert.Throws<Exception>(() => vpu.AddAdditionalImport(Write("x.xml", "<Other/>")));
            Assert.Throws<Exception>(() => vpu.AddAdditionalImport(Write("y.xml", "<ModuleConfiguration><File Name='y.txt'/></ModuleConfiguration>")));
            vpu.AddAdditionalImport(vpu.CreateNewMakePackage<MakePackage>());
            // Once one make package created by the VPU is added, a second one is refused.
            Assert.Throws<InvalidOperationException>(() => vpu.AddAdditionalImport(vpu.CreateNewMakePackage<MakePackage>()));
        }

        [Fact]
        public void PrepareBuildNeedsBaseFile()
        {
            var vpu = factory.CreateSimulationSystemBuilder(Guid.NewGuid()).AddNewVpuBuilder(Path.Combine(folder, "missing.c"));
            // The base file is never written, so preparing the build has to fail.
            Assert.Throws<FileNotFoundException>(() => vpu.PrepareBuild());
        }

        [Fact]
        public void BuildsTwoVpus()
        {
            var system = System("int speed = 3; double gain;", "const int limit = 7;");
            var progress = new List<uint>();
            var finished = new List<ITargetBuilderBase>();
            system.BuildProgressChanged += progress.Add;
            // Finished events are expected for each VPU in the order they were added, and for the
            // system itself last. The final progress report is expected to be 100.
            factory.OnTargetBuildFinished += (source, state) => finished.Add(source);
            Assert.Equal(BuildState.Valid, system.BuildSynchronous());
            Assert.Equal(100u, progress.Last());
            Assert.Equal(system.VpuBuilders.Append<ITargetBuilderBase>(system), finished);
            // BuiltVpus is expected in the order the VPUs were added, so files[0] belongs to
            // vpu0.c.
            var files = system.LastBuildResult.BuiltVpus.Select(vpu => File.ReadAllText(vpu.GeneratedVariableDescriptionFile)).ToList();
            Assert.Contains("\"speed\"", files[0]);
            Assert.Contains("\"gain\"", files[0]);
            Assert.Contains("\"limit\"", files[1]);
            Assert.True(File.Exists(system.LastBuildResult.GeneratedMetaDataFile));
        }

        [Fact]
        public void ChecksPreconditions()
        {
            var blank = factory.CreateSimulationSystemBuilder(Guid.NewGuid());
            // Without a TargetDirectory the build fails first. Once a directory is set, the next
            // check is for an empty VPU list, with this exact message.
            Assert.Throws<SystemBuilderException>(() => blank.BuildSynchronous());
            blank.TargetDirectory = folder;
            Assert.Equal("No VPUs defined!", Assert.Throws<InvalidOperationException>(() => blank.BuildSynchronous()).Message);
            var system = System("int a;");
            Exception running = null;
            // The ??= operator keeps only the first recorded result. A nested build started from
            // inside a progress report must be refused while the outer build runs.
            system.BuildProgressChanged += percent => running ??= Record.Exception(() => system.BuildSynchronous());
            system.BuildSynchronous();
            Assert.Equal("Another build process is currently running.", running.Message);
        }

        [Fact]
        public void CompileErrorMakesVpuInvalid()
        {
            var system = System("int a = ;");
            object sender = null;
            // GenerationError has to name the VPU whose source failed to compile as its sender,
            // not the system.
            system.GenerationError += (source, exception) => sender = source;
            Assert.Equal(BuildState.Invalid, system.BuildSynchronous());
            Assert.Same(system.VpuBuilders.Single(), sender);
        }

        [Fact]
        public async Task BuildCallsCompletionHandler()
        {
            var system = System("int a;");
            var done = new TaskCompletionSource<BuildState>();
            // Build does not wait for the result. The callback completes the task source, which
            // the test then awaits.
            system.Build((result, state) => done.SetResult(state));
            Assert.Equal(BuildState.Valid, await done.Task);
        }

        [Fact]
        public void StopFromProgressStopsBuild()
        {
            var system = System("int a;", "int b;");
            // Stop is called from every progress report. The build must end as Stopped, with only
            // one of the two VPUs built.
            system.BuildProgressChanged += percent => system.Stop();
            Assert.Equal(BuildState.Stopped, system.BuildSynchronous());
            Assert.Single(system.LastBuildResult.BuiltVpus);
        }

        [Fact]
        public void RecompilesOnlyChangedSources()
        {
            var system = System("int a;");
            system.BuildSynchronous();
            var module = system.VpuBuilders.Single().LastBuildResult.ModuleFile;
            // Setting an old timestamp on the module shows whether a rebuild rewrites it. With
            // unchanged sources it must stay as set; after vpu0.c changes, it must differ.
            var time = new DateTime(2000, 1, 1);
            File.SetLastWriteTimeUtc(module, time);
            system.BuildSynchronous();
            Assert.Equal(time, File.GetLastWriteTimeUtc(module));
            File.AppendAllText(Path.Combine(folder, "vpu0.c"), "int b;");
            system.BuildSynchronous();
            Assert.NotEqual(time, File.GetLastWriteTimeUtc(module));
        }

        [Fact]
        public void WithoutTsmWritesMetaDataOnly()
        {
            var system = System("int a;");
            // With no TSM the VPU is not compiled. Only metadata is written, the state is
            // ValidNoSimulationPossible, and no module file exists.
            system.VpuBuilders.Single().TargetPlatform.Tsm = null;
            Assert.Equal(BuildState.ValidNoSimulationPossible, system.BuildSynchronous());
            Assert.Null(system.LastBuildResult.BuiltVpus.Single().ModuleFile);
        }

        private string Write(string name, string text)
        {
            // The assignment inside the call replaces name with the full path in the temp folder,
            // and that path is what the method returns.
            File.WriteAllText(name = Path.Combine(folder, name), text);
            return name;
        }

        /// <summary>
        /// Each source is written as vpuN.c, where N is its index, and the system gets a new random
        /// Guid as its name.
        /// </summary>
        private ISimulationSystemBuilder System(params string[] sources)
        {
            var system = factory.CreateSimulationSystemBuilder(Guid.NewGuid());
            system.TargetDirectory = Path.Combine(folder, "out");
            for (var i = 0; i < sources.Length; i++)
            {
                system.AddNewVpuBuilder(Write("vpu" + i + ".c", sources[i]));
            }

            return system;
        }
    }
}
