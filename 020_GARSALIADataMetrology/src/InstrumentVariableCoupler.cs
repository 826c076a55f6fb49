using GARSALIA.Core;
using GARSALIA.Fitting;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// As observations are added and removed to and from an alignment, their instruments must have delta transforms applied to
    /// them. This class maintains instrument variable values during alignment delta transform optimizations.
    /// </summary>
    public class InstrumentVariableCoupler : IVariables
    {
        public double PerturbLength { get; set; } = 0.0001;

        public double PerturbAngle { get; set; } = 0.0001;

        public double PerturbScale { get; set; } = 0.0001;

        public NScalingTransform DeltaTrans { get; set; } = new NScalingTransform();

        /// <summary>
        /// Each instrument's starting transform is copied, so every trial delta is applied to the
        /// original placement rather than piling up on earlier trials.
        /// </summary>
        public InstrumentVariableCoupler( HashSet<Instrument> instruments )
        {
            OriginalInstrumentTransforms = new Dictionary<Instrument, NScalingTransform>();
            foreach (var instrument in instruments)
            {
                OriginalInstrumentTransforms.Add( instrument, instrument.InstTrans.MakeCopy() );
            }
            InstrumentDeltaTransInWorldFromLastPosition = new NScalingTransform();
        }

        public bool VaryScale { get; set; }

        public List<Instrument> InstrumentsCoupled {
            get { return OriginalInstrumentTransforms.Keys.ToList(); }
        }

        #region IVariables Interface

        public double[] GetXVariablePerturbationValues()
        {
            // Order is translation x, y, z, then rotation x, y, z, then scale only when VaryScale
            // is set; GetXVariables and SetFromXVariables use the same order.
            List<double> lst = [PerturbLength, PerturbLength, PerturbLength, PerturbAngle, PerturbAngle, PerturbAngle];
            if (VaryScale)
                lst.Add( PerturbScale );
            return lst.ToArray();
        }

        public double[] GetXVariables()
        {
            return GetXVariables( DeltaTrans );
        }

        public double[] GetXVariables( NScalingTransform delta )
        {
            var copy = delta.MakeCopy();
            // Scale is removed before reading translation and rotation so they are read without
            // scale.
            var scale = copy.RemoveScale();
            var trans = copy.GetTranslation();
            var rot = copy.GetRotation();
            List<double> lst = [trans.x, trans.y, trans.z, rot.rX, rot.rY, rot.rZ];
            if (VaryScale)
                lst.Add( scale );
            return lst.ToArray();
        }

        /// <summary>
        /// Given a set of variables, store the delta transform that was created.
        /// </summary>
        public void SetFromXVariables( double[] x )
        {
            SetFromXVariables( x, true );
        }

        /// <summary>
        /// x must hold 7 values when VaryScale is set and 6 otherwise.
        /// </summary>
        public void SetFromXVariables( double[] x, bool storeDelta )
        {
            var trans = new NScalingTransform();
            trans.SetTranslation( new NVector3( x[0], x[1], x[2] ) );
            _ = trans.SetRotation( new NAngleVector( x[3], x[4], x[5] ) );
            if (VaryScale)
                trans.InsertScale( x[6] );
            if (storeDelta)
            {
                // The step from the previous delta to the new one, new times inverse of old, is
                // only stored when storeDelta is true.
                InstrumentDeltaTransInWorldFromLastPosition = trans * !DeltaTrans;
                InstrumentDeltaTransInWorldFromLastPosition.Normalize();
            }
            DeltaTrans = trans;
            foreach (var instrument in OriginalInstrumentTransforms.Keys)
            {
                // Every coupled instrument is reset to its original transform with the same delta
                // applied, so all of them move as one rigid group.
                instrument.InstTrans = DeltaTrans * OriginalInstrumentTransforms[instrument];
                instrument.InstTrans.Normalize();
            }
        }

        public int GetXVariableCount()
        {
            return VaryScale ? 7 : 6;
        }

        #endregion IVariables Interface

        public NScalingTransform GetInstrumentDeltaTransInWorldFromLastPosition()
        {
            return InstrumentDeltaTransInWorldFromLastPosition;
        }

        private Dictionary<Instrument, NScalingTransform> OriginalInstrumentTransforms { get; set; }

        /// <summary>
        /// This transform is relative to the instrument WHEN it is still at the last calculated delta transform applied.
        /// 
        /// Since the instruments are RESET back to their original position each iteration of the optimization calculation
        /// (see: SetFromXVariables), it does not make sense to get this transform before calling SetFromXVariables, as 
        /// what instrument it is associated with, will have moved since that was last called.
        /// </summary>
        private NScalingTransform InstrumentDeltaTransInWorldFromLastPosition { get; set; }
    }

}
