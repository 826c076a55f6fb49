/*
 * Holds one concentricity tolerance record and converts it to and from the Protocol Buffers binary
 * wire format. Data comes in through the setters, through MergeFrom with another instance, or
 * through MergeFrom or Parser on a stream, which runs InternalMergeFrom tag by tag. It goes out
 * through WriteTo, which runs InternalWriteTo, and CalculateSize must predict that byte count
 * exactly. A field holding its zero, None, Default, false or null value is neither written nor
 * merged, so it acts as unset. Unrecognised tags are kept in _unknownFields and written back after
 * the known fields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Concentricity : pb::IMessage<Concentricity>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser whose factory gives each parse a fresh, empty instance to merge into.
    /// </summary>
    private static readonly pb::MessageParser<Concentricity> _parser = new pb::MessageParser<Concentricity>(() => new Concentricity());
    /// <summary>
    /// Stays null until an unrecognised field is read or merged in; hashing, writing and sizing
    /// check for null before using it.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Concentricity> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 15 picks this message's entry in the shared file descriptor, which reflection-based
      // code such as ToString uses to name and read the fields.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[15]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Concentricity() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Scalars and enums are copied by value and both repeated fields are cloned, so later edits to
    /// one instance's lists do not reach the other.
    /// </summary>
    public Concentricity(Concentricity other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      toleranceZoneShapeSymbol_ = other.toleranceZoneShapeSymbol_;
      tolerance_ = other.tolerance_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      // A null transformation stays null rather than becoming an empty message, which keeps field
      // 6 unset in the copy.
      datumCoordinateSystem_ = other.datumCoordinateSystem_ != null ? other.datumCoordinateSystem_.Clone() : null;
      isAxisInterpretation_ = other.isAxisInterpretation_;
      featureMathTypeForAxisInterpretation_ = other.featureMathTypeForAxisInterpretation_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Concentricity Clone() {
      return new Concentricity(this);
    }

    /// <summary>
    /// Field numbers are encoded inside wire tags as number × 8 + wire type; field 1 as fixed64
    /// (type 1) gives 1 × 8 + 1 = 9.
    /// </summary>
    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Packed codec for field 2: tag 18 = 2 × 8 + 2 (length-delimited), with each id taking 8 fixed
    /// bytes, so ids are always written in packed form.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Readonly with a getter only, so callers edit the list in place instead of assigning a new
    /// one.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceZoneShapeSymbolFieldNumber = 3;
    /// <summary>
    /// None is the initial value and means the field is not sent.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol toleranceZoneShapeSymbol_ = global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None;
    public global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol ToleranceZoneShapeSymbol {
      get { return toleranceZoneShapeSymbol_; }
      set {
        toleranceZoneShapeSymbol_ = value;
      }
    }

    public const int ToleranceFieldNumber = 4;
    private double tolerance_;
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    public const int DatumReferenceFrameFieldNumber = 5;
    /// <summary>
    /// Messages cannot be packed, so each datum is written as its own length-delimited entry under
    /// tag 42 (5 × 8 + 2).
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(42, global::Garrolor.GDT.ASMEY14P5.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    public const int DatumCoordinateSystemFieldNumber = 6;
    /// <summary>
    /// Null means absent; unlike the scalar fields, an empty instance assigned here is still
    /// written, because presence is tracked by reference.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Transformation datumCoordinateSystem_;
    public global::Garrolor.FeatureCommunication.Transformation DatumCoordinateSystem {
      get { return datumCoordinateSystem_; }
      set {
        datumCoordinateSystem_ = value;
      }
    }

    public const int IsAxisInterpretationFieldNumber = 7;
    private bool isAxisInterpretation_;
    public bool IsAxisInterpretation {
      get { return isAxisInterpretation_; }
      set {
        isAxisInterpretation_ = value;
      }
    }

    public const int FeatureMathTypeForAxisInterpretationFieldNumber = 8;
    private global::Garrolor.GDT.ASMEY14P5.MathType featureMathTypeForAxisInterpretation_ = global::Garrolor.GDT.ASMEY14P5.MathType.Default;
    public global::Garrolor.GDT.ASMEY14P5.MathType FeatureMathTypeForAxisInterpretation {
      get { return featureMathTypeForAxisInterpretation_; }
      set {
        featureMathTypeForAxisInterpretation_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Concentricity);
    }

    /// <summary>
    /// Compares field by field in declaration order and stops at the first difference. The double
    /// uses a bitwise comparison, so a NaN equals an identical NaN while 0.0 and -0.0 differ.
    /// </summary>
    public bool Equals(Concentricity other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (ToleranceZoneShapeSymbol != other.ToleranceZoneShapeSymbol) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      // object.Equals treats two null transformations as equal and a null one versus an empty one
      // as different.
      if (!object.Equals(DatumCoordinateSystem, other.DatumCoordinateSystem)) return false;
      if (IsAxisInterpretation != other.IsAxisInterpretation) return false;
      if (FeatureMathTypeForAxisInterpretation != other.FeatureMathTypeForAxisInterpretation) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs the hashes of non-default fields into a seed of 1, so messages that Equals accepts get
    /// equal hashes; the repeated fields always contribute, even when empty.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) hash ^= ToleranceZoneShapeSymbol.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      hash ^= datumReferenceFrame_.GetHashCode();
      if (datumCoordinateSystem_ != null) hash ^= DatumCoordinateSystem.GetHashCode();
      if (IsAxisInterpretation != false) hash ^= IsAxisInterpretation.GetHashCode();
      if (FeatureMathTypeForAxisInterpretation != global::Garrolor.GDT.ASMEY14P5.MathType.Default) hash ^= FeatureMathTypeForAxisInterpretation.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes fields in field-number order and skips defaults; for example, ToleranceId 7 emits tag
    /// byte 9 and then the eight little-endian bytes of 7.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        output.WriteRawTag(24);
        output.WriteEnum((int) ToleranceZoneShapeSymbol);
      }
      if (Tolerance != 0D) {
        // 33 = 4 × 8 + 1, so the double travels as 8 fixed bytes.
        output.WriteRawTag(33);
        output.WriteDouble(Tolerance);
      }
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
      if (datumCoordinateSystem_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(DatumCoordinateSystem);
      }
      if (IsAxisInterpretation != false) {
        output.WriteRawTag(56);
        output.WriteBool(IsAxisInterpretation);
      }
      if (FeatureMathTypeForAxisInterpretation != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        output.WriteRawTag(64);
        output.WriteEnum((int) FeatureMathTypeForAxisInterpretation);
      }
      // Unknown fields go last so that reading and then writing a message keeps tags this class
      // does not recognise.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must total exactly what InternalWriteTo emits. 1 + 8 is a one-byte tag plus eight fixed
    /// bytes, while enums and sub-messages need variable-length sizes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneShapeSymbol);
      }
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (datumCoordinateSystem_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DatumCoordinateSystem);
      }
      if (IsAxisInterpretation != false) {
        // One tag byte plus one byte for true; false is never written.
        size += 1 + 1;
      }
      if (FeatureMathTypeForAxisInterpretation != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FeatureMathTypeForAxisInterpretation);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A scalar or enum overwrites only when the other's value is non-default, lists are appended,
    /// and the transformation is merged field by field. For example, FeatureIds [1, 2] merged with
    /// [2, 3] gives [1, 2, 2, 3] because duplicates are kept. Merging a message whose Tolerance is
    /// 0 leaves this Tolerance unchanged, so a merge can never reset a field to its default.
    /// </summary>
    public void MergeFrom(Concentricity other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      featureIds_.Add(other.featureIds_);
      if (other.ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        ToleranceZoneShapeSymbol = other.ToleranceZoneShapeSymbol;
      }
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
      if (other.datumCoordinateSystem_ != null) {
        // Creates an empty target first, so the other's transformation is merged into an object
        // owned by this instance and its reference is not taken over.
        if (datumCoordinateSystem_ == null) {
          DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
        }
        DatumCoordinateSystem.MergeFrom(other.DatumCoordinateSystem);
      }
      if (other.IsAxisInterpretation != false) {
        IsAxisInterpretation = other.IsAxisInterpretation;
      }
      if (other.FeatureMathTypeForAxisInterpretation != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        FeatureMathTypeForAxisInterpretation = other.FeatureMathTypeForAxisInterpretation;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input or of the current length limit;
    /// when a scalar field appears twice, the later value overwrites the earlier one.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // The low three bits of a tag are the wire type.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, and so are known field numbers
            // that arrive with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Accepts both the packed form (18) and the one-value-per-tag form (17 = 2 × 8 + 1);
          // each occurrence appends to the list.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 24: {
            // The cast keeps numeric values that have no named SizeShapeSymbol member instead of
            // rejecting them.
            ToleranceZoneShapeSymbol = (global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol) input.ReadEnum();
            break;
          }
          case 33: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 42: {
            // Each tag-42 occurrence parses one Datum and appends it, so datum order matches the
            // order on the wire.
            datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
            break;
          }
          case 50: {
            // A repeated tag 50 merges into the existing transformation rather than replacing it.
            if (datumCoordinateSystem_ == null) {
              DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(DatumCoordinateSystem);
            break;
          }
          case 56: {
            IsAxisInterpretation = input.ReadBool();
            break;
          }
          case 64: {
            FeatureMathTypeForAxisInterpretation = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}
