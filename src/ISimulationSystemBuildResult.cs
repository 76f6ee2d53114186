namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using System.Collections.Generic;

    /// <summary>
    /// Result of a system build request (of a <see cref="ISimulationSystemBuilder"/>)
    /// </summary>
    public interface ISimulationSystemBuildResult : IBuildResultBase
    {
        /// <summary>
        /// Gets a readonly enumeration of all built VPUs.
        /// </summary>
        /// <value>
        /// The built VPUs.
        /// </value>
        IEnumerable<IVpuBuildResult> BuiltVpus { get; }
    }
}
