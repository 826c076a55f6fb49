/*
 * Defines two protocol buffer messages for reporting a dependency computation. DependenciesError
 * holds an error code, a text and four 64-bit identifiers, and DependenciesResult gathers the
 * request it answers, two maps from a 64-bit key to a ListOfDependencies, a list of
 * DependenciesError entries and a Metadata block. Each message writes through WriteTo, which
 * passes control to InternalWriteTo, and reads through MergeFrom(CodedInputStream), which passes
 * control to InternalMergeFrom. CalculateSize must report exactly the bytes InternalWriteTo emits,
 * so both test the same conditions in the same order. Fields at their default value are not
 * written, and unrecognized fields survive a read-write round trip in _unknownFields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  #region Error of a dependency computation
  /// <summary>
  /// Carries one failure of a dependency computation: an ErrorCode, a text and four fixed-width
  /// identifiers, each left at zero when unset. A message whose fields are all at their defaults
  /// serializes to zero bytes.
  /// </summary>
  public sealed class DependenciesError : pb::IMessage<DependenciesError>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory makes a fresh empty instance for each parse, so parsed messages
    /// never share field state.
    /// </summary>
    private static readonly pb::MessageParser<DependenciesError> _parser = new pb::MessageParser<DependenciesError>(() => new DependenciesError());
    /// <summary>
    /// Holds fields read from input whose tags this class does not recognize; it stays null until
    /// such a field appears and is written back after the known fields.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DependenciesError> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 33 in the file descriptor's message list; DependenciesResult uses the next
      // position, 34.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[33]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesError() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesError(DependenciesError other) : this() {
      errorCode_ = other.errorCode_;
      errorString_ = other.errorString_;
      errorFeature_ = other.errorFeature_;
      errorGeometricToleranceId_ = other.errorGeometricToleranceId_;
      errorSizeToleranceId_ = other.errorSizeToleranceId_;
      errorDatumId_ = other.errorDatumId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesError Clone() {
      return new DependenciesError(this);
    }

    /// <summary>Field number for the "ErrorCode" field.</summary>
    public const int ErrorCodeFieldNumber = 1;
    /// <summary>
    /// Defaults to NoError, the value that InternalWriteTo omits, GetHashCode skips and MergeFrom
    /// treats as absent.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.ErrorCode errorCode_ = global::Garrolor.GDT.ISOGPS.ErrorCode.NoError;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.ErrorCode ErrorCode {
      get { return errorCode_; }
      set {
        errorCode_ = value;
      }
    }

    /// <summary>Field number for the "ErrorString" field.</summary>
    public const int ErrorStringFieldNumber = 2;
    private string errorString_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ErrorString {
      get { return errorString_; }
      set {
        // Rejects null with an ArgumentNullException; the empty string, which is the default, is
        // the value that means no text.
        errorString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ErrorFeature" field.</summary>
    public const int ErrorFeatureFieldNumber = 3;
    /// <summary>
    /// Zero means unset: it is not written, not hashed, and never overwrites a target in MergeFrom.
    /// The same holds for the three identifier fields below.
    /// </summary>
    private ulong errorFeature_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorFeature {
      get { return errorFeature_; }
      set {
        errorFeature_ = value;
      }
    }

    /// <summary>Field number for the "ErrorGeometricToleranceId" field.</summary>
    public const int ErrorGeometricToleranceIdFieldNumber = 4;
    private ulong errorGeometricToleranceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorGeometricToleranceId {
      get { return errorGeometricToleranceId_; }
      set {
        errorGeometricToleranceId_ = value;
      }
    }

    /// <summary>Field number for the "ErrorSizeToleranceId" field.</summary>
    public const int ErrorSizeToleranceIdFieldNumber = 5;
    private ulong errorSizeToleranceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorSizeToleranceId {
      get { return errorSizeToleranceId_; }
      set {
        errorSizeToleranceId_ = value;
      }
    }

    /// <summary>Field number for the "ErrorDatumId" field.</summary>
    public const int ErrorDatumIdFieldNumber = 6;
    private ulong errorDatumId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorDatumId {
      get { return errorDatumId_; }
      set {
        errorDatumId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Any object that is not a DependenciesError becomes null through the as cast, so it
      // compares unequal just like null itself.
      return Equals(other as DependenciesError);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DependenciesError other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Compares field by field and stops at the first difference; ErrorString uses string value
      // equality, not reference identity.
      if (ErrorCode != other.ErrorCode) return false;
      if (ErrorString != other.ErrorString) return false;
      if (ErrorFeature != other.ErrorFeature) return false;
      if (ErrorGeometricToleranceId != other.ErrorGeometricToleranceId) return false;
      if (ErrorSizeToleranceId != other.ErrorSizeToleranceId) return false;
      if (ErrorDatumId != other.ErrorDatumId) return false;
      // Unknown fields count too, so two messages with equal known fields but different
      // unrecognized data are not equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each non-default field, so a message with every field
      // at its default hashes to 1 and equal messages hash alike.
      int hash = 1;
      if (ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) hash ^= ErrorCode.GetHashCode();
      if (ErrorString.Length != 0) hash ^= ErrorString.GetHashCode();
      if (ErrorFeature != 0UL) hash ^= ErrorFeature.GetHashCode();
      if (ErrorGeometricToleranceId != 0UL) hash ^= ErrorGeometricToleranceId.GetHashCode();
      if (ErrorSizeToleranceId != 0UL) hash ^= ErrorSizeToleranceId.GetHashCode();
      if (ErrorDatumId != 0UL) hash ^= ErrorDatumId.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces JSON text meant for logs and debugging, not for parsing back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left three bits plus the wire type: 8 is field 1 as a
      // varint, 18 is field 2 length-delimited, and 25, 33, 41 and 49 are fields 3 to 6 as
      // eight-byte fixed64.
      if (ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) {
        output.WriteRawTag(8);
        output.WriteEnum((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        output.WriteRawTag(25);
        // Fixed64 costs eight bytes whatever the identifier's magnitude, unlike a varint.
        output.WriteFixed64(ErrorFeature);
      }
      if (ErrorGeometricToleranceId != 0UL) {
        output.WriteRawTag(33);
        output.WriteFixed64(ErrorGeometricToleranceId);
      }
      if (ErrorSizeToleranceId != 0UL) {
        output.WriteRawTag(41);
        output.WriteFixed64(ErrorSizeToleranceId);
      }
      if (ErrorDatumId != 0UL) {
        output.WriteRawTag(49);
        output.WriteFixed64(ErrorDatumId);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Mirrors InternalWriteTo with one tag byte per field plus its payload. Example: with only
      // ErrorFeature = 5 and ErrorString = "ab" set, the size is (1 + 8) + (1 + 1 + 2) = 13.
      int size = 0;
      if (ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) {
        // ComputeEnumSize gives the varint length of the value, so a negative enum value costs ten
        // bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        // One tag byte plus the fixed eight-byte payload.
        size += 1 + 8;
      }
      if (ErrorGeometricToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (ErrorSizeToleranceId != 0UL) {
        size += 1 + 8;
      }
      if (ErrorDatumId != 0UL) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DependenciesError other) {
      // A null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite, so merging can set a field but can never clear
      // it back to NoError, empty or zero.
      if (other.ErrorCode != global::Garrolor.GDT.ISOGPS.ErrorCode.NoError) {
        ErrorCode = other.ErrorCode;
      }
      if (other.ErrorString.Length != 0) {
        ErrorString = other.ErrorString;
      }
      if (other.ErrorFeature != 0UL) {
        ErrorFeature = other.ErrorFeature;
      }
      if (other.ErrorGeometricToleranceId != 0UL) {
        ErrorGeometricToleranceId = other.ErrorGeometricToleranceId;
      }
      if (other.ErrorSizeToleranceId != 0UL) {
        ErrorSizeToleranceId = other.ErrorSizeToleranceId;
      }
      if (other.ErrorDatumId != 0UL) {
        ErrorDatumId = other.ErrorDatumId;
      }
      // Unknown fields from the source are combined with this message's own.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads until the input ends and merges into the current values rather than starting from an
      // empty message.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop; a scalar tag that appears
      // twice simply overwrites the earlier value.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed, including a known field number arriving with another wire type
            // (field 3 as a varint would be tag 24, not 25), is stored as unknown instead of
            // failing.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The raw integer is cast without checking that ErrorCode names it, so unnamed values
            // are kept as they are.
            ErrorCode = (global::Garrolor.GDT.ISOGPS.ErrorCode) input.ReadEnum();
            break;
          }
          case 18: {
            ErrorString = input.ReadString();
            break;
          }
          case 25: {
            ErrorFeature = input.ReadFixed64();
            break;
          }
          case 33: {
            ErrorGeometricToleranceId = input.ReadFixed64();
            break;
          }
          case 41: {
            ErrorSizeToleranceId = input.ReadFixed64();
            break;
          }
          case 49: {
            ErrorDatumId = input.ReadFixed64();
            break;
          }
        }
      }
    }

  }

  #endregion

  #region Result of a dependency computation
  /// <summary>
  /// Reports the outcome of a dependency computation: the request it answers, two keyed dependency
  /// tables, any errors and metadata. The maps and the error list are created once, are readonly
  /// and are never null, while Request and Metadata stay null until set or read.
  /// </summary>
  public sealed class DependenciesResult : pb::IMessage<DependenciesResult>, pb::IBufferMessage {
    private static readonly pb::MessageParser<DependenciesResult> _parser = new pb::MessageParser<DependenciesResult>(() => new DependenciesResult());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DependenciesResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Position 34, directly after the 33 of DependenciesError.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[34]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesResult(DependenciesResult other) : this() {
      // Null sub-messages stay null in the copy; present ones go through their own Clone, as do
      // both maps and the error list.
      request_ = other.request_ != null ? other.request_.Clone() : null;
      needsToKnowAbout_ = other.needsToKnowAbout_.Clone();
      mustBeSimultaneous_ = other.mustBeSimultaneous_.Clone();
      errors_ = other.errors_.Clone();
      metadata_ = other.metadata_ != null ? other.metadata_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesResult Clone() {
      return new DependenciesResult(this);
    }

    /// <summary>Field number for the "Request" field.</summary>
    public const int RequestFieldNumber = 1;
    private global::Garrolor.GDT.ISOGPS.DependenciesRequest request_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.DependenciesRequest Request {
      get { return request_; }
      set {
        request_ = value;
      }
    }

    /// <summary>Field number for the "NeedsToKnowAbout" field.</summary>
    public const int NeedsToKnowAboutFieldNumber = 2;
    /// <summary>
    /// Each map entry is encoded as a nested message whose key is field 1 as fixed64 (tag 9) and
    /// whose value is field 2 as a message (tag 18); the final 18 is the tag of the map field
    /// itself, field 2 length-delimited.
    /// </summary>
    private static readonly pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies>.Codec _map_needsToKnowAbout_codec
        = new pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies>.Codec(pb::FieldCodec.ForFixed64(9), pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.ISOGPS.ListOfDependencies.Parser), 18);
    /// <summary>
    /// Readonly with only a getter: callers change the contents but cannot swap in another map, so
    /// no code path here meets a null map.
    /// </summary>
    private readonly pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies> needsToKnowAbout_ = new pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies> NeedsToKnowAbout {
      get { return needsToKnowAbout_; }
    }

    /// <summary>Field number for the "MustBeSimultaneous" field.</summary>
    public const int MustBeSimultaneousFieldNumber = 3;
    /// <summary>
    /// Same entry layout as NeedsToKnowAbout; only the outer tag differs, 26 for field 3.
    /// </summary>
    private static readonly pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies>.Codec _map_mustBeSimultaneous_codec
        = new pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies>.Codec(pb::FieldCodec.ForFixed64(9), pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.ISOGPS.ListOfDependencies.Parser), 26);
    private readonly pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies> mustBeSimultaneous_ = new pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<ulong, global::Garrolor.GDT.ISOGPS.ListOfDependencies> MustBeSimultaneous {
      get { return mustBeSimultaneous_; }
    }

    /// <summary>Field number for the "Errors" field.</summary>
    public const int ErrorsFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4, length-delimited; each error is written as its own tagged element.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.DependenciesError> _repeated_errors_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ISOGPS.DependenciesError.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.DependenciesError> errors_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.DependenciesError>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.DependenciesError> Errors {
      get { return errors_; }
    }

    /// <summary>Field number for the "Metadata" field.</summary>
    public const int MetadataFieldNumber = 5;
    /// <summary>
    /// Null means absent, which differs from an empty Metadata, since an empty one is still written
    /// as a tag with a zero length.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Metadata metadata_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Metadata Metadata {
      get { return metadata_; }
      set {
        metadata_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DependenciesResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DependenciesResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles null on either side, so two absent requests are equal, but an absent
      // request and an empty one are not.
      if (!object.Equals(Request, other.Request)) return false;
      // Maps and the error list compare by content, not by reference.
      if (!NeedsToKnowAbout.Equals(other.NeedsToKnowAbout)) return false;
      if (!MustBeSimultaneous.Equals(other.MustBeSimultaneous)) return false;
      if(!errors_.Equals(other.errors_)) return false;
      if (!object.Equals(Metadata, other.Metadata)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Empty maps and lists still fold their hash in, while null sub-messages are skipped.
      if (request_ != null) hash ^= Request.GetHashCode();
      hash ^= NeedsToKnowAbout.GetHashCode();
      hash ^= MustBeSimultaneous.GetHashCode();
      hash ^= errors_.GetHashCode();
      if (metadata_ != null) hash ^= Metadata.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields go out in field-number order: the request (tag 10), the two maps, the errors, then
      // metadata (tag 42).
      if (request_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Request);
      }
      // Writes one tagged entry per key; an empty map writes nothing.
      needsToKnowAbout_.WriteTo(ref output, _map_needsToKnowAbout_codec);
      mustBeSimultaneous_.WriteTo(ref output, _map_mustBeSimultaneous_codec);
      errors_.WriteTo(ref output, _repeated_errors_codec);
      if (metadata_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Metadata);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (request_ != null) {
        // The 1 is the tag byte; ComputeMessageSize adds the length prefix to the nested message's
        // own size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Request);
      }
      size += needsToKnowAbout_.CalculateSize(_map_needsToKnowAbout_codec);
      size += mustBeSimultaneous_.CalculateSize(_map_mustBeSimultaneous_codec);
      size += errors_.CalculateSize(_repeated_errors_codec);
      if (metadata_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Metadata);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DependenciesResult other) {
      if (other == null) {
        return;
      }
      // Sub-messages merge recursively: a missing target is first created empty, then the source's
      // non-default fields are laid over it.
      if (other.request_ != null) {
        if (request_ == null) {
          Request = new global::Garrolor.GDT.ISOGPS.DependenciesRequest();
        }
        Request.MergeFrom(other.Request);
      }
      needsToKnowAbout_.Add(other.needsToKnowAbout_);
      mustBeSimultaneous_.Add(other.mustBeSimultaneous_);
      // Errors from the source are appended after this message's own.
      errors_.Add(other.errors_);
      if (other.metadata_ != null) {
        if (metadata_ == null) {
          Metadata = new global::Garrolor.FeatureCommunication.Metadata();
        }
        Metadata.MergeFrom(other.Metadata);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A second occurrence of tag 10 merges into the request already read instead of
            // replacing it.
            if (request_ == null) {
              Request = new global::Garrolor.GDT.ISOGPS.DependenciesRequest();
            }
            input.ReadMessage(Request);
            break;
          }
          case 18: {
            // Each occurrence of tag 18 carries one map entry, so a map of n keys arrives as n
            // separate tagged entries.
            needsToKnowAbout_.AddEntriesFrom(ref input, _map_needsToKnowAbout_codec);
            break;
          }
          case 26: {
            mustBeSimultaneous_.AddEntriesFrom(ref input, _map_mustBeSimultaneous_codec);
            break;
          }
          case 34: {
            // Adds one error for each occurrence of tag 34.
            errors_.AddEntriesFrom(ref input, _repeated_errors_codec);
            break;
          }
          case 42: {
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

  #endregion

}

#endregion Designer generated code
