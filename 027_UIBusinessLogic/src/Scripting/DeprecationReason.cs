/*
 * Eight distinct reasons take the values zero to seven; the aliases after them each reuse one of
 * those values, as Superseded reuses Replaced.
 */
namespace UI.BusinessLogic.Scripting;

public enum DeprecationReason
{
    Renamed,
    Replaced,
    Removed,
    Augment,
    FunctionalityChanged,
    AlreadyDone,
    NotesWrong,
    ScriptingApiIsDifferent,
    Rename = Renamed,
    nameNoLongerIndicatesTheFunctionality = Renamed,
    Removal = Removed,
    Replacement = Replaced,
    Superseded = Replaced,
    CubbyStructureOverhaulReplacement = Replaced,
    DeprecatedInFavorOfSomethingElse = Replaced
}
