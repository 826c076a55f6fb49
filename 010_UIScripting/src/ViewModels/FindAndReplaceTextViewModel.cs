/*
 * Backs a find-and-replace dialog over a snapshot of the script text. Preview counts literal
 * occurrences, updates the occurrence caption, enables replacing only when something matches and
 * builds UpdatedText. OK and Cancel then record DialogResult and close the window.
 */
using System;
using System.Composition;
using System.Text.RegularExpressions;
using System.Windows.Input;
using UI.Interfaces.UI;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Localization;

namespace UI.Scripting.ViewModels
{
    [Export]
    public class FindAndReplaceTextViewModel : ViewBoss
    {
        private readonly string _editorText;

        /// <summary>
        /// Backing text for OccurrenceText; the display property reads it through a delegate, so a
        /// change only shows after ProcessorRefresh.
        /// </summary>
        private string _occurrenceText = string.Format(Strings.Will_Replace_0_occurances, 0);

        public FindAndReplaceTextViewModel(IFacade facade, string scriptText, IGarsaliaWindow scriptingWindow) : base(new WindowParameters(null, true, scriptingWindow, true, true), null, true, true, true, true, facade)
        {
            _editorText    = scriptText;
            OccurrenceText = CreateOccurrenceTextDisplayProperty(facade);
        }

        public string          TextToReplace        { get; set; }
        public string          ReplacementText      { get; set; }
        public int             OccurrenceCount      { get; set; }
        public string          UpdatedText          { get; set; }
        public DialogButton DialogResult         { get; set; } = DialogButton.Cancel;
        public bool            FindReplaceEnabled   { get; private set; }

        [Refreshable]
        public ITextValue OccurrenceText { get; set; }

        private ITextValue CreateOccurrenceTextDisplayProperty(IFacade facade)
        {
            var dp = new TextValue(() => facade, () => null, DisplayPropertyTooltip.None);
            dp.DataSource         = () => _occurrenceText;
            return dp;
        }

        public new ICommand OnPreviewClicked => new AsyncDelegateCommand(async _ =>
        {
            // Regex.Escape makes the search literal, and matches do not overlap, just as with
            // string.Replace: finding "aa" in "aaa" counts 1, and with replacement "b" yields
            // "ba". Null or empty search text counts 0.
            OccurrenceCount  = string.IsNullOrEmpty(TextToReplace) ? 0 : Regex.Matches(_editorText, Regex.Escape(TextToReplace)).Count;
            _occurrenceText    = string.Format(Strings.Will_Replace_0_occurances, OccurrenceCount);
            OccurrenceText.ProcessorRefresh();
            FindReplaceEnabled = OccurrenceCount > 0;
            // The property setter is private and raises no change notification, so the
            // notification is raised here by name.
            RaisePropertyChanged("FindReplaceEnabled");
            if (OccurrenceCount == 0)
            {
                // With no match, UpdatedText is left as it was.
                return;
            }
           
            UpdatedText        = _editorText.Replace(TextToReplace, ReplacementText);
        });

        public new ICommand OnOkClicked => new AsyncDelegateCommand(async _ =>
        {
            DialogResult = DialogButton.OK;
            ForceClose();
        });

        public new ICommand OnCancelClicked => new AsyncDelegateCommand(async _ =>
        {
            DialogResult = DialogButton.Cancel;
            ForceClose();
        });
    }
}
