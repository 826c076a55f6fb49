/*
 * Bundles a request message with lists of location, distance and angle tolerance results, error
 * details (a code, a text, a feature id and three tolerance ids), optional metadata and a list of
 * logs, and encodes them in the protobuf binary format. The request and metadata are nested
 * messages that may be null and merge into existing instances, while the four lists append on both
 * merge and parse. InternalWriteTo emits fields in field-number order, which puts the angle
 * results (field 9) after error fields 4 to 8 even though they are declared earlier, and
 * CalculateSize must count exactly those bytes. NoError, empty text and zero ids are not written,
 * and unrecognized tags are kept and written back last.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class PlusMinusResult : pb::IMessage<PlusMinusResult>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<PlusMinusResult> _parser = new pb::MessageParser<PlusMinusResult>(() => new PlusMinusResult());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<PlusMinusResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // This is entry 8 of the shared file descriptor's message list; reflection and JSON output
      // depend on it matching this type.
      get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[8]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public PlusMinusResult() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Request and metadata are cloned when present, and the four lists are cloned along with their
    /// message elements. The error string is shared, since C# strings cannot change.
    /// </summary>
    public PlusMinusResult(PlusMinusResult other) : this() {
      request_ = other.request_ != null ? other.request_.Clone() : null;
      locationToleranceResults_ = other.locationToleranceResults_.Clone();
      distanceToleranceResults_ = other.distanceToleranceResults_.Clone();
      angleToleranceResults_ = other.angleToleranceResults_.Clone();
      errorCode_ = other.errorCode_;
      errorString_ = other.errorString_;
      errorFeature_ = other.errorFeature_;
      errorLocationToleranceId_ = other.errorLocationToleranceId_;
      errorDistanceToleranceId_ = other.errorDistanceToleranceId_;
      errorAngleToleranceId_ = other.errorAngleToleranceId_;
      metadata_ = other.metadata_ != null ? other.metadata_.Clone() : null;
      logs_ = other.logs_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public PlusMinusResult Clone() {
      return new PlusMinusResult(this);
    }

    public const int RequestFieldNumber = 1;
    /// <summary>
    /// Null means no request; writing, sizing, hashing and merging all test this field for null
    /// before touching it.
    /// </summary>
    private global::Garrolor.GDT.Basics.PlusMinusRequest request_;
    public global::Garrolor.GDT.Basics.PlusMinusRequest Request {
      get { return request_; }
      set {
        request_ = value;
      }
    }

    public const int LocationToleranceResultsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 × 8 + wire type 2. Each result becomes its own tag-plus-length entry, and
    /// an empty list writes nothing.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.Basics.LocationToleranceResult> _repeated_locationToleranceResults_codec
        = pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.Basics.LocationToleranceResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.Basics.LocationToleranceResult> locationToleranceResults_ = new pbc::RepeatedField<global::Garrolor.GDT.Basics.LocationToleranceResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.Basics.LocationToleranceResult> LocationToleranceResults {
      get { return locationToleranceResults_; }
    }

    public const int DistanceToleranceResultsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3; elements are built with DistanceToleranceResult.Parser, so each keeps its
    /// own unknown fields.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.Basics.DistanceToleranceResult> _repeated_distanceToleranceResults_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.GDT.Basics.DistanceToleranceResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceToleranceResult> distanceToleranceResults_ = new pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceToleranceResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceToleranceResult> DistanceToleranceResults {
      get { return distanceToleranceResults_; }
    }

    public const int AngleToleranceResultsFieldNumber = 9;
    /// <summary>
    /// This field is declared before the error fields but numbered 9, so it is written after fields
    /// 4 to 8 and before field 10.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.Basics.AngleToleranceResult> _repeated_angleToleranceResults_codec
        = pb::FieldCodec.ForMessage(74, global::Garrolor.GDT.Basics.AngleToleranceResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.Basics.AngleToleranceResult> angleToleranceResults_ = new pbc::RepeatedField<global::Garrolor.GDT.Basics.AngleToleranceResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.Basics.AngleToleranceResult> AngleToleranceResults {
      get { return angleToleranceResults_; }
    }

    public const int ErrorCodeFieldNumber = 4;
    /// <summary>
    /// Starts at NoError, which every method treats as unset, so a result without an error writes
    /// no error-code bytes.
    /// </summary>
    private global::Garrolor.GDT.Basics.PlusMinusErrorCode errorCode_ = global::Garrolor.GDT.Basics.PlusMinusErrorCode.NoError;
    public global::Garrolor.GDT.Basics.PlusMinusErrorCode ErrorCode {
      get { return errorCode_; }
      set {
        errorCode_ = value;
      }
    }

    public const int ErrorStringFieldNumber = 5;
    /// <summary>
    /// Starts empty rather than null, and the setter throws ArgumentNullException on null, so the
    /// Length checks elsewhere never see a null string.
    /// </summary>
    private string errorString_ = "";
    public string ErrorString {
      get { return errorString_; }
      set {
        errorString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ErrorFeatureFieldNumber = 6;
    /// <summary>
    /// The error ids for fields 6, 7, 8 and 10 are fixed64 with tags 49, 57, 65 and 81. Zero counts
    /// as unset, so after a round trip an id of 0 cannot be told apart from no id.
    /// </summary>
    private ulong errorFeature_;
    public ulong ErrorFeature {
      get { return errorFeature_; }
      set {
        errorFeature_ = value;
      }
    }

    public const int ErrorLocationToleranceIdFieldNumber = 7;
    private ulong errorLocationToleranceId_;
    public ulong ErrorLocationToleranceId {
      get { return errorLocationToleranceId_; }
      set {
        errorLocationToleranceId_ = value;
      }
    }

    public const int ErrorDistanceToleranceIdFieldNumber = 8;
    private ulong errorDistanceToleranceId_;
    public ulong ErrorDistanceToleranceId {
      get { return errorDistanceToleranceId_; }
      set {
        errorDistanceToleranceId_ = value;
      }
    }

    public const int ErrorAngleToleranceIdFieldNumber = 10;
    private ulong errorAngleToleranceId_;
    public ulong ErrorAngleToleranceId {
      get { return errorAngleToleranceId_; }
      set {
        errorAngleToleranceId_ = value;
      }
    }

    public const int MetadataFieldNumber = 11;
    private global::Garrolor.FeatureCommunication.Metadata metadata_;
    public global::Garrolor.FeatureCommunication.Metadata Metadata {
      get { return metadata_; }
      set {
        metadata_ = value;
      }
    }

    public const int LogsFieldNumber = 12;
    /// <summary>
    /// Tag 98 is field 12 × 8 + 2; each tag occurrence on the wire carries one log.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Log> _repeated_logs_codec
        = pb::FieldCodec.ForMessage(98, global::Garrolor.FeatureCommunication.Log.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> logs_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> Logs {
      get { return logs_; }
    }

    public override bool Equals(object other) {
      return Equals(other as PlusMinusResult);
    }

    /// <summary>
    /// Request and metadata are compared with object.Equals, so null matches only null. The three
    /// result lists and the logs compare element by element in order, the text compares ordinally,
    /// and unknown fields must match as well.
    /// </summary>
    public bool Equals(PlusMinusResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Request, other.Request)) return false;
      if(!locationToleranceResults_.Equals(other.locationToleranceResults_)) return false;
      if(!distanceToleranceResults_.Equals(other.distanceToleranceResults_)) return false;
      if(!angleToleranceResults_.Equals(other.angleToleranceResults_)) return false;
      if (ErrorCode != other.ErrorCode) return false;
      if (ErrorString != other.ErrorString) return false;
      if (ErrorFeature != other.ErrorFeature) return false;
      if (ErrorLocationToleranceId != other.ErrorLocationToleranceId) return false;
      if (ErrorDistanceToleranceId != other.ErrorDistanceToleranceId) return false;
      if (ErrorAngleToleranceId != other.ErrorAngleToleranceId) return false;
      if (!object.Equals(Metadata, other.Metadata)) return false;
      if(!logs_.Equals(other.logs_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // XORs non-default scalars and any non-null nested messages onto a start of 1, while the
      // four lists are XORed in unconditionally; a message and its Clone therefore hash alike.
      int hash = 1;
      if (request_ != null) hash ^= Request.GetHashCode();
      hash ^= locationToleranceResults_.GetHashCode();
      hash ^= distanceToleranceResults_.GetHashCode();
      hash ^= angleToleranceResults_.GetHashCode();
      if (ErrorCode != global::Garrolor.GDT.Basics.PlusMinusErrorCode.NoError) hash ^= ErrorCode.GetHashCode();
      if (ErrorString.Length != 0) hash ^= ErrorString.GetHashCode();
      if (ErrorFeature != 0UL) hash ^= ErrorFeature.GetHashCode();
      if (ErrorLocationToleranceId != 0UL) hash ^= ErrorLocationToleranceId.GetHashCode();
      if (ErrorDistanceToleranceId != 0UL) hash ^= ErrorDistanceToleranceId.GetHashCode();
      if (ErrorAngleToleranceId != 0UL) hash ^= ErrorAngleToleranceId.GetHashCode();
      if (metadata_ != null) hash ^= Metadata.GetHashCode();
      hash ^= logs_.GetHashCode();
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
    /// Writes the request first, then the other fields by number, with the angle results placed
    /// between field 8 and field 10. Any change here needs the same change in CalculateSize,
    /// because an enclosing message sizes this one with it.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (request_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Request);
      }
      locationToleranceResults_.WriteTo(ref output, _repeated_locationToleranceResults_codec);
      distanceToleranceResults_.WriteTo(ref output, _repeated_distanceToleranceResults_codec);
      if (ErrorCode != global::Garrolor.GDT.Basics.PlusMinusErrorCode.NoError) {
        output.WriteRawTag(32);
        output.WriteEnum((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        output.WriteRawTag(42);
        // WriteString emits the UTF-8 byte length as a varint and then the bytes; a 5-character
        // ASCII text costs 1 + 1 + 5 = 7 bytes with the tag.
        output.WriteString(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        output.WriteRawTag(49);
        output.WriteFixed64(ErrorFeature);
      }
      if (ErrorLocationToleranceId != 0UL) {
        output.WriteRawTag(57);
        output.WriteFixed64(ErrorLocationToleranceId);
      }
      if (ErrorDistanceToleranceId != 0UL) {
        output.WriteRawTag(65);
        output.WriteFixed64(ErrorDistanceToleranceId);
      }
      angleToleranceResults_.WriteTo(ref output, _repeated_angleToleranceResults_codec);
      if (ErrorAngleToleranceId != 0UL) {
        output.WriteRawTag(81);
        output.WriteFixed64(ErrorAngleToleranceId);
      }
      if (metadata_ != null) {
        output.WriteRawTag(90);
        output.WriteMessage(Metadata);
      }
      logs_.WriteTo(ref output, _repeated_logs_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Adds tag plus payload for every field InternalWriteTo would write; a message holding only
    /// ErrorCode with value 1 and a nonzero ErrorFeature is 2 + 9 = 11 bytes.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (request_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Request);
      }
      size += locationToleranceResults_.CalculateSize(_repeated_locationToleranceResults_codec);
      size += distanceToleranceResults_.CalculateSize(_repeated_distanceToleranceResults_codec);
      size += angleToleranceResults_.CalculateSize(_repeated_angleToleranceResults_codec);
      if (ErrorCode != global::Garrolor.GDT.Basics.PlusMinusErrorCode.NoError) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        // ComputeStringSize includes the length prefix, so only the 1-byte tag is added here.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        size += 1 + 8;
      }
      if (ErrorLocationToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (ErrorDistanceToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (ErrorAngleToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (metadata_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Metadata);
      }
      size += logs_.CalculateSize(_repeated_logs_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Scalars overwrite only when other's values are non-default, so merging a message without an
    /// error leaves this message's error fields in place. Request and metadata merge recursively,
    /// with empty instances created first if needed, and all four lists append. A null other is
    /// ignored.
    /// </summary>
    public void MergeFrom(PlusMinusResult other) {
      if (other == null) {
        return;
      }
      if (other.request_ != null) {
        if (request_ == null) {
          Request = new global::Garrolor.GDT.Basics.PlusMinusRequest();
        }
        Request.MergeFrom(other.Request);
      }
      locationToleranceResults_.Add(other.locationToleranceResults_);
      distanceToleranceResults_.Add(other.distanceToleranceResults_);
      angleToleranceResults_.Add(other.angleToleranceResults_);
      if (other.ErrorCode != global::Garrolor.GDT.Basics.PlusMinusErrorCode.NoError) {
        ErrorCode = other.ErrorCode;
      }
      if (other.ErrorString.Length != 0) {
        ErrorString = other.ErrorString;
      }
      if (other.ErrorFeature != 0UL) {
        ErrorFeature = other.ErrorFeature;
      }
      if (other.ErrorLocationToleranceId != 0UL) {
        ErrorLocationToleranceId = other.ErrorLocationToleranceId;
      }
      if (other.ErrorDistanceToleranceId != 0UL) {
        ErrorDistanceToleranceId = other.ErrorDistanceToleranceId;
      }
      if (other.ErrorAngleToleranceId != 0UL) {
        ErrorAngleToleranceId = other.ErrorAngleToleranceId;
      }
      if (other.metadata_ != null) {
        if (metadata_ == null) {
          Metadata = new global::Garrolor.FeatureCommunication.Metadata();
        }
        Metadata.MergeFrom(other.Metadata);
      }
      logs_.Add(other.logs_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Loops until tag 0 at end of input. Unlisted tags, including known field numbers sent with
    /// another wire type, go to the unknown set and are written back later.
    /// </summary>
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
          case 10: {
            // Repeated occurrences of field 1 merge into one request rather than replacing it.
            if (request_ == null) {
              Request = new global::Garrolor.GDT.Basics.PlusMinusRequest();
            }
            input.ReadMessage(Request);
            break;
          }
          case 18: {
            locationToleranceResults_.AddEntriesFrom(ref input, _repeated_locationToleranceResults_codec);
            break;
          }
          case 26: {
            distanceToleranceResults_.AddEntriesFrom(ref input, _repeated_distanceToleranceResults_codec);
            break;
          }
          case 32: {
            ErrorCode = (global::Garrolor.GDT.Basics.PlusMinusErrorCode) input.ReadEnum();
            break;
          }
          case 42: {
            // ReadString returns an empty string rather than null for zero-length text, so the
            // null-checking setter does not throw here.
            ErrorString = input.ReadString();
            break;
          }
          case 49: {
            ErrorFeature = input.ReadFixed64();
            break;
          }
          case 57: {
            ErrorLocationToleranceId = input.ReadFixed64();
            break;
          }
          case 65: {
            ErrorDistanceToleranceId = input.ReadFixed64();
            break;
          }
          case 74: {
            // Field 9 is matched by its tag, so where it appears in the input does not matter.
            angleToleranceResults_.AddEntriesFrom(ref input, _repeated_angleToleranceResults_codec);
            break;
          }
          case 81: {
            ErrorAngleToleranceId = input.ReadFixed64();
            break;
          }
          case 90: {
            // Field 11 follows the same rule as the request: later occurrences merge into the
            // existing metadata.
            if (metadata_ == null) {
              Metadata = new global::Garrolor.FeatureCommunication.Metadata();
            }
            input.ReadMessage(Metadata);
            break;
          }
          case 98: {
            // Each occurrence of tag 98 appends one log.
            logs_.AddEntriesFrom(ref input, _repeated_logs_codec);
            break;
          }
        }
      }
    }

  }

}
