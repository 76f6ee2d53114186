namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Components.SystemBuilder.Delegates;
    using torneTec.Veos.Common.Components.SystemBuilder.Exceptions;
    using System.Collections.Generic;

    /// <summary>
    /// A system builder (SimBuilder) defines a simulation system and triggers generation of a simulation system (with one or more VPUs) 
    /// </summary>
    public interface ISimulationSystemBuilder : ITargetBuilderBase
    {
        /// <summary>
        /// Gets a list of all VpuBuilders associated with this SimulationSystem.
        /// </summary>
        /// <value>The vpu builders list (of all associated <see cref="IVpuBuilder"/>).</value>
        IEnumerable<IVpuBuilder> VpuBuilders { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the logging of generation process is enabled (generates more detailed messages).
        /// If messages should be passed to a custom logging instance use the respective method <see cref="torneTec.Veos.Common.Libraries.Logging.Logger.Log(string, torneTec.Veos.Common.Libraries.Logging.LogLevel, int)" />.
        /// </summary>
        /// <value>
        ///   <c>true</c> if logging is enabled; otherwise, <c>false</c>.
        /// </value>
        bool EnableLogging { get; set; }

        /// <summary>
        /// Gets the last build result reported after building of the system is finished.
        /// Value is <c>null</c> if no build was performed before.
        /// </summary>
        /// <value>The last build result or null.</value>
        ISimulationSystemBuildResult LastBuildResult { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the VPU-ports should be automatically connected after the build process is finished.
        /// </summary>
        /// <value>
        /// <c>true</c> if the VPU ports should be connected after the build process is finished (and required modules are loaded into the PVE); otherwise, <c>false</c>.
        /// </value>
        bool ConnectVpuPortsAfterBuild { get; set; }

        /// <summary>
        /// Adds a new VPU builder to this system builder.
        /// </summary>
        /// <param name="baseFileName">Name of the base file for this VPU.</param>
        /// <param name="vpuId">The given VPU identification (<see cref="torneTec.Veos.Common.Libraries.BuilderTypes.Build.IBuildObject.Id" />)</param>
        /// <returns>Created VPU builder instance (<see cref="IVpuBuilder"/>).</returns>
        IVpuBuilder AddNewVpuBuilder(string baseFileName, System.Guid vpuId);

        /// <summary>
        /// Adds a new VPU builder to this system builder and autogenerates a new vpu identification.
        /// </summary>
        /// <param name="baseFileName">Name of the base file for this VPU.</param>
        /// <returns>Created VPU builder instance (<see cref="IVpuBuilder"/>).</returns>
        /// <exception cref="ExportException">FileName of the VPUBuilder has to be unique!</exception>
        IVpuBuilder AddNewVpuBuilder(string baseFileName);

        /// <summary>
        /// Start asynchronous building of the system.
        /// </summary>
        /// <param name="completionAction">A delegate with a method to execute once code execution is done.</param>
        /// <exception cref="SystemBuilderException">A target has to be set before building the system.</exception>
        /// <exception cref="System.InvalidOperationException">Another build process is currently running.
        /// or
        /// No VPUs defined!</exception>
        void Build(BuildCompletedHandler completionAction);

        /// <summary>
        /// Start building synchronous of the system.
        /// </summary>
        /// <returns>Returns the current <see cref="BuildState" />.</returns>
        /// <exception cref="SystemBuilderException">A target has to be set before building the system.</exception>
        /// <exception cref="System.InvalidOperationException">Another build process is currently running.
        /// or
        /// No VPUs defined!</exception>
        BuildState BuildSynchronous();
    }
}
