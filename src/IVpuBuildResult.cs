namespace torneTec.Veos.Common.Components.SystemBuilder
{
    /// <summary>
    /// Result of the build process of a <see cref="IVpuBuilder"/>
    /// </summary>
    public interface IVpuBuildResult : IBuildResultBase
    {
        /// <summary>
        /// Gets the generated module file used to load the VPU into the PVE (in the subdirectory ".\.build\Modules").
        /// </summary>
        /// <value>
        /// Module file (*.vpu, *.vvpu, *.hrt).
        /// </value>
        string ModuleFile { get; }

        /// <summary>
        /// Gets the generated map file containing a variable and function address table (in the subdirectory ".\.build\Modules").
        /// </summary>
        /// <value>
        /// Symbol table file (*.map).
        /// </value>
        string SymbolTableFile { get; }

        /// <summary>
        /// Gets the generated variable description file for automation interface mapping (in the subdirectory ".\.build\Modules").
        /// </summary>
        /// <value>
        /// Variable description file (*.vvar).
        /// </value>
        string GeneratedVariableDescriptionFile { get; }
    }
}
