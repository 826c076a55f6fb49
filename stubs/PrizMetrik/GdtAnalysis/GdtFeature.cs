// Stand-in for PrizMetrik.GdtAnalysis.GdtFeature (a part feature).
namespace PrizMetrik.GdtAnalysis
{
    public abstract class GdtFeature : GdtObject
    {
        /// <summary>Fits the actual feature from its points; needs the engine.</summary>
        public bool EvaluateWithMsgs(CommandErrorMessageCollection msgs) => ReportEngineAbsent(msgs);
    }
}
