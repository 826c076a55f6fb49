/*
 * Builds the row list for a window showing deprecated script items of one reason. The constructor
 * asks the deprecation manager for command, method, property-setter and property-getter entries in
 * its current script text. It puts a header row before each nonempty group and joins the groups
 * into the list the view reads. It also sets a module-path caption and a window name.
 */
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.UI;
using UI.Localization;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using System.Composition;
using UI.Interfaces.Data;
using UI.BusinessLogic.Scripting;
using UI.Scripting.Interfaces.Services;

namespace UI.Scripting.ViewModels
{
    public class DeprecationDetailsViewModel : ViewBoss
    {
        /// <summary>
        /// Rows in order are commands, methods, then setters followed by getters under one property
        /// header; header rows have IsHeader true and only a title.
        /// </summary>
        private List<DeprecationDetails> _details;

        public DeprecationDetailsViewModel(IGarsaliaWindow parentWindow, DeprecationReason reason, IDeprecationManager preProcessor, bool detailsFromModule, string modulePath) 
            :base(new WindowParameters(null, false, parentWindow, true, true))
        {

            preProcessor.DetailsByType(preProcessor.ScriptText, DeprecationType.Command, reason, out List<DeprecationDetails> commandDeprecations);
            if (commandDeprecations.Any())
            {
                commandDeprecations.Insert(0, new DeprecationDetails(Strings.Commands, null, null, true, null));
            }

            preProcessor.DetailsByType(preProcessor.ScriptText,DeprecationType.Method,  reason, out List<DeprecationDetails> methodDeprecations);
            if (methodDeprecations.Any())
            {
                methodDeprecations.Insert(0, new DeprecationDetails(Strings.Methods, null, null, true, null));
            }

            preProcessor.DetailsByType(preProcessor.ScriptText,DeprecationType.PropertySetter, reason,  out List<DeprecationDetails> setterDeprecations);
            preProcessor.DetailsByType(preProcessor.ScriptText,DeprecationType.PropertyGetter, reason, out List<DeprecationDetails> getterDeprecations);
            if (setterDeprecations.Any() || getterDeprecations.Any())
            {
                // The shared property header goes into the setter list even when that list is
                // empty: with no setters and two getters, the setter list becomes just the header,
                // and the union still puts it above the getters.
                setterDeprecations.Insert(0, new DeprecationDetails(Strings.Properties, null, null, true, null));
            }


            // Union keeps the group order, and since DeprecationDetails has no equality override,
            // it drops an entry only if the same object appears twice.
            _details = commandDeprecations.Union(methodDeprecations)
                                        .Union(setterDeprecations)
                                        .Union(getterDeprecations)
                                        .ToList();
            ModulePath = XamlStrings.Module_Path + ": " + modulePath;
            // For Rename this is the translated enum name followed by " Item(s)".
            WindowName =  reason.ToString().Translate() + " Item(s)";
        }


        public List<DeprecationDetails> Details => _details;
        public string WindowName { get; }
        public string ModulePath { get; private set; }
    }

    public class DeprecationDetails
    {
        public DeprecationDetails(string source, string type, string newSource, bool isHeader = false, string modulePath = "")
        {
            DeprecationSource = source;
            DeprecationType = type;
            NewSource = newSource;
            IsHeader = isHeader;
            ModulePath = modulePath;
        }
        public bool IsHeader { get; }
        public string DeprecationSource { get; }
        public string DeprecationType { get; }
        public string NewSource { get; }

        public string ModulePath { get; set; }
    }
}
