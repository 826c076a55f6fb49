/*
 * Editor view model for an auto-measure play toy. It exposes an Add button and a collection view
 * model that lists the toy's points. The direct constructor runs CommonInit at once. The
 * serializer constructor leaves both properties null until OnFacadeAssigned runs CommonInit, since
 * both properties need Facade. Add starts a one-step prompt workflow that puts toys into the
 * auto-measure bucket. Play is valid only when that bucket has a direct child toy, and it runs a
 * multi-pass measurement over the toy's points.
 */
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayAutoMeasurePointsToyViewModel", BlurVersion.Initial)]
    public class PlayAutoMeasurePointsToyViewModel : PlayToyViewModel<PlayAutoMeasureToys>
    {
        /// <summary>
        /// The button and collection stay unset here; OnFacadeAssigned creates them once a facade
        /// exists.
        /// </summary>
        protected PlayAutoMeasurePointsToyViewModel(BlurSerializer s) : base(s)
        {
        }

        public PlayAutoMeasurePointsToyViewModel(PlayAutoMeasureToys toy, IFacade facade) : base(toy, facade)
        {
            CommonInit();
        }

        public override void OnFacadeAssigned()
        {
            CommonInit();
        }

        /// <summary>
        /// Each call builds a new button and a new collection view model, replacing any earlier
        /// ones.
        /// </summary>
        private void CommonInit()
        {
            AddAutoMeasurePoints = CreateAddAutoMeasurePointsButton();
            AutoMeasurePointsCollectionViewModel = new AutoMeasurePointsCollectionViewModel(Facade, Toy);
        }

        [Property(Order = 20, PreferedTemplate = "CapsuleButtonValueTemplate")]
        public ButtonValue AddAutoMeasurePoints { get; private set; }

        [Property(Order = 30, PreferedTemplate = "PlayAutoMeasurePointsTemplate")]
        public AutoMeasurePointsCollectionViewModel AutoMeasurePointsCollectionViewModel { get; private set; }

        private ButtonValue CreateAddAutoMeasurePointsButton()
        {
            var buttonViewModel = new ButtonValue(() => "", () => Strings.Add, DisplayPropertyTooltip.None, HorizontalAlignment.Right)
            {
                OnUserClicked = () =>
                {
                    StartSelectAutoMeasurePointsPrompt();
                    return default;
                }
            };
            return buttonViewModel;
        }

        private void StartSelectAutoMeasurePointsPrompt()
        {
            // The bucket list is given as a lambda, so the step reads the bucket's contents when
            // it asks for them, not when the prompt starts.
            var stepOne = new AddToPlayAutoMeasureInputBucket(Facade, () => Toy.GetAutoMeasureBucket().YieldList<Toy>());
            var workflow = new PromptWorkflow(Facade, stepOne, () => Strings.Add_Automeasure);
            Facade.PromptingManager.BeginPrompt(workflow);
        }

        /// <summary>
        /// Only direct children count; a bucket that holds nothing gives false.
        /// </summary>
        public override bool ValidPlay => Toy.GetAutoMeasureBucket().GetDirectChildToys().Any();

        protected override ICommandBase GetPlay()
        {
            // The points are read when the command is built, so points added later are not part of
            // that run.
            return new StartMultiPassMeasurementCommand(Facade, Toy.GetAutoMeasurePoints());
        }
    }
}
