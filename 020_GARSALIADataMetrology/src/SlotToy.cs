/*
 * Wraps a Slot geometry as a physical toy, forwarding transform, length, midpoint and end points
 * to it and storing a MakeCopy when properties come from another slot toy. The slot object is
 * serialized after the base state and read back in the same order. Proximity checks use the radial
 * offset and reject targets lying too far off the slot plane, and Quantize rounds length and width
 * in display units.
 */
using System;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{
	[BlurAttribute("SlotToy", 0)]
    public class SlotToy : PhysicalToy, IDirection, IPointReducible, IPlanar, IProjectionTarget, ILength
    {
        private Slot slotGeom;

		#region Core Behavior
		public override string DescriptiveName => Strings.Slot;
		#endregion
		
		#region Getters and Setters
		public Slot SlotGeom {
			get { return slotGeom; }
			set { slotGeom = value; }
		}
		#endregion

		#region Serialization
		public override void Serialize(BlurSerializer s) 
		{
			base.Serialize(s);
			s.Write((object)this.slotGeom);
		}

		protected SlotToy(BlurSerializer s) : base (s) 
		{
			this.slotGeom = (Slot)s.ReadObject ();
		}
		#endregion
		
		public SlotToy () {
            this.SlotGeom = new Slot();
		}

		public SlotToy( SlotToy source)
		{
            this.Set( source);
		}

		public override void SetPhysicalProperties( PhysicalToy source)
		{
			base.SetPhysicalProperties(source);
			if( source is SlotToy st) {
				this.SlotGeom = st.SlotGeom.MakeCopy();
			}
		}

        public override GeometryBase GetGeometry()
        {
	        return SlotGeom;
        }

        public override double GetAppropriateOffset(TargetOffsets offsets)
        {
			// Slots take the radial offset unconditionally.
			return offsets.OffsetRadial;
		}
        
        public double Length
		{
			get { return SlotGeom.Length; }
			set { SlotGeom.Length = value; }
		}
		
		public NVector3 GetMidPoint () {
			return SlotGeom.GetMidPoint ();
		}

		public void GetEndPoints (out NVector3 ptA, out NVector3 ptB) {
			SlotGeom.GetEndPoints (out ptA, out ptB);
		}

        public override double? GetProximityToFeature(TargetToy target, bool useRadialOffset)
        {
			double topAndBottomWidth = 2 * SlotGeom.Width;
			double offsetRad = target.GetTargetOffset ();
			// Example: width 10 and offset 0.5 give a limit of 10, so a target whose z through the
			// slot frame is 12 yields null. A zero offset makes the limit zero.
			if (Math.Abs ((!SlotGeom.Frame * target.Point).z) > topAndBottomWidth * offsetRad) {     // Is this a mistaken shot at the top or bottom?
				return null;
			}

			return base.GetProximityToFeature (target, true);
		}

        #region Trans

        public override NTransform Transform
        {
			get { return SlotGeom.Transform; }
			set { SlotGeom.Transform = value; }
		}
		#endregion

		public override void Quantize (double nearestValue, DisplayConverter converter) {
			base.Quantize (nearestValue, converter);
			double conversionFactor = UnitOfLength.GetConversionFactor (converter.BuildingUnits, converter.DisplayFormatter.UnitsProfile);
			Slot geom = SlotGeom;
			// Values are scaled into display units, quantized and divided back, so the step
			// applies in display units while the geometry stays in building units; with a factor
			// of 1000, a length of 0.25 is quantized as 250.
			geom.Length = (conversionFactor * geom.Length).Quantize(nearestValue)/conversionFactor;
			geom.Width = (conversionFactor*geom.Width).Quantize(nearestValue)/conversionFactor;
		}

		#region IProjectionTarget Members

		public OffsetHandling OffsetCompensationMethod => SlotGeom.OffsetCompensationMethod;

		#endregion
	}
}
