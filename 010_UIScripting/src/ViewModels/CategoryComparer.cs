using System.Collections.Generic;

namespace UI.Scripting.ViewModels;

internal class CategoryComparer : IComparer<string>
{
    public int Compare(string x, string y)
    {
        // A name that does not parse as a HelpCategory sorts after the other value. Equal
        // categories, and two names that do not parse, return 0.
        if (System.Enum.TryParse(x, out ScriptHelpViewModel.HelpCategory ax))
            if (System.Enum.TryParse(y, out ScriptHelpViewModel.HelpCategory ay))
                return (ax > ay ? 1 : ax < ay ? -1 : 0);
            else return -1;
        if (System.Enum.TryParse(y, out ScriptHelpViewModel.HelpCategory _))
            return 1;
        return 0;
    }
}
