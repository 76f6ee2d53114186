namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;

    /// <summary>
    /// Target platform of a VPU: the TSM it is compiled with.
    /// </summary>
    public class TargetPlatform : ITargetPlatform
    {
        /// <inheritdoc />
        public ITsmInformation Tsm { get; set; }
    }
}
