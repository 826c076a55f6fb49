/*
 * Reads one application setting for a script and returns it as SettingValue, and supplies
 * autocomplete lists for the Category and Setting inputs. The editable settings are loaded once
 * through ApplicationSettingsHolder into a static two-level dictionary that maps category name to
 * setting name to a descriptor object. RunTask and both Helper overloads share this dictionary,
 * and whichever of them runs first fills it. RunTask checks the inputs, looks up the category and
 * then the setting, and turns the descriptor into a script value according to its kind.
 */
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Scripting;
using UI.Interfaces.Data;

namespace BrasaVel.Actions
{
    [ExposeToScripting("Get an Application Setting value.")]
    public class IN_GetApplicationSetting : ScriptingCommand
    {
        [Input("Application Setting category, e.g., 'Interface', 'Graphics'", order: 0, required: true)]
        public string Category { get; set; }
        /// <summary>
        /// FilterArgIndex = 0 ties the Setting suggestions to the Category argument, which reaches
        /// the filtered Helper as filterValue.
        /// </summary>
        [Input("Application Setting name", order: 1, required: true, FilterArgIndex = 0)]
        public string Setting { get; set; }
        [Output("Setting value")]
        public object SettingValue { get; private set; }

        public IN_GetApplicationSetting()
        {
        }

        public IN_GetApplicationSetting(string category, string setting)
        {
            Category = category;
            Setting = setting;
        }

        /// <summary>
        /// The field is static, so every instance and both static Helper methods share the loaded
        /// settings. This class loads them only while the field is null and never reloads them
        /// afterwards.
        /// </summary>
        private static Dictionary<string, Dictionary<string, object>> Settings;

        protected override async Task RunTask()
        {
            // A blank or whitespace-only value counts as missing, so a script gets a Failure
            // before any settings are loaded.
            if (string.IsNullOrWhiteSpace(Category) || string.IsNullOrWhiteSpace(Setting))
            {
                throw new ScriptCommandException("Category and Setting are required.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (Settings == null)
            {
                Settings = ApplicationSettingsHolder.LoadEditableSettings(CurrentFacade);
            }

            // The lookup runs in two steps, category and then setting name, each with exact
            // dictionary keys, so a bad category is reported before the setting name is checked.
            if (!Settings.TryGetValue(Category, out Dictionary<string, object> categoryDictionary))
            {
                throw new ScriptCommandException($"Category \"{Category}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (!categoryDictionary.TryGetValue(Setting, out object value))
            {
                throw new ScriptCommandException($"Setting \"{Setting}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // For a property descriptor, the value is read from the live setting instance at call
            // time, not from the cached dictionary, so the result reflects the current state.
            if (value is PropertyInfoEx pEx)
            {
                var rawValue = pEx.GetValue(ApplicationSettingsHolder.GetSettingInstance(CurrentFacade, Category, Setting));
                if (pEx.Value.PropertyType.IsEnum)
                {
                    try
                    {
                        // Enum settings come back as the member name string, which is the same
                        // form IN_SetApplicationSetting parses back into an enum. Any exception
                        // thrown here is reported as an invalid path.
                        SettingValue = Enum.GetName(pEx.Value.PropertyType, rawValue);
                    }
                    catch
                    {
                        throw new ScriptCommandException($"Setting \"{Category}\"->\"{Setting}\" is an invalid path for application setting.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                    }
                }
                else
                {
                    SettingValue = rawValue;
                }
            }
            else
            {
                // Tolerance descriptors are reported directly: a SetHighTolerance gives only its
                // Upper number, and a ToleranceDeviation gives its ToString text.
                if (value is SetHighTolerance highTol)
                {
                    SettingValue = highTol.Upper;
                }
                else if (value is ToleranceDeviation tolDev)
                {
                    SettingValue = tolDev.ToString();
                }
            }
        }

        [AutoCompleteAttribute()]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName)
        {
            // Only Category gets suggestions from this overload; any other property name returns
            // null.
            if (propertyName == "Category")
            {
                //load up the possible values
                if (Settings == null)
                {
                    Settings = ApplicationSettingsHolder.LoadEditableSettings(facade);
                }

                //return all options, for categories, with values.
                var categories = new AutoCompleteItem(typeof(string));
                // Each category key serves as both the suggested value and its description.
                categories.AddRange(Settings.Keys.Select(d => new ValueDetail { Value = d, Description = d }));

                //Now bundle up collections with arg order to map to their respective properties
                var results = new AutoCompleteItems
                {
                    categories
                };

                return results;
            }
            return null;
        }




        [AutoCompleteFiltered()]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName, object filterValue)
        {
            //load up the possible values

            if (Settings == null)
            {
                Settings = ApplicationSettingsHolder.LoadEditableSettings(facade);
            }
            // Here filterValue is the chosen Category. An unknown category, or any property other
            // than Setting, returns null.
            if (propertyName == "Setting")
            {
                var category = (string)filterValue;
                if (Settings.TryGetValue(category, out Dictionary<string, object> categoryDictionary))
                {
                    var categorySettings = new AutoCompleteItem(typeof(string));
                    categorySettings.AddRange(categoryDictionary.Keys.Select(d => new ValueDetail { Value = d, Description = d }));

                    //Now bundle up collections with arg order to map to their respective properties

                    var results = new AutoCompleteItems
                    {
                        categorySettings
                    };

                    return results;
                }
            }
            return null;
        }
    }
}
