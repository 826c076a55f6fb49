/*
 * Changes one application setting from a script and saves it, with extra handling for tolerance
 * settings and the GD&T evaluation method, and supplies autocomplete for its inputs. Settings come
 * from a lazily loaded static dictionary that maps category to setting name to descriptor. RunTask
 * validates the inputs, turns enum names into enum values, and writes and saves through the
 * descriptor when it is an IPropFieldEx. It then applies category-specific updates. The filtered
 * Helper stores the last category it suggested settings for in a static field and reads it back
 * when suggesting values, so Setting suggestions must be requested before NewValue suggestions.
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
    [ExposeToScripting("Set an Application Setting.  No Undo available after setting value.")]
    public class IN_SetApplicationSetting : ScriptingCommand
    {
        [Input("Application Setting category, e.g., 'Interface', 'Graphics'", order: 0, required: true)]
        public string Category { get; set; }

        [Input("Application Setting name", order: 1, required: true, FilterArgIndex = 0)]
        public string Setting { get; set; }

        /// <summary>
        /// FilterArgIndex = 1 ties the NewValue suggestions to the Setting argument, which the
        /// filtered Helper receives as filterValue.
        /// </summary>
        [Input("New Application Setting value.  For default tolerances, new symmetric value.", order: 2, required: true, FilterArgIndex = 1)]
        public object NewValue { get; set; }

        /// <summary>
        /// double.MaxValue is a sentinel meaning "not supplied". Every check compares against it
        /// within 1e-14 rather than testing for zero, so 0 is a legal tolerance.
        /// </summary>
        [Input("Tolerance Default High Value", 3, false)]
        public double ToleranceHighValue { get; set; } = double.MaxValue;

        [Input("Tolerance Default Low Value", 4, false)]
        public double ToleranceLowValue { get; set; } = double.MaxValue;

        public IN_SetApplicationSetting()
        {
        }

        /// <summary>
        /// The optional tolerance parameters default to the same sentinel as the properties, so
        /// omitting them means "leave unchanged".
        /// </summary>
        public IN_SetApplicationSetting(string category, string settingName, object newValue, double tolHighValue = double.MaxValue, double tolLowValue = double.MaxValue)
        {
            Category = category;
            Setting = settingName;
            NewValue = newValue;
            ToleranceHighValue = tolHighValue;
            ToleranceLowValue = tolLowValue;
        }

        private static Dictionary<string, Dictionary<string, object>> Settings;

        protected override async Task RunTask()
        {
            // NewValue may be null only when at least one tolerance value is supplied. For
            // example, NewValue null with ToleranceLowValue -0.02 passes, but NewValue null with
            // both tolerances left at the sentinel fails.
            if (string.IsNullOrWhiteSpace(Category) || string.IsNullOrWhiteSpace(Setting) || (NewValue == null && ToleranceHighValue.IsEqualWithinTolerance(double.MaxValue, 1e-14) && ToleranceLowValue.IsEqualWithinTolerance(double.MaxValue, 1e-14)))
            {
                throw new ScriptCommandException("Category and Setting are required. If NewValue is 'None', either ToleranceHighValue or ToleranceLowValue is required.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // The settings are loaded lazily into the static cache shared with the Helper methods.
            if (Settings == null)
            {
                Settings = ApplicationSettingsHolder.LoadEditableSettings(CurrentFacade);
            }

            if (!Settings.TryGetValue(Category, out Dictionary<string, object> categoryDictionary))
            {
                throw new ScriptCommandException($"Category \"{Category}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            if (!categoryDictionary.TryGetValue(Setting, out object value))
            {
                throw new ScriptCommandException($"Setting \"{Setting}\" is invalid.", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }
            
            // A descriptor that is not an IPropFieldEx skips the generic write below and is
            // changed only by the tolerance branch further down.
            var propEx = value as IPropFieldEx;

            //convert these values to types that setting can recognize
            if (propEx is PropertyInfoEx pEx && pEx.Value.PropertyType.IsEnum)
            {
                try
                {
                    // Scripts pass enum members by name, such as the strings
                    // IN_GetApplicationSetting returns or the names from the autocomplete list. A
                    // non-string NewValue and an unknown name both produce the same Failure.
                    NewValue = Enum.Parse(pEx.Value.PropertyType, (string)NewValue);
                }
                catch
                {
                    throw new ScriptCommandException($"New value \"{NewValue}\" is invalid for application setting \"{Setting}\"", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                }
            }

           if (propEx != null)
            {
                // The value is written through the descriptor onto the live setting instance, and
                // then that instance is saved, so the change persists once this command has run.
                propEx.SetValue(ApplicationSettingsHolder.GetSettingInstance(CurrentFacade, Category, Setting), NewValue, true);
                ApplicationSettingsHolder.SaveSettingsValue(ApplicationSettingsHolder.GetSettingInstance(CurrentFacade, Category, Setting));
            }

            // Both names must match exactly and case-sensitively. The value is also pushed into
            // the facade's GD&T profile; this cast expects NewValue to already be an enum value,
            // as the parse step above produces for enum properties.
            if (Category.Equals("GD&T") && Setting.Equals("GD&T Evaluation Method"))
            {
                CurrentFacade.Settings.GDTProfile.GDTEvaluationMethod = (GARSALIA.GDT.GDTEvaluationMethods)NewValue;
            }

            // The tolerance updates run after the generic write, whether or not that write took
            // place, and work through the descriptor objects themselves.
            if (Category.Equals("Default Tolerances") || Category.Equals("General Tolerances"))
            {
                if (NewValue != null)
                {
                    if (value is SetToleranceDeviation symTolDev)
                    {
                        // A single NewValue gives a symmetric tolerance, e.g. 0.05 gives
                        // -0.05/+0.05. NewValue is converted to double, so a whole number is
                        // accepted too.
                        var tol = SetToleranceDeviation.CreateSymmetric(Convert.ToDouble(NewValue));
                        symTolDev.Set(tol);
                    }
                    else if (value is SetHighTolerance highTol)
                    {
                        highTol.Upper = Convert.ToDouble(NewValue);
                    }
                }
                else
                {
                    //let user change one or both.
                    if (value is SetToleranceDeviation tolDev)
                    {
                        // Each bound changes only when it was supplied. The other bound and the
                        // UseLower/UseUpper flags are copied from the current deviation; for
                        // example, a current -0.1/+0.1 with ToleranceLowValue -0.05 and no high
                        // value becomes -0.05/+0.1.
                        if (!ToleranceLowValue.IsEqualWithinTolerance(double.MaxValue, 1e-14))
                        {
                            var tolDevLow = new ToleranceDeviation(ToleranceLowValue, tolDev.Upper, tolDev.UseLower, tolDev.UseUpper);
                            tolDev.Set(tolDevLow);
                        }
                        if (!ToleranceHighValue.IsEqualWithinTolerance(double.MaxValue, 1e-14))
                        {
                            // This step reads tolDev.Lower again after the low step's Set, so when
                            // both bounds are given it builds on that update rather than on the
                            // earlier value.
                            var tolDevHigh = new ToleranceDeviation(tolDev.Lower, ToleranceHighValue, tolDev.UseLower, tolDev.UseUpper);
                            tolDev.Set(tolDevHigh);
                        }
                    }
                    else if (value is SetHighTolerance highTol)
                    {
                        // A high-only tolerance has no lower bound, so a supplied low value
                        // produces only a warning; the high value, if given, is still applied.
                        if (!ToleranceHighValue.IsEqualWithinTolerance(double.MaxValue, 1e-14))
                        {
                            highTol.Upper = ToleranceHighValue;
                        }
                        if (!ToleranceLowValue.IsEqualWithinTolerance(double.MaxValue, 1e-14))
                        {
                            AddWarning("Low tolerance value can not be set for this setting.");                            
                        }
                    }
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




        /// <summary>
        /// The last category for which Setting suggestions were built. It is static, so it is
        /// shared by all callers, and it is read by the NewValue branch, which receives only the
        /// setting name.
        /// </summary>
        private static string _selectedCategory = string.Empty;

        [AutoCompleteFiltered()]
        public static AutoCompleteItems Helper(IFacade facade, string propertyName, object filterValue)
        {
            //load up the possible values

            if (Settings == null)
            {
                Settings = ApplicationSettingsHolder.LoadEditableSettings(facade);
            }
            if (propertyName == "Setting")
            {
                var category = (string)filterValue;
                if (Settings.TryGetValue(category, out Dictionary<string, object> categoryDictionary))
                {
                    // The category is remembered here so that a later NewValue request can find
                    // the setting's descriptor.
                    _selectedCategory = category;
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
            // For NewValue, filterValue is the setting name, and the category comes from
            // _selectedCategory rather than from the request.
            if (propertyName == "NewValue")
            {
                var setting = (string)filterValue;
                if (Settings.TryGetValue(_selectedCategory, out Dictionary<string, object> categoryDictionary))
                {
                    if (categoryDictionary.TryGetValue(setting, out object settingInfo))
                    {
                        var propInfo = settingInfo as PropertyInfoEx;
                        if (propInfo != null)
                        {
                            if (propInfo.Value.PropertyType.IsEnum)
                            {
                                var newSettingsValue = new AutoCompleteItem(typeof(string));
                                var names = Enum.GetNames(propInfo.Value.PropertyType);
                                // Enum settings get their member names sorted alphabetically,
                                // which are the strings the parse step in RunTask accepts.
                                newSettingsValue.AddRange(names.OrderBy(d => d).Select(d => new ValueDetail { Value = d, Description = d }));

                                //Now bundle up collections with arg order to map to their respective properties

                                var results = new AutoCompleteItems
                             {
                                      newSettingsValue
                             };

                                return results;
                            }
                            else if (propInfo.Value.PropertyType == typeof(bool) || propInfo.Value.PropertyType == typeof(BoolValue))
                            {
                                //Now bundle up collections with arg order to map to their respective properties
                                var newSettingsValue = new AutoCompleteItem(typeof(string));
                                // Boolean-like settings offer the bool values true and false with
                                // readable descriptions. Any other property type gets no
                                // suggestions, and the method returns null.
                                newSettingsValue.Add(new ValueDetail { Value = true, Description = "True" });
                                newSettingsValue.Add(new ValueDetail { Value = false, Description = "False" });
                                var results = new AutoCompleteItems
                             {
                                      newSettingsValue
                             };

                                return results;
                            }
                        }
                    }
                }
            }
            return null;
        }


    }
}
