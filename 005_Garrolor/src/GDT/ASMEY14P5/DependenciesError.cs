/*
 * Defines two protocol buffer messages and how they are read from and written to the wire.
 * DependenciesError holds one error: a code, a text and four 64-bit ids. DependenciesResult holds
 * a request, two maps from a 64-bit key to ListOfDependencies, a list of DependenciesError and
 * metadata. Each message writes its known fields in field-number order, skips default scalars and
 * null sub-messages, then appends any unknown fields it kept from parsing. CalculateSize must
 * count exactly the bytes the writer emits. Clone, Equals and GetHashCode all cover the same
 * fields, unknown ones included.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  #region Messages
  /// <summary>
  /// This is the meat of the errors and information needed to be communicated
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed class DependenciesError : pb::IMessage<DependenciesError>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory makes an empty DependenciesError for each parse; the static
    /// Parser property hands it out so callers need not build their own.
    /// </summary>
    private static readonly pb::MessageParser<DependenciesError> _parser = new pb::MessageParser<DependenciesError>(() => new DependenciesError());
    /// <summary>
    /// Holds any field read from the wire whose tag this class does not recognise. It stays null
    /// until such a field arrives, and it is written back out after the known fields, so unknown
    /// data survives a read-then-write round trip.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DependenciesError> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by its position in the message list of the file descriptor
      // held by ASMEY14P5CommunicationReflection. The index must match the message's place in that
      // list, or reflection and JSON formatting will describe the wrong type.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[30]; }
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
    public DependenciesError() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesError(DependenciesError other) : this() {
      // Scalars and the string are assigned straight across; only the unknown-field set goes
      // through a clone call, so edits to the copy's unknown fields do not reach the source.
      errorCode_ = other.errorCode_;
      errorString_ = other.errorString_;
      errorFeature_ = other.errorFeature_;
      errorGeometricToleranceId_ = other.errorGeometricToleranceId_;
      errorSizeToleranceId_ = other.errorSizeToleranceId_;
      errorDatumId_ = other.errorDatumId_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesError Clone() {
      // Clone delegates to the copy constructor, so any field added later must also be copied
      // there.
      return new DependenciesError(this);
    }

    /// <summary>Field number for the "ErrorCode" field.</summary>
    public const int ErrorCodeFieldNumber = 1;
    /// <summary>
    /// NoError is this field's default. The writer, the size count, the hash and MergeFrom all
    /// treat it as "not set" and skip it.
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

    /// <summary>Field number for the "ErrorString" field.</summary>
    public const int ErrorStringFieldNumber = 2;
    private string errorString_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ErrorString {
      get { return errorString_; }
      set {
        // A null string is rejected here with an exception, so ErrorString is never null and the
        // Length checks elsewhere cannot fail; clear it with an empty string instead.
        errorString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "ErrorFeature" field.</summary>
    public const int ErrorFeatureFieldNumber = 3;
    /// <summary>
    /// Declared as fixed64 on the wire, so any nonzero value always costs eight bytes whatever its
    /// size; zero is the unset default and is never written.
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

    /// <summary>Field number for the "ErrorGeometricToleranceId" field.</summary>
    public const int ErrorGeometricToleranceIdFieldNumber = 4;
    private ulong errorGeometricToleranceId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ErrorGeometricToleranceId {
      get { return errorGeometricToleranceId_; }
      set {
        errorGeometricToleranceId_ = value;
      }
    }

    /// <summary>Field number for the "ErrorSizeToleranceId" field.</summary>
    public const int ErrorSizeToleranceIdFieldNumber = 5;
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

    /// <summary>Field number for the "ErrorDatumId" field.</summary>
    public const int ErrorDatumIdFieldNumber = 6;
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Casting with "as" gives null for any other type, and the typed overload then returns
      // false.
      return Equals(other as DependenciesError);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DependenciesError other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Fields are compared one by one in field order, and the first difference returns false.
      // Unknown fields are compared as well, so two messages with equal known fields but different
      // unread data are not equal.
      if (ErrorCode != other.ErrorCode) return false;
      if (ErrorString != other.ErrorString) return false;
      if (ErrorFeature != other.ErrorFeature) return false;
      if (ErrorGeometricToleranceId != other.ErrorGeometricToleranceId) return false;
      if (ErrorSizeToleranceId != other.ErrorSizeToleranceId) return false;
      if (ErrorDatumId != other.ErrorDatumId) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // The hash starts at 1 and XORs in only non-default fields, so a message with every field at
      // its default hashes to 1 plus any unknown-field hash. This matches Equals, because equal
      // messages skip the same defaults.
      int hash = 1;
      if (ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) hash ^= ErrorCode.GetHashCode();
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Gives a JSON-style text of the message for logs and debugging; it is not meant as a stable
      // wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the message to the output stream, which calls back into InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag is the field number shifted left three bits plus a wire type: 8 is field 1 as a
      // varint, 18 is field 2 as length-delimited, and 25, 33, 41 and 49 are fields 3 to 6 as
      // fixed64 (wire type 1). Default values are left out.
      if (ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) {
        output.WriteRawTag(8);
        output.WriteEnum((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        // For example, ErrorFeature = 5 writes byte 25 and then the eight little-endian bytes 05
        // 00 00 00 00 00 00 00.
        output.WriteRawTag(25);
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
      // Unknown fields kept from an earlier parse go out last, after every known field.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must mirror InternalWriteTo check for check, or the buffer sized from this count will not
      // match the bytes written.
      int size = 0;
      if (ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) {
        // One byte for the tag plus the varint size of the enum's integer value.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        // For "ab" this adds 1 tag byte plus ComputeStringSize (1 length byte and 2 bytes of
        // UTF-8) = 4.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorString);
      }
      if (ErrorFeature != 0UL) {
        // A one-byte tag plus a fixed eight-byte payload, so 9 bytes for each nonzero id field.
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DependenciesError other) {
      // A null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite, so a field set here survives a merge from a
      // message that left it at its default. The same check-then-copy applies to every scalar
      // below.
      if (other.ErrorCode != global::Garrolor.GDT.ASMEY14P5.ErrorCode.NoError) {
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
      // Combines both unknown-field sets and stores the result, which may still be null when
      // neither side had any.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reading also merges: fields found in the input overwrite or add to what this instance
      // already holds, and the stream calls back into InternalMergeFrom.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. Each case handles one of
      // the tags the writer emits.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below, including a known field number sent with an unexpected
            // wire type, is stored whole in the unknown-field set instead of failing the parse.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // The integer is cast to the enum without a range check, so a number outside the
            // enum's named values is kept as it is.
            ErrorCode = (global::Garrolor.GDT.ASMEY14P5.ErrorCode) input.ReadEnum();
            break;
          }
          case 18: {
            ErrorString = input.ReadString();
            break;
          }
          case 25: {
            // A repeated tag simply overwrites the value, so the last occurrence in the input
            // wins; the same holds for every scalar case here.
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

  /// <summary>
  /// This holds the (possibly) empty list of errors
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public sealed class DependenciesResult : pb::IMessage<DependenciesResult>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser that builds an empty DependenciesResult for each parse, handed out through the
    /// Parser property.
    /// </summary>
    private static readonly pb::MessageParser<DependenciesResult> _parser = new pb::MessageParser<DependenciesResult>(() => new DependenciesResult());
    /// <summary>
    /// Stores fields of unrecognised tag from parsing so they are written back out unchanged; null
    /// until one is seen.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DependenciesResult> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 31 in the same file descriptor's message list; it must stay aligned with this type's
      // position there.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[31]; }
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
    public DependenciesResult() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesResult(DependenciesResult other) : this() {
      // Sub-messages are copied only when present, so a null Request or Metadata stays null in the
      // copy. Maps and the list are copied with their own Clone calls, so changing the copy's
      // collections leaves the source's collections alone.
      request_ = other.request_ != null ? other.request_.Clone() : null;
      needsToKnowAbout_ = other.needsToKnowAbout_.Clone();
      mustBeSimultaneous_ = other.mustBeSimultaneous_.Clone();
      errors_ = other.errors_.Clone();
      metadata_ = other.metadata_ != null ? other.metadata_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DependenciesResult Clone() {
      return new DependenciesResult(this);
    }

    /// <summary>Field number for the "Request" field.</summary>
    public const int RequestFieldNumber = 1;
    /// <summary>
    /// Message-typed field: null means "not set", and the writer and size count skip it. No null
    /// check is made in the setter.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.DependenciesRequest request_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.DependenciesRequest Request {
      get { return request_; }
      set {
        request_ = value;
      }
    }

    /// <summary>Field number for the "NeedsToKnowAbout" field.</summary>
    public const int NeedsToKnowAboutFieldNumber = 2;
    /// <summary>
    /// Codec for one map entry: the key is entry field 1 as fixed64 (tag 9) and the value is entry
    /// field 2 as a ListOfDependencies message (tag 18). The last argument, 18, is the tag each
    /// whole entry carries inside DependenciesResult, that is field 2 as length-delimited.
    /// </summary>
    private static readonly pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies>.Codec _map_needsToKnowAbout_codec
        = new pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies>.Codec(pb::FieldCodec.ForFixed64(9), pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies.Parser), 18);
    /// <summary>
    /// Read-only reference, so the property below has no setter; callers fill the existing map
    /// instead of replacing it.
    /// </summary>
    private readonly pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies> needsToKnowAbout_ = new pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies>();
    /// <summary>
    /// Maps the feature ids to the list of ids these are needed about
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies> NeedsToKnowAbout {
      get { return needsToKnowAbout_; }
    }

    /// <summary>Field number for the "MustBeSimultaneous" field.</summary>
    public const int MustBeSimultaneousFieldNumber = 3;
    /// <summary>
    /// Same entry layout as the first map, but each entry is written under tag 26, field 3 of this
    /// message, so the two maps stay apart on the wire.
    /// </summary>
    private static readonly pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies>.Codec _map_mustBeSimultaneous_codec
        = new pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies>.Codec(pb::FieldCodec.ForFixed64(9), pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies.Parser), 26);
    private readonly pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies> mustBeSimultaneous_ = new pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies>();
    /// <summary>
    /// Maps the feature ids to the list of ids that these must be computed simultaneously with
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::MapField<ulong, global::Garrolor.GDT.ASMEY14P5.ListOfDependencies> MustBeSimultaneous {
      get { return mustBeSimultaneous_; }
    }

    /// <summary>Field number for the "Errors" field.</summary>
    public const int ErrorsFieldNumber = 4;
    /// <summary>
    /// Each error is written as its own length-delimited record under tag 34, field 4; the list is
    /// not packed.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.DependenciesError> _repeated_errors_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ASMEY14P5.DependenciesError.Parser);
    /// <summary>
    /// Never null; an empty list writes nothing.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DependenciesError> errors_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DependenciesError>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.DependenciesError> Errors {
      get { return errors_; }
    }

    /// <summary>Field number for the "Metadata" field.</summary>
    public const int MetadataFieldNumber = 5;
    /// <summary>
    /// Message type from the Garrolor.FeatureCommunication namespace; null means not set.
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
      return Equals(other as DependenciesResult);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DependenciesResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two nulls as equal and a null against a non-null as unequal, then
      // uses the message's own Equals.
      if (!object.Equals(Request, other.Request)) return false;
      // The maps and the list compare by content, not by reference.
      if (!NeedsToKnowAbout.Equals(other.NeedsToKnowAbout)) return false;
      if (!MustBeSimultaneous.Equals(other.MustBeSimultaneous)) return false;
      if(!errors_.Equals(other.errors_)) return false;
      if (!object.Equals(Metadata, other.Metadata)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Null sub-messages are skipped, while the maps and the list always add their hash, even
      // when empty.
      int hash = 1;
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Tag 10 is field 1 as length-delimited. WriteMessage writes the sub-message's length and
      // then its bytes.
      if (request_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Request);
      }
      // Each map entry goes out as its own tagged record through its codec; an empty map writes
      // nothing. Fields still go out in number order: 1, 2, 3, 4 and then 5.
      needsToKnowAbout_.WriteTo(ref output, _map_needsToKnowAbout_codec);
      mustBeSimultaneous_.WriteTo(ref output, _map_mustBeSimultaneous_codec);
      errors_.WriteTo(ref output, _repeated_errors_codec);
      if (metadata_ != null) {
        // Tag 42 is field 5 as length-delimited.
        output.WriteRawTag(42);
        output.WriteMessage(Metadata);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (request_ != null) {
        // One tag byte plus ComputeMessageSize, which counts the length prefix and the
        // sub-message's own CalculateSize.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Request);
      }
      // Each collection counts its tagged records with the same codec the writer uses, so sizes
      // and written bytes stay equal.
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

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DependenciesResult other) {
      if (other == null) {
        return;
      }
      // Sub-messages merge field by field instead of being replaced. An empty instance is made
      // first when this side has none, so the source object is never shared by reference through
      // this path.
      if (other.request_ != null) {
        if (request_ == null) {
          Request = new global::Garrolor.GDT.ASMEY14P5.DependenciesRequest();
        }
        Request.MergeFrom(other.Request);
      }
      // Entries of the source maps and errors are added into this instance's collections; errors
      // are appended after the ones already here.
      needsToKnowAbout_.Add(other.needsToKnowAbout_);
      mustBeSimultaneous_.Add(other.mustBeSimultaneous_);
      errors_.Add(other.errors_);
      if (other.metadata_ != null) {
        if (metadata_ == null) {
          Metadata = new global::Garrolor.FeatureCommunication.Metadata();
        }
        Metadata.MergeFrom(other.Metadata);
      }
      // Unknown fields from both sides are combined, as in DependenciesError.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Parsing merges into the current contents, so call it on a fresh instance to get only what
      // the input holds.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until ReadTag returns 0 at the end of the input.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed is kept in the unknown-field set, so data for fields this code
            // does not know is not lost.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // If field 1 appears more than once, each occurrence is merged into the same Request
            // rather than replacing it.
            if (request_ == null) {
              Request = new global::Garrolor.GDT.ASMEY14P5.DependenciesRequest();
            }
            input.ReadMessage(Request);
            break;
          }
          case 18: {
            // Each tag-18 record holds one map entry; the codec reads its key and value and adds
            // the pair to the map.
            needsToKnowAbout_.AddEntriesFrom(ref input, _map_needsToKnowAbout_codec);
            break;
          }
          case 26: {
            mustBeSimultaneous_.AddEntriesFrom(ref input, _map_mustBeSimultaneous_codec);
            break;
          }
          case 34: {
            // Each tag-34 record becomes one DependenciesError that is added to the list, so
            // errors accumulate in input order.
            errors_.AddEntriesFrom(ref input, _repeated_errors_codec);
            break;
          }
          case 42: {
            // Metadata is created on first use and later occurrences merge into it, as with
            // Request.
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
