/*
 * Pairs a K field with its text and a flag saying whether the value is valid.
 */
namespace UI.BusinessLogic.Models.QDAS;

public interface IKFieldValue
{
    string      KString     { get; }
    KField      KField      { get; }
    bool        IsValid     { get; }
}
