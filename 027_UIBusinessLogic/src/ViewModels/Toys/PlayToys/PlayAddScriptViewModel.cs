/*
 * Backs a play toy that runs a script file chosen by the user. The file name is the only state
 * this class adds, and it is serialized after the base data. A button opens a file dialog and
 * stores the chosen path through a property command, which also asks the facade to refresh this
 * view model. GetPlay resolves a script command from the Injector and fills it with the facade and
 * the current file name, but ValidPlay first requires a non-blank name.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.ViewModels.Base;
using UI.Injection.Services.Interfaces;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayAddScriptViewModel", 0)]
    public class PlayAddScriptViewModel : PlayToyViewModel<PlayScript>
    {
        private ButtonValue _scriptFileNameDisplay;
        /// <summary>
        /// Empty means no script has been chosen yet: ValidPlay is false and the button shows the
        /// Pick prompt.
        /// </summary>
        private string _scriptFileName = string.Empty;


        public PlayAddScriptViewModel(PlayScript toy, IFacade facade) : base(toy, facade)
        {
        }

        protected PlayAddScriptViewModel(BlurSerializer s) : base(s)
        { 
            // Must mirror Serialize, which writes the file name right after the base data.
            _scriptFileName = s.ReadString();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(_scriptFileName);
        }

        /// <summary>
        /// A name of only spaces counts as missing, so "  " gives false just as an empty string
        /// does.
        /// </summary>
        public override bool ValidPlay => !string.IsNullOrWhiteSpace(_scriptFileName);

        protected override ICommandBase GetPlay()
        {
            // The command's Facade and ScriptFileName are set right after it is resolved, so it
            // runs the file name current at this call.
            var scriptCommand = Injector.GetInstance<IScriptPlayToyCommand>();
            scriptCommand.Facade = Facade;
            scriptCommand.ScriptFileName = _scriptFileName;
            return scriptCommand;
        }

        [Property(Group.None, order: 40, preferedTemplate: "CapsuleOverflowLabelLeft", intersectable: false)]
        public ButtonValue ScriptFilenameDisplay
        {
            get
            {
                if (_scriptFileNameDisplay is null)
                {
                    // PropertyStrings.FileName is the label; GetScriptFilename supplies the button
                    // text each time it is evaluated.
                    _scriptFileNameDisplay = new ButtonValue(() => PropertyStrings.FileName,
                        GetScriptFilename, DisplayPropertyTooltip.None, HorizontalAlignment.Stretch)
                    {
                        OnUserClicked = () => {

                            string workingPath = "";
                            IOpenFileService ofDial = Injector.GetInstance<IOpenFileService>();

                            // Three description|pattern pairs: Python scripts, text files, and all
                            // files.
                            ofDial.Filter = "Python files (*.ipy, *.py)|*.ipy; *.py|Text files (*.txt)|*.txt|All files (*.*)|*.*";
                            // A cancelled dialog, or a null result turned into false by
                            // GetValueOrDefault, leaves the stored name unchanged.
                            if (ofDial.ShowDialog().GetValueOrDefault(false))
                            {
                                workingPath = ofDial.FileName;
                                // Runs the set command at once and then refreshes this view model.
                                GetSetScriptFilenameCommand(workingPath).Run();
                                ProcessorRefresh();
                            }

                            return null;
                        },
                        EnabledCheck = () => !Toy.Locked,

                    };
                }

                return _scriptFileNameDisplay;
            }
        }

        /// <summary>
        /// Sets the name through SetViewModelPropertyCommand, labelled with
        /// CommandStrings.Set_Run_Script_FileName, and adds a facade refresh request for this view
        /// model after the change.
        /// </summary>
        public SetViewModelPropertyCommand GetSetScriptFilenameCommand(string newValue)
        {
            return new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_scriptFileName)), Toy,
                    (toyVm) => toyVm, newValue, () => CommandStrings.Set_Run_Script_FileName)
            {
                ExtraRefreshAction = () =>
                {
                    Facade.RequestRefresh(this);
                }
            };
        }

        private string GetScriptFilename()
        {
            // Null or empty shows the Pick prompt; a whitespace-only name is shown as it is,
            // although ValidPlay rejects it.
            if (string.IsNullOrEmpty(_scriptFileName))
            {
                return PromptingStrings.Pick___;
            }

            return _scriptFileName;
        }
    }
}
