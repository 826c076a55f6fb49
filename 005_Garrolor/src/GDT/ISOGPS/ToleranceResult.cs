/*
 * Carries the outcome of a tolerance evaluation as a protobuf message. It holds an optional
 * ToleranceRequest, an in-tolerance flag, per-feature size and geometric results, error details
 * (code, text, feature id, geometric and size tolerance ids, datum id), logs and optional
 * Metadata. Request and Metadata stay null until set, parsed or merged, and are written only when
 * non-null. Scalars are written only when they differ from false, 0, the empty string or
 * ErrorCode.NoError. Writing runs from WriteTo into InternalWriteTo, with CalculateSize matching
 * it byte for byte. Reading runs through Parser or MergeFrom(CodedInputStream) into the tag switch
 * in InternalMergeFrom, which keeps unrecognised tags in _unknownFields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ToleranceResult : pb::IMessage<ToleranceResult>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ToleranceResult> _parser = new pb::MessageParser<ToleranceResult>(() => new ToleranceResult());
    /// <summary>
    /// Stays null until an unrecognised tag is parsed or merged in, so every use checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<ToleranceResult> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by position in the reflection file's MessageTypes list, so this
      // index has to agree with that list's order.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[31]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ToleranceResult() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Deep copy: Request and Metadata are cloned when present and left null otherwise, and every
    /// list is cloned. ErrorString is shared, which is harmless because .NET strings are immutable.
    /// </summary>
    public ToleranceResult(ToleranceResult other) : this() {
      request_ = other.request_ != null ? other.request_.Clone() : null;
      featuresAreInTolerance_ = other.featuresAreInTolerance_;
      sizeToleranceFeatureResults_ = other.sizeToleranceFeatureResults_.Clone();
      geometricToleranceResults_ = other.geometricToleranceResults_.Clone();
      errorCode_ = other.errorCode_;
      errorString_ = other.errorString_;
      errorFeature_ = other.errorFeature_;
      errorGeometricToleranceIds_ = other.errorGeometricToleranceIds_.Clone();
      errorSizeToleranceId_ = other.errorSizeToleranceId_;
      errorDatumId_ = other.errorDatumId_;
      logs_ = other.logs_.Clone();
      metadata_ = other.metadata_ != null ? other.metadata_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ToleranceResult Clone() {
      return new ToleranceResult(this);
    }

    public const int RequestFieldNumber = 1;
    /// <summary>
    /// Null means no request. InternalWriteTo then writes nothing for field 1, and Equals treats
    /// two null requests as equal through object.Equals.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.ToleranceRequest request_;
    public global::Garrolor.GDT.ISOGPS.ToleranceRequest Request {
      get { return request_; }
      set {
        request_ = value;
      }
    }

    public const int FeaturesAreInToleranceFieldNumber = 2;
    /// <summary>
    /// false is the unset value, so a result stating false is indistinguishable on the wire from
    /// one that never set the flag.
    /// </summary>
    private bool featuresAreInTolerance_;
    public bool FeaturesAreInTolerance {
      get { return featuresAreInTolerance_; }
      set {
        featuresAreInTolerance_ = value;
      }
    }

    public const int SizeToleranceFeatureResultsFieldNumber = 3;
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult> _repeated_sizeToleranceFeatureResults_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult> sizeToleranceFeatureResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult> SizeToleranceFeatureResults {
      get { return sizeToleranceFeatureResults_; }
    }

    public const int GeometricToleranceResultsFieldNumber = 4;
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.GeometricToleranceResult> _repeated_geometricToleranceResults_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ISOGPS.GeometricToleranceResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceResult> geometricToleranceResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricToleranceResult> GeometricToleranceResults {
      get { return geometricToleranceResults_; }
    }

    public const int ErrorCodeFieldNumber = 5;
    /// <summary>
    /// NoError is the default. It is never written, so a parsed result without field 5 reads as
    /// NoError.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.ErrorCode errorCode_ = global::Garrolor.GDT.ISOGPS.ErrorCode.NoError;
    public global::Garrolor.GDT.ISOGPS.ErrorCode ErrorCode {
      get { return errorCode_; }
      set {
        errorCode_ = value;
      }
    }

    public const int ErrorStringFieldNumber = 6;
    private string errorString_ = "";
    public string ErrorString {
      get { return errorString_; }
      set {
        // A null value throws ArgumentNullException; the empty string serves as the unset value
        // instead.
        errorString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int ErrorFeatureFieldNumber = 7;
    private ulong errorFeature_;
    public ulong ErrorFeature {
      get { return errorFeature_; }
      set {
        errorFeature_ = value;
      }
    }

    public const int ErrorGeometricToleranceIdsFieldNumber = 8;
    private static readonly pb::FieldCodec<ulong> _repeated_errorGeometricToleranceIds_codec
        = pb::FieldCodec.ForFixed64(66);
    private readonly pbc::RepeatedField<ulong> errorGeometricToleranceIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> ErrorGeometricToleranceIds {
      get { return errorGeometricToleranceIds_; }
    }

    public const int ErrorSizeToleranceIdFieldNumber = 9;
    private ulong errorSizeToleranceId_;
    public ulong ErrorSizeToleranceId {
      get { return errorSizeToleranceId_; }
      set {
        errorSizeToleranceId_ = value;
      }
    }

    public const int ErrorDatumIdFieldNumber = 10;
    private ulong errorDatumId_;
    public ulong ErrorDatumId {
      get { return errorDatumId_; }
      set {
        errorDatumId_ = value;
      }
    }

    public const int LogsFieldNumber = 11;
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Log> _repeated_logs_codec
        = pb::FieldCodec.ForMessage(90, global::Garrolor.FeatureCommunication.Log.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> logs_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> Logs {
      get { return logs_; }
    }

    public const int MetadataFieldNumber = 12;
    private global::Garrolor.FeatureCommunication.Metadata metadata_;
    public global::Garrolor.FeatureCommunication.Metadata Metadata {
      get { return metadata_; }
      set {
        metadata_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as ToleranceResult);
    }

    /// <summary>
    /// object.Equals handles a null Request or Metadata on either side before calling the message's
    /// own Equals. ErrorString is compared with string ==, which is ordinal and case-sensitive.
    /// </summary>
    public bool Equals(ToleranceResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Request, other.Request)) return false;
      if (FeaturesAreInTolerance != other.FeaturesAreInTolerance) return false;
      if(!sizeToleranceFeatureResults_.Equals(other.sizeToleranceFeatureResults_)) return false;
      if(!geometricToleranceResults_.Equals(other.geometricToleranceResults_)) return false;
      if (ErrorCode != other.ErrorCode) return false;
      if (ErrorString != other.ErrorString) return false;
      if (ErrorFeature != other.ErrorFeature) return false;
      if(!errorGeometricToleranceIds_.Equals(other.errorGeometricToleranceIds_)) return false;
      if (ErrorSizeToleranceId != other.ErrorSizeToleranceId) return false;
      if (ErrorDatumId != other.ErrorDatumId) return false;
      if(!logs_.Equals(other.logs_)) return false;
      if (!object.Equals(Metadata, other.Metadata)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Sub-messages add to the hash only when present, matching Equals, where a null request
      // equals only another null request.
      if (request_ != null) hash ^= Request.GetHashCode();
      if (FeaturesAreInTolerance != false) hash ^= FeaturesAreInTolerance.GetHashCode();
      hash ^= sizeToleranceFeatureResults_.GetHashCode();
      hash ^= geometricToleranceResults_.GetHashCode();
      if (ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) hash ^= ErrorCode.GetHashCode();
      if (ErrorString.Length != 0) hash ^= ErrorString.GetHashCode();
      if (ErrorFeature != 0UL) hash ^= ErrorFeature.GetHashCode();
      hash ^= errorGeometricToleranceIds_.GetHashCode();
      if (ErrorSizeToleranceId != 0UL) hash ^= ErrorSizeToleranceId.GetHashCode();
      if (ErrorDatumId != 0UL) hash ^= ErrorDatumId.GetHashCode();
      hash ^= logs_.GetHashCode();
      if (metadata_ != null) hash ^= Metadata.GetHashCode();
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
    /// Fields go out in ascending field-number order. Scalars and sub-messages are written only
    /// when set; lists write nothing when empty.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (request_ != null) {
        output.WriteRawTag(10);
        // WriteMessage writes the nested request's length as a varint and then its fields, so the
        // reader knows where it ends.
        output.WriteMessage(Request);
      }
      if (FeaturesAreInTolerance != false) {
        // Tag 16 = (2 << 3) | 0, a varint. true is encoded as the single byte 1.
        output.WriteRawTag(16);
        output.WriteBool(FeaturesAreInTolerance);
      }
      sizeToleranceFeatureResults_.WriteTo(ref output, _repeated_sizeToleranceFeatureResults_codec);
      geometricToleranceResults_.WriteTo(ref output, _repeated_geometricToleranceResults_codec);
      if (ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) {
        output.WriteRawTag(40);
        output.WriteEnum((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        // Tag 57 = (7 << 3) | 1, a fixed64 taking eight bytes regardless of the id's size. The
        // size, tolerance and datum ids below use the same scheme with tags 73 and 81.
        output.WriteRawTag(57);
        output.WriteFixed64(ErrorFeature);
      }
      errorGeometricToleranceIds_.WriteTo(ref output, _repeated_errorGeometricToleranceIds_codec);
      if (ErrorSizeToleranceId != 0UL) {
        output.WriteRawTag(73);
        output.WriteFixed64(ErrorSizeToleranceId);
      }
      if (ErrorDatumId != 0UL) {
        output.WriteRawTag(81);
        output.WriteFixed64(ErrorDatumId);
      }
      logs_.WriteTo(ref output, _repeated_logs_codec);
      if (metadata_ != null) {
        // Tag 98 = (12 << 3) | 2, length-delimited like Request's tag 10.
        output.WriteRawTag(98);
        output.WriteMessage(Metadata);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Mirrors InternalWriteTo field for field and under the same conditions; the two must stay in
    /// step or the output buffer size will not match.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (request_ != null) {
        // One tag byte plus what ComputeMessageSize returns, which covers the nested message's
        // length prefix and its body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Request);
      }
      if (FeaturesAreInTolerance != false) {
        // One tag byte plus one byte for true; false is never written.
        size += 1 + 1;
      }
      size += sizeToleranceFeatureResults_.CalculateSize(_repeated_sizeToleranceFeatureResults_codec);
      size += geometricToleranceResults_.CalculateSize(_repeated_geometricToleranceResults_codec);
      if (ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        // ComputeStringSize counts the UTF-8 byte length plus its varint length prefix. For
        // example, "abc" costs 1 + 1 + 3 = 5 bytes including the tag.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        size += 1 + 8;
      }
      size += errorGeometricToleranceIds_.CalculateSize(_repeated_errorGeometricToleranceIds_codec);
      if (ErrorSizeToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (ErrorDatumId != 0UL) {
        size += 1 + 8;
      }
      size += logs_.CalculateSize(_repeated_logs_codec);
      if (metadata_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Metadata);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Request and Metadata are merged recursively rather than replaced. Lists are appended, and
    /// scalars overwrite only when other's value is non-default. For example, merging a result with
    /// ErrorCode NoError keeps this result's error code.
    /// </summary>
    public void MergeFrom(ToleranceResult other) {
      if (other == null) {
        return;
      }
      if (other.request_ != null) {
        if (request_ == null) {
          // An empty request is created first, so other's request is merged into this message's
          // own object rather than being referenced.
          Request = new global::Garrolor.GDT.ISOGPS.ToleranceRequest();
        }
        Request.MergeFrom(other.Request);
      }
      if (other.FeaturesAreInTolerance != false) {
        FeaturesAreInTolerance = other.FeaturesAreInTolerance;
      }
      sizeToleranceFeatureResults_.Add(other.sizeToleranceFeatureResults_);
      geometricToleranceResults_.Add(other.geometricToleranceResults_);
      if (other.ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) {
        ErrorCode = other.ErrorCode;
      }
      // An empty ErrorString in other leaves this one unchanged, so an error text cannot be
      // cleared by merging.
      if (other.ErrorString.Length != 0) {
        ErrorString = other.ErrorString;
      }
      if (other.ErrorFeature != 0UL) {
        ErrorFeature = other.ErrorFeature;
      }
      errorGeometricToleranceIds_.Add(other.errorGeometricToleranceIds_);
      if (other.ErrorSizeToleranceId != 0UL) {
        ErrorSizeToleranceId = other.ErrorSizeToleranceId;
      }
      if (other.ErrorDatumId != 0UL) {
        ErrorDatumId = other.ErrorDatumId;
      }
      logs_.Add(other.logs_);
      if (other.metadata_ != null) {
        if (metadata_ == null) {
          Metadata = new global::Garrolor.FeatureCommunication.Metadata();
        }
        Metadata.MergeFrom(other.Metadata);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input or of the enclosing length limit, which stops the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 (end-group) in the low three bits ends an enclosing group, so parsing returns
      // to the caller.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unmatched tags, including known field numbers sent with another wire type, are
            // stored rather than skipped.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If Request already exists, a later field-1 occurrence merges into it instead of
            // replacing it, so its lists accumulate across occurrences.
            if (request_ == null) {
              Request = new global::Garrolor.GDT.ISOGPS.ToleranceRequest();
            }
            input.ReadMessage(Request);
            break;
          }
          case 16: {
            FeaturesAreInTolerance = input.ReadBool();
            break;
          }
          case 26: {
            sizeToleranceFeatureResults_.AddEntriesFrom(ref input, _repeated_sizeToleranceFeatureResults_codec);
            break;
          }
          case 34: {
            geometricToleranceResults_.AddEntriesFrom(ref input, _repeated_geometricToleranceResults_codec);
            break;
          }
          case 40: {
            // The int is cast without a range check, so an error number the enum does not name is
            // kept as is.
            ErrorCode = (global::Garrolor.GDT.ISOGPS.ErrorCode) input.ReadEnum();
            break;
          }
          case 50: {
            ErrorString = input.ReadString();
            break;
          }
          case 57: {
            ErrorFeature = input.ReadFixed64();
            break;
          }
          // 66 is the packed form and 65 = (8 << 3) | 1 is one unpacked id. The codec reads
          // either, so ids from both encodings end up in the same list in the order read.
          case 66:
          case 65: {
            errorGeometricToleranceIds_.AddEntriesFrom(ref input, _repeated_errorGeometricToleranceIds_codec);
            break;
          }
          case 73: {
            ErrorSizeToleranceId = input.ReadFixed64();
            break;
          }
          case 81: {
            ErrorDatumId = input.ReadFixed64();
            break;
          }
          case 90: {
            logs_.AddEntriesFrom(ref input, _repeated_logs_codec);
            break;
          }
          case 98: {
            // As with Request, a repeated field-12 occurrence merges into the existing Metadata
            // rather than replacing it.
            if (metadata_ == null) {
              Metadata = new global::Garrolor.FeatureCommunication.Metadata();
            }
            input.ReadMessage(Metadata);
            break;
          }
        }
      }
    }

  }

}
