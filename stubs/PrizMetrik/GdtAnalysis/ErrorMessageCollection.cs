// Stand-in for PrizMetrik.GdtAnalysis.ErrorMessageCollection (the engine message catalogue).
namespace PrizMetrik.GdtAnalysis
{
    public class ErrorMessageCollection : List<ErrorMessage>
    {
        /// <summary>Fills the collection with every message the engine can raise.</summary>
        public void GetRawErrorMessages()
        {
            Clear();
            Add(new ErrorMessage(ErrorMessage.EngineAbsentNumber, ErrorMessage.EngineAbsentText, ErrorMessage.Severity.Fatal));
        }
    }
}
