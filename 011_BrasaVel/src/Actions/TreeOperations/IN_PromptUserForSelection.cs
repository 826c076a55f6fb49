using GARSALIA.Data.Framework;

using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;

using System.ComponentModel;
using System.Threading;

using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Scripting;

using UI.Injection;
using BrasaVel.Data;
using GARSALIA.Core;

namespace BrasaVel.Actions.TreeOperations
{
    [Category("Selection Operations")]
    [ExposeToScripting(Description = "Prompts the user to select items from the tree or graphics.")]
    public class IN_PromptUserForSelection : Base.ScriptingCommand
    {
        [Input("Selection type")]
        public string SelectableType {get; set;} = Enum.GetName(typeof(SelectableTargets), SelectableTargets.Any);

        //outputs
        [Output("List of selected data.  Returned as IN_Data objects.")]
        public List<Data.Base.IN_Data> SelectedItems { get; } = new ();

        public IN_PromptUserForSelection() { }
        public IN_PromptUserForSelection(string selectableType)
        {
            SelectableType = selectableType;
        }

        [Output("Indicates if the user cancelled the prompt.")]
        public bool PromptWasCancelled { get; private set; }

        private enum SelectableTargets
        {
            Any,
            Instruments,
            Features,
            Alignments,
            CAD,
            Clouds
        }

        /// <summary>
        /// Instance field that each run appends to. A second run of the same instance would give
        /// text such as "Select any objectany object".
        /// </summary>
        private string _promptText = "Select ";

        /// <summary>
        /// Blocks the calling thread until the prompt workflow ends, so outputs are filled in
        /// before the command returns. The Task is finished only after the operator confirms or
        /// cancels.
        /// </summary>
        protected override async Task RunTask()
        {
            ManualResetEvent allDone = new ManualResetEvent(false);
            List<ToyHolder<Toy>> selectionHolder = [];

            // Matching is case-sensitive and uses the enum names. A numeric string such as "2"
            // also parses, because Enum.TryParse accepts numbers.
            if (!Enum.TryParse(SelectableType, out SelectableTargets selectableTargets))
            {
                throw new Base.ScriptCommandException($"Selectable target type \\\"{SelectableType}\\\" is invalid ",
                    Base.ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);
            }

            // Stays null for Any, which lets the prompt accept any toy.
            Predicate<Toy>? filter = null;
            switch (selectableTargets)
            {
                case SelectableTargets.Any:
                    _promptText += "any object";
                    break;

                case SelectableTargets.Alignments:
                    _promptText += "any Alignment";
                    filter = toy => toy is Alignment;
                    break;

                case SelectableTargets.Features:
                    _promptText += "any Feature";
                    filter = toy => toy is GeometryConstruction;
                    break;

                case SelectableTargets.Instruments:
                    _promptText += "any Instrument";
                    filter = toy => toy is Instrument;
                    break;

                case SelectableTargets.CAD:
                    _promptText += "any CAD model";
                    filter = toy => toy is CADToy;
                    break;

                case SelectableTargets.Clouds:
                    _promptText += "any Cloud";
                    filter = toy => toy is Cloud;
                    break;
            }

            // Brings the main window to the front first, so the prompt appears where the operator
            // can see it.
            IoC.GetInstance<Prism.Events.IEventAggregator>().GetEvent<Data.Base.SetFocusToMainWindow>().Publish(this); //give the main screen the focus so the prompt is visible

            //watch for the script being cancelled, so we can cancel the prompt
            IDisposable? cancelledToken = null;

            PromptWorkflow promptWorkflow = new PromptWorkflow(CurrentFacade,
            [
                new SelectToysStep<Toy>(CurrentFacade, selectionHolder, _promptText, filter)
            ], () => "Interactive script selection");

            // Registered before BeginPrompt so that a script cancelled while the prompt is open
            // also cancels the prompt. Without it the wait below would never be released.
            cancelledToken = CurrentServiceOutput.EventManager.Register(UI.Interfaces.Commands.ExecutionState.Cancelled, () =>
            {
                CurrentFacade.PromptingManager.CancelPrompt();
            });

            // Runs once when the workflow ends. It releases the cancel registration, wraps every
            // picked toy as output, lifts the prompt block and then signals the waiting thread.
            promptWorkflow.DoWhenEnded(() =>
            {
                cancelledToken?.Dispose();
                selectionHolder.ForEach(sh =>
                {
                    SelectedItems.Add(sh.Toy.Wrap(CurrentFacade));
                });

                promptWorkflow.BlockPromptSelection = false;
                // Set before allDone.Set(), so the waiting thread reads this flag once it resumes.
                if (promptWorkflow.WasCancelled) PromptWasCancelled = true;
                allDone.Set();
            });

            // Set before BeginPrompt so that normal prompt handling is blocked for the whole time
            // the prompt is open.
            promptWorkflow.BlockPromptSelection = true; //block all normal prompt operation until we're done
            CurrentFacade.PromptingManager.BeginPrompt(promptWorkflow);

            //wait for the prompt to complete
            allDone.WaitOne();
            allDone.Dispose();
        }

        /// <summary>
        /// Helper method to enable auto-complete functionality for scripting parameters.
        /// Provides selectable target type options for selection prompts.
        /// </summary>
        /// <param name="facade">The facade instance (unused in this implementation)</param>
        /// <param name="propertyName">The name of the property requesting auto-complete values</param>
        /// <returns>
        /// AutoCompleteItems collection containing string-based value options for SelectableType property,
        /// or null if the property name doesn't match supported auto-complete properties
        /// </returns>
        /// <remarks>
        /// This method is automatically called by the scripting auto-complete system when users 
        /// request suggestions for supported properties:
        /// - **SelectableType property**: Returns string values from the SelectableTargets enum, with each enum
        ///   value displayed as both the selectable value (e.g., "Any", "Instruments") and its
        ///   title-case words as description (e.g., "Any", "CAD")
        /// 
        /// **Available selectable targets**:
        /// - "Any" - Any object in the tree can be selected
        /// - "Instruments" - Only Instrument objects can be selected
        /// - "Features" - Only GeometryConstruction objects can be selected  
        /// - "Alignments" - Only Alignment objects can be selected
        /// - "CAD" - Only CADToy objects can be selected
        /// - "Clouds" - Only Cloud objects can be selected
        /// 
        /// **Default behavior**: If SelectableType is not specified it is "Any"; an invalid value
        /// makes the command throw a ScriptCommandException at runtime.
        /// 
        /// **Use case**: This auto-complete helper is essential for scripting scenarios where
        /// users need to specify what type of objects can be selected by the user during
        /// interactive script execution. The method eliminates the need for users to memorize
        /// enum value names and descriptions.
        /// 
        /// **Selection filtering behavior**: The command sets up different filtering predicates
        /// based on the selected target type:
        /// - Alignments: Only Alignment objects
        /// - Features: Only GeometryConstruction objects (geometric features and constructions)
        /// - Instruments: Only Instrument objects (metrology equipment)
        /// - CAD: Only CADToy objects (CAD model representations)
        /// - Clouds: Only Cloud objects (point cloud data)
        /// - Any: No filtering applied, any object can be selected
        /// </remarks>
        [AutoComplete]
        public static AutoCompleteItems Helper(UI.Interfaces.Data.IFacade facade, string propertyName)
        {
            //return the correct options for a Enum type
            if (propertyName == nameof(SelectableType))
            {
                var userSelection = new AutoCompleteItem(typeof(string));
                // Each enum name becomes both the value and a spaced description. For example
                // "Any" stays "Any".
                userSelection.AddRange(Enum.GetNames(typeof(SelectableTargets)).Select(c => new ValueDetail { Value = c, Description = string.Join(" ", c.SplitTitleCase()) }));
                return [userSelection];
            }

            // Any property other than SelectableType gets no suggestions.
            return null!;
        }
    }
}
