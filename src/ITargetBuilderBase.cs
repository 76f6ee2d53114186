namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Components.SystemBuilder.Delegates;
    using System;

    /// <summary>
    /// Interface with all main methods and properties of a build target (system builder, VPU builder, ...)
    /// </summary>
    public interface ITargetBuilderBase
    {
        #region Events

        /// <summary>
        /// Fires an event with percentage of the current build process.
        /// For some build targets event is raised multiple times and ends with 100%.
        /// </summary>
        event BuildProgressChangedEventHandler BuildProgressChanged;

        /// <summary>
        /// Event is raised if an error was reported in generation process.
        /// </summary>
        event GenerationErrorEventHandler GenerationError;

        #endregion Events

        /// <summary>
        /// Gets the identification for this target builder (used in meta information file after a successful build).
        /// </summary>
        /// <value>
        /// The identification of this target builder.
        /// </value>
        Guid Id { get; }

        /// <summary>
        /// Gets or sets the name of this target builder.
        /// </summary>
        /// <value>
        /// The name of this target builder.
        /// </value>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the optional description of this target builder.
        /// </summary>
        /// <value>
        /// Optional description of this target builder.
        /// </value>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the author of this target builder.
        /// </summary>
        /// <value>
        /// The author of this target builder.
        /// </value>
        string Author { get; set; }

        /// <summary>
        /// Gets or sets the target directory of this target builder.
        /// </summary>
        /// <value>
        /// The target directory of this target builder.
        /// </value>
        string TargetDirectory { get; set; }

        /// <summary>
        /// Gets the current state taken directly from the builder object (no reference counting needed).
        /// </summary>
        /// <value>
        /// Current generation state (see <see cref="BuildState" />).
        /// </value>
        BuildState State { get; }

        /// <summary>
        /// Stops the current build process.
        /// </summary>
        void Stop();

        /// <summary>
        /// Aborts the build process (Kills all running build and configuration tools).
        /// </summary>
        /// <param name="millisecondsTimeout">Wait for a maximum count of milliseconds and then kill all processes (Default: 20000ms).</param>
        void Abort(uint millisecondsTimeout);
    }
}
