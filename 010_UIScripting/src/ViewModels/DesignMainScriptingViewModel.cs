/*
 * Supplies a MainScriptingViewModel that can be created without arguments and comes pre-filled
 * with fixed sample output.
 */
namespace UI.Scripting.ViewModels;

public class DesignMainScriptingViewModel : MainScriptingViewModel
{
    public DesignMainScriptingViewModel() : base(null, null, null)
    {
        // The sample mixes long lines, lines run together and a blank line, so output layout shows
        // with wrapping content; this relies on the base having set up Helper even though all
        // three dependencies passed are null.
        Helper.ExecutionService.ExecutionOutput = @"
this is a test of some really long output
this is a test of some really long output
this is a test of some really long output
this is a test of some really long output
this is a test of some really long output
this is a test of some really long outputthis is a test of some really long output
this is a test of some really long output
this is a test of some really long output this is a test of some really long output
this is a test of some really long output
this is a test of some really long output

this is a test of some really long outputthis is a test of some really long outputthis is a test of some really long output
this is a test of some really long output
this is a test of some really long output
this is a test of some really long output
this is a test of some really long output
";


    }
}
