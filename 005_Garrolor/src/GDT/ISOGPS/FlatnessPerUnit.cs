/*
 * Describes a flatness tolerance with per-unit settings as a protobuf message: an id, feature ids,
 * the tolerance value, a shape symbol, two extents and an optional direction vector. Writing flows
 * WriteTo into InternalWriteTo, whose output CalculateSize must predict byte for byte. Reading
 * flows MergeFrom(CodedInputStream) into InternalMergeFrom. The direction is the only nested
 * message, so it is the one field that can be null, that is deep-cloned on copy, and that is
 * merged field by field rather than replaced.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class FlatnessPerUnit : pb::IMessage<FlatnessPerUnit>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<FlatnessPerUnit> _parser = new pb::MessageParser<FlatnessPerUnit>(() => new FlatnessPerUnit());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<FlatnessPerUnit> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 11 in the file descriptor's message list, tied to the schema's message order.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[11]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public FlatnessPerUnit() {
      OnConstruction();
    }

    partial void OnConstruction();

    public FlatnessPerUnit(FlatnessPerUnit other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      perUnitShapeSymbol_ = other.perUnitShapeSymbol_;
      perUnitExtent1_ = other.perUnitExtent1_;
      perUnitExtent2_ = other.perUnitExtent2_;
      // The vector is cloned, not shared, so editing the copy's direction leaves this one
      // untouched; a null stays null.
      rectangularDirection1_ = other.rectangularDirection1_ != null ? other.rectangularDirection1_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public FlatnessPerUnit Clone() {
      return new FlatnessPerUnit(this);
    }

    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceFieldNumber = 3;
    private double tolerance_;
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    public const int PerUnitShapeSymbolFieldNumber = 4;
    /// <summary>
    /// SquarePerUnit acts as the default: it is omitted on write, skipped in the hash and does not
    /// override on merge.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol perUnitShapeSymbol_ = global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol.SquarePerUnit;
    public global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol PerUnitShapeSymbol {
      get { return perUnitShapeSymbol_; }
      set {
        perUnitShapeSymbol_ = value;
      }
    }

    public const int PerUnitExtent1FieldNumber = 5;
    private double perUnitExtent1_;
    public double PerUnitExtent1 {
      get { return perUnitExtent1_; }
      set {
        perUnitExtent1_ = value;
      }
    }

    public const int PerUnitExtent2FieldNumber = 6;
    private double perUnitExtent2_;
    public double PerUnitExtent2 {
      get { return perUnitExtent2_; }
      set {
        perUnitExtent2_ = value;
      }
    }

    public const int RectangularDirection1FieldNumber = 7;
    /// <summary>
    /// Null means the direction is absent: nothing is written for it, and two nulls compare equal.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 rectangularDirection1_;
    public global::Garrolor.FeatureCommunication.Vector3 RectangularDirection1 {
      get { return rectangularDirection1_; }
      set {
        rectangularDirection1_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as FlatnessPerUnit);
    }

    public bool Equals(FlatnessPerUnit other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (PerUnitShapeSymbol != other.PerUnitShapeSymbol) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent1, other.PerUnitExtent1)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent2, other.PerUnitExtent2)) return false;
      // object.Equals handles null on either side and otherwise defers to the vector's own Equals.
      if (!object.Equals(RectangularDirection1, other.RectangularDirection1)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (PerUnitShapeSymbol != global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol.SquarePerUnit) hash ^= PerUnitShapeSymbol.GetHashCode();
      if (PerUnitExtent1 != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent1);
      if (PerUnitExtent2 != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent2);
      // An absent direction adds nothing to the hash, matching its absence from the wire.
      if (rectangularDirection1_ != null) hash ^= RectangularDirection1.GetHashCode();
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
      if (PerUnitShapeSymbol != global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol.SquarePerUnit) {
        output.WriteRawTag(32);
        output.WriteEnum((int) PerUnitShapeSymbol);
      }
      if (PerUnitExtent1 != 0D) {
        // Tag 41 is field 5 with wire type 1; tag 49 below is field 6 with the same wire type.
        // Both carry eight-byte doubles.
        output.WriteRawTag(41);
        output.WriteDouble(PerUnitExtent1);
      }
      if (PerUnitExtent2 != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(PerUnitExtent2);
      }
      if (rectangularDirection1_ != null) {
        // Tag 58 is field 7 with wire type 2; WriteMessage puts the vector's length before its
        // bytes.
        output.WriteRawTag(58);
        output.WriteMessage(RectangularDirection1);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (PerUnitShapeSymbol != global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol.SquarePerUnit) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PerUnitShapeSymbol);
      }
      if (PerUnitExtent1 != 0D) {
        size += 1 + 8;
      }
      if (PerUnitExtent2 != 0D) {
        size += 1 + 8;
      }
      if (rectangularDirection1_ != null) {
        // The nested size is the length prefix plus the vector's own size, so a 20-byte vector
        // costs 1 + 1 + 20 = 22.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RectangularDirection1);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      // Example: id 5, one feature id and tolerance 0.01, with every other field at its default,
      // give 9 + 10 + 9 = 28 bytes.
      return size;
    }

    public void MergeFrom(FlatnessPerUnit other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Feature ids are appended, so merging the same message twice lists its ids twice.
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.PerUnitShapeSymbol != global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol.SquarePerUnit) {
        PerUnitShapeSymbol = other.PerUnitShapeSymbol;
      }
      if (other.PerUnitExtent1 != 0D) {
        PerUnitExtent1 = other.PerUnitExtent1;
      }
      if (other.PerUnitExtent2 != 0D) {
        PerUnitExtent2 = other.PerUnitExtent2;
      }
      // An existing direction is merged into rather than replaced, so fields the other vector
      // leaves at their defaults keep their current values.
      if (other.rectangularDirection1_ != null) {
        if (rectangularDirection1_ == null) {
          // Creates an empty vector first, so MergeFrom has a target when this side had no
          // direction.
          RectangularDirection1 = new global::Garrolor.FeatureCommunication.Vector3();
        }
        RectangularDirection1.MergeFrom(other.RectangularDirection1);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 18:
          // Accepts tag 17, an unpacked single id, as well as the packed tag 18.
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 32: {
            // Integers the enum does not name are kept as raw values and are written back
            // unchanged.
            PerUnitShapeSymbol = (global::Garrolor.GDT.ISOGPS.FlatnessPerUnitShapeSymbol) input.ReadEnum();
            break;
          }
          case 41: {
            PerUnitExtent1 = input.ReadDouble();
            break;
          }
          case 49: {
            PerUnitExtent2 = input.ReadDouble();
            break;
          }
          case 58: {
            // Repeated occurrences of field 7 merge into the same vector instead of the last one
            // replacing it outright.
            if (rectangularDirection1_ == null) {
              RectangularDirection1 = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(RectangularDirection1);
            break;
          }
        }
      }
    }

  }

}
