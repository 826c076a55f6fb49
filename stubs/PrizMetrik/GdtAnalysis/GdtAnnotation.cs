// Stand-in for PrizMetrik.GdtAnalysis.GdtAnnotation (a tolerance check on a feature).
namespace PrizMetrik.GdtAnalysis
{
    public abstract class GdtAnnotation : GdtObject
    {
        public enum GdtEvaluationStatus
        {
            NotOk,
            Pass,
            Fail
        }

        protected readonly List<object> _results = new List<object>();

        /// <summary>NotOk until an evaluation decides Pass or Fail.</summary>
        public GdtEvaluationStatus Status { get; protected set; } = GdtEvaluationStatus.NotOk;
        public GdtFeature Feature { get; set; }
        public double Tolerance { get; set; }
        /// <summary>NaN until evaluated.</summary>
        public double MeasuredDeviation { get; protected set; } = double.NaN;

        /// <summary>Per-feature results of the last evaluation; empty when not evaluated.</summary>
        public List<object> GetResults() => _results;

        public bool CheckPerStandardWithMsgs(GdtStandard standard, bool semantic, CommandErrorMessageCollection msgs) => ReportEngineAbsent(msgs);

        public bool EvaluatePerStandardWithMsgs(GdtStandard standard, CommandErrorMessageCollection msgs)
        {
            Status = GdtEvaluationStatus.NotOk;
            MeasuredDeviation = double.NaN;
            _results.Clear();
            return ReportEngineAbsent(msgs);
        }
    }
}
