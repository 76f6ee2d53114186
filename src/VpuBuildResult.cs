namespace torneTec.Veos.Common.Components.SystemBuilder
{
    /// <summary>
    /// Files made by the build of a VPU.
    /// </summary>
    public class VpuBuildResult : IVpuBuildResult
    {
        /// <inheritdoc />
        public string ModuleFile { get; internal set; }

        /// <inheritdoc />
        public string SymbolTableFile { get; internal set; }

        /// <inheritdoc />
        public string GeneratedVariableDescriptionFile { get; internal set; }

        /// <inheritdoc />
        public string GeneratedMetaDataFile { get; internal set; }
    }
}
