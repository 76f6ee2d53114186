namespace torneTec.Veos.Common.Components.SystemBuilder
{
    /// <summary>
    ///  Returns information about the result of a system or target builder. 
    /// </summary>
    public interface IBuildResultBase
    {
        /// <summary>
        /// Gets an optional file name (with extension .vecd) of the meta data file written after a successful generation/build.
        /// </summary>
        /// <value>
        /// The generated meta data file containing identification information about the source (XML) file of the <see cref="ISimulationSystemBuilder"/> 
        /// and the user code file(s) used.
        /// </value>
        string GeneratedMetaDataFile { get; }
    }
}
