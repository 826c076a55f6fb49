// Stand-in for PrizMetrik.GdtAnalysis.ErrorMessage (an engine message).
namespace PrizMetrik.GdtAnalysis
{
    public class ErrorMessage
    {
        public enum Severity
        {
            NoError,
            Info,
            Warning,
            Severe,
            Fatal
        }

        /// <summary>The one message this stand-in raises: no evaluation engine is present.</summary>
        public const int EngineAbsentNumber = 1;
        public const string EngineAbsentText = "The PrizMetrik GD&T evaluation engine is not available.";

        public ErrorMessage(int errorNumber, string errorString, Severity errorSeverity)
        {
            ErrorNumber = errorNumber;
            ErrorString = errorString;
            ErrorSeverity = errorSeverity;
        }

        public int ErrorNumber { get; }
        public string ErrorString { get; }
        public Severity ErrorSeverity { get; }
        public string ReplaceableText1 { get; set; } = "";
        public string ReplaceableText2 { get; set; } = "";
    }
}
