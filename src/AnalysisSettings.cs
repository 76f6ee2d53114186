namespace torneTec.Veos.Common.Components.SystemBuilder
{
    using torneTec.Veos.Common.Libraries.BuilderTypes.CodeGeneration;

    /// <summary>
    /// Code analysis settings of a VPU (no setting is defined yet).
    /// </summary>
    public class AnalysisSettings : IAnalysisSettings
    {
    }
}
