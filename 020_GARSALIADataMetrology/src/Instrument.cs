using System.Collections.Concurrent;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Fitting;
using GARSALIA.Geometry;

namespace GARSALIA.Data.Metrology
{

    /// <summary>
    /// Schema 1 writes the plugin id and the instrument id; files at schema 0 hold only the legacy
    /// key string, which the reading constructor maps to a plugin id.
    /// </summary>
    [Blur("Instrument", 1)]//  1-adding plugin id and instId; always was using 0 as 67.6 schema
    public class Instrument : MetrologyBuildingToy, INTransform, IBlurSerializable, IPointReducible, IDirection, IUpdateWhenWalked
    {
        /// <summary>
        /// The write order here must match the read order in the serializing constructor.
        /// </summary>
        public override void Serialize( BlurSerializer s )
        {
            base.Serialize( s );

            s.Write( hasBeenAligned );
            s.Write( instTrans );
            s.Write( PluginId );
            s.Write( InstId );
            s.Write( physicalInstrumentSerialNumber );
            s.Write( uncertaintyProfile );
            // The last position, frame and scan chunk updates are not written and come back at
            // their defaults after loading.
            s.WriteObjects( lastKinematicModel );
        }

        /// <summary>
        /// Gets the plugin's instrument id guid for for Legacy instrument keys. 
        /// Note: New instrument drivers (introduced with 67.6) will use their unique plugin id as their instrument key.  
        /// Only use this method when you absolutely know you need to work with Legacy instrument types (integer based types), 
        /// such as for serializing from an old Robot data file, converting from an instrument token/integer type/legacy instrument key to a Plugin id.
        /// </summary>
        public static string GetPluginIdGuidStringFromLegacyTokenInstrumentKey( string key )
        {
            //  These are GUIDs from Api.Common.Instruments
            switch (key)
            {
                case "Aicon_White": return "0FB1F5D6-1B4B-4280-9623-0538EB12240E";
                case "API_OTII": return "8CAB041B-E0F3-441C-AA1B-A6F342520E1E";
                case "API_Radian":
                case "API_T3": return "F6F8A12E-746C-4D72-B49F-DE5D4FC2749E";
                case "Fake_Tracker": return "F9C4541C-A038-4D4F-8C3D-0254DA9F704F";
                case "Velnonor_Fusion":
                case "Velnonor_Quantum":
                case "Velnonor_QuantumSM_7dof":
                case "Velnonor_QuantumSM_6dof":
                case "Velnonor_Edge":
                case "Velnonor_Platinum_8":
                case "Velnonor_Platinum_6":
                case "Velnonor_Edge_6ft": return "7E9C7153-25B1-4224-8B10-27A6D73E332F";
                case "Velnonor_Ion":
                case "Velnonor_X":
                case "Velnonor_Vantage": return "8E0BB284-9C4B-42C0-95EF-AE5F4FD649D1";
                case "Romer_Absolute_8x25_6Axis":
                case "Romer_Absolute_8x25_7Axis":
                case "Romer_Absolute_7525_7Axis":
                case "Romer_Absolute_Compact":
                case "Romer_Absolute_Generic_6Axis": return "04AEF415-F293-48EC-B929-A1DD60903767";
                case "Kreon_720":
                case "Kreon_725":
                case "Kreon_730":
                case "Kreon_735":
                case "Kreon_620":
                case "Kreon_625":
                case "Kreon_630":
                case "Kreon_635":
                    return "8485F7F1-DB61-48FE-B234-7E4FA0F8A0A7";
                case "Alrinor_AT500": return "68A0130F-0266-4764-8437-CE0BECCDCC0B";
                case "Alrinor_ATS600": return "D00633A2-B28F-44FE-A6AD-71F851469E73";
                case "Alrinor_MS50": return "FDEAB1AB-B993-4ADA-9277-FA906CB561DE";
                case "Alrinor_AT930":
                case "Alrinor_AT960":
                case "Alrinor_AT401":
                case "Alrinor_AT402":
                case "Alrinor_AT403":
                    return "0E59AADB-55A9-4D2F-8474-818238693EB3";
                case "ZG_Scanner": return "1D67C66C-1D02-442C-AD82-7C6801449BA0";
                // Unknown keys map to the empty guid rather than throwing.
                default: return "00000000-0000-0000-0000-000000000000";
            }
        }

        private NScalingTransform instTrans = new NScalingTransform();

        /// <summary>
        /// 
        /// Gets or sets the plugin id guid that represents the driver instance that this Instrument object is interacting with.
        /// </summary>
        public Guid PluginId { get; set; } = Guid.Empty;

        private TargetToy lastPositionUpdate = new();
        private NTransform lastFrameUpdate = new();

        private string physicalInstrumentSerialNumber;
        private NetworkAlignmentUncertaintyProfile uncertaintyProfile;
        private bool hasBeenAligned;
        private ScanChunk? _lastScanChunk;
        private List<NTransform>? lastKinematicModel;


        /// <summary>
        /// Reads fields in the same order Serialize writes them; the schema decides whether a
        /// legacy key or a plugin id follows the transform.
        /// </summary>
        protected Instrument( BlurSerializer s ) : base( s )
        {
            var schema = s.GetSavedSchema( typeof( Instrument ) );
            hasBeenAligned = s.ReadBool();
            instTrans = (NScalingTransform)s.ReadObject();
            if (schema < 1)
            {
                //  read the legacy instrument key and convert it's InstId value to a Plugin Id guid
                var legacyInstId = s.ReadString();
                // In legacy files the key string is kept as InstId as well as being mapped to a
                // plugin id.
                PluginId = new Guid( GetPluginIdGuidStringFromLegacyTokenInstrumentKey( legacyInstId ) );
                InstId = legacyInstId;
            }
            else
            {
                PluginId = s.Read<Guid>();
                InstId = s.ReadString();
            }
            physicalInstrumentSerialNumber = s.ReadString();
            uncertaintyProfile = (NetworkAlignmentUncertaintyProfile)s.ReadObject();
            lastKinematicModel = s.ReadObjectList<NTransform>();
        }

        public override string DescriptiveName {
            get { return Strings.Instrument; }
        }

        public NScalingTransform InstTrans {
            get { return instTrans; }
            set { instTrans = value; }
        }

        /// <summary>
        /// Provides back the transform of this instrument.  Do not hold on to the value of this, as it provides back a new copy.
        /// </summary>
        public NTransform Transform {
            get { return new NTransform( InstTrans ); }
        }

        /// <summary>
        /// The identification (guid) of the instrument - this lets us connect with the InstDriver plugin that knows how to interact with this instrument.
        /// </summary>
        public string InstId { get; set; }

        /// <summary>
        /// Part of the information for calibration and re-calibrating an instrument.  Without this, we cannot properly re-calibrate an instrument.
        /// </summary>
        public string PhysicalInstrumentSerialNumber {
            get { return physicalInstrumentSerialNumber; }
            set { physicalInstrumentSerialNumber = value; }
        }

        public NetworkAlignmentUncertaintyProfile UncertaintyProfile {
            get { return uncertaintyProfile; }
            set { uncertaintyProfile = value; }
        }

        public bool HasBeenAligned {
            get { return hasBeenAligned; }
            set { hasBeenAligned = value; }
        }

        public Instrument()
        {
            //  we want the initial instrument to start 24 inches above the target, so we need to move the instrument up 24 inches.
            instTrans.SetTranslation( new NVector3( -24.0, 24.0, 0.0 ) );
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        public Instrument( Instrument other ) : base( other )
        {
            hasBeenAligned = other.hasBeenAligned;
            instTrans = new NScalingTransform( other.instTrans );
            PluginId = other.PluginId;
            InstId = other.InstId;
            physicalInstrumentSerialNumber = other.physicalInstrumentSerialNumber;
            uncertaintyProfile = other.uncertaintyProfile;
            // The kinematic model list is shared with the source, not copied.
            lastKinematicModel = other.lastKinematicModel;
        }


        public double GetOverallInstrumentScale()
        {
            return InstTrans.GetScale();
        }

        /// <summary>
        /// Replaces any existing scale with s, whereas AddScaleToInstrument multiplies the current
        /// scale by a factor.
        /// </summary>
        public void SetOverallInstrumentScale( double s )
        {
            // Works on a copy and assigns it back, so the InstTrans setter always gets a new
            // object.
            var trans = InstTrans.MakeCopy();
            _ = trans.RemoveScale();
            trans.InsertScale( s );
            InstTrans = trans;
        }

        public void AddScaleToInstrument( double scaleFactor )
        {
            var trans = InstTrans.MakeCopy();
            trans.PostMultiplyScale( scaleFactor );
            InstTrans = trans;
        }

        /// <summary>
        /// Convert the passed in point from point in world coordinates into coordinates in this instrument's frame of reference in world coordinates
        /// </summary>
        public NVector3 MapPointToInstrumentCoordinates( NVector3 pointInWorld )
        {
            if (InstTrans == null)
                return NVector3.Invalid;
            // The inverse of the instrument transform takes world points into the instrument
            // frame.
            return !InstTrans * pointInWorld;
        }

        /// <summary>
        /// Convert the passed in point from an instrument frame of reference in world coordinates
        /// </summary>
        public NVector3 MapInstrumentPointToWorldCoordinates( NVector3 pointInInst )
        {
            if (InstTrans == null)
                return NVector3.Invalid;
            return InstTrans * pointInInst;
        }

        public bool HasMeasurements()
        {
            // Counts as measured when held by an observation directly, or by an input bucket that
            // itself sits in an observation bucket slot.
            return WhoHoldsMe.Any(
                holder =>
                    holder.Parent is Observation
                    || (holder.Parent is InputBucket holderBucket
                        && holderBucket.GetFirstHolderOfMe().ChildTag == PrescribedChild.ObservationBucket) );
        }

        public List<Observation> GetAllObservations()
        {
            List<Observation> observations = new();
            foreach (var cubby in WhoHoldsMe)
            {
                if (cubby.Parent is Observation observation)
                    observations.Add( observation );
            }
            return observations;
        }

        public (Observation?, Observation?) GetEarliestAndLatestObservation()
        {
            Observation? earliestObservation = null;
            Observation? latestObservation = null;
            // Equal timestamps keep the first observation found, both for the earliest and for the
            // latest.
            foreach (var cubby in WhoHoldsMe)
            {
                if (cubby.Parent is Observation observation)
                {
                    if (earliestObservation == null || observation.TimeStamp < earliestObservation.TimeStamp)
                        earliestObservation = observation;
                    if (latestObservation == null || observation.TimeStamp > latestObservation.TimeStamp)
                        latestObservation = observation;
                }
            }
            return (earliestObservation, latestObservation);
        }

        public TargetToy LastPositionUpdate {
            get { return lastPositionUpdate; }
            //	audit thread safety - exchanges of references as an atomic operation using Interlocked.
            set { _ = Interlocked.Exchange( ref lastPositionUpdate, value ); }
        }

        public NTransform LastFrameUpdate {
            get { return lastFrameUpdate; }
            //	audit thread safety - exchanges of references as an atomic operation using Interlocked.
            set { _ = Interlocked.Exchange( ref lastFrameUpdate, value ); }
        }

        public ScanChunk? LastScanChunk {
            get { return _lastScanChunk; }
            set { _ = Interlocked.Exchange( ref _lastScanChunk, value ); }
        }

        public List<NTransform>? LastKinematicModel {
            get { return lastKinematicModel; }
            set
            {
                //	audit thread safety - exchanges of references as an atomic operation using Interlocked. (Pattern used to be with out member variables)
                _ = Interlocked.Exchange( ref lastKinematicModel, value );
            }
        }

        /// <summary>
        /// Translate the last position update to include the translational move.
        /// </summary>
        /// <param name="deltaTransform"></param>
        public void OnInstrumentMoved( NScalingTransform deltaTransform )
        {
            // Changes the stored target in place; no new target is swapped in.
            var target = LastPositionUpdate;
            target.Point = deltaTransform * target.Point;
        }

        #region IPointReducible Interface

        /// <summary>
        /// Gets the point to use for reduced observation computations.
        /// </summary>
        /// <returns>The requested reducible point.</returns>
        public NVector3 GetReduciblePoint()
        {
            return Transform.GetTranslation();
        }

        #endregion IPointReducible Interface

        #region IDirectional Interface

        /// <summary>
        /// Gets the direction to use for 3D rendering and other purposes.
        /// </summary>
        /// <returns>The requested direction.</returns>
        public NVector3 GetDirection()
        {
            // The instrument faces along the Z axis of its transform.
            return Transform.GetZAxis();
        }

        /// <summary>
        /// Reverses the direction by 180 degrees to essentially face the opposite direction of the original value.
        /// </summary>
        public void ReverseDirection()
        {
            var trans = InstTrans.MakeCopy();
            // Flipping Z while keeping X also reverses Y, so the frame stays right-handed.
            trans.FlipZAxisWhilePreservingXAxis();
            InstTrans = trans;
        }

        #endregion IDirectional Interface
    }
}
