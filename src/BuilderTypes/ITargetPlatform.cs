namespace torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration
{
    using torneTec.Veos.Common.Components.SystemBuilder;

    /// <summary>
    /// Target platform (TSM options) a VPU is compiled for.
    /// </summary>
    public interface ITargetPlatform
    {
        /// <summary>
        /// Gets or sets the TSM the VPU is compiled with.
        /// </summary>
        /// <value>The TSM information, or null if none is available.</value>
        ITsmInformation Tsm { get; set; }
    }
}
