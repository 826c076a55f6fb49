/*
 * Highlights scripting command calls in an AvalonEdit document. The constructor collects the names
 * of commands that carry ExposeToScripting and are not hidden from the UI. ColorizeLine then runs
 * for each line, finds "IN_" identifiers followed by "(" and restyles those that match a collected
 * name. Matched names are shown in bold italic blue.
 */
using ICSharpCode.AvalonEdit.Rendering;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Media;
using UI.BusinessLogic.Scripting;
using UI.Scripting.Services;

namespace UI.Scripting.Wpf.Controls
{
    public class ColorizeAvalonEdit : DocumentColorizingTransformer
    {
        private List<string> _allCommands = new List<string>();

        public ColorizeAvalonEdit()
        {
            // Commands without the attribute, or with HideFromUI set, are dropped, so their calls
            // stay unstyled.
            _allCommands = ScriptingCommandRepository.AllCommands.Values.Select(command => new
            {
                command,
                ta = command.GetCustomAttribute(typeof(ExposeToScripting)) as ExposeToScripting
            }).Where(a => a.ta != null && !a.ta.HideFromUI).Select(a => a.command.Name).ToList();
        }
        protected override void ColorizeLine(ICSharpCode.AvalonEdit.Document.DocumentLine line)
        {
            var lineStartOffset = line.Offset;
            var text = CurrentContext.Document.GetText(line);
            // The pattern includes the opening parenthesis, so "x = IN_Wait(5)" matches "IN_Wait("
            // at index 4 with length 8.
            var regex = new Regex(@"IN_\w+\(");
            if (regex.IsMatch(text))
            {
                var matches = regex.Matches(text);
                var ent = new List<ColorizeItem>();
                foreach (Match m in matches)
                {
                    // Dropping the trailing "(" turns "IN_Wait(" into "IN_Wait" for an exact,
                    // case-sensitive comparison with the command names.
                    var commandMatch = m.Value.Remove(m.Value.LastIndexOf('('), 1);
                    if (_allCommands.Any(c => c.Equals(commandMatch)))
                    {
                        var ciem = new ColorizeItem()
                        {
                            Key = commandMatch,
                            StartIndex = m.Index,
                            KeyLength = m.Length - 1
                        };
                        ent.Add(ciem);
                    }
                }

                // The line keeps its default styling when no match is a known command.
                if (!ent.Any())
                    return;

                foreach (var item in ent)
                {
                    // Match indexes are relative to the line, so the line's document offset is
                    // added; a line starting at offset 100 styles 104 to 111.
                    ChangeLinePart(
                        lineStartOffset + item.StartIndex, // startOffset
                        lineStartOffset + item.StartIndex + item.KeyLength, // endOffset
                        element =>
                        {
                            // The element's own font family and stretch are reused; only the style
                            // and weight change.
                            var tf = element.TextRunProperties.Typeface;

                            // Replace the typeface with a modified version of
                            // the same typeface
                            element.TextRunProperties.SetTypeface(new Typeface(
                                tf.FontFamily,
                                System.Windows.FontStyles.Italic,
                                System.Windows.FontWeights.Bold,
                                tf.Stretch));
                            element.TextRunProperties.SetForegroundBrush(new SolidColorBrush(System.Windows.Media.Colors.Blue));
                        }
                    );
                }
            }
        }

        /// <summary>
        /// Key is filled but never read here; only StartIndex and KeyLength drive the styling.
        /// </summary>
        internal class ColorizeItem
        {
            internal string Key { get; set; }
            internal int StartIndex { get; set; }
            internal int KeyLength { get; set; }
        }
    }
}
