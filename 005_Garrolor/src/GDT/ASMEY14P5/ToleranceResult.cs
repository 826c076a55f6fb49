/*
 * Defines two protobuf messages: ToleranceResult, which carries the outcome of a tolerance
 * verification (the request, an overall in-tolerance flag, size and geometric tolerance results,
 * error details, logs and metadata), and ListOfDependencies, which holds a list of 64-bit IDs.
 * Each class writes itself in the protobuf wire format in InternalWriteTo, reports the byte count
 * of that output in CalculateSize, and reads it back in InternalMergeFrom. WriteTo and
 * MergeFrom(CodedInputStream) reach those methods through the Google.Protobuf stream classes.
 * Scalars at their default value (false, 0, empty string, NoError) and null sub-messages are left
 * out of the output, the hash and object merges. Tags the reader does not recognise are kept in
 * _unknownFields, so they survive a read-then-write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  /// <summary>
  /// Result of Tolerance verification.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed class ToleranceResult : pb::IMessage<ToleranceResult>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory builds an empty ToleranceResult, then fills it through
    /// MergeFrom, so parsing always yields a new instance.
    /// </summary>
    private static readonly pb::MessageParser<ToleranceResult> _parser = new pb::MessageParser<ToleranceResult>(() => new ToleranceResult());
    /// <summary>
    /// Holds fields read from the wire whose tags this class does not handle; it stays null until
    /// such a tag is read or merged in.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ToleranceResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up this message's descriptor by position in the reflection descriptor's message
      // list, so index 28 must match where ToleranceResult sits in that list.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[28]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceResult(ToleranceResult other) : this() {
      // Sub-messages are cloned rather than shared, so editing the copy's Request or Metadata
      // leaves the source untouched; a null source stays null.
      request_ = other.request_ != null ? other.request_.Clone() : null;
      featuresAreInTolerance_ = other.featuresAreInTolerance_;
      // Repeated fields are cloned too, so adding to or removing from the copy's lists does not
      // change the original.
      sizeToleranceFeatureResults_ = other.sizeToleranceFeatureResults_.Clone();
      geometricToleranceResults_ = other.geometricToleranceResults_.Clone();
      errorCode_ = other.errorCode_;
      // Strings are immutable, so sharing the reference is enough for a copy.
      errorString_ = other.errorString_;
      errorFeature_ = other.errorFeature_;
      errorGeometricToleranceIds_ = other.errorGeometricToleranceIds_.Clone();
      errorSizeToleranceId_ = other.errorSizeToleranceId_;
      errorDatumId_ = other.errorDatumId_;
      logs_ = other.logs_.Clone();
      metadata_ = other.metadata_ != null ? other.metadata_.Clone() : null;
      // Unknown fields are copied as well, so a clone writes the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceResult Clone() {
      // Returns a copy made by the copy constructor above.
      return new ToleranceResult(this);
    }

    /// <summary>Field number for the "request" field.</summary>
    public const int RequestFieldNumber = 1;
    /// <summary>
    /// Null means the request is absent; it is then omitted from the output, skipped in the hash
    /// and ignored by MergeFrom.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.ToleranceRequest request_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.ToleranceRequest Request {
      get { return request_; }
      set {
        request_ = value;
      }
    }

    /// <summary>Field number for the "features_are_in_tolerance" field.</summary>
    public const int FeaturesAreInToleranceFieldNumber = 2;
    /// <summary>
    /// Defaults to false; false is never written, so a reader cannot tell an explicit false from a
    /// missing field.
    /// </summary>
    private bool featuresAreInTolerance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool FeaturesAreInTolerance {
      get { return featuresAreInTolerance_; }
      set {
        featuresAreInTolerance_ = value;
      }
    }

    /// <summary>Field number for the "size_tolerance_feature_results" field.</summary>
    public const int SizeToleranceFeatureResultsFieldNumber = 3;
    /// <summary>
    /// Codec for field 3 with tag 26, which is field number 3 shifted left by three bits plus wire
    /// type 2 for length-delimited messages.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.SizeToleranceFeatureResult> _repeated_sizeToleranceFeatureResults_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.GDT.ASMEY14P5.SizeToleranceFeatureResult.Parser);
    /// <summary>
    /// Readonly with no setter: callers change the list in place, and the copy constructor replaces
    /// it only while the object is being built.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeToleranceFeatureResult> sizeToleranceFeatureResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeToleranceFeatureResult>();
    /// <summary>
    /// Size tolerance feature results
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.SizeToleranceFeatureResult> SizeToleranceFeatureResults {
      get { return sizeToleranceFeatureResults_; }
    }

    /// <summary>Field number for the "geometric_tolerance_results" field.</summary>
    public const int GeometricToleranceResultsFieldNumber = 4;
    /// <summary>
    /// Codec for field 4 with tag 34, which is 4 shifted left by three plus wire type 2, as each
    /// element is a length-delimited message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceResult> _repeated_geometricToleranceResults_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ASMEY14P5.GeometricToleranceResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceResult> geometricToleranceResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceResult>();
    /// <summary>
    /// Geometric tolerance results
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.GeometricToleranceResult> GeometricToleranceResults {
      get { return geometricToleranceResults_; }
    }

    /// <summary>Field number for the "error_code" field.</summary>
    public const int ErrorCodeFieldNumber = 5;
    /// <summary>
    /// Starts at NoError, which counts as the default and is therefore never written, hashed or
    /// merged over another value.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.ErrorCode errorCode_ = global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.ErrorCode ErrorCode {
      get { return errorCode_; }
      set {
        errorCode_ = value;
      }
    }

    /// <summary>Field number for the "error_string" field.</summary>
    public const int ErrorStringFieldNumber = 6;
    /// <summary>
    /// Starts empty rather than null, so the Length checks in the writer, the hash and MergeFrom
    /// never meet a null string.
    /// </summary>
    private string errorString_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ErrorString {
      get { return errorString_; }
      set {
        // Rejects null with an exception, which keeps the field non-null; clear it by assigning an
        // empty string.
        errorString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "error_feature" field.</summary>
    public const int ErrorFeatureFieldNumber = 7;
    /// <summary>
    /// Written as a fixed 8-byte value, not a varint, so any nonzero value costs the same 9 bytes
    /// with its tag.
    /// </summary>
    private ulong errorFeature_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorFeature {
      get { return errorFeature_; }
      set {
        errorFeature_ = value;
      }
    }

    /// <summary>Field number for the "error_geometric_tolerance_ids" field.</summary>
    public const int ErrorGeometricToleranceIdsFieldNumber = 8;
    /// <summary>
    /// Tag 66 is field 8 with wire type 2, so the list is written packed: one tag, one byte-length,
    /// then 8 bytes per ID.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_errorGeometricToleranceIds_codec
        = pb::FieldCodec.ForFixed64(66);
    /// <summary>
    /// Accepts duplicates and keeps insertion order; Equals compares this list element by element
    /// in that order.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> errorGeometricToleranceIds_ = new pbc::RepeatedField<ulong>();
    /// <summary>
    /// Contains failed GeometricToleranceId the tolerance verification.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<ulong> ErrorGeometricToleranceIds {
      get { return errorGeometricToleranceIds_; }
    }

    /// <summary>Field number for the "error_size_tolerance_id" field.</summary>
    public const int ErrorSizeToleranceIdFieldNumber = 9;
    /// <summary>
    /// Fixed 8-byte field under tag 73; zero counts as absent and is never written.
    /// </summary>
    private ulong errorSizeToleranceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorSizeToleranceId {
      get { return errorSizeToleranceId_; }
      set {
        errorSizeToleranceId_ = value;
      }
    }

    /// <summary>Field number for the "error_datum_id" field.</summary>
    public const int ErrorDatumIdFieldNumber = 10;
    /// <summary>
    /// Fixed 8-byte field under tag 81; zero counts as absent and is never written.
    /// </summary>
    private ulong errorDatumId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorDatumId {
      get { return errorDatumId_; }
      set {
        errorDatumId_ = value;
      }
    }

    /// <summary>Field number for the "logs" field.</summary>
    public const int LogsFieldNumber = 11;
    /// <summary>
    /// Codec for field 11 with tag 90, which is 11 shifted left by three plus wire type 2 for each
    /// length-delimited Log message.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Log> _repeated_logs_codec
        = pb::FieldCodec.ForMessage(90, global::Garrolor.FeatureCommunication.Log.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> logs_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> Logs {
      get { return logs_; }
    }

    /// <summary>Field number for the "metadata" field.</summary>
    public const int MetadataFieldNumber = 12;
    /// <summary>
    /// Null means no metadata; the writer, the hash and MergeFrom all skip it in that case.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Metadata metadata_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Metadata Metadata {
      get { return metadata_; }
      set {
        metadata_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a ToleranceResult becomes null through the cast and so compares
      // unequal.
      return Equals(other as ToleranceResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ToleranceResult other) {
      // A null argument is never equal, even to a message with every field at its default.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same instance short-circuits the field-by-field comparison.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles a null on either side, so two absent requests compare equal and one
      // absent request does not.
      if (!object.Equals(Request, other.Request)) return false;
      if (FeaturesAreInTolerance != other.FeaturesAreInTolerance) return false;
      // Repeated fields compare by count and then element by element in order, so the same results
      // in another order are unequal.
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
      // Unknown fields take part too, so two messages with equal known fields can still differ if
      // only one kept an unrecognised tag.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each present field's hash, matching Equals: fields left at their
      // default add nothing, just as they add no difference in Equals.
      int hash = 1;
      if (request_ != null) hash ^= Request.GetHashCode();
      // Default scalars are skipped, so a message whose values are all defaults hashes the same as
      // a new one.
      if (FeaturesAreInTolerance != false) hash ^= FeaturesAreInTolerance.GetHashCode();
      // Repeated fields are always folded in; an empty list contributes its own hash rather than
      // being skipped.
      hash ^= sizeToleranceFeatureResults_.GetHashCode();
      hash ^= geometricToleranceResults_.GetHashCode();
      if (ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) hash ^= ErrorCode.GetHashCode();
      if (ErrorString.Length != 0) hash ^= ErrorString.GetHashCode();
      if (ErrorFeature != 0UL) hash ^= ErrorFeature.GetHashCode();
      hash ^= errorGeometricToleranceIds_.GetHashCode();
      if (ErrorSizeToleranceId != 0UL) hash ^= ErrorSizeToleranceId.GetHashCode();
      if (ErrorDatumId != 0UL) hash ^= ErrorDatumId.GetHashCode();
      hash ^= logs_.GetHashCode();
      if (metadata_ != null) hash ^= Metadata.GetHashCode();
      // Only mixed in once unknown fields exist; a null set counts as none.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as diagnostic JSON for logs and debugging, not as the wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer below through the stream's raw-message path.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 is field 1 with wire type 2; WriteMessage puts a length prefix before the request's
      // own bytes.
      if (request_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Request);
      }
      // Tag 16 is field 2 with wire type 0 (varint); only true is written, as one byte after the
      // tag.
      if (FeaturesAreInTolerance != false) {
        output.WriteRawTag(16);
        output.WriteBool(FeaturesAreInTolerance);
      }
      // Each repeated field writes one tag and message per element; an empty list writes nothing.
      sizeToleranceFeatureResults_.WriteTo(ref output, _repeated_sizeToleranceFeatureResults_codec);
      geometricToleranceResults_.WriteTo(ref output, _repeated_geometricToleranceResults_codec);
      // The enum goes out as its integer value in a varint under tag 40, which is field 5 with
      // wire type 0.
      if (ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) {
        output.WriteRawTag(40);
        output.WriteEnum((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        // Tag 50 is field 6 with wire type 2; WriteString puts the UTF-8 byte length before the
        // text.
        output.WriteRawTag(50);
        output.WriteString(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        // Tag 57 is field 7 with wire type 1 (64-bit). For example, ErrorFeature = 5 writes the
        // byte 57 followed by eight little-endian bytes, nine bytes in all.
        output.WriteRawTag(57);
        output.WriteFixed64(ErrorFeature);
      }
      // Packed output: a three-ID list writes tag 66, a length of 24, then 24 data bytes, 26 bytes
      // in all; an empty list writes nothing.
      errorGeometricToleranceIds_.WriteTo(ref output, _repeated_errorGeometricToleranceIds_codec);
      if (ErrorSizeToleranceId != 0UL) {
        output.WriteRawTag(73);
        output.WriteFixed64(ErrorSizeToleranceId);
      }
      if (ErrorDatumId != 0UL) {
        output.WriteRawTag(81);
        output.WriteFixed64(ErrorDatumId);
      }
      // Each log entry is written as its own tag-90, length-prefixed message.
      logs_.WriteTo(ref output, _repeated_logs_codec);
      if (metadata_ != null) {
        output.WriteRawTag(98);
        output.WriteMessage(Metadata);
      }
      // Unknown fields go out last, after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Adds up the bytes the writer above will produce; each branch must match the one in
      // InternalWriteTo, or length prefixes of enclosing messages will be wrong.
      int size = 0;
      if (request_ != null) {
        // One byte for tag 10 plus ComputeMessageSize, which already includes the length prefix of
        // the nested message.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Request);
      }
      if (FeaturesAreInTolerance != false) {
        // One byte for tag 16 and one for the varint value of true.
        size += 1 + 1;
      }
      size += sizeToleranceFeatureResults_.CalculateSize(_repeated_sizeToleranceFeatureResults_codec);
      size += geometricToleranceResults_.CalculateSize(_repeated_geometricToleranceResults_codec);
      if (ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) {
        // Enum size is that of its integer as a varint, so negative values take ten bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        // One tag byte plus eight fixed bytes, whatever the value.
        size += 1 + 8;
      }
      // For packed fixed64 the codec counts the tag, the length varint and 8 bytes per ID: three
      // IDs give 1 + 1 + 24 = 26.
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
      // Unknown fields add their own byte count, matching what the writer emits for them.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ToleranceResult other) {
      // Merging a null message is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // A present request is merged field by field into the existing one, creating it first if
      // absent, not replacing it wholesale.
      if (other.request_ != null) {
        if (request_ == null) {
          Request = new global::Garrolor.GDT.ASMEY14P5.ToleranceRequest();
        }
        Request.MergeFrom(other.Request);
      }
      // Only true is copied, so merging cannot turn a true value back to false; the same holds for
      // the zero, empty and NoError checks below.
      if (other.FeaturesAreInTolerance != false) {
        FeaturesAreInTolerance = other.FeaturesAreInTolerance;
      }
      // Repeated fields are appended, not replaced, so merging a message into itself or merging
      // twice duplicates entries.
      sizeToleranceFeatureResults_.Add(other.sizeToleranceFeatureResults_);
      geometricToleranceResults_.Add(other.geometricToleranceResults_);
      if (other.ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) {
        ErrorCode = other.ErrorCode;
      }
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
      // Logs from the other message follow this message's logs in the merged list.
      logs_.Add(other.logs_);
      // Metadata merges recursively like the request above, so fields set only on this side are
      // kept.
      if (other.metadata_ != null) {
        if (metadata_ == null) {
          Metadata = new global::Garrolor.FeatureCommunication.Metadata();
        }
        Metadata.MergeFrom(other.Metadata);
      }
      // Combines both unknown-field sets; the result stays null only if both sides were null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to InternalMergeFrom below; since it merges, reading into a message with data
      // keeps or appends to what is there.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    #pragma warning disable CS0162
      // ReadTag returns 0 at the end of the input or of the current length limit, which ends the
      // loop.
      uint tag;
      while ((tag = input.ReadTag()) != 0)
      #pragma warning restore CS0162
      {
        switch(tag) {
            default:
              // Any tag not listed below, including known field numbers with an unexpected wire
              // type, is stored as an unknown field rather than dropped.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            // Tag 10 is the request; a second occurrence in the same input merges into the first
            // instead of replacing it.
            case 10: {
              if (request_ == null) {
                Request = new global::Garrolor.GDT.ASMEY14P5.ToleranceRequest();
              }
              // ReadMessage reads the length prefix and limits parsing of the nested request to
              // that many bytes.
              input.ReadMessage(Request);
              break;
            }
            case 16: {
              // A later occurrence of tag 16 overwrites an earlier one, so the last value in the
              // input wins; the other scalar cases behave the same way.
              FeaturesAreInTolerance = input.ReadBool();
              break;
            }
            case 26: {
              // Reads one result message and appends it to the list.
              sizeToleranceFeatureResults_.AddEntriesFrom(ref input, _repeated_sizeToleranceFeatureResults_codec);
              break;
            }
            case 34: {
              geometricToleranceResults_.AddEntriesFrom(ref input, _repeated_geometricToleranceResults_codec);
              break;
            }
            case 40: {
              // The integer is cast to the enum as is, so a value with no named member is kept as
              // its number.
              ErrorCode = (global::Garrolor.GDT.ASMEY14P5.ErrorCode) input.ReadEnum();
              break;
            }
            case 50: {
              // Goes through the property setter; ReadString returns a non-null string, so the
              // null check there does not throw.
              ErrorString = input.ReadString();
              break;
            }
            case 57: {
              // Reads eight little-endian bytes as the ID, matching the wire type 1 in tag 57.
              ErrorFeature = input.ReadFixed64();
              break;
            }
            // Tag 66 is the packed form and tag 65 (field 8, wire type 1) a single unpacked ID;
            // both are accepted and appended to the same list.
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
              // Tag 81 carries the datum ID as eight fixed bytes.
              ErrorDatumId = input.ReadFixed64();
              break;
            }
            case 90: {
              // Each tag-90 occurrence adds one Log message to the list.
              logs_.AddEntriesFrom(ref input, _repeated_logs_codec);
              break;
            }
            case 98: {
              if (metadata_ == null) {
                Metadata = new global::Garrolor.FeatureCommunication.Metadata();
              }
              // Metadata read from the stream merges into any existing instance, as the request
              // does above.
              input.ReadMessage(Metadata);
              break;
            }
        }
      }
    }

  }

  /// <summary>
  /// List of ToleranceId
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed class ListOfDependencies : pb::IMessage<ListOfDependencies>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser that builds an empty ListOfDependencies and fills it from the input.
    /// </summary>
    private static readonly pb::MessageParser<ListOfDependencies> _parser = new pb::MessageParser<ListOfDependencies>(() => new ListOfDependencies());
    /// <summary>
    /// Keeps unrecognised tags for round-tripping; null until one is seen.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ListOfDependencies> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 29 must match where ListOfDependencies sits in the reflection descriptor's message
      // list.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[29]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ListOfDependencies() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ListOfDependencies(ListOfDependencies other) : this() {
      // Cloning the list means the copy and the original can be edited independently.
      dependencies_ = other.dependencies_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ListOfDependencies Clone() {
      // Returns a copy made by the copy constructor above.
      return new ListOfDependencies(this);
    }

    /// <summary>Field number for the "dependencies" field.</summary>
    public const int DependenciesFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2, so the IDs are written packed: one tag, one length, then
    /// 8 bytes per ID.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_dependencies_codec
        = pb::FieldCodec.ForFixed64(10);
    /// <summary>
    /// Keeps order and duplicates; there is no setter, so callers change the list in place.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> dependencies_ = new pbc::RepeatedField<ulong>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<ulong> Dependencies {
      get { return dependencies_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // A non-ListOfDependencies argument becomes null and compares unequal.
      return Equals(other as ListOfDependencies);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ListOfDependencies other) {
      // A null argument is never equal.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Same IDs in a different order make the two messages unequal.
      if(!dependencies_.Equals(other.dependencies_)) return false;
      // Unknown fields must match too for the messages to be equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // The list hash is always included, even when the list is empty.
      hash ^= dependencies_.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces diagnostic JSON text, not wire bytes.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to InternalWriteTo through the stream's raw-message path.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // An empty list writes no bytes at all, so an empty message encodes to zero bytes.
      dependencies_.WriteTo(ref output, _repeated_dependencies_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      // Two IDs give 1 tag byte + 1 length byte + 16 data bytes = 18; an empty list gives 0.
      size += dependencies_.CalculateSize(_repeated_dependencies_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ListOfDependencies other) {
      // Null input leaves this message unchanged.
      if (other == null) {
        return;
      }
      // Appends the other list's IDs after this one's, keeping any duplicates.
      dependencies_.Add(other.dependencies_);
      // Combines both unknown-field sets.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands off to InternalMergeFrom; existing IDs are kept and new ones appended.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    #pragma warning disable CS0162
      uint tag;
      // Stops when ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0)
      #pragma warning restore CS0162
      {
        switch(tag) {
            default:
              // Unrecognised tags are kept rather than dropped.
              _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
              break;
            // Tag 10 is the packed form and tag 9 (field 1, wire type 1) a single unpacked ID;
            // both append to the same list.
            case 10:
            case 9: {
              dependencies_.AddEntriesFrom(ref input, _repeated_dependencies_codec);
              break;
            }
        }
      }
    }

  }

}

#endregion Designer generated code
