using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System.Diagnostics;
using System.CodeDom.Compiler;
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;

namespace Garrolor.GDT.ISOGPS {
    /// <summary>
    /// Line profile per unit. This measures the per-unit line profile error.
    /// </summary>
    public sealed class GarrolorLineProfilePerUnit : IMessage<GarrolorLineProfilePerUnit>, pb::IBufferMessage {
        private UnknownFieldSet _unknownFields;
        private static readonly MessageParser<GarrolorLineProfilePerUnit> _parser = new MessageParser<GarrolorLineProfilePerUnit>(() => new GarrolorLineProfilePerUnit());
        /// <summary>
        ///Id of the entity in which this tolerance is applied.
        /// </summary>
        public const int ToleranceIdFieldNumber = 1;
        private ulong toleranceId_;
        /// <summary>
        ///Ids of the features being measured for this tolerance.
        /// </summary>
        public const int FeatureIdsFieldNumber = 2;
        private static readonly FieldCodec<ulong> _repeated_featureIds_codec
            = FieldCodec.ForFixed64(18);
        private readonly RepeatedField<ulong> featureIds_ = new RepeatedField<ulong>();
        /// <summary>
        ///Defines the tolerance value of the unit length which defines the phrase "per unit".
        /// </summary>
        public const int ToleranceFieldNumber = 3;
        private double tolerance_;
        /// <summary>
        ///Range of per unit length
        /// </summary>
        public const int PerUnitExtentFieldNumber = 4;
        private double perUnitExtent_;
        /// <summary>
        ///List of datums in reference frame along with constraints.
        /// </summary>
        public const int DatumReferenceFrameFieldNumber = 5;
        private static readonly FieldCodec<Datum> _repeated_datumReferenceFrame_codec
            = FieldCodec.ForMessage(42, Datum.Parser);
        private readonly RepeatedField<Datum> datumReferenceFrame_ = new RepeatedField<Datum>();
        /// <summary>
        ///Indicates whether tolerance zone has three dimensional feature or not.
        ///TWO_DIMENSIONAL = 0; (excludes formed/unholed planes and contained planes with holes, because their tolerance zone is 3-dimensional)
        ///THREE_DIMENSIONAL = 1; (excludes formed/unholed planes and contained planes without holes, because their tolerance zone is 2-dimensional)
        ///OMITTED = 2; (Default Mathematically Defined Zone)
        /// </summary>
        public const int ToleranceZoneMathTypeFieldNumber = 6;
        private MathType toleranceZoneMathType_ = MathType.TwoDimensional;

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public static MessageParser<GarrolorLineProfilePerUnit> Parser { get { return _parser; } }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor {
            get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[6]; }
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        Google.Protobuf.Reflection.MessageDescriptor IMessage.Descriptor {
            get { return Descriptor; }
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public GarrolorLineProfilePerUnit() {
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public GarrolorLineProfilePerUnit(GarrolorLineProfilePerUnit other) : this() {
            toleranceId_ = other.toleranceId_;
            featureIds_ = other.featureIds_.Clone();
            tolerance_ = other.tolerance_;
            perUnitExtent_ = other.perUnitExtent_;
            datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
            toleranceZoneMathType_ = other.toleranceZoneMathType_;
            _unknownFields = UnknownFieldSet.Clone(other._unknownFields);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public GarrolorLineProfilePerUnit Clone() {
            return new GarrolorLineProfilePerUnit(this);
        }

        /// <summary>
        ///Id of the entity in which this tolerance is applied.
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public ulong ToleranceId {
            get { return toleranceId_; }
            set {
                toleranceId_ = value;
            }
        }

        /// <summary>
        ///Ids of the features being measured for this tolerance.
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public RepeatedField<ulong> FeatureIds {
            get { return featureIds_; }
        }

        /// <summary>
        ///Defines the tolerance value of the unit length which defines the phrase "per unit".
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public double Tolerance {
            get { return tolerance_; }
            set {
                tolerance_ = value;
            }
        }

        /// <summary>
        ///Range of per unit length
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public double PerUnitExtent {
            get { return perUnitExtent_; }
            set {
                perUnitExtent_ = value;
            }
        }

        /// <summary>
        ///List of datums in reference frame along with constraints.
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public RepeatedField<Datum> DatumReferenceFrame {
            get { return datumReferenceFrame_; }
        }

        /// <summary>
        ///Indicates whether tolerance zone has three dimensional feature or not.
        ///TWO_DIMENSIONAL = 0; (excludes formed/unholed planes and contained planes with holes, because their tolerance zone is 3-dimensional)
        ///THREE_DIMENSIONAL = 1; (excludes formed/unholed planes and contained planes without holes, because their tolerance zone is 2-dimensional)
        ///OMITTED = 2; (Default Mathematically Defined Zone)
        /// </summary>
        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public MathType ToleranceZoneMathType {
            get { return toleranceZoneMathType_; }
            set {
                toleranceZoneMathType_ = value;
            }
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
            return Equals(other as GarrolorLineProfilePerUnit);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public bool Equals(GarrolorLineProfilePerUnit other) {
            if (ReferenceEquals(other, null)) {
                return false;
            }
            if (ReferenceEquals(other, this)) {
                return true;
            }
            if (ToleranceId != other.ToleranceId) return false;
            if(!featureIds_.Equals(other.featureIds_)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
            if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent, other.PerUnitExtent)) return false;
            if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
            if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
            return Equals(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public override int GetHashCode() {
            int hash = 1;
            if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
            hash ^= featureIds_.GetHashCode();
            if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
            if (PerUnitExtent != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent);
            hash ^= datumReferenceFrame_.GetHashCode();
            if (ToleranceZoneMathType != MathType.TwoDimensional) hash ^= ToleranceZoneMathType.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public override string ToString() {
            return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
            output.WriteRawMessage(this);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
            if (ToleranceId != 0UL) {
                output.WriteRawTag(9);
                output.WriteFixed64(ToleranceId);
            }
            featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
            if (Tolerance != 0D) {
                output.WriteRawTag(25);
                output.WriteDouble(Tolerance);
            }
            if (PerUnitExtent != 0D) {
                output.WriteRawTag(33);
                output.WriteDouble(PerUnitExtent);
            }
            datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
            if (ToleranceZoneMathType != MathType.TwoDimensional) {
                output.WriteRawTag(48);
                output.WriteEnum((int) ToleranceZoneMathType);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public int CalculateSize() {
            int size = 0;
            if (ToleranceId != 0UL) {
                size += 1 + 8;
            }
            size += featureIds_.CalculateSize(_repeated_featureIds_codec);
            if (Tolerance != 0D) {
                size += 1 + 8;
            }
            if (PerUnitExtent != 0D) {
                size += 1 + 8;
            }
            size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
            if (ToleranceZoneMathType != MathType.TwoDimensional) {
                size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(GarrolorLineProfilePerUnit other) {
            if (other == null) {
                return;
            }
            if (other.ToleranceId != 0UL) {
                ToleranceId = other.ToleranceId;
            }
            featureIds_.Add(other.featureIds_);
            if (other.Tolerance != 0D) {
                Tolerance = other.Tolerance;
            }
            if (other.PerUnitExtent != 0D) {
                PerUnitExtent = other.PerUnitExtent;
            }
            datumReferenceFrame_.Add(other.datumReferenceFrame_);
            if (other.ToleranceZoneMathType != MathType.TwoDimensional) {
                ToleranceZoneMathType = other.ToleranceZoneMathType;
            }
            _unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
            input.ReadRawMessage(this);
        }

        [DebuggerNonUserCode()]
        [GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
            uint tag;
            while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
            default:
                _unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
            case 9: {
                ToleranceId = input.ReadFixed64();
                break;
              }
            case 18:
            case 17: {
              featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
              break;
            }
            case 25: {
                Tolerance = input.ReadDouble();
                break;
              }
            case 33: {
                PerUnitExtent = input.ReadDouble();
                break;
              }
            case 42: {
              datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
              break;
            }
            case 48: {
              ToleranceZoneMathType = (MathType) input.ReadEnum();
              break;
            }
          }
            }
        }

    }
}
