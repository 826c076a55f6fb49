/*
 * Abstract dimension check that owns a dimension tolerance, saving it after the base fields,
 * reading it back in the reading constructor and copying it in Set.
 */
using GARSALIA.Core;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckDimensionToy", 0)]
    public abstract class GDTCheckDimensionToy : GDTCheckToy
    {
        /// <summary>
        /// Starts as a limit tolerance, so a newly built check has one before any is assigned.
        /// </summary>
        private GDTDimensionTol tolerance = new GDTDimensionTolLimit();
        public GDTDimensionTol Tolerance { get => tolerance; set => tolerance = value; }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(tolerance);
        }

        protected GDTCheckDimensionToy(BlurSerializer s) : base(s)
        {
            tolerance = (GDTDimensionTol)s.ReadObject();
        }

        public GDTCheckDimensionToy()
        {
        }

        public GDTCheckDimensionToy(GDTCheckDimensionToy source)
        {
            Set(source);
        }

        public override void Set(GDTCheckToy source)
        {
            base.Set(source);
            // Falls back to a new limit tolerance when source is another check type or has no
            // tolerance, so Tolerance is not left null after Set.
            Tolerance = (source as GDTCheckDimensionToy)?.Tolerance?.MakeCopy() ?? new GDTDimensionTolLimit();
        }

        public override string ToString()
        {
            return base.ToString() +
                $", Tolerance: {Tolerance?.ToString() ?? "null"}";
        }
    }
}
