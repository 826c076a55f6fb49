/*
 * Changes a feature's geometry type through SetBehaviorCommand. The script names the geometry by
 * its descriptive name. Building the command, reading a command back and autocomplete all match
 * that name against ConstructionHelper.UserSwappableBehaviors. Because of this, the suggested
 * names are the same ones the command accepts.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using BrasaVel.Data.Base;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;
using UI.Localization;

namespace BrasaVel.Actions.Features
{
    [Category("Features")]
    [ExposeToScripting( Description = "Set geometry for a feature.")]
    public class IN_SetFeatureGeometry : ScriptingCommandWithFacade<SetBehaviorCommand>
    {
        public IN_SetFeatureGeometry()
        {
        }

        public IN_SetFeatureGeometry(string featureName, string newFeatureGeometry)
        {
            Feature = featureName;
            NewFeatureGeometry = newFeatureGeometry;
        }

        [ToyInput("Feature to set.", typeof(Construction), MappedArgument = "Construction")]
        public string Feature { get; set; }

        [Input("New type for the feature.", 1, true, MappedArgument = "NewBehavior")]
        public string NewFeatureGeometry { get; set; }

        protected override SetBehaviorCommand OnGetCommandFromThis()
        {
            InputValidator.Parse(() => Feature,out Construction feat );
            // Checked before the lookup so that a missing value gets its own message.
            if (string.IsNullOrWhiteSpace(NewFeatureGeometry))
            {
                throw new ScriptCommandException("New geometry for feature is a required input.");
            }
            // Equals does an exact, case-sensitive comparison, so "circle" will not match
            // "Circle". If several entries share a name, the first one wins.
            var swappableConstruction = ConstructionHelper.UserSwappableBehaviors.FirstOrDefault(b  => b.DescriptiveName.Equals(NewFeatureGeometry));
            if(swappableConstruction == null)
            { 
                throw new ScriptCommandException($"Geometry type \'{NewFeatureGeometry}\' is not a valid geometry type.");
            }
            // The command receives the matched entry's Data, cast to ConstructionBehavior, rather
            // than the name.
            return new SetBehaviorCommand(CurrentFacade, feat, (ConstructionBehavior)swappableConstruction.Data);
        }

        protected override void OnSetThisFromCommand(SetBehaviorCommand cmd)
        {            
            // The base fills the mapped properties first. NewFeatureGeometry is then replaced with
            // the list's name only when the command's behavior matches an entry; otherwise the
            // base value stays.
            base.OnSetThisFromCommand(cmd);
            var swappableConstruction = ConstructionHelper.UserSwappableBehaviors.FirstOrDefault(i => i.DescriptiveName.Equals(cmd.NewBehavior.DescriptiveName));
            if (swappableConstruction != null)
            {
                NewFeatureGeometry = swappableConstruction.DescriptiveName;
            }
        }

        [AutoComplete]
        public static AutoCompleteItems Helper(IFacade a, string propertyName)
        {
            if (propertyName == nameof(NewFeatureGeometry))
            {
                var item = new AutoCompleteItem(typeof(string));
                var swappableConstructions = ConstructionHelper.UserSwappableBehaviors;
                // Suggestions are sorted by name, and each one uses the name as both its value and
                // its description.
                item.AddRange(swappableConstructions.OrderBy(b => b.DescriptiveName).Select(l => new ValueDetail { Value = l.DescriptiveName, Description = l.DescriptiveName }));
                return new AutoCompleteItems
                       {
                           item
                       };
            }
            // Other properties get no suggestions.
            return null;
        }
    }
}
