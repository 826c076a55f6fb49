/*
 * A text box annotation's source text, plus string getters for the user, page, page total, job,
 * part, serial and unit values.
 */
namespace UI.Interfaces.Reports;

public interface ITextBoxAnnotationVm
{
    string TextSource { get; set; }

    string UserNameString();
    string PageString();
    string PageTotalString();
    string JobNameString();
    string PartNumberString();
    string SerialNumberString();
    string LengthUnitsString();
    string AngleUnitsString();
}
