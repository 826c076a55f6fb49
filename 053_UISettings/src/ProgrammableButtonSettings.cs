using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using Prism.Commands;
using UI.Interfaces.Data;
using GARSALIA.Instruments;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using System.Runtime.CompilerServices;
using UI.Settings.Base;

namespace UI.Settings
{
    /// <summary>
    /// Setting to store the programmable button sets
    /// </summary>
    [Blur("ProgrammableButtonSettings")]
    public class ProgrammableButtonSettings : OverwriteSettingsProfile<ProgrammableButtonSettings>, IBlurSerializable
    {
        /// <summary>
        /// The list can still become null through the setter or deserialization; the getter
        /// recreates it when needed.
        /// </summary>
        private List<ProgrammableButtonSet> _programmableButtonSets = new List<ProgrammableButtonSet>();

        public ProgrammableButtonSettings()
        {
        }

        #region Blur Serialization
        public void Serialize(BlurSerializer s)
        {
            s.WriteObjects(_programmableButtonSets);
        }

        protected ProgrammableButtonSettings(BlurSerializer s)
        {
            _programmableButtonSets = s.ReadObjectList<ProgrammableButtonSet>();
        }

        public void LoadDefaults()
        {
            // Assigns the shared default list itself, so later edits through
            // SetProgrammableButtonSet change that same list instance.
            ProgrammableButtonSets = ProgrammableButtonsHelper.DefaultProgrammableButtonSets;
        }

        /// <summary>
        /// Sets are matched by Name: an existing set takes over the incoming functions in place,
        /// and an unknown name is appended.
        /// </summary>
        public void SetProgrammableButtonSet(ProgrammableButtonSet programmableButtonSet)
        {
            var buttonSet = ProgrammableButtonSets.FirstOrDefault(buttonSet => buttonSet.Name == programmableButtonSet.Name);
            if (buttonSet != null)
                buttonSet.SetButtonsFunctions(programmableButtonSet);
            else
                ProgrammableButtonSets.Add(programmableButtonSet);
            RaisePropertyChanged("ProgrammableButtonSets");
        }

        public ProgrammableButtonSet GetSavedProgrammableButtonSet(ProgrammableButtonSet buttonSet)
        {
            // Falls back to the given set when nothing with that name is saved, so callers always
            // get a non-null set back when they pass a non-null one.
            return ProgrammableButtonSets.FirstOrDefault(savedButtonSet => savedButtonSet.Name == buttonSet.Name) ?? buttonSet;
        }
        #endregion

        public List<ProgrammableButtonSet> ProgrammableButtonSets
        {
            get { return _programmableButtonSets ?? (_programmableButtonSets = new List<ProgrammableButtonSet>()); }
            set
            {
                _programmableButtonSets = value;
                RaisePropertyChanged("ProgrammableButtonSets");
            }
        }

        /// <summary>
        /// Function that takes a button and returns a list of buttons where the first item is the base set button, and additional items are buttons with different available play toys in the function field
        /// </summary>
        /// <param name="getPlayToys">The available play toys, typically something like _facade.PlayToysManager.ActivePlayList.GetPlayToys()</param>
        /// <param name="button"></param>
        /// <returns></returns>
        public static List<ProgrammableButton> CloneProgrammableButtonForEachAvailableFunction(IEnumerable<PlayToy> getPlayToys, ProgrammableButton button)
        {
            // Builds one copy of the button per built-in and user-selectable function;
            // RunPlayAction is left out because it needs a play toy to be meaningful. The built-in
            // functions after SendUpdate (PlayToyFunction, GuiHomeButtonFunction, MakeObject,
            // CONTACT) have no name and nothing dispatches them, so they are not offered.
            var functionsToCopy = new List<int>();
            functionsToCopy.AddRange(Enum.GetValues(typeof(ProgrammableButtonFunctions)).OfType<ProgrammableButtonFunctions>().Where(e => e <= ProgrammableButtonFunctions.SendUpdate).Select(e => (int)e));
            functionsToCopy.AddRange(Enum.GetValues(typeof(UserSelectableProgrammableButtons)).OfType<UserSelectableProgrammableButtons>().Where(en => en != UserSelectableProgrammableButtons.RunPlayAction).Select(e => (int)e));

            var result = new List<ProgrammableButton>();
            // The original button is kept first only when it already points at a play toy.
            if (button.Function == (int)UserSelectableProgrammableButtons.RunPlayAction)
                result.Add(button.MakeCopy());
            result.AddRange(functionsToCopy.Select(buttonVal =>
            {
                var b = button.MakeCopy();
                b.Function = buttonVal;
                return b;
            }));

            var playToys = getPlayToys.ToList();


            // Serial numbers already referenced by the result; entries are null for buttons
            // without a play toy.
            var currentlyUsedPlayToys = result.Select(progButton => GetPlayToyFromProgrammableButton(playToys, progButton)?.GetToy().SerialNumber).ToList();

            // Each remaining play toy then gets its own RunPlayAction button, so no
            // play toy appears twice in the result.
            var playToysNotUsed = playToys.Where(playToy => !currentlyUsedPlayToys.Contains(playToy.SerialNumber));
            var buttonsWithPlayToys = playToysNotUsed.Select(playToy =>
            {
                var b = button.MakeCopy();
                b.Function = (int)UserSelectableProgrammableButtons.RunPlayAction;
                b.PlayToyGuid = playToy.SerialNumber;
                return b;
            });
            result.AddRange(buttonsWithPlayToys);

            return result;
        }

        /// <summary>
        /// If the function is RunPlayAction will return the playtoy with the selected serialnumber, otherwise will return null
        /// </summary>
        /// <param name="getPlayToys"></param>
        /// <param name="programmableButton"></param>
        /// <returns></returns>
        public static PlayToy GetPlayToyFromProgrammableButton(IEnumerable<PlayToy> getPlayToys, ProgrammableButton programmableButton)
        {
            return programmableButton.Function == (int)UserSelectableProgrammableButtons.RunPlayAction ? getPlayToys.FirstOrDefault(pt => pt.SerialNumber == programmableButton.PlayToyGuid) : null;
        }

        public static IPlayToyViewModel GetPlayToyVmFromProgrammableButton(IFacade facade, ProgrammableButton programmableButton)
        {
            var piviot = GetPlayToyFromProgrammableButton(facade.PlayToysManager.ActivePlayList.GetPlayToys(), programmableButton);
            return (IPlayToyViewModel)facade.ViewModelManager.ViewModelForToy(piviot);
        }

    }

}
