namespace torneTec.Veos.Common.Components.SystemBuilder
{
    /// <summary>
    /// Current build state of a <see cref="ISimulationSystemBuilder"/> or target file generator.
    /// </summary>
    public enum BuildState
    {
        /// <summary>
        /// Build state is undefined.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Build is running currently.
        /// </summary>
        Running,

        /// <summary>
        /// Build was stopped (by the user).
        /// </summary>
        Stopped,

        /// <summary>
        /// Everything was generated/valid (including simulation possible, libraries are created).
        /// </summary>
        Valid,

        /// <summary>
        /// Everything was generated/valid beside simulation not possible (no libraries were created).
        /// </summary>
        ValidNoSimulationPossible,

        /// <summary>
        /// At least one file was generated not valid.
        /// </summary>
        Invalid
    }
}
