namespace torneTec.Veos.Common.Libraries.BuilderTypes.Build
{
    /// <summary>
    /// Generic build settings of a VPU.
    /// </summary>
    public interface IVpuConfiguration
    {
    }
}
