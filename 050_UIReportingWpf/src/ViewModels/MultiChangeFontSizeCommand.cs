namespace UI.Reporting.Wpf.ViewModels {
    using GARSALIA.Core;
    using GARSALIA.Data.Metrology;

    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Documents.RichTextBoxCommands;

    using UI.BusinessLogic.Commands;
    using UI.Interfaces.Data;

    /// <summary>
    /// A composite font-size command.
    /// </summary>
    public class MultiChangeFontSizeCommand : MultiRadRichTextCommand {
        /// <summary>
        /// Gets the most sensible display value for all of the text boxes.
        /// </summary>
        /// <value>
        /// The display size.
        /// </value>
        public double? DisplaySize {
            get => DetermineDisplayValue();
            set => ExecuteOverride(value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiChangeFontSizeCommand"/> class.
        /// </summary>
        /// <param name="boxes">The multiple text boxes on which the command will run.</param>
        public MultiChangeFontSizeCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) :
            base(boxes, facade) { }

        /// <inheritdoc />
        protected override void ExecuteOverride(object parameter) {
            Dictionary<DrawingAnnotation, string> oldStates = [];
            Dictionary<DrawingAnnotation, string> newStates = [];
            // A non-double parameter becomes double.MaxValue. That is the same value ReadFontSize
            // returns for an unreadable size, so such boxes count as already matching and are
            // skipped.
            double newState = parameter is double d ? d : double.MaxValue;
            // Sizes are compared within a tolerance rather than exactly, so a box whose size is
            // close enough to the target is left untouched.
            List<DrawingAnnotation> toUpdate = _boxes.Where(b => !ReadFontSize(b.Value.Commands.ChangeFontSizeCommand).IsEqualWithinTolerance(newState))
                .Select(row => row.Key)
                .ToList();
            // When no box needs a change, no undo entry is recorded.
            if (!toUpdate.Any()) { return; }

            foreach (DrawingAnnotation box in toUpdate) {
                oldStates.Add(box, RtfFormatter.Export(_boxes[box].Document));
                _boxes[box].Commands.ChangeFontSizeCommand.Execute(parameter);
                newStates.Add(box, RtfFormatter.Export(_boxes[box].Document));
            }

            new SetDrawingTextBoxTextCommand(Facade, newStates, oldStates).Run();
        }

        /// <summary>
        /// Attempts to determine the most sensible display value.
        /// </summary>
        /// <returns></returns>
        private double? DetermineDisplayValue() {
            // First throws on an empty dictionary, so at least one box is required.
            double startValue = ReadFontSize(_boxes.First().Value.Commands.ChangeFontSizeCommand);
            // The result is null when any size differs from the first box's size. If no size can
            // be read, every box gives double.MaxValue and that value is returned.
            return _boxes.All(b => ReadFontSize(b.Value.Commands.ChangeFontSizeCommand).IsEqualWithinTolerance(startValue)) ?
                startValue : null; 
        }

        /// <summary>
        /// Reads the last value stored in the font size command cache.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns></returns>
        private double ReadFontSize(ChangeFontSizeCommand cmd) {
            FieldInfo field = cmd.GetType().GetField("lastValue", BindingFlags.Instance | BindingFlags.NonPublic);
            // A missing field or a null value gives double.MaxValue instead of a size.
            return (double)(field?.GetValue(cmd) ?? double.MaxValue);
        }
    }
}
