namespace torneTec.Veos.Common.Components.SystemBuilder.Delegates
{
    /// <summary>
    /// Method of this delegate can be called if the build process is finished.
    /// </summary>
    /// <param name="buildResult">The result of the build.</param>
    /// <param name="buildState">The build state (see <see cref="BuildState" />) of the last build.</param>
    public delegate void BuildCompletedHandler(ISimulationSystemBuildResult buildResult, BuildState buildState);

    /// <summary>
    /// This method is called if at least one of the underlying build jobs is finished to inform about the current progress of the build.
    /// </summary>
    /// <param name="percent">The current percentage of build progress.</param>
    public delegate void BuildProgressChangedEventHandler(uint percent);
}
