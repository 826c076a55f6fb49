/*
 * Renders a text K-field as key, a space, then the text, with no characteristic number; it is
 * valid only when the text is not blank.
 */
namespace UI.BusinessLogic.Models.QDAS
{
    public class KFieldText : KFieldValue<string>
    {
        public KFieldText(KField kField, string text) : base(kField, text)
        { }

        public override string KString => KKey + " " + Value;

        public override bool IsValid => !string.IsNullOrWhiteSpace(Value);
    }
}
