/*
 * Extends the prompt-driven input wrapper with a second button that turns the inputs into a
 * fit-to-cloud construction. Clicking it starts a two-step prompt. First the user selects cloud
 * points that are copied into the holders of the current input containers. Then the computables
 * those containers feed are switched to the FitToCloud method. The button's visibility comes from
 * a caller-supplied predicate over the source data, and its enabled state comes from the same
 * predicate the other buttons use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    public class PromptInputsCloudEnabledWrapper : PromptInputsWrapper
    {
        private ButtonValue _fromCloudInput;
        private readonly Func<IEnumerable<Toy>, bool> _determineCloudInputToggleVisibility;

        [Refreshable] public ButtonValue FromCloudInput
        {
            get
            {
                // Built once and cached; both its label and text delegates return null.
                return _fromCloudInput ?? (_fromCloudInput = new ButtonValue(() => null,
                        () => null, DisplayPropertyTooltip.None, HorizontalAlignment.Left)
                    {
                        OnUserClicked = () =>
                        {
                        
                            var steps = new List<IPromptStep>()
                            {
                                new CopyPointsToCloudStep(_facade, UI.Localization.PromptingStrings.Select_cloud_points_to_fit)
                                {
                                    // Recomputed each time the step reads it, taking the first
                                    // holder of every input container.
                                    ParentCubbies = () => InputContainers(SourceData()).Select(ib => ib.GetFirstHolderOfMe()).ToList()
                                },
                                new SetConstructionMethodStep(_facade,
                                    InputContainers(SourceData()).Select(ib => ib.GetFirstComputableForWhichIAmAnInput()).Cast<Construction>(),
                                    ConstructionMethod.FitToCloud)
                            };
                            var prompt = new PromptWorkflow(_facade, steps, () => PropertyStrings.Make_Cloud_from_Cloud_Points);
                        
                            _facade.PromptingManager.BeginPrompt(prompt);
                            return null;
                        },
                        VisibilityCheck = () => _determineCloudInputToggleVisibility(SourceData()),
                        EnabledCheck = () => _buttonsEnabled(SourceData())
                    });
            }
        }

        public PromptInputsCloudEnabledWrapper(IFacade facade, Func<IEnumerable<Toy>> sourceData,
            Func<IEnumerable<Toy>, IEnumerable<Toy>> inputContainers,
            Func<IEnumerable<Toy>, IEnumerable<IPromptStep>> promptSteps, Func<string> labelName,
            Func<string> promptLabel, Func<IEnumerable<Toy>, bool> cloudInputVisibility,
            Func<IEnumerable<Toy>, bool> buttonsEnabled = null) : base(facade, sourceData, inputContainers, promptSteps,
            labelName, promptLabel, buttonsEnabled)
        {
            _determineCloudInputToggleVisibility = cloudInputVisibility;
        }

        public PromptInputsCloudEnabledWrapper(PromptInputsCloudEnabledWrapper sourceWrapper,
            Func<IEnumerable<Toy>> sourceData) : base(sourceWrapper, sourceData)
        {
            // The copy keeps the source wrapper's visibility predicate, while the base copy
            // constructor swaps in the new source data.
            _determineCloudInputToggleVisibility = sourceWrapper._determineCloudInputToggleVisibility;
        }
    }
}
