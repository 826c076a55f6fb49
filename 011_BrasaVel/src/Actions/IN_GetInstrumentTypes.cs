using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using BrasaVel.Actions.Base;
using GARSALIA.Instruments.PluginSupport;
using BrasaVel.Data;
using System.Text.RegularExpressions;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets list of instrument types (for available instrument plugins).
    /// </summary>
    [ExposeToScripting(Description = "Get a listing of available instrument types.")]
    public class IN_GetInstrumentTypes : ScriptingCommand
    {
        protected override async Task RunTask()
        {
            InstrumentNames = InstrumentPluginManager.GetAllInstrumentNames();
        }

        /// <summary>
        /// Contains list of instrument names (available instrument plugins).  Set after Run().
        /// </summary>
        [Output(description: "Instrument types listing - set after Run().")]
        public List<string> InstrumentNames { get; private set; }

        /// <summary>
        /// Filters instrument types list by regex pattern.  See Regex documentation for usage.
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        [ScriptableMethod(description: "Search resulting string list by regex.  Returns 1st occurrence.")]
        public string FindByRegEx(string pattern)
        {
            var filteredItems = new List<string>();

            try
            {
                Regex regExpr = new Regex(pattern);
                // Throws if Run has not been called, because InstrumentNames is still null. That
                // error is also reported as a pattern error.
                foreach (var item in InstrumentNames)
                {
                    if (regExpr.IsMatch(item))
                    {
                        filteredItems.Add(item);
                    }
                }
            }
            catch (Exception e)
            {
                throw new ScriptCommandException("Error in Regex pattern - " + e.Message, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            // Returns an empty string when nothing matches, and only the first match in list order
            // when several do.
            var result = "";
            if (filteredItems.Count > 0)
                result = filteredItems[0];
            return result;
        }
    }
}
