/*
 * Base for play-toy view models whose toy refers to one data toy of type TPlayData. Play is valid
 * only while that data is set. It offers a ready-made picker button whose label shows the current
 * data name, or the Pick text when there is none. A click starts a prompt that first selects an
 * unlocked TPlayData toy into a holder, then replaces the play toy's data with the selection.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;

using System;
using System.Collections.Generic;

using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur]
    public abstract class PlayToyWithDataViewModel<T, TPlayData> : PlayToyViewModel<T>
    where T : PlayToyWithData<TPlayData>
    where TPlayData : MetrologyBuildingToy
    {
        protected PlayToyWithDataViewModel(BlurSerializer s) : base(s)
        { }

        protected PlayToyWithDataViewModel(T toy, UI.Interfaces.Data.IFacade facade) : base(toy, facade)
        {
        }

        public override bool ValidPlay => DataToy != null;

        protected TPlayData? DataToy => Toy.GetData();

        /// <summary>
        /// The click handler returns null because the replacement is made by the prompt's
        /// ReplacePlayToyDataStep, not by a returned command. The shared holder carries the chosen
        /// toy from the select step to the replace step. The button is disabled while the play toy
        /// is locked.
        /// </summary>
        protected ButtonValue GetDefaultPromptForData(Func<string> buttonLabel, Func<string> selectToyString, Func<string> promptString) =>
           new ButtonValue(buttonLabel, 
               () => Toy.GetData()?.Name ?? Localization.Strings.Pick)
           {
               OnUserClicked = () =>
               {
                   var steps = new List<Interfaces.Prompting.IPromptStep>();
                   var holder = new ToyHolder<TPlayData>();
                   steps.Add(new SelectToyStep<TPlayData>(Facade, holder,
                       selectToyString(),
                       toy => !toy.Locked));
                   steps.Add(new ReplacePlayToyDataStep<T, TPlayData>(Facade, Toy, holder));
                   Facade.PromptingManager.BeginPrompt(new PromptWorkflow(Facade, steps, promptString));
                   return null;
               },
               EnabledCheck = () => !Toy.Locked
           };
    }
}
