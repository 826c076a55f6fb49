/*
 * Holds an ordered list of colour bar stop instructions and gives the set value equality. Two sets
 * are equal only when they have the same runtime type and their instruction lists match item by
 * item in order. The hash code is built from the same instructions, so equal sets hash alike. The
 * copy constructor gives the new set its own list.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Dialogs.CustomColorizerStyles;

public class ColorBarInstructionSet : GarsaliaLightVmBase, IColorBarInstructionSet
{
    public ColorBarInstructionSet(List<IColorBarStopInstruction> instructions)
    {
        Instructions = instructions;
    }
    
    /// <summary>
    /// Builds a new list from each instruction's MakeCopy result, so the copy and the source do not
    /// share one list object.
    /// </summary>
    public ColorBarInstructionSet(ColorBarInstructionSet set): this(set.Instructions.Select(i=>i.MakeCopy()).ToList())
    {
    }
    
    public List<IColorBarStopInstruction> Instructions { get; }

    private bool CollectionsAreEqual<TType>(IList<TType> collectionA, IList<TType> collectionB)
    {
        if (collectionA.Count != collectionB.Count)
        {
            return false;
        }

        for (var i = 0; i < collectionA.Count; i++)
        {
            var itemA = collectionA[i];
            var itemB = collectionB[i];
            // Order matters: the same instructions in a different order make the sets unequal.
            if (!itemA!.Equals(itemB))
            {
                return false;
            }
        }

        return true;
    }

    private bool GridStepsAreEqual(ColorBarInstructionSet a, ColorBarInstructionSet b) =>
        CollectionsAreEqual(a.Instructions, b.Instructions);

    private bool Equals(ColorBarInstructionSet other)
        => GridStepsAreEqual(this, other);

    public override bool Equals(object? obj)
    {
        if (obj is null)
        {
            return false;
        }

        if (ReferenceEquals(this, obj))
        {
            return true;
        }

        // Because of this exact type check, a base set never equals a subclass set, even when both
        // hold the same instructions.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return Equals((ColorBarInstructionSet)obj);
    }

    public override int GetHashCode()
    {
        var hash = new System.HashCode();

        // An empty list adds nothing to the hash, so any two empty sets hash alike, which matches
        // Equals treating them as equal.
        if (Instructions is not null && Instructions.Any())
        {
            foreach (var instr in Instructions)
            {
                hash.Add(instr);
            }
        }

        return hash.ToHashCode();
    }
}
