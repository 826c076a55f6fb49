/*
 * Holds one datum's result as a protocol buffer message: an id, a list of per-feature results and
 * three optional Invariant messages, together with the Google.Protobuf hooks to copy, compare,
 * size, write and parse it. Writing and sizing take the fields in field-number order, and both
 * skip a zero id and null messages, so CalculateSize must agree byte for byte with what
 * InternalWriteTo emits. MergeFrom and the parse loop follow the same merge rule. Scalars are
 * overwritten only by non-zero values, the list is appended to, and message fields are merged into
 * an existing instance or a new one. Unknown fields are kept and written back out after the known
 * ones.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DatumResult : pb::IMessage<DatumResult>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The shared parser builds each instance through the parameterless constructor and then merges
    /// the input into it.
    /// </summary>
    private static readonly pb::MessageParser<DatumResult> _parser = new pb::MessageParser<DatumResult>(() => new DatumResult());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in; writing, sizing and hashing skip
    /// it while it is null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DatumResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by its position among the reflection descriptor's message
      // types, so the index must track that order.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[23]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DatumResult() {
      // Calls the partial hook; if no implementing declaration exists, the language removes the
      // call entirely.
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Deep copy: the list and each non-null Invariant are cloned, so changing the copy's nested
    /// messages leaves the source untouched.
    /// </summary>
    public DatumResult(DatumResult other) : this() {
      datumId_ = other.datumId_;
      featureResults_ = other.featureResults_.Clone();
      higherPrecedenceInvariant_ = other.higherPrecedenceInvariant_ != null ? other.higherPrecedenceInvariant_.Clone() : null;
      totalInvariant_ = other.totalInvariant_ != null ? other.totalInvariant_.Clone() : null;
      totalInvariantTreatedAtRMB_ = other.totalInvariantTreatedAtRMB_ != null ? other.totalInvariantTreatedAtRMB_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DatumResult Clone() {
      return new DatumResult(this);
    }

    /// <summary>
    /// Field numbers also fix the wire tags used below: tag = number * 8 + wire type.
    /// </summary>
    public const int DatumIdFieldNumber = 1;
    private ulong datumId_;
    public ulong DatumId {
      get { return datumId_; }
      set {
        datumId_ = value;
      }
    }

    public const int FeatureResultsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 (2 * 8) with wire type 2, length-delimited, and is written once per
    /// element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.DatumFeatureResult> _repeated_featureResults_codec
        = pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.ASMEY14P5.DatumFeatureResult.Parser);
    /// <summary>
    /// Readonly and never null; an empty list simply produces no bytes.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DatumFeatureResult> featureResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DatumFeatureResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DatumFeatureResult> FeatureResults {
      get { return featureResults_; }
    }

    public const int HigherPrecedenceInvariantFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.Invariant higherPrecedenceInvariant_;
    public global::Garrolor.FeatureCommunication.Invariant HigherPrecedenceInvariant {
      get { return higherPrecedenceInvariant_; }
      set {
        higherPrecedenceInvariant_ = value;
      }
    }

    public const int TotalInvariantFieldNumber = 4;
    private global::Garrolor.FeatureCommunication.Invariant totalInvariant_;
    public global::Garrolor.FeatureCommunication.Invariant TotalInvariant {
      get { return totalInvariant_; }
      set {
        totalInvariant_ = value;
      }
    }

    public const int TotalInvariantTreatedAtRMBFieldNumber = 5;
    private global::Garrolor.FeatureCommunication.Invariant totalInvariantTreatedAtRMB_;
    public global::Garrolor.FeatureCommunication.Invariant TotalInvariantTreatedAtRMB {
      get { return totalInvariantTreatedAtRMB_; }
      set {
        totalInvariantTreatedAtRMB_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DatumResult);
    }

    /// <summary>
    /// Compares field by field and stops at the first difference; nested Invariants use their own
    /// Equals, and null equals only null.
    /// </summary>
    public bool Equals(DatumResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DatumId != other.DatumId) return false;
      if(!featureResults_.Equals(other.featureResults_)) return false;
      if (!object.Equals(HigherPrecedenceInvariant, other.HigherPrecedenceInvariant)) return false;
      if (!object.Equals(TotalInvariant, other.TotalInvariant)) return false;
      if (!object.Equals(TotalInvariantTreatedAtRMB, other.TotalInvariantTreatedAtRMB)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts from 1 and XORs in each field, skipping a zero id and null messages so that two
    /// default instances hash alike; the list is always mixed in, since its hash is defined when
    /// empty too.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (DatumId != 0UL) hash ^= DatumId.GetHashCode();
      hash ^= featureResults_.GetHashCode();
      if (higherPrecedenceInvariant_ != null) hash ^= HigherPrecedenceInvariant.GetHashCode();
      if (totalInvariant_ != null) hash ^= TotalInvariant.GetHashCode();
      if (totalInvariantTreatedAtRMB_ != null) hash ^= TotalInvariantTreatedAtRMB.GetHashCode();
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
    /// Tag 9 is field 1 (8) plus wire type 1, fixed 64-bit, so the id always takes eight bytes
    /// whatever its value.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (DatumId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(DatumId);
      }
      // Writes each element under tag 18 and writes nothing when the list is empty.
      featureResults_.WriteTo(ref output, _repeated_featureResults_codec);
      if (higherPrecedenceInvariant_ != null) {
        // 26, 34 and 42 are fields 3, 4 and 5 as length-delimited, each followed by the nested
        // message's length and bytes.
        output.WriteRawTag(26);
        output.WriteMessage(HigherPrecedenceInvariant);
      }
      if (totalInvariant_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(TotalInvariant);
      }
      if (totalInvariantTreatedAtRMB_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(TotalInvariantTreatedAtRMB);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Mirrors InternalWriteTo; every tag here fits in one byte, so a set id costs 1 + 8 = 9 bytes
    /// and a nested message costs 1 byte plus its length prefix and body.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (DatumId != 0UL) {
        size += 1 + 8;
      }
      size += featureResults_.CalculateSize(_repeated_featureResults_codec);
      if (higherPrecedenceInvariant_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(HigherPrecedenceInvariant);
      }
      if (totalInvariant_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotalInvariant);
      }
      if (totalInvariantTreatedAtRMB_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotalInvariantTreatedAtRMB);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A zero id in other counts as unset and leaves this id as it is, so a merge can never clear a
    /// field back to zero.
    /// </summary>
    public void MergeFrom(DatumResult other) {
      if (other == null) {
        return;
      }
      if (other.DatumId != 0UL) {
        DatumId = other.DatumId;
      }
      // Appends other's entries after the current ones instead of replacing them.
      featureResults_.Add(other.featureResults_);
      if (other.higherPrecedenceInvariant_ != null) {
        // Creates the target only when it is absent, so an existing Invariant keeps the fields
        // that other does not set.
        if (higherPrecedenceInvariant_ == null) {
          HigherPrecedenceInvariant = new global::Garrolor.FeatureCommunication.Invariant();
        }
        HigherPrecedenceInvariant.MergeFrom(other.HigherPrecedenceInvariant);
      }
      if (other.totalInvariant_ != null) {
        if (totalInvariant_ == null) {
          TotalInvariant = new global::Garrolor.FeatureCommunication.Invariant();
        }
        TotalInvariant.MergeFrom(other.TotalInvariant);
      }
      if (other.totalInvariantTreatedAtRMB_ != null) {
        if (totalInvariantTreatedAtRMB_ == null) {
          TotalInvariantTreatedAtRMB = new global::Garrolor.FeatureCommunication.Invariant();
        }
        TotalInvariantTreatedAtRMB.MergeFrom(other.TotalInvariantTreatedAtRMB);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until 0, which marks the end of the input or of the enclosing length-limited
    /// message.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group; returning here stops this message's read at that point.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed, including a known field number with an unexpected wire type, is
            // stored as an unknown field and written back later.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // A repeated id overwrites the earlier one, so the last occurrence wins.
            DatumId = input.ReadFixed64();
            break;
          }
          case 18: {
            featureResults_.AddEntriesFrom(ref input, _repeated_featureResults_codec);
            break;
          }
          case 26: {
            // Reading into a message field that is already set merges into it, so two occurrences
            // of tag 26 are combined rather than replaced.
            if (higherPrecedenceInvariant_ == null) {
              HigherPrecedenceInvariant = new global::Garrolor.FeatureCommunication.Invariant();
            }
            input.ReadMessage(HigherPrecedenceInvariant);
            break;
          }
          case 34: {
            if (totalInvariant_ == null) {
              TotalInvariant = new global::Garrolor.FeatureCommunication.Invariant();
            }
            input.ReadMessage(TotalInvariant);
            break;
          }
          case 42: {
            if (totalInvariantTreatedAtRMB_ == null) {
              TotalInvariantTreatedAtRMB = new global::Garrolor.FeatureCommunication.Invariant();
            }
            input.ReadMessage(TotalInvariantTreatedAtRMB);
            break;
          }
        }
      }
    }

  }

}
