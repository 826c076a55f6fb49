// Stand-in for PrizMetrik.GdtAnalysis.GdtObject (base of parts, features, datums and annotations).
namespace PrizMetrik.GdtAnalysis
{
    public abstract class GdtObject
    {
        public enum GdtStandard
        {
            NONE,
            Custom,
            Asme_14_5_2018,
            BestFit,
            Uni_Measure_Uncertainty_for_GD_T,
            Uni_Measure_One_Plus_Approximation,
            Uni_Measure_85th_Percentile,
            Uni_Measure_97_5th_Percentile
        }

        public string Name { get; set; }

        /// <summary>
        /// The evaluation engine is not part of this stand-in: every evaluation request is answered with
        /// this fatal message and a false return.
        /// </summary>
        protected static bool ReportEngineAbsent(CommandErrorMessageCollection msgs)
        {
            msgs?.Add(new ErrorMessage(ErrorMessage.EngineAbsentNumber, ErrorMessage.EngineAbsentText, ErrorMessage.Severity.Fatal));
            return false;
        }
    }
}
