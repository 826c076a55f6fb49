/*
 * Toggles underline on several rich text boxes as one recorded change. GetToggleState is true only
 * when every box reports underline; ExecuteOverride toggles just the boxes whose state equals that
 * value, and hands each changed box's before and after RTF to SetDrawingTextBoxTextCommand.
 */
namespace UI.Reporting.Wpf.ViewModels {
    using GARSALIA.Data.Metrology;

    using System.Collections.Generic;
    using System.Linq;

    using Telerik.Windows.Controls;

    using UI.BusinessLogic.Commands;
    using UI.Interfaces.Data;

    /// <summary>
    /// A multi-toggle underline command.
    /// </summary>
    public class MultiToggleUnderlineCommand : MultiToggleCommand {
        /// <summary>
        /// Initializes a new instance of the <see cref="MultiToggleUnderlineCommand"/> class.
        /// </summary>
        /// <param name="boxes">The drawing RadRichTextBoxes.</param>
        public MultiToggleUnderlineCommand(Dictionary<DrawingAnnotation, RadRichTextBox> boxes, IFacade facade) : base(boxes, facade) { }

        /// <inheritdoc />
        protected override void ExecuteOverride(object parameter) {
            Dictionary<DrawingAnnotation, string> oldStates = [];
            Dictionary<DrawingAnnotation, string> newStates = [];
            // With two boxes where one is underlined, this is false, so only the box that is not
            // underlined is toggled.
            bool currentState = GetToggleState();
            List<DrawingAnnotation> toUpdate = _boxes.Where(
                    b => AnswerCommandState(b.Value.Commands.ToggleUnderlineCommand) == currentState)
                .Select(row => row.Key)
                .ToList();
            // When no box matches, nothing is toggled and no command is run.
            if (!toUpdate.Any()) { return; }

            foreach (DrawingAnnotation box in toUpdate) {
                // The snapshot is taken before the toggle so the old text can be restored.
                oldStates.Add(box, MultiRadRichTextCommand.RtfFormatter.Export(_boxes[box].Document));
                _boxes[box].ToggleUnderline();
                newStates.Add(box, MultiRadRichTextCommand.RtfFormatter.Export(_boxes[box].Document));
            }

            // One command carries the snapshots of all changed boxes.
            new SetDrawingTextBoxTextCommand(Facade, newStates, oldStates).Run();
        }

        /// <inheritdoc />
        protected override bool GetToggleState() => _boxes.All(b => AnswerCommandState(b.Value.Commands.ToggleUnderlineCommand));
    }
}
