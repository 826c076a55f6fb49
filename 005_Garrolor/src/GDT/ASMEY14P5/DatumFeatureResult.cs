/*
 * Records the outcome for one datum feature: three 64-bit ids, two optional invariants, an
 * optional simulator shape and a math type, encoded in the Protocol Buffers wire format. The ids
 * are written as fixed 8-byte values. The three message fields are tracked by reference, so null
 * means absent and an empty instance is still written. Parsing runs InternalMergeFrom tag by tag
 * and merges nested messages into existing instances. Writing runs InternalWriteTo, whose length
 * CalculateSize must match. Unrecognised tags are kept and re-emitted last.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DatumFeatureResult : pb::IMessage<DatumFeatureResult>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<DatumFeatureResult> _parser = new pb::MessageParser<DatumFeatureResult>(() => new DatumFeatureResult());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DatumFeatureResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 22 points at this message's entry in the shared file descriptor, which reflection
      // and ToString use to describe its fields.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[22]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DatumFeatureResult() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Ids and the enum are copied by value; each non-null nested message is cloned and a null one
    /// stays null, so presence carries over to the copy.
    /// </summary>
    public DatumFeatureResult(DatumFeatureResult other) : this() {
      featureId_ = other.featureId_;
      datumId_ = other.datumId_;
      statisticsId_ = other.statisticsId_;
      featureInvariant_ = other.featureInvariant_ != null ? other.featureInvariant_.Clone() : null;
      higherPrecedenceInvariant_ = other.higherPrecedenceInvariant_ != null ? other.higherPrecedenceInvariant_.Clone() : null;
      datumFeatureSimulator_ = other.datumFeatureSimulator_ != null ? other.datumFeatureSimulator_.Clone() : null;
      datumFeatureMathType_ = other.datumFeatureMathType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DatumFeatureResult Clone() {
      return new DatumFeatureResult(this);
    }

    /// <summary>
    /// Fields 1 to 3 are all fixed64, so their tags step by 8: 9, 17, 25.
    /// </summary>
    public const int FeatureIdFieldNumber = 1;
    private ulong featureId_;
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    public const int DatumIdFieldNumber = 2;
    private ulong datumId_;
    public ulong DatumId {
      get { return datumId_; }
      set {
        datumId_ = value;
      }
    }

    public const int StatisticsIdFieldNumber = 3;
    private ulong statisticsId_;
    public ulong StatisticsId {
      get { return statisticsId_; }
      set {
        statisticsId_ = value;
      }
    }

    public const int FeatureInvariantFieldNumber = 4;
    /// <summary>
    /// Null means not set; the two invariant fields share a type but are separate fields 4 and 5,
    /// with tags 34 and 42.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Invariant featureInvariant_;
    public global::Garrolor.FeatureCommunication.Invariant FeatureInvariant {
      get { return featureInvariant_; }
      set {
        featureInvariant_ = value;
      }
    }

    public const int HigherPrecedenceInvariantFieldNumber = 5;
    private global::Garrolor.FeatureCommunication.Invariant higherPrecedenceInvariant_;
    public global::Garrolor.FeatureCommunication.Invariant HigherPrecedenceInvariant {
      get { return higherPrecedenceInvariant_; }
      set {
        higherPrecedenceInvariant_ = value;
      }
    }

    public const int DatumFeatureSimulatorFieldNumber = 6;
    /// <summary>
    /// Presence is tracked by reference, as with the invariants; tag 50 = 6 × 8 + 2.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Shape datumFeatureSimulator_;
    public global::Garrolor.FeatureCommunication.Shape DatumFeatureSimulator {
      get { return datumFeatureSimulator_; }
      set {
        datumFeatureSimulator_ = value;
      }
    }

    public const int DatumFeatureMathTypeFieldNumber = 7;
    /// <summary>
    /// Default is the initial value and marks the field as unset on write and merge.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MathType datumFeatureMathType_ = global::Garrolor.GDT.ASMEY14P5.MathType.Default;
    public global::Garrolor.GDT.ASMEY14P5.MathType DatumFeatureMathType {
      get { return datumFeatureMathType_; }
      set {
        datumFeatureMathType_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DatumFeatureResult);
    }

    /// <summary>
    /// Nested messages are compared with object.Equals, so null equals null but null differs from
    /// an empty message.
    /// </summary>
    public bool Equals(DatumFeatureResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FeatureId != other.FeatureId) return false;
      if (DatumId != other.DatumId) return false;
      if (StatisticsId != other.StatisticsId) return false;
      if (!object.Equals(FeatureInvariant, other.FeatureInvariant)) return false;
      if (!object.Equals(HigherPrecedenceInvariant, other.HigherPrecedenceInvariant)) return false;
      if (!object.Equals(DatumFeatureSimulator, other.DatumFeatureSimulator)) return false;
      if (DatumFeatureMathType != other.DatumFeatureMathType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts from a seed of 1 and XORs in the hash of each set field; a zero id or a null message
    /// contributes nothing.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      if (DatumId != 0UL) hash ^= DatumId.GetHashCode();
      if (StatisticsId != 0UL) hash ^= StatisticsId.GetHashCode();
      if (featureInvariant_ != null) hash ^= FeatureInvariant.GetHashCode();
      if (higherPrecedenceInvariant_ != null) hash ^= HigherPrecedenceInvariant.GetHashCode();
      if (datumFeatureSimulator_ != null) hash ^= DatumFeatureSimulator.GetHashCode();
      if (DatumFeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) hash ^= DatumFeatureMathType.GetHashCode();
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
    /// For example, FeatureId 5, DatumId 0 and FeatureInvariant set emit tag 9 and 8 bytes, skip
    /// field 2 entirely, then write tag 34, a varint length and the invariant's bytes.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (FeatureId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(FeatureId);
      }
      if (DatumId != 0UL) {
        output.WriteRawTag(17);
        output.WriteFixed64(DatumId);
      }
      if (StatisticsId != 0UL) {
        output.WriteRawTag(25);
        output.WriteFixed64(StatisticsId);
      }
      if (featureInvariant_ != null) {
        // WriteMessage prefixes the nested bytes with their length, which makes the field
        // length-delimited.
        output.WriteRawTag(34);
        output.WriteMessage(FeatureInvariant);
      }
      if (higherPrecedenceInvariant_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(HigherPrecedenceInvariant);
      }
      if (datumFeatureSimulator_ != null) {
        output.WriteRawTag(50);
        output.WriteMessage(DatumFeatureSimulator);
      }
      if (DatumFeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        output.WriteRawTag(56);
        output.WriteEnum((int) DatumFeatureMathType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Each set id adds 9 bytes, so three set ids alone give 27. Each set nested message adds one
    /// tag byte plus ComputeMessageSize, which counts both the length prefix and the body.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (FeatureId != 0UL) {
        size += 1 + 8;
      }
      if (DatumId != 0UL) {
        size += 1 + 8;
      }
      if (StatisticsId != 0UL) {
        size += 1 + 8;
      }
      if (featureInvariant_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FeatureInvariant);
      }
      if (higherPrecedenceInvariant_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HigherPrecedenceInvariant);
      }
      if (datumFeatureSimulator_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DatumFeatureSimulator);
      }
      if (DatumFeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) DatumFeatureMathType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Ids and the math type overwrite only when other's value is non-zero or non-default. Nested
    /// messages are merged recursively into this instance's own objects, which are created empty
    /// when missing, so other's sub-message objects are not taken over.
    /// </summary>
    public void MergeFrom(DatumFeatureResult other) {
      if (other == null) {
        return;
      }
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
      }
      if (other.DatumId != 0UL) {
        DatumId = other.DatumId;
      }
      if (other.StatisticsId != 0UL) {
        StatisticsId = other.StatisticsId;
      }
      if (other.featureInvariant_ != null) {
        // The empty target is created before merging, so even an empty invariant in other leaves
        // this field non-null and therefore present.
        if (featureInvariant_ == null) {
          FeatureInvariant = new global::Garrolor.FeatureCommunication.Invariant();
        }
        FeatureInvariant.MergeFrom(other.FeatureInvariant);
      }
      if (other.higherPrecedenceInvariant_ != null) {
        if (higherPrecedenceInvariant_ == null) {
          HigherPrecedenceInvariant = new global::Garrolor.FeatureCommunication.Invariant();
        }
        HigherPrecedenceInvariant.MergeFrom(other.HigherPrecedenceInvariant);
      }
      if (other.datumFeatureSimulator_ != null) {
        if (datumFeatureSimulator_ == null) {
          DatumFeatureSimulator = new global::Garrolor.FeatureCommunication.Shape();
        }
        DatumFeatureSimulator.MergeFrom(other.DatumFeatureSimulator);
      }
      if (other.DatumFeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        DatumFeatureMathType = other.DatumFeatureMathType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads until ReadTag returns 0 at the end of the input or of the enclosing length limit.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      // Known field numbers that arrive with an unexpected wire type fall to default and are kept
      // as unknown fields.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            FeatureId = input.ReadFixed64();
            break;
          }
          case 17: {
            DatumId = input.ReadFixed64();
            break;
          }
          case 25: {
            StatisticsId = input.ReadFixed64();
            break;
          }
          case 34: {
            // A second tag 34 merges into the existing invariant instead of replacing it.
            if (featureInvariant_ == null) {
              FeatureInvariant = new global::Garrolor.FeatureCommunication.Invariant();
            }
            input.ReadMessage(FeatureInvariant);
            break;
          }
          case 42: {
            if (higherPrecedenceInvariant_ == null) {
              HigherPrecedenceInvariant = new global::Garrolor.FeatureCommunication.Invariant();
            }
            input.ReadMessage(HigherPrecedenceInvariant);
            break;
          }
          case 50: {
            if (datumFeatureSimulator_ == null) {
              DatumFeatureSimulator = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(DatumFeatureSimulator);
            break;
          }
          case 56: {
            // The cast keeps enum numbers that have no named MathType member.
            DatumFeatureMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}
