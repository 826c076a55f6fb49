/*
 * CircularRunout is a Protocol Buffers message with a fixed64 ToleranceId, a repeated fixed64
 * FeatureIds list, a double Tolerance, a repeated DatumReferenceFrame list of Datum messages and
 * an optional Transformation, numbered 1 to 5. WriteTo and MergeFrom(CodedInputStream) forward
 * through the buffer interfaces to InternalWriteTo and InternalMergeFrom. The two lists are
 * read-only properties that own their RepeatedField instances, so callers edit them in place. The
 * lists are written through static codecs, appended to on merge, and always mixed into Equals and
 * GetHashCode, while scalars at their default are skipped.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class CircularRunout : pb::IMessage<CircularRunout>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<CircularRunout> _parser = new pb::MessageParser<CircularRunout>(() => new CircularRunout());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<CircularRunout> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 13 in the ASMEY14P5CommunicationReflection descriptor's message list.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[13]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public CircularRunout() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Both lists get new RepeatedField instances through Clone, and DatumCoordinateSystem is
    /// cloned when present, so list edits on the copy do not reach other.
    /// </summary>
    public CircularRunout(CircularRunout other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      datumCoordinateSystem_ = other.datumCoordinateSystem_ != null ? other.datumCoordinateSystem_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public CircularRunout Clone() {
      return new CircularRunout(this);
    }

    public const int ToleranceIdFieldNumber = 1;
    /// <summary>
    /// Stored as fixed64 (tag 9), so it always takes 8 bytes on the wire, whatever the value.
    /// </summary>
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Codec tag 18 is field 2 with wire type 2, so the ids are written packed: one tag, a varint
    /// byte length, then 8 bytes per id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Readonly and exposed without a setter: the list is never replaced, only edited, cleared or
    /// appended to.
    /// </summary>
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

    public const int DatumReferenceFrameFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4, length-delimited; each Datum is written with its own tag and length, and
    /// Datum.Parser builds the elements on read.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ASMEY14P5.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    public const int DatumCoordinateSystemFieldNumber = 5;
    /// <summary>
    /// Null means absent; the setter stores the caller's instance as is.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Transformation datumCoordinateSystem_;
    public global::Garrolor.FeatureCommunication.Transformation DatumCoordinateSystem {
      get { return datumCoordinateSystem_; }
      set {
        datumCoordinateSystem_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as CircularRunout);
    }

    public bool Equals(CircularRunout other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      // RepeatedField equality compares element by element in order, so the same ids in a
      // different order make the messages unequal.
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (!object.Equals(DatumCoordinateSystem, other.DatumCoordinateSystem)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      // List hashes are mixed in even when the list is empty, unlike scalar fields, which are
      // skipped at their default.
      hash ^= featureIds_.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      hash ^= datumReferenceFrame_.GetHashCode();
      if (datumCoordinateSystem_ != null) hash ^= DatumCoordinateSystem.GetHashCode();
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
      // Writes nothing for an empty list; otherwise it writes one packed record holding all the
      // ids.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (Tolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(Tolerance);
      }
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
      if (datumCoordinateSystem_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(DatumCoordinateSystem);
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
      // Packed size is 1 tag byte + varint(8n) + 8n; e.g. 3 ids give 1 + 1 + 24 = 26 bytes, and 0
      // ids give 0.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (datumCoordinateSystem_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DatumCoordinateSystem);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(CircularRunout other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Lists are appended, not replaced: merging ids [4] into [1, 2] gives [1, 2, 4], and
      // duplicates are kept.
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
      if (other.datumCoordinateSystem_ != null) {
        // DatumCoordinateSystem merges into the existing Transformation, creating an empty one
        // first if this message has none.
        if (datumCoordinateSystem_ == null) {
          DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
        }
        DatumCoordinateSystem.MergeFrom(other.DatumCoordinateSystem);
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
            // Unrecognised tags go to _unknownFields and are written back after the known fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Accepts the ids both packed (18, many per record) and one per tag (17), appending in
          // either case.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 34: {
            // Each tag 34 carries a single Datum, which is added after those already in the list.
            datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
            break;
          }
          case 42: {
            if (datumCoordinateSystem_ == null) {
              DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(DatumCoordinateSystem);
            break;
          }
        }
      }
    }

  }

}
