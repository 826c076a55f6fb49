/*
 * Builds a list of offset copies of a physical toy. Each copy is a new instance set from the
 * prototype, given its own copy of the start transform shifted along Z. OffsetCopySettings carries
 * the inputs that Create reads: count, start transform, starting offset, spacing and reverse flag.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
    public class OffsetCopies
    {
        public OffsetCopies()
        {
            
        }

        /// <summary>
        /// Copies of the prototype stepped along its Z axis (against it when ReverseTransform is set)
        /// by StartingOffset plus OffsetSpacing per copy; with prototypeIsFirstCopy the first copy
        /// takes no extra step.
        /// </summary>
        public static List<PhysicalToy> Create(PhysicalToy prototype, OffsetCopySettings settings, bool prototypeIsFirstCopy)
        {
            var sign = settings.ReverseTransform ? -1 : 1;
            // With no StartingTransform, the prototype's own transform is used as the start.
            var start = settings.StartingTransform ?? prototype.Transform;
            var copies = new List<PhysicalToy>();
            // A NumberOfCopies of zero or less gives an empty list.
            for (var i = 0; i < settings.NumberOfCopies; i++)
            {
                var copy = prototype.CreateInstance();
                copy.Set(prototype);
                var transform = start.MakeCopy();
                // Example: StartingOffset 2, spacing 5, not reversed. With prototypeIsFirstCopy
                // the copies shift by 2, 7, 12; without it, by 7, 12, 17.
                transform.ShiftTranslationAlongZAxis(sign * (settings.StartingOffset + (prototypeIsFirstCopy ? i : i + 1) * settings.OffsetSpacing));
                copy.Transform = transform;
                copies.Add(copy);
            }
            return copies;
        }

    }
    public class OffsetCopySettings
    {
        public PhysicalToy OriginToy { get; set; }

        public int NumberOfCopies { get; set; }

        public NTransform StartingTransform { get; set; }

        public double StartingOffset { get; set; }

        public PlaneDirection SelectedDirection { get; set; }

        public double OffsetSpacing { get; set; }

        public bool ReverseTransform { get; set; }

        public OffsetCopySettings()
        {
        }
    }
}
