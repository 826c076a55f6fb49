namespace UI.Reporting.Wpf.ViewModels {
    using GARSALIA.Data.Metrology;

    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Documents.Layout;
    using Telerik.Windows.Documents.RichTextBoxCommands;

    using UI.BusinessLogic.Commands;
    using UI.Interfaces.Data;

    /// <summary>
    /// A multi-change text alignment command.
    /// </summary>
    public class MultiChangeTextAlignmentCommand : MultiRadRichTextCommand {
        /// <summary>
        /// Gets the most sensible display value for all of the text boxes.
        /// </summary>
        /// <value>
        /// The display alignment.
        /// </value>
        public RadTextAlignment? DisplayAlignment {
            get => DetermineDisplayValue();
            set => ExecuteOverride(value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiChangeTextAlignmentCommand"/> class.
        /// </summary>
        /// <param name="boxes">The multiple text boxes on which the command will run.</param>
        public MultiChangeTextAlignmentCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) :
            base(boxes, facade) { }

        /// <inheritdoc />
        protected override void ExecuteOverride(object parameter) {
            Dictionary<DrawingAnnotation, string> oldStates = [];
            Dictionary<DrawingAnnotation, string> newStates = [];
            // A parameter that is not a RadTextAlignment gives null. In that case every box with a
            // readable alignment is selected, and the original parameter is still passed to
            // Execute.
            RadTextAlignment? newState = parameter as RadTextAlignment?;
            // In the nullable comparison two nulls are equal, so boxes with an unreadable
            // alignment are skipped when the target is also null.
            List<DrawingAnnotation> toUpdate = _boxes.Where(b => ReadTextAlignment(b.Value.Commands.ChangeTextAlignmentCommand) != newState)
                .Select(row => row.Key)
                .ToList();
            // With nothing to change, no undo entry is recorded.
            if (!toUpdate.Any()) { return; }

            foreach (DrawingAnnotation box in toUpdate) {
                oldStates.Add(box, RtfFormatter.Export(_boxes[box].Document));
                _boxes[box].Commands.ChangeTextAlignmentCommand.Execute(parameter);
                newStates.Add(box, RtfFormatter.Export(_boxes[box].Document));
            }

            new SetDrawingTextBoxTextCommand(Facade, newStates, oldStates).Run();
        }

        /// <summary>
        /// Attempts to determine the most sensible display value.
        /// </summary>
        /// <returns></returns>
        private RadTextAlignment? DetermineDisplayValue() {
            // First throws on an empty dictionary, so at least one box is required.
            RadTextAlignment? startValue = ReadTextAlignment(_boxes.First().Value.Commands.ChangeTextAlignmentCommand);
            // Null is returned both when the boxes disagree and when every box reads null, so
            // callers cannot tell these two cases apart.
            return _boxes.Any(b => ReadTextAlignment(b.Value.Commands.ChangeTextAlignmentCommand)!=startValue) ? 
                null : startValue; 
        }

        /// <summary>
        /// Reads the last value stored in the text alignment command cache.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns></returns>
        private RadTextAlignment? ReadTextAlignment(ChangeTextAlignmentCommand cmd) {
            FieldInfo field = cmd.GetType().GetField("lastValue", BindingFlags.Instance | BindingFlags.NonPublic);
            // This gives null when the lastValue field is missing or holds no value.
            return (RadTextAlignment?)field?.GetValue(cmd);
        }
    }
}
