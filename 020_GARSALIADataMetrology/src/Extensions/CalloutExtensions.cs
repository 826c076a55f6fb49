/*
 * Finds the callouts that may depend on a toy by walking upward through every cubby that holds it,
 * then clears the caches of the regional-value callouts among them. One RecursionSafety is shared
 * across the whole recursion, so a toy that has already been reached is not visited again.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology.Extensions
{
    public static class CalloutExtensions
    {
        public static void GetCalloutsThatMightDependOnMe(this Toy toy, HashSet<CalloutToy> calloutListToPopulate, RecursionSafety? safety = null)
        {
            if (safety is null)
                safety = new RecursionSafety();
            else if (safety.HaveBeenHereBefore(toy))
                return;

            safety.Push(toy);

            // A callout is collected and the walk continues above it; a root toy that is not a
            // callout ends this branch.
            if (toy is CalloutToy callout)
            {
                calloutListToPopulate.Add(callout);
            }
            else
            {
                if (toy is RootToy)
                    return;
            }
             
            // recurr on anything that depends on me
            foreach (Cubby source in toy.GetCubbiesWhoHoldMe())
            {
                // Cubbies without a parent toy are skipped.
                Toy? parent = source.Parent?.GetToy();
                if (parent is null)
                    continue;
                parent.GetCalloutsThatMightDependOnMe(calloutListToPopulate, safety);
            }

            safety.Pop();
        }

        public static void ClearMyCalloutsCaches(this ICalloutTarget calloutTarget)
        {
            HashSet<CalloutToy> calloutsToClear = new HashSet<CalloutToy>();

            // Get all of my,my-parent's,my-grandparents, etc, Callouts that might rely on my value
            ((Toy)calloutTarget).GetCalloutsThatMightDependOnMe(calloutsToClear);

            // Only regional value callouts have their cache cleared; the cast above requires
            // calloutTarget to be a Toy.
            foreach (var regionalCallout in calloutsToClear.OfType<CalloutRegionalValueToy>())
            {
                regionalCallout.ClearCache();
            }
        }
    }
}
