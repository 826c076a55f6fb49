/*
 * Presents an intersection construction in the UI. The inputs group is expanded either when a
 * construction and facade are passed in, or, after deserialization, once a facade is assigned. It
 * supplies a prompt-input wrapper whose buckets and selection step both come from the
 * construction. Nominal creation, criteria set and actual toy are all reported as absent.
 */
using System.Linq;
using System.Reactive.Linq;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using GARSALIA.Logging;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.GDT;

#nullable enable

namespace UI.BusinessLogic.ViewModels.Toys
{
    /// <summary>
    /// Model for the Intersector.
    /// </summary>
    [Blur("IntersectorViewModel", 0)]
    public class IntersectorViewModel : ConstructionToyViewModel
    {
        public IntersectorViewModel(Construction toy, IFacade facade)
            : base(toy, facade)
        {
            CommonInit();
        }

        /// <summary>
        /// Deserialization path: InputsGroup is not expanded here but in OnFacadeAssigned.
        /// </summary>
        protected IntersectorViewModel(BlurSerializer s)
            : base(s)
        {
        }

        public override void OnFacadeAssigned()
        {
            base.OnFacadeAssigned();
            CommonInit();
        }

        private void CommonInit()
        {
            InputsGroup.IsExpanded = true;
        }

        public override string IconResource => "IntersectorIcon";

        /// <summary>
        /// Built on first access and cached in _inputBucketsWrapper. The only source is this
        /// construction; buckets come from GetInputBucket, the single step is
        /// SelectIntersectorInputsStep, and input is enabled only when every toy is unlocked and
        /// DisableForPrompt is false.
        /// </summary>
        public override PromptInputsCloudEnabledWrapper InputBucketsWrapper => _inputBucketsWrapper ??=
                    new PromptInputsCloudEnabledWrapper(
                        Facade,
                        () => Toy.Yield(),
                        sourceData => sourceData.Cast<Construction>()
                                                .Select(c => c.GetInputBucket()),
                        sourceData => new SelectIntersectorInputsStep(Facade,
                                                                      () => sourceData.Cast<Construction>())
                                                            .Yield(),
                        () => PropertyStrings.PointsFeaturesText,
                        () => PropertyStrings.Input,
                        toys => false,
                        toys => toys.All(t => !t.Locked && !DisableForPrompt));

        public override CreateNominalBindable? CreateNominalBindable => null;

        public MultiCriteriaButtonValue? ShowCriteriaSet => null;

        public override IToyViewModel? ActualToy => null;
    }
}
