namespace torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration
{
    /// <summary>
    /// Code analysis settings of a VPU.
    /// </summary>
    public interface IAnalysisSettings
    {
    }
}
