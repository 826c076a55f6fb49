// Stand-in for PrizMetrik.GdtAnalysis.CommandErrorMessageCollection (the messages of one engine call).
namespace PrizMetrik.GdtAnalysis
{
    public class CommandErrorMessageCollection : List<ErrorMessage>
    {
    }
}
