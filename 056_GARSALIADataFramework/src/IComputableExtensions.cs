using System.Collections.Generic;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Framework
{
    /// <summary>
    /// The inputs and outputs a computable has by its prescriptions: the toys in its prescribed input
    /// (or output) cubbies, with the contents of any drillable container among them (an input bucket
    /// and what it holds).
    /// </summary>
    public static class IComputableExtensions
    {
        public static HashSet<Toy> DefaultInputs(this IComputable computable)
        {
            return CollectPrescribed(computable, computable.GetPrescribedInputs());
        }

        /// <summary>The prescribed outputs, plus any direct child naming this computable as its producer.</summary>
        public static HashSet<Toy> DefaultComputedDependents(this IComputable computable)
        {
            var ret = CollectPrescribed(computable, computable.GetPrescribedOutputs());
            foreach (var toy in ((Thing)computable).GetDirectChildToys())
            {
                if (toy is ICanBeComputableOutput output && output.MyComputable == computable) ret.Add(toy);
            }
            return ret;
        }

        private static HashSet<Toy> CollectPrescribed(IComputable computable, IReadOnlyList<PrescribedChild> prescriptions)
        {
            var ret = new HashSet<Toy>();
            if (prescriptions == null) return ret;
            var thing = (Thing)computable;
            foreach (var pc in prescriptions)
            {
                foreach (var toy in thing.GetPrescribedChildrensToys(pc) ?? new List<Toy>())
                {
                    if (!ret.Add(toy) || toy is not IDrillableContainer) continue;
                    ret.UnionWith(toy.GetChildToysAndDrillContainers());
                }
            }
            return ret;
        }
    }
}
