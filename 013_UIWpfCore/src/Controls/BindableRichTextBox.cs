/*
 * Adds an attached string property that, when set on a RichTextBox, parses the string as RTF into
 * a new FlowDocument and replaces the box's document with it. The property binds two-way by
 * default, but nothing here writes the box's edits back to it.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace UI.WpfCore.Controls
{
    public class BindableRichTextBox : DependencyObject
    {
        public static readonly DependencyProperty DocumentRtfProperty =
            DependencyProperty.RegisterAttached("DocumentRtf", typeof(string), typeof(BindableRichTextBox),
                new FrameworkPropertyMetadata(null, OnDocumentRtfChanged) { BindsTwoWayByDefault = true });

        public static string GetDocumentRtf(DependencyObject obj) => (string)obj.GetValue(DocumentRtfProperty);

        public static void SetDocumentRtf(DependencyObject obj, string value) => obj.SetValue(DocumentRtfProperty, value);

        private static void OnDocumentRtfChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
        {
            // On any element other than a RichTextBox the value is stored but has no effect.
            var richTextBox = dependencyObject as RichTextBox;
            if (richTextBox != null)
            {
                string rtf = args.NewValue as string;
                // A null or empty value leaves the current document in place instead of clearing
                // it.
                if (rtf != null && !string.IsNullOrEmpty(rtf))
                {
                    FlowDocument flowDocument = new FlowDocument();
                    TextRange range = new TextRange(flowDocument.ContentStart, flowDocument.ContentEnd);
                    // The string is encoded as UTF-8 bytes because TextRange.Load only reads from
                    // a stream.
                    range.Load(new System.IO.MemoryStream(Encoding.UTF8.GetBytes(rtf)), DataFormats.Rtf);
                    richTextBox.Document = flowDocument;
                }
            }
        }
    }
}
