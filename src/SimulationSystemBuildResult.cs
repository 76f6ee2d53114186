namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using System.Collections.Generic;

    /// <summary>
    /// Result of the build of a simulation system.
    /// </summary>
    public class SimulationSystemBuildResult : ISimulationSystemBuildResult
    {
        /// <inheritdoc />
        public IEnumerable<IVpuBuildResult> BuiltVpus { get; internal set; }

        /// <inheritdoc />
        public string GeneratedMetaDataFile { get; internal set; }
    }
}
