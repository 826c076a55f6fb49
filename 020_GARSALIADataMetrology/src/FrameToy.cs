/*
 * Wraps one NTransform as a physical toy. Its translation serves as position, ray start,
 * projection origin and reducible point, and its Z axis serves as the direction. Writes through
 * the private Frame setter raise OnFrameTransformChanged only when the new value differs from the
 * stored one. GetFrameRef and ReverseDirection work on the stored object directly, so they raise
 * nothing. Serialize writes the base state, then the frame, then the timestamp; the reading
 * constructor also accepts older saved schemas.
 */
using System;
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Framework.Interfaces;

namespace GARSALIA.Data.Metrology
{
	[Blur("FrameToy", 3)]
	public partial class FrameToy : PhysicalToy, IDirection, IPointReducible, IRay, IProjectionTarget, ITriggerToyUpdate
	{
        /// <summary>
        /// Backing transform. The Frame getter hands out a MakeCopy of it, while GetFrameRef
        /// returns this object itself.
        /// </summary>
        private NTransform frame;

        public delegate void FrameEventHandler(FrameToy sender);
        public delegate void FrameEventHandlerOldNew(FrameToy oldFrame, FrameToy newFrame);
        public event FrameToy.FrameEventHandler OnFrameTransformChanged;
        public event FrameToy.FrameEventHandler OnFrameWillBeDeleted;
        public event FrameToy.FrameEventHandler OnFrameValidChanged;

        public override void OnToyWillDetachFromBuilding()
        {
            base.OnToyWillDetachFromBuilding();

            // Copied to a local before the null check, so an unsubscribe on another thread between
            // the check and the call cannot leave a null delegate to invoke.
            FrameEventHandler onFrameWillBeDeleted = this.OnFrameWillBeDeleted;
            if (onFrameWillBeDeleted != null)
                onFrameWillBeDeleted(this);
        }

        public override bool Valid
        {
            get
            {
                return base.Valid;
            }
            set
            {
                // Listeners fire only on a real change; assigning the current value again raises
                // nothing.
                if (value == Valid)
                    return;

                base.Valid = value;

                FrameEventHandler onFrameValidChanged = this.OnFrameValidChanged;
                if (onFrameValidChanged == null)
                    return;
                onFrameValidChanged(this);
            }
        }

        public override string DescriptiveName
        {
            get
            {
                return Strings.Frame;
            }
        }

        public NTransform Frame
        {
            get
            {
                return frame.MakeCopy<NTransform>();
            }
            private set
            {
                // Equal transforms are ignored, so repeated assignments of the same placement do
                // not raise OnFrameTransformChanged.
                if (value.Equals(this.frame))
                    return;

                this.frame = value;

                FrameEventHandler transformChanged = this.OnFrameTransformChanged;
                if (transformChanged == null)
                    return;
                transformChanged(this);
            }
        }

        /// <summary>
        /// Set when the object is created; the deserializing constructor overwrites it only for
        /// schema above 0, and SetPhysicalProperties copies it from a source frame.
        /// </summary>
        DateTime timeStamp = DateTime.Now;
        public DateTime TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);

            s.Write(this.frame);
            s.Write<DateTime>(this.timeStamp);
        }

        protected FrameToy(BlurSerializer s)
            : base(s)
        {
            // Reads in the same order Serialize writes. Schema 0 data has no timestamp, so the
            // construction-time value is kept, and a frozen flag follows the timestamp only when
            // the saved schema is exactly 2.
            int schema = s.GetSavedSchema<FrameToy>(this);

            this.frame = ((NTransform)s.ReadObject());

            if (schema > 0)
                timeStamp = s.Read<DateTime>();

            if (schema == 2)
            {
                this.IsFrozen = s.ReadBool();
            }
        }

        /// <summary>
        /// Returns the live field, so a caller's edits change this toy without going through the
        /// setter and raise no change event.
        /// </summary>
        public NTransform GetFrameRef()
        {
            return frame;
        }

        public void SetFrame(NTransform inFrame)
        {
            // Goes through the private setter, so the equality check and the change event both
            // apply.
            Frame = inFrame.MakeCopy<NTransform>();
        }

        public FrameToy()
        {
            Frame = new NTransform();
            TimeStamp = DateTime.Now;
        }

        public FrameToy(FrameToy source)
        {
            Set(source);
            // IsFrozen is copied separately after Set.
            IsFrozen = source.IsFrozen;
        }

        public override void SetPhysicalProperties(PhysicalToy source)
        {
            base.SetPhysicalProperties(source);

            FrameToy sourceFrame = source as FrameToy;
            if (sourceFrame != null)
            {
                Frame = sourceFrame.frame.MakeCopy<NTransform>();
                TimeStamp = sourceFrame.timeStamp;
            }
        }

        public override bool TransformToy(NScalingTransform deltaTransInWorld)
        {
            // The world delta is multiplied on the left of the current placement, and the result
            // is assigned through the setter, so listeners are notified. The method returns true
            // in every case.
            Frame = deltaTransInWorld * Frame;
            return true;
        }

        public override NVector3 GetDirection()
        {
            // \sa FrameToy::GetZAxis(); - why exposing things the user doesn't
            // need to know. Z, y, etc are arbitrary names chosen for local
            // cartesian vectors.
            return frame.GetZAxis();
        }

        public override NVector3 GetPosition()
        {
            return frame.GetTranslation();
        }

        public override void ReverseDirection()
        {
            // Mutates the stored frame in place instead of assigning through the setter, so
            // OnFrameTransformChanged is not raised.
            frame.FlipZAxisWhilePreservingXAxis();
        }

        public override Ray GetRay()
        {
            // The ray starts at the frame origin and points along the frame's Z axis.
            return new Ray(frame.GetTranslation(), GetDirection());
        }

        public override NTransform Transform
        {
            get { return Frame; }
            // Reads return the Frame copy; writes go through SetFrame and the change event.
            set { SetFrame(value); }
        }

        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            // Frame toys calculate from origin and don't need the direction
            // (other than to flip the sign of distance if needed)
            return ProjectPointInternal(Frame.GetTranslation(), measuredPt, measuredDirPartToInst);
        }

		/// <summary>
		/// The result array has one slot per measured point, in the same order. Every point is
		/// projected against the same frame origin.
		/// </summary>
		public override IList<PointAndNormal> ProjectPoints(System.Collections.Generic.List<NVector3> measuredPts, System.Collections.Generic.List<NVector3f> measuredDirsPartToInst, System.Threading.CancellationToken cancelToken = default(System.Threading.CancellationToken))
        {
			// Frame origin doesn't change, so dump vars to get that's not within loop
			PointAndNormal[] results = new PointAndNormal[measuredPts.Count];

			NVector3 origin = Frame.GetTranslation();

			System.Threading.Tasks.Parallel.For(0, measuredPts.Count,
			i =>
		    {
		       // The direction only flips the sign of distance when needed; points without one get
		       // an invalid direction. Each index writes only its own slot.
		       results[i] = ProjectPointInternal(origin, measuredPts[i], measuredDirsPartToInst != null && i < measuredDirsPartToInst.Count ? measuredDirsPartToInst[i] : NVector3f.Invalid);
            }
			);

			return results;
        }

        public override NVector3 GetReduciblePoint()
        {
            // A frame reduces to its origin.
            return frame.GetTranslation();
        }

        #region IProjectionTarget Members

        public OffsetHandling OffsetCompensationMethod
        {
            // Fixed for every frame, regardless of its geometry.
            get { return OffsetHandling.AngleOffsetFromPt; }
        }

        #endregion

        public Toy ToUpdateAfterBatch(Cubby instanceToConsider = null)
        {
            // Only a cubby tagged MyToyOrClippedToy leads to an update of its parent's toy; any
            // other tag, or a null argument, returns null.
            if (instanceToConsider != null && instanceToConsider.ChildTag == PrescribedChild.MyToyOrClippedToy)
            {
                return instanceToConsider.Parent.GetToy();
            }

            return null;
        }
    }
}
