/*
 * A toy view model that also shows a datum label.
 */
namespace UI.Interfaces.Data;

public interface ICanBeDatumViewModel : IToyViewModel
{
    ITextValue DatumLabel { get; }
}
