using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Play_Toys;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Scripting;
using UI.BusinessLogic.ViewModels.Toys.PlayToys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using BrasaVel.Actions.Base;
using BrasaVel.Data;
using UI.Localization;

namespace BrasaVel.Actions.PlayActions
{
    /// <summary>
    /// Add, Modify, and Execute a Freeze or Thaw Play Toy action.
    /// </summary>
    [Category(@"Play Actions")]
    [ExposeToScripting(Description = "Add Set Frozen State action.")]
    public class IN_AddSetFrozenStateAction : IN_AddActionBase<AddPlayToyCommand<PlayFrozenStateWithInputBucket>, PlayFrozenStateWithInputBucket>
    {
        /// <summary>
        /// Gets the command to add this <see cref="Toy"/> as a <see cref="CommandBase"/> object.
        /// </summary>
        protected override AddPlayToyCommand<PlayFrozenStateWithInputBucket> OnGetCommandFromThis() //return a new command that will add a new toy to the active play list:
        {
            // The same localized Freeze_Thaw string serves as both the command name and the toy
            // name; toyScriptID of -1 is passed explicitly rather than left to a default.
            return new AddPlayToyCommand<PlayFrozenStateWithInputBucket>(CurrentFacade, PropertyStrings.Freeze_Thaw, CurrentFacade.PlayToysManager.ActivePlayList, PropertyStrings.Freeze_Thaw, index: -1);
        }

        /// <summary>
        /// When an action is expanded in the Studio, this event occurs immediately after the <see cref="Toy"/> is added to
        /// the <see cref="PlayList"/> and the properties are defaulted to the current <see cref="CurrentFacade"/> property
        /// before being bound to the view (edit controls). The custom action can override this method and handle the values
        /// of a custom property before they are bound.
        /// </summary>
        protected override void OnSetThisFromCommand(AddPlayToyCommand<PlayFrozenStateWithInputBucket> cmd)
        {
            //ask the ViewModelManager for a view model:
            var vm = _command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) as PlayFrozenStateViewModelWithInputBucket;

            // Without a matching view model the bucket is not read and Objects keeps whatever the
            // script or constructor supplied.
            if (vm is not null)
            {
                //find the first input feature:
                Toy inputFeature = vm.InputFeatures.SourceData().First();

                //try to get the bucket's children:
                if (inputFeature.Children.HasElements())
                {
                    //add each child to the object list:
                    Objects = [];
                    // Objects is replaced, not appended to, so features from an earlier expansion
                    // do not pile up; if the first input feature has no children, the earlier list
                    // stays as it was.
                    inputFeature.Children.ForEach(f =>
                    {
                        // Each child is stored by its toy path string, the same form the script
                        // accepts and that InputValidator.Parse later turns back into Cubby
                        // objects.
                        Objects.Add(f.GetToy().GetPath());
                    });

                    // When children exist the base handler runs here and then again below, so it
                    // runs twice on this path and once otherwise; any change to the base must
                    // tolerate a repeated call.
                    base.OnSetThisFromCommand(cmd);
                }
            }

            // This call is reached on every path, including a missing view model or an empty
            // bucket.
            base.OnSetThisFromCommand(cmd);
        }

        /// <summary>
        /// The actual properties of this action are harvested from the internal command object here:
        /// </summary>
        protected override void HarvestResults()
        {
            // Initialization failure aborts the harvest before any view model lookup or command is
            // run.
            if (!CommonInit(_command.Facade, _command.NewToy))
            {
                throw new ScriptCommandException(CommandStrings.Play_Action_Initialization_Failure,
                    ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            //ask the ViewModelManager for a view model:
            if (_command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) is PlayFrozenStateViewModelWithInputBucket vm)
            {
                //parse input back to the output:
                InputValidator.Parse(() => Objects, out List<Cubby>? actionObjects);
                // A null parse result skips both the visibility check and the copy, so the input
                // bucket is left unchanged and only the frozen state is applied below.
                if (actionObjects is not null)
                {
                    //verify all objects visibility can be set:
                    foreach (var f in actionObjects)
                    {
                        // Every feature is checked before anything is copied, so one feature whose
                        // visibility cannot be set fails the whole action and no partial copy
                        // happens.
                        if (_command.Facade.ViewModelManager.ViewModelForToy(f.GetToy()).VisibilityState == VisibilityState.NoUserCheck)
                        {
                            // The message names the offending feature by path so the script author
                            // can find it.
                            throw new ScriptCommandException($"Feature \"{f.GetToy().GetPath()}\" visibility cannot be set.",
                                ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
                        }
                    }

                    //copy the temporary bucket's contents to the Play Toy's input bucket:
                    CopyCommand copyCommand = new(_command.Facade, actionObjects, _command.NewToy.GetData());

                    //execute separate from the current action command:
                    RunSync(copyCommand);
                }
            }

            //ask the ViewModelManager for a view model:
            if (_command.Facade.ViewModelManager.ViewModelForToy(_command.NewToy) is PlayFrozenStateViewModelWithInputBucket vm2)
            {
                //get state value:
                InputValidator.Parse<FreezeOrThawOption>(() => FrozenState, out Enum frozenState);

                // FrozenState is held as a string for scripting and parsed into the enum here; a
                // name that is not a FreezeOrThawOption member is left to InputValidator.Parse to
                // handle.
                SetViewModelPropertyCommand command = vm2.GetSetFrozenCommand((FreezeOrThawOption)frozenState);

                //execute the command:
                RunSync(command);
            }
        }

        #region Properties

        /// <summary>
        /// The stored default is the enum's name, "Freeze", matching the string default in both
        /// constructors and the attribute.
        /// </summary>
        [ViewModelEnumInput("Freeze or Thaw state", typeof(PlayFrozenStateViewModelWithInputBucket), typeof(FreezeOrThawOption),
            null, 7, false, "Freeze", MappedArgument = "FreezeOrThawDisplay.CurrentSelection")]
        public string FrozenState { get; set; } = Enum.GetName(typeof(FreezeOrThawOption), FreezeOrThawOption.Freeze);

        /// <summary>
        /// Initializes a new instance of the <see cref="IN_AddSetFrozenStateAction"/> class.
        /// </summary>
        public IN_AddSetFrozenStateAction()
        {
        }

        #region Obsolete

        /// <summary>
        /// Initializes a new instance of the <see cref="IN_AddSetFrozenStateAction"/> class.
        /// </summary>
        [Deprecated(DeprecationReason.nameNoLongerIndicatesTheFunctionality, "4/28/2026",
            DeprecationType.parametersAreOutOfOrder,
            "IN_AddSetFrozenStateAction(string messageText = \"\", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1.0, List<string> freezableObject = @\"\", string frozenState = \"Freeze\"",
            "IN_AddSetFrozenStateAction(string messageText = \"\", bool skipDisplay = false, bool automaticallyAdvance = false, bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1.0, string freezableObject = @\"\", string frozenState = \"Freeze\"")]
        public IN_AddSetFrozenStateAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false,
            bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1.0,
            string freezableObject = "", string frozenState = "Freeze")
            : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            // This constructor fills the single-object property, while the list constructor fills
            // Objects; the list is what OnSetThisFromCommand and HarvestResults read.
            Object = freezableObject;
            FrozenState = frozenState;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IN_AddSetFrozenStateAction"/> class.
        /// </summary>
        public IN_AddSetFrozenStateAction(string messageText = "", bool skipDisplay = false, bool automaticallyAdvance = false,
            bool showMessage = false, bool enableMessageTimeout = false, double timeoutDuration = 1.0,
            List<string>? freezableObjects = null, string frozenState = "Freeze")
            : base(messageText, skipDisplay, automaticallyAdvance, showMessage, enableMessageTimeout, timeoutDuration)
        {
            // A null list is allowed, and Objects is nullable and excluded from validation;
            // HarvestResults then skips the copy.
            Objects = freezableObjects;
            FrozenState = frozenState;
        }

        /// <summary>
        /// Kept so scripts written against the single-object form still bind.
        /// </summary>
        [Deprecated(DeprecationReason.nameNoLongerIndicatesTheFunctionality, "04/28/26",
            DeprecationType.variableOrMethod)]
        [ViewModelToyInput("Object to Freeze or Thaw", typeof(PlayFrozenStateViewModelWithInputBucket), typeof(PlayFrozenStateWithInputBucket), typeof(IComputable),
            ignoreUnexecutedCommand: true, MappedArgument = "NewToy")]
        public string Object { get; set; }
        #endregion

        /// <summary>
        /// Gets or sets the selection list object.
        /// </summary>
        [CanBeNull]
        [ViewModelSingleBucketInput("List of features to set visibility.", typeof(PlayFrozenStateViewModelWithInputBucket), null,
            ignoreUnexecutedCommand: true, ExcludeFromValidation = true)]
        public List<string>? Objects { get; set; }

        /// <summary> 
        /// Gets a plain text description of what this tool does.
        /// </summary>
        public override string Description => $"{Strings.Add} {Strings.Freeze} or {Strings.Thaw} {Strings.Action}";

        #endregion

        #region Scripting Support Methods

        /// <summary>
        /// Feeds the scripting engine with data so that it can display prompts:
        /// </summary>
        [AutoCompleteEnum]
        public static (Type listDataType, List<string>? listValues) AutoCompleteSource(IFacade f, string propertyName)
        {
            //state frozen option values:
            if (propertyName == nameof(FrozenState))
            {
                // No value list is returned; the enum type alone lets the engine list the
                // FreezeOrThawOption names.
                return (typeof(FreezeOrThawOption), null);
            }

            //signal that there is no enum data:
            return (null, null);
        }

        #endregion
    }
}
