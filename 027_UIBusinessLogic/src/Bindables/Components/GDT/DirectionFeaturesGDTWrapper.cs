/*
 * Provides a button for choosing the direction feature of the selected GD&T checks that support a
 * direction. Clicking starts a prompting workflow whose step adds picked features to the direction
 * buckets of the filtered checks. The button label summarizes what those buckets currently hold
 * across all filtered checks.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System;
using System.Collections.Generic;
using System.Linq;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables.Components.GDT
{
    public class DirectionFeaturesGDTWrapper : RefreshableGDTBase<GDTCheckToy>
    {
        private ButtonValue? _selectDirectionFeature;

        public DirectionFeaturesGDTWrapper(IFacade facade, Func<IList<GDTCheckToy>> getChecks) : base(facade, getChecks)
        {
        }

        protected override Predicate<GDTCheckToy> FilterCheckToysOfType { get { return check => check.SupportsDirection; } }

        [Refreshable]
        public ButtonValue SelectDirectionFeature
        {
            get
            {
                if (_selectDirectionFeature is null)
                {
                    // Created on first access and reused afterwards, so refreshes update the same
                    // ButtonValue instance instead of rebuilding it.
                    _selectDirectionFeature = new ButtonValue(() => "Direction Feature", GetButtonLabel)
                    {
                        OnUserClicked = () =>
                        {
                            var step = new AddDirectionFeatureToBucketStep(Facade, GetCheckToys, () => PromptingStrings.Select_features_to_define_direction);
                            Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, step, () => PromptingStrings.Select_features_to_define_direction));
                            // The click only starts the prompt and hands back no command of its
                            // own.
                            return null;
                        }
                    };
                }

                return _selectDirectionFeature;
            }
        }

        private List<GDTCheckToy> GetCheckToys()
        {
            // Passed to the prompt step as a delegate, so the list is filtered from the source at
            // the time the step asks for it, not when the button was built.
            return _getChecks().Where(check => FilterCheckToysOfType(check)).ToList();
        }

        private string? GetButtonLabel()
        {
            // Checks are visited in order and the first deciding case wins: an empty or missing
            // bucket yields the pick prompt, a bucket holding several features yields no label,
            // and differing single features yield three dashes. For example, buckets [A] and [A]
            // label the button A, while [A] and [B] give three dashes.
            if (CheckToys.Any())
            {
                var featureName = string.Empty;
                foreach (var checkToy in CheckToys)
                {
                    var bucket = checkToy.GetDirectionFeaturesBucket();
                    var children = bucket?.Children.ToList();
                    if (children is null || !children.Any())
                    {
                        return PromptingStrings.Pick___;
                    }

                    if (children.Count != 1)
                    {
                        return null;
                    }

                    if (string.IsNullOrWhiteSpace(featureName))
                    {
                        featureName = children.First().GetToy().Name;
                    }
                    else if (!children.First().GetToy().Name.Equals(featureName))
                    {
                        return "---";
                    }
                }

                return featureName;
            }
            // With no matching checks the button has no label.
            return null;
        }
    }
}
