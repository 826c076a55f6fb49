/*
 * Extension that fetches the colorizable output for each listed output type of an object, in list
 * order, and drops the null results.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace GARSALIA.Data.Metrology.Interfaces
{
    public static class ColorizedOutputExtensions
    {
        public static List<IHaveColorizableData> GetColorizedOutputs(this IHaveColorizedOutput toyWithColorizedOutputs)
        {
            return toyWithColorizedOutputs.ColorizedOutputTypes.Select(toyWithColorizedOutputs.GetColorizableOutput).Where(output => output is not null).ToList();
        }
    }
}
