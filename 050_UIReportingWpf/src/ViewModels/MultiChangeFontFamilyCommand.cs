namespace UI.Reporting.Wpf.ViewModels {
    using GARSALIA.Data.Metrology;

    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Media;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Documents.RichTextBoxCommands;

    using UI.BusinessLogic.Commands;
    using UI.Interfaces.Data;

    /// <summary>
    /// A multi-change font family command.
    /// </summary>
    public class MultiChangeFontFamilyCommand : MultiRadRichTextCommand {
        /// <summary>
        /// Gets the most sensible display value for all of the text boxes.
        /// </summary>
        /// <value>
        /// The display family.
        /// </value>
        public FontFamily DisplayFamily {
            get => DetermineDisplayValue();
            set => ExecuteOverride(value);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MultiChangeFontFamilyCommand"/> class.
        /// </summary>
        /// <param name="boxes">The multiple text boxes on which the command will run.</param>
        public MultiChangeFontFamilyCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) :
            base(boxes, facade) { }

        /// <inheritdoc />
        protected override void ExecuteOverride(object parameter) {
            Dictionary<DrawingAnnotation, string> oldStates = [];
            Dictionary<DrawingAnnotation, string> newStates = [];
            // ToString is called on the parameter, so it must not be null. Families are compared
            // by their string form, not by reference.
            string newState = parameter.ToString();
            // A box whose family cannot be read compares as different from the target, so it is
            // always updated.
            List<DrawingAnnotation> toUpdate = _boxes.Where(b => ReadFontFamily(b.Value.Commands.ChangeFontFamilyCommand)?.ToString() != newState)
                .Select(row => row.Key)
                .ToList();
            // When every box already has the target family, no undo entry is recorded.
            if (!toUpdate.Any()) { return; }

            foreach (DrawingAnnotation box in toUpdate) {
                oldStates.Add(box, RtfFormatter.Export(_boxes[box].Document));
                _boxes[box].Commands.ChangeFontFamilyCommand.Execute(parameter);
                newStates.Add(box, RtfFormatter.Export(_boxes[box].Document));
            }

            new SetDrawingTextBoxTextCommand(Facade, newStates, oldStates).Run();
        }

        /// <summary>
        /// Attempts to determine the most sensible display value.
        /// </summary>
        /// <returns></returns>
        private FontFamily DetermineDisplayValue() {
            // First throws on an empty dictionary, so at least one box is required.
            FontFamily startValue = ReadFontFamily(_boxes.First().Value.Commands.ChangeFontFamilyCommand);
            // Null means either the first box's family is unknown or some box differs from it. A
            // shared value is shown only when all boxes agree.
            return startValue == null || _boxes.Any(
                b => ReadFontFamily(b.Value.Commands.ChangeFontFamilyCommand)?.ToString() != startValue.ToString()) ? null : startValue;
        }

        /// <summary>
        /// Reads the last value stored in the font family command cache.
        /// </summary>
        /// <param name="cmd">The command.</param>
        /// <returns></returns>
        private FontFamily ReadFontFamily(ChangeFontFamilyCommand cmd) {
            // This reads the non-public lastValue field by name. If that field is not found, null
            // is returned and the family counts as unknown.
            FieldInfo field = cmd.GetType().GetField("lastValue", BindingFlags.Instance | BindingFlags.NonPublic);
            return field?.GetValue(cmd) as FontFamily;
        }
    }
}
