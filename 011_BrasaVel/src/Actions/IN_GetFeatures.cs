/*
 * Marked hard-deprecated in favour of IN_GetTypedObjects. RunTask fills Items with wrapped view
 * models for constructions and linear or angular dimensions in the current file.
 * FilterItemsByRegex then narrows Items by matching a pattern against each item's path, so it
 * gives results only after Run has filled Items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys;
using GARSALIA.Data.Metrology;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using BrasaVel.Data;
using GARSALIA.Data.Framework;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets ALL features in file.
    /// </summary>
    [Deprecated(DeprecationReason.FunctionalityChanged, "06/26/2024", DeprecationType.HardDeprecated, "IN_GetTypedObjects")]
    [ExposeToScripting(Description = "Gets items in file.  To be DEPRECATED and replaced by IN_GetTypedObjects.")]
    public class IN_GetFeatures : ScriptingCommand
    {
        /// <summary>
        /// Gets items in current file.  
        /// </summary>
        protected override async Task RunTask()
        {
            // An item is kept if its toy is a Construction or GeometryConstruction, or if the view
            // model itself is one of the four dimension view model types.
            Items = CurrentFacade.ViewModelManager.AllToyViewModels.Where(tvm => tvm.GetToy() is Construction ||
                                    tvm.GetToy() is GeometryConstruction ||
                                    tvm is LinearDimensionToyViewModel ||
                                    tvm is LinearDimensionFeatureViewModel ||
                                    tvm is AngularDimensionToyViewModel ||
                                    tvm is AngularDimensionFeatureViewModel)
                                   .Select(i => ObjectFactory.Wrap(i)).ToList();
        }

        [Output(description: "All Items in File")]
        public List<IN_Data> Items { get; private set; }

        /// <summary>
        /// Filters item list by regex pattern.  See Regex documentation for usage.
        /// </summary>
        /// <param name="pattern"></param>
        /// <returns></returns>
        [ScriptableMethod(description: "Filter items in file by regex pattern.  See Regex documentation for usage.")]
        public List<IN_Data> FilterItemsByRegex(string pattern)
        {
            var filteredItems = new List<IN_Data>();
            // When Run has not filled Items, or it is empty, an empty list is returned and the
            // pattern is never compiled.
            if (Items?.Any() ?? false)
            {
                IEnumerable<string> itemList = Items.Select(i => (i.Object as IExposeToy)?.GetToy()
                                                                      .GetPath(false));
                List<string> matchList = new List<string>();
                try
                {
                    // Compiling and matching share the try block, so an invalid pattern, or a null
                    // path from an item that exposes no toy, is reported as a regex pattern error.
                    // IsMatch is unanchored: "Plane" also matches "Plane12".
                    Regex regExpr = new Regex(pattern);
                    foreach (string item in itemList)
                    {
                        if (regExpr.IsMatch(item))
                        {
                            matchList.Add(item);
                        }
                    }
                }
                catch(Exception e)
                {
                    throw new ScriptCommandException("Error in Regex pattern - " + e.Message, ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
                
                // The result keeps the order of Items, and an item is included whenever its path
                // is among the matched paths.
                return Items.Where(i => matchList.Contains((i.Object as IExposeToy)?.GetToy().GetPath(false))).ToList();
            }
            return filteredItems;
        }
    }
}
