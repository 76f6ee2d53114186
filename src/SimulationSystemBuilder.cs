/*
 * Holds an ordered list of VPU builders and builds them one after another into a shared target
 * directory, then writes a system meta data file listing each built VPU. Start checks the
 * preconditions and marks the system Running under a lock. Run does the work, either on the
 * caller's thread or on the thread pool, and ends by storing LastBuildResult, setting State and
 * notifying the factory. Stop and Abort reach a running build through a volatile flag and by
 * forwarding to each VPU builder, and VPU errors are relayed through this object's GenerationError
 * event.
 */
namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Components.SystemBuilder.Delegates;
    using torneTec.Veos.Common.Components.SystemBuilder.Exceptions;
    using torneTec.Veos.Common.Libraries.Logging;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml.Linq;

    /// <summary>
    /// Defines a simulation system and builds its VPUs.
    /// </summary>
    public class SimulationSystemBuilder : ISimulationSystemBuilder
    {
        /// <summary>
        /// Supplies the default TSM for new VPUs and receives the finished notifications of each
        /// VPU and of the system.
        /// </summary>
        private readonly SystemBuilder factory;
        private readonly List<VpuBuilder> vpus = new List<VpuBuilder>();
        /// <summary>
        /// Written by Stop from another thread and read by the build loop, hence volatile.
        /// </summary>
        private volatile bool stopRequested;

        internal SimulationSystemBuilder(SystemBuilder factory, Guid id)
        {
            this.factory = factory;
            Id = id;
            Name = id.ToString();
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
        public IEnumerable<IVpuBuilder> VpuBuilders => vpus;

        /// <inheritdoc />
        public bool EnableLogging { get; set; }

        /// <inheritdoc />
        public ISimulationSystemBuildResult LastBuildResult { get; private set; }

        /// <inheritdoc />
        public bool ConnectVpuPortsAfterBuild { get; set; }

        /// <summary>
        /// Gets or sets the full path of the source (XML) file the system was loaded from, or null.
        /// </summary>
        internal string SourceFile { get; set; }

        /// <inheritdoc />
        public IVpuBuilder AddNewVpuBuilder(string baseFileName, Guid vpuId)
        {
            // Uniqueness is by file name only, ignoring folder and case, so dir1/Engine.c and
            // dir2/engine.C collide.
            if (vpus.Any(vpu => string.Equals(Path.GetFileName(vpu.BaseFile), Path.GetFileName(baseFileName), StringComparison.OrdinalIgnoreCase)))
            {
                throw new ExportException("FileName of the VPUBuilder has to be unique!");
            }

            var builder = new VpuBuilder(baseFileName, vpuId, factory.DefaultTsm);
            // Relays each VPU error to this system's subscribers, keeping the VPU as sender.
            builder.GenerationError += (sender, exception) => GenerationError?.Invoke(sender, exception);
            vpus.Add(builder);
            return builder;
        }

        /// <inheritdoc />
        public IVpuBuilder AddNewVpuBuilder(string baseFileName)
        {
            return AddNewVpuBuilder(baseFileName, Guid.NewGuid());
        }

        /// <inheritdoc />
        public void Build(BuildCompletedHandler completionAction)
        {
            // Start runs on the caller's thread so its precondition exceptions reach the caller;
            // only Run moves to the thread pool.
            Start();
            Task.Run(() =>
            {
                var state = Run();
                completionAction?.Invoke(LastBuildResult, state);
            });
        }

        /// <inheritdoc />
        public BuildState BuildSynchronous()
        {
            Start();
            return Run();
        }

        /// <inheritdoc />
        public void Stop()
        {
            if (State == BuildState.Running)
            {
                // The loop stops before the next VPU, the running VPU stops at its next progress
                // check, and Run still writes the meta data.
                stopRequested = true;
                vpus.ForEach(vpu => vpu.Stop());
            }
        }

        /// <inheritdoc />
        public void Abort(uint millisecondsTimeout)
        {
            Stop();
            // A timeout of uint.MaxValue wraps to -1, which SpinUntil treats as an infinite wait;
            // afterwards any VPU still running has its tool process killed.
            SpinWait.SpinUntil(() => State != BuildState.Running, (int)millisecondsTimeout);
            vpus.ForEach(vpu => vpu.Abort(0));
        }

        private void Start()
        {
            // The lock makes the Running check and the set one step, so two concurrent starts
            // can't both pass.
            lock (vpus)
            {
                if (TargetDirectory == null)
                {
                    throw new SystemBuilderException("A target has to be set before building the system.");
                }

                if (State == BuildState.Running)
                {
                    throw new InvalidOperationException("Another build process is currently running.");
                }

                if (vpus.Count == 0)
                {
                    throw new InvalidOperationException("No VPUs defined!");
                }

                stopRequested = false;
                State = BuildState.Running;
            }
        }

        private BuildState Run()
        {
            var results = new List<IVpuBuildResult>();
            string metaDataFile = null;
            BuildState state;
            try
            {
                for (var i = 0; i < vpus.Count && !stopRequested; i++)
                {
                    Log("Building VPU " + vpus[i].Name);
                    // A VPU's own target directory overrides the system's; the factory is told the
                    // state of each VPU as soon as it finishes.
                    factory.RaiseTargetBuildFinished(vpus[i], vpus[i].Build(vpus[i].TargetDirectory ?? TargetDirectory, EnableLogging));
                    results.Add(vpus[i].LastBuildResult);
                    // Percent is integer division over all VPUs: with three VPUs it reports 33, 66
                    // and 100.
                    BuildProgressChanged?.Invoke((uint)((i + 1) * 100 / vpus.Count));
                }

                // After a stop only the VPUs actually built are listed, in build order.
                var built = vpus.Take(results.Count).ToList();
                var states = built.Select(vpu => vpu.State).ToList();
                // The worst state wins in this order: Stopped, then Invalid, then
                // ValidNoSimulationPossible, otherwise Valid.
                state = stopRequested || states.Contains(BuildState.Stopped) ? BuildState.Stopped : states.Contains(BuildState.Invalid) ? BuildState.Invalid
                    : states.Contains(BuildState.ValidNoSimulationPossible) ? BuildState.ValidNoSimulationPossible : BuildState.Valid;
                Log("Writing the meta data of " + Name);
                Directory.CreateDirectory(TargetDirectory);
                // A null Source element is dropped by XElement, so systems created without a
                // source file have none; a VPU without meta data gets an empty MetaDataFile
                // attribute.
                var metaData = new XElement("SimulationSystem", new XAttribute("Id", Id), new XAttribute("Name", Name), new XAttribute("ConnectVpuPortsAfterBuild", ConnectVpuPortsAfterBuild),
                    SourceFile == null ? null : new XElement("Source", new XAttribute("File", SourceFile), new XAttribute("Hash", VpuBuilder.Hash(SourceFile))),
                    built.Select(vpu => new XElement("Vpu", new XAttribute("Id", vpu.Id), new XAttribute("Name", vpu.Name), new XAttribute("State", vpu.State),
                        new XAttribute("MetaDataFile", vpu.LastBuildResult.GeneratedMetaDataFile ?? string.Empty))));
                // The file is named after the system, e.g. Name "Plant" gives Plant.vecd in the
                // target directory.
                metaData.Save(metaDataFile = Path.Combine(TargetDirectory, Name + ".vecd"));
            }
            catch (Exception exception)
            {
                // Logged regardless of EnableLogging and raised with a null sender; results
                // gathered before the failure are kept.
                Logger.Log(exception.Message, LogLevel.Error, 0);
                GenerationError?.Invoke(null, exception);
                state = BuildState.Invalid;
            }

            // LastBuildResult is stored before State leaves Running, and the factory event comes
            // last, so waiters and handlers see the new result.
            LastBuildResult = new SimulationSystemBuildResult { BuiltVpus = results, GeneratedMetaDataFile = metaDataFile };
            State = state;
            factory.RaiseTargetBuildFinished(this, state);
            return state;
        }

        private void Log(string message)
        {
            if (EnableLogging)
            {
                Logger.Log(message, LogLevel.Info, 0);
            }
        }
    }
}
