/*
 * Contract that binds an untyped editor and document to markers, load and text-change
 * notifications, and a shaper.
 */
namespace UI.Scripting.Interfaces.Services
{
    public interface IEditorTextHandlerService
    {
        void SetEditor(object editor);

        void SetDocument(object document);

        void Add(object marker);

        void OnLoaded();

        void OnTextChanged();

        ILanguageShaper Shaper { get; set; }
    }
}
