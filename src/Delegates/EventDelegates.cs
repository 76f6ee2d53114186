namespace torneTec.Veos.Common.Components.SystemBuilder.Delegates
{
    using System;

    /// <summary>
    /// This method is called if an error was reported during the build process.
    /// </summary>
    /// <param name="sender">The sender of this event (if null: error occurred outside a VPU builder).</param>
    /// <param name="exception">
    /// The exception with all relevant information about the build error.
    /// </param>
    public delegate void GenerationErrorEventHandler(object sender, Exception exception);

    /// <summary>
    /// Method will be invoked if a build step (from a build process) is completed.
    /// </summary>
    /// <param name="source">The source of this VPU or System builder (<see cref="ITargetBuilderBase"/>).</param>
    /// <param name="resultOfTheLastBuild">The result of the last build (<see cref="BuildState"/>).</param>
    public delegate void SystemBuilderFinishedEventHandler(ITargetBuilderBase source, BuildState resultOfTheLastBuild);
}
