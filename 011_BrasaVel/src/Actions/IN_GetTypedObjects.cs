/*
 * Scripting command that collects project items of one category and exposes them as the Items
 * output. RunTask turns ObjectType into a SupportedTypes value. It then filters the view model
 * manager's toy view models by the matching toy or view model type and wraps each match with
 * ObjectFactory.Wrap. FilterItemsByRegex narrows that Items list, so it returns an empty list
 * until RunTask has filled it. Helper gives the script editor's autocomplete the same enum names,
 * written with spaces.
 */
using System;
using System.Collections.Generic;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.Helpers;
using BrasaVel.Actions.Base;
using System.Linq.Expressions;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Data.Metrology.Tolerance.GeneralTolerance;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Core.Tolerance;
using UI.BusinessLogic.ViewModels.Toys;

namespace BrasaVel.Actions
{
    /// <summary>
    /// Gets the items of a given type from the project.
    /// </summary>
    [ExposeToScripting(null, false, Description = "Gets items by type in Project.")]
    public class IN_GetTypedObjects : ScriptingCommand
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="IN_GetTypedObjects" /> class.
        /// </summary>
        public IN_GetTypedObjects()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="IN_GetTypedObjects" /> class.
        /// </summary>
        public IN_GetTypedObjects(string objectType)
        {
            ObjectType = objectType;
        }



        /// <summary>
        /// Gets or sets the Object Type.
        /// </summary>
        /// <value>
        /// The Object Type.
        /// </value>
        [Input("Object type", 0)]
        public string ObjectType { get; set; }

        /// <summary>
        /// Output Items from Project that are TYPED with ObjectType
        /// </summary>  
        [Output("All Items in Project")]
        public List<IN_Data> Items { get; private set; }

        /// <summary>
        /// These names double as script input. An underscore stands for a space, so a script writes
        /// "CAD Models" for CAD_Models.
        /// </summary>
        public enum SupportedTypes
        {
            Alignments,
            CAD_Models,
            Features,
            Clouds
        }

        /// <summary>
        /// Collects the project items of the requested object type.
        /// </summary>
        protected override async Task RunTask()
        {
           
            if (ObjectType == null)
            {
                throw new ScriptCommandException("No object type provided.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            else
            {
                // Converts the spaced form back to the enum name and writes it back into the
                // ObjectType property.
                ObjectType = ObjectType.Replace(' ','_');
                SupportedTypes type;
                // The parse is case-sensitive, so "clouds" is rejected. It also accepts numeric
                // text: "2" yields Features, while a number with no enum member parses but matches
                // no case below, leaving Items as it was.
                if (!Enum.TryParse(ObjectType, out type))
                    throw new ScriptCommandException($"Object Type \"{ObjectType}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                switch (type)
                {
                    case SupportedTypes.Alignments:
                        Items = CurrentFacade.ViewModelManager.AllToyViewModels.Where(tvm => tvm.GetToy() is Alignment).Select(ObjectFactory.Wrap).ToList();
                        break;
                    case SupportedTypes.Features:
                        // Features covers construction toys plus linear and angular dimension view
                        // models, whatever toy those two view models wrap.
                        Items = CurrentFacade.ViewModelManager.AllToyViewModels.Where(tvm => tvm.GetToy() is Construction || tvm is LinearDimensionFeatureViewModel || tvm is AngularDimensionFeatureViewModel).Select(ObjectFactory.Wrap).ToList();
                        break;
                    case SupportedTypes.CAD_Models:
                        Items = CurrentFacade.ViewModelManager.AllToyViewModels.Where(tvm => tvm.GetToy() is CADToy).Select(ObjectFactory.Wrap).ToList();
                        break;
                    case SupportedTypes.Clouds:
                        Items = CurrentFacade.ViewModelManager.AllToyViewModels.Where(tvm => tvm.GetToy() is GARSALIA.Data.Metrology.Physical_Toys.Cloud).Select(ObjectFactory.Wrap).ToList();
                        break;

                }
            }
        }
        /// <summary>
        /// Keeps the entries of Items whose path from GetPath(false) matches pattern, in their
        /// original order. IsMatch is unanchored, so "Plane" keeps any path that contains that
        /// text; use ^ and $ to match whole paths.
        /// </summary>
        [ScriptableMethod("Filter items in project by regex pattern.  See Regex documentation for usage.")]
        public List<IN_Data> FilterItemsByRegex(string pattern)
        {
            List<IN_Data> filteredItems = new List<IN_Data>();
            // When Items is null or empty, as before RunTask has run, the empty list is returned.
            if (Items?.Any() == true)
            {
                var namesOfAllItems = Items.Select((i) => i.Object?.GetToy().GetPath(false));
                List<string> matchList = new List<string>();
                // namesOfAllItems is lazy, so the paths are computed inside this loop. Any
                // exception from computing them, like one from an invalid pattern, is rethrown
                // below as a regex failure.
                try
                {
                    System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(pattern);
                    foreach (var name in namesOfAllItems)
                    {
                        if (regex.IsMatch(name))
                        {
                           matchList.Add(name);
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new ScriptCommandException($"Error in Regex pattern - {ex.Message}", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

                }
                // Items are kept by path membership, so every item whose path matched is returned,
                // including items that share the same path.
                return Items.Where(i => matchList.Contains(i.Object?.GetToy().GetPath(false))).ToList();
            }
            return filteredItems;
        }

        /// <summary>
        /// Returns null for every property except ObjectType. For ObjectType it suggests the enum
        /// names with underscores shown as spaces.
        /// </summary>
        [AutoComplete]
        public static AutoCompleteItems Helper(UI.Interfaces.Data.IFacade cf, string propertyName)
        {
            AutoCompleteItems retValue = null;

            if (propertyName == "ObjectType")
            {
                retValue = new AutoCompleteItems();
                AutoCompleteItem item = new AutoCompleteItem(typeof(string));
                item.AddRange(Enum.GetValues(typeof(SupportedTypes)).OfType<SupportedTypes>().Select(b => new ValueDetail { Value = b.ToString().Replace('_',' '), Description = b.ToString().Replace('_', ' ') }));
                retValue.Add(item);
            }
            return retValue;
        }
    }
}
