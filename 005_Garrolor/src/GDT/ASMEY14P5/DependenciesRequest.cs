/*
 * Carries a dependency request as a protocol buffer message: a fixed 64-bit request id plus two
 * lists, one of SizeTolerance entries and one of GeometricTolerance entries. It follows the
 * Google.Protobuf message contract. A copy constructor and Clone give deep copies, and Equals and
 * GetHashCode cover every field. InternalWriteTo and CalculateSize must agree on the bytes, and a
 * parse loop routes each wire tag to its field. A zero id is never written, and merging appends
 * list entries rather than replacing them, whether it starts from another instance or from bytes.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DependenciesRequest : pb::IMessage<DependenciesRequest>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Each parse starts from a fresh instance built by this factory.
    /// </summary>
    private static readonly pb::MessageParser<DependenciesRequest> _parser = new pb::MessageParser<DependenciesRequest>(() => new DependenciesRequest());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DependenciesRequest> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 21 selects this type among the reflection descriptor's message types and must track
      // their declared order.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[21]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DependenciesRequest() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Both lists are cloned together with their elements, so the copy shares no tolerance objects
    /// with other.
    /// </summary>
    public DependenciesRequest(DependenciesRequest other) : this() {
      dependencyRequestId_ = other.dependencyRequestId_;
      sizeTolerances_ = other.sizeTolerances_.Clone();
      geometricTolerances_ = other.geometricTolerances_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DependenciesRequest Clone() {
      return new DependenciesRequest(this);
    }

    public const int DependencyRequestIdFieldNumber = 1;
    private ulong dependencyRequestId_;
    public ulong DependencyRequestId {
      get { return dependencyRequestId_; }
      set {
        dependencyRequestId_ = value;
      }
    }

    public const int SizeTolerancesFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2, so each SizeTolerance is written as its own
    /// length-prefixed record.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> _repeated_sizeTolerances_codec
        = pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.ASMEY14P5.SizeTolerance.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> sizeTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeTolerance> SizeTolerances {
      get { return sizeTolerances_; }
    }

    public const int GeometricTolerancesFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2, one record per GeometricTolerance.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> _repeated_geometricTolerances_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.GDT.ASMEY14P5.GeometricTolerance.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> geometricTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricTolerance> GeometricTolerances {
      get { return geometricTolerances_; }
    }

    public override bool Equals(object other) {
      return Equals(other as DependenciesRequest);
    }

    /// <summary>
    /// Lists are equal only when they have the same count and pairwise equal elements in the same
    /// order.
    /// </summary>
    public bool Equals(DependenciesRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DependencyRequestId != other.DependencyRequestId) return false;
      if(!sizeTolerances_.Equals(other.sizeTolerances_)) return false;
      if(!geometricTolerances_.Equals(other.geometricTolerances_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XOR of the field hashes starting at 1; a zero id adds nothing, which matches a default
    /// instance.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (DependencyRequestId != 0UL) hash ^= DependencyRequestId.GetHashCode();
      hash ^= sizeTolerances_.GetHashCode();
      hash ^= geometricTolerances_.GetHashCode();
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
      // Tag 9 = field 1 * 8 + wire type 1 (fixed64), so the payload is always 8 bytes; id 5, for
      // example, costs 1 + 8 = 9 bytes.
      if (DependencyRequestId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(DependencyRequestId);
      }
      // All size tolerances are written before any geometric ones, in field-number order; empty
      // lists write nothing.
      sizeTolerances_.WriteTo(ref output, _repeated_sizeTolerances_codec);
      geometricTolerances_.WriteTo(ref output, _repeated_geometricTolerances_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo exactly, because this size becomes the length prefix when the
    /// message is nested in another.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (DependencyRequestId != 0UL) {
        size += 1 + 8;
      }
      size += sizeTolerances_.CalculateSize(_repeated_sizeTolerances_codec);
      size += geometricTolerances_.CalculateSize(_repeated_geometricTolerances_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(DependenciesRequest other) {
      if (other == null) {
        return;
      }
      // A zero in other is treated as unset and does not overwrite this id.
      if (other.DependencyRequestId != 0UL) {
        DependencyRequestId = other.DependencyRequestId;
      }
      // Both lists grow by other's entries, so merging the same request twice duplicates every
      // entry.
      sizeTolerances_.Add(other.sizeTolerances_);
      geometricTolerances_.Add(other.geometricTolerances_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Tag 0 ends the loop at the end of the input or of a length-limited nested message.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 closes a group, so reading stops there.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognized tags are kept rather than dropped, so they survive a read followed by a
            // re-write.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            DependencyRequestId = input.ReadFixed64();
            break;
          }
          case 18: {
            // Each occurrence of tag 18 parses one SizeTolerance and adds it to the end of the
            // list.
            sizeTolerances_.AddEntriesFrom(ref input, _repeated_sizeTolerances_codec);
            break;
          }
          case 26: {
            geometricTolerances_.AddEntriesFrom(ref input, _repeated_geometricTolerances_codec);
            break;
          }
        }
      }
    }

  }

}
