namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.Build;

    /// <summary>
    /// Generic build settings of a VPU (no setting is defined yet).
    /// </summary>
    public class VpuConfiguration : IVpuConfiguration
    {
    }
}
