/*
 * Choices for handling a toy's children and holders when one toy replaces another. Only the first
 * three members have explicit values; each later member is one more than the previous, so
 * A_New_Context_Copy is 3.
 */
namespace GARSALIA.Data.Framework
{
    public enum ToySwapChildrenAction
    {
        DoNothing = 0,
        ReplaceNewWithOld = 1,
        DetachFromOld = 2,
        A_New_Context_Copy,
        AddChildrenToNewToy,
        C_Distinct_Context_Copy,
        CollapseInPlace,
        DestroyChildren,
        DropChildren,
        HolderConnectionOnlyFirstChild,
        JustDeleteTheChildren,
        KeepHoldingChildren,
        KeepOriginalHolders,
        MakePrescribedChild,
        MergeOld,
        Move,
        MoveChildren,
        ReplaceChildrenInAllHolders,
        ReplaceEquivalent,
        SetReplacementChildrenToMatchOriginal,
        TransferThemToNew,
        UseReplacement,
        UseReplacementSkipOriginalHolders
    }
}
