/*
 * Holds a result as a protocol buffers message and converts it to and from the binary wire format
 * through Google.Protobuf. It has ten fields: a request message, a transformation, two Vector3
 * values, an error code and error text, a flag, a repeated string list, a repeated Log list and
 * metadata. Parsing enters through Parser or MergeFrom(CodedInputStream) and ends in
 * InternalMergeFrom. Writing enters through WriteTo and ends in InternalWriteTo, and CalculateSize
 * gives the byte count that the write will produce. Singular fields holding their default value
 * are skipped when writing, sizing and hashing, and are not copied when merging.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {
  #region Messages

  public sealed class DatumReferenceFrameCoordinateSystemResult : pb::IMessage<DatumReferenceFrameCoordinateSystemResult>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser. For each parse its factory makes a fresh empty instance, and
    /// InternalMergeFrom then reads into it.
    /// </summary>
    private static readonly pb::MessageParser<DatumReferenceFrameCoordinateSystemResult> _parser = new pb::MessageParser<DatumReferenceFrameCoordinateSystemResult>(() => new DatumReferenceFrameCoordinateSystemResult());
    /// <summary>
    /// Holds fields read under tags this class does not handle, so a parse followed by a write
    /// keeps them. It stays null until such a field is seen.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<DatumReferenceFrameCoordinateSystemResult> Parser { get { return _parser; } }

    /// <summary>
    /// Index 17 picks this message's entry from the file descriptor's message list, so it must stay
    /// in step with the order in which that descriptor lists its messages.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[17]; }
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
    public DatumReferenceFrameCoordinateSystemResult() {
    }

    /// <summary>
    /// Copies every field of other. Nested messages and both repeated lists go through Clone, so
    /// the new object gets its own instances rather than the source's references. Null nested
    /// messages stay null. Enum, bool and the immutable string are assigned directly.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DatumReferenceFrameCoordinateSystemResult(DatumReferenceFrameCoordinateSystemResult other) : this() {
      request_ = other.request_ != null ? other.request_.Clone() : null;
      transformationFromDrfCoordinatesToInputCoordinates_ = other.transformationFromDrfCoordinatesToInputCoordinates_ != null ? other.transformationFromDrfCoordinatesToInputCoordinates_.Clone() : null;
      polarAxisInInputCoordinates_ = other.polarAxisInInputCoordinates_ != null ? other.polarAxisInInputCoordinates_.Clone() : null;
      clockingVectorInInputCoordinates_ = other.clockingVectorInInputCoordinates_ != null ? other.clockingVectorInInputCoordinates_.Clone() : null;
      errorCode_ = other.errorCode_;
      errorString_ = other.errorString_;
      datumsConstrainCardinalDegreesOfFreedom_ = other.datumsConstrainCardinalDegreesOfFreedom_;
      defaultConstrainedCardinalDegreesOfFreedom_ = other.defaultConstrainedCardinalDegreesOfFreedom_.Clone();
      logs_ = other.logs_.Clone();
      metadata_ = other.metadata_ != null ? other.metadata_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a separate copy made by the copy constructor, so later edits to either object leave
    /// the other unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public DatumReferenceFrameCoordinateSystemResult Clone() {
      return new DatumReferenceFrameCoordinateSystemResult(this);
    }

    /// <summary>Field number for the "request" field.</summary>
    public const int RequestFieldNumber = 1;
    /// <summary>
    /// Null means field 1 is absent. The getter then returns null rather than an empty message, and
    /// writing, sizing and hashing skip the field.
    /// </summary>
    private global::Garrolor.FeatureCommunication.DatumReferenceFrameCoordinateSystemRequest request_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.DatumReferenceFrameCoordinateSystemRequest Request {
      get { return request_; }
      // Accepts null, which clears the field. Unlike ErrorString, this setter has no null check.
      set {
        request_ = value;
      }
    }

    /// <summary>Field number for the "transformationFromDrfCoordinatesToInputCoordinates" field.</summary>
    public const int TransformationFromDrfCoordinatesToInputCoordinatesFieldNumber = 2;
    private global::Garrolor.FeatureCommunication.Transformation transformationFromDrfCoordinatesToInputCoordinates_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Transformation TransformationFromDrfCoordinatesToInputCoordinates {
      get { return transformationFromDrfCoordinatesToInputCoordinates_; }
      set {
        transformationFromDrfCoordinatesToInputCoordinates_ = value;
      }
    }

    /// <summary>Field number for the "polarAxisInInputCoordinates" field.</summary>
    public const int PolarAxisInInputCoordinatesFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.Vector3 polarAxisInInputCoordinates_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 PolarAxisInInputCoordinates {
      get { return polarAxisInInputCoordinates_; }
      set {
        polarAxisInInputCoordinates_ = value;
      }
    }

    /// <summary>Field number for the "clockingVectorInInputCoordinates" field.</summary>
    public const int ClockingVectorInInputCoordinatesFieldNumber = 4;
    private global::Garrolor.FeatureCommunication.Vector3 clockingVectorInInputCoordinates_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 ClockingVectorInInputCoordinates {
      get { return clockingVectorInInputCoordinates_; }
      set {
        clockingVectorInInputCoordinates_ = value;
      }
    }

    /// <summary>Field number for the "errorCode" field.</summary>
    public const int ErrorCodeFieldNumber = 5;
    /// <summary>
    /// Unspecified is the unset value. It is neither written nor hashed, and MergeFrom never copies
    /// it over a code that is already set.
    /// </summary>
    private global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode errorCode_ = global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode.Unspecified;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode ErrorCode {
      get { return errorCode_; }
      set {
        errorCode_ = value;
      }
    }

    /// <summary>Field number for the "errorString" field.</summary>
    public const int ErrorStringFieldNumber = 6;
    private string errorString_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ErrorString {
      get { return errorString_; }
      set {
        // Throws on null, so errorString_ is never null and the Length checks in GetHashCode,
        // InternalWriteTo, CalculateSize and MergeFrom need no null test. Assign an empty string
        // to clear the field.
        errorString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "datumsConstrainCardinalDegreesOfFreedom" field.</summary>
    public const int DatumsConstrainCardinalDegreesOfFreedomFieldNumber = 7;
    /// <summary>
    /// False is the unset value. A false flag is never written, and MergeFrom cannot reset a true
    /// flag back to false.
    /// </summary>
    private bool datumsConstrainCardinalDegreesOfFreedom_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool DatumsConstrainCardinalDegreesOfFreedom {
      get { return datumsConstrainCardinalDegreesOfFreedom_; }
      set {
        datumsConstrainCardinalDegreesOfFreedom_ = value;
      }
    }

    /// <summary>Field number for the "defaultConstrainedCardinalDegreesOfFreedom" field.</summary>
    public const int DefaultConstrainedCardinalDegreesOfFreedomFieldNumber = 8;
    /// <summary>
    /// Codec for field 8. Its tag is 66 = (8 &lt;&lt; 3) | 2, where wire type 2 means
    /// length-delimited, and the tag is written once before every string in the list.
    /// </summary>
    private static readonly pb::FieldCodec<string> _repeated_defaultConstrainedCardinalDegreesOfFreedom_codec
        = pb::FieldCodec.ForString(66);
    /// <summary>
    /// Readonly and exposed without a setter, so callers change its contents in place. An empty
    /// list writes no bytes.
    /// </summary>
    private readonly pbc::RepeatedField<string> defaultConstrainedCardinalDegreesOfFreedom_ = new pbc::RepeatedField<string>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<string> DefaultConstrainedCardinalDegreesOfFreedom {
      get { return defaultConstrainedCardinalDegreesOfFreedom_; }
    }

    /// <summary>Field number for the "logs" field.</summary>
    public const int LogsFieldNumber = 9;
    /// <summary>
    /// Codec for field 9. Its tag is 74 = (9 &lt;&lt; 3) | 2, and each Log is written as a
    /// length-delimited nested message and read back with Log.Parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Log> _repeated_logs_codec
        = pb::FieldCodec.ForMessage(74, global::Garrolor.FeatureCommunication.Log.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> logs_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Log> Logs {
      get { return logs_; }
    }

    /// <summary>Field number for the "metadata" field.</summary>
    public const int MetadataFieldNumber = 10;
    /// <summary>
    /// Null means field 10 is absent. It is skipped on write, size and hash like the other nested
    /// messages.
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

    /// <summary>
    /// The as cast yields null for any other type, and the typed overload turns that null into
    /// false.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as DatumReferenceFrameCoordinateSystemResult);
    }

    /// <summary>
    /// Compares fields in field-number order and returns at the first difference. object.Equals
    /// handles nested messages that are null on one or both sides, and the repeated lists compare
    /// element by element in order. Unknown fields are compared too, so two messages that differ
    /// only in unrecognised data are not equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(DatumReferenceFrameCoordinateSystemResult other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Request, other.Request)) return false;
      if (!object.Equals(TransformationFromDrfCoordinatesToInputCoordinates, other.TransformationFromDrfCoordinatesToInputCoordinates)) return false;
      if (!object.Equals(PolarAxisInInputCoordinates, other.PolarAxisInInputCoordinates)) return false;
      if (!object.Equals(ClockingVectorInInputCoordinates, other.ClockingVectorInInputCoordinates)) return false;
      if (ErrorCode != other.ErrorCode) return false;
      if (ErrorString != other.ErrorString) return false;
      if (DatumsConstrainCardinalDegreesOfFreedom != other.DatumsConstrainCardinalDegreesOfFreedom) return false;
      if(!defaultConstrainedCardinalDegreesOfFreedom_.Equals(other.defaultConstrainedCardinalDegreesOfFreedom_)) return false;
      if(!logs_.Equals(other.logs_)) return false;
      if (!object.Equals(Metadata, other.Metadata)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts from 1 and XORs in the hash of each set field, skipping default values just as the
    /// writer does. The two lists are always included, even when empty. For example, a message with
    /// only ErrorString set hashes as 1 ^ ErrorString.GetHashCode() ^ the two list hashes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (request_ != null) hash ^= Request.GetHashCode();
      if (transformationFromDrfCoordinatesToInputCoordinates_ != null) hash ^= TransformationFromDrfCoordinatesToInputCoordinates.GetHashCode();
      if (polarAxisInInputCoordinates_ != null) hash ^= PolarAxisInInputCoordinates.GetHashCode();
      if (clockingVectorInInputCoordinates_ != null) hash ^= ClockingVectorInInputCoordinates.GetHashCode();
      if (ErrorCode != global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode.Unspecified) hash ^= ErrorCode.GetHashCode();
      if (ErrorString.Length != 0) hash ^= ErrorString.GetHashCode();
      if (DatumsConstrainCardinalDegreesOfFreedom != false) hash ^= DatumsConstrainCardinalDegreesOfFreedom.GetHashCode();
      hash ^= defaultConstrainedCardinalDegreesOfFreedom_.GetHashCode();
      hash ^= logs_.GetHashCode();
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

    /// <summary>
    /// Passes the stream to the library, which calls back into InternalWriteTo.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes each set field as a tag byte followed by its value, in field-number order. Each tag
    /// is the field number times 8 plus the wire type: 10 = 1*8+2 for the length-delimited request,
    /// and 40 = 5*8+0 for the varint error code. Null messages, Unspecified, empty text and false
    /// are left out, so an all-default message writes only its unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (request_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Request);
      }
      if (transformationFromDrfCoordinatesToInputCoordinates_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(TransformationFromDrfCoordinatesToInputCoordinates);
      }
      if (polarAxisInInputCoordinates_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(PolarAxisInInputCoordinates);
      }
      if (clockingVectorInInputCoordinates_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(ClockingVectorInInputCoordinates);
      }
      if (ErrorCode != global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode.Unspecified) {
        output.WriteRawTag(40);
        // The enum is written as its int value, encoded as a varint.
        output.WriteEnum((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(ErrorString);
      }
      if (DatumsConstrainCardinalDegreesOfFreedom != false) {
        output.WriteRawTag(56);
        output.WriteBool(DatumsConstrainCardinalDegreesOfFreedom);
      }
      // Repeated fields write their own tag before every element through their codecs, so no tag
      // is written here.
      defaultConstrainedCardinalDegreesOfFreedom_.WriteTo(ref output, _repeated_defaultConstrainedCardinalDegreesOfFreedom_codec);
      logs_.WriteTo(ref output, _repeated_logs_codec);
      if (metadata_ != null) {
        output.WriteRawTag(82);
        output.WriteMessage(Metadata);
      }
      // Unknown fields go after the known ones, so data that was read but not handled is written
      // back out.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo byte for byte, because nested messages are length-prefixed using
    /// this value. Each set field costs one tag byte, since every field number here is below 16,
    /// plus its encoded body.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (request_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Request);
      }
      if (transformationFromDrfCoordinatesToInputCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransformationFromDrfCoordinatesToInputCoordinates);
      }
      if (polarAxisInInputCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(PolarAxisInInputCoordinates);
      }
      if (clockingVectorInInputCoordinates_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ClockingVectorInInputCoordinates);
      }
      if (ErrorCode != global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode.Unspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ErrorCode);
      }
      if (ErrorString.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorString);
      }
      if (DatumsConstrainCardinalDegreesOfFreedom != false) {
        // One tag byte plus one byte for the varint, because only true (encoded as 1) reaches this
        // line.
        size += 1 + 1;
      }
      size += defaultConstrainedCardinalDegreesOfFreedom_.CalculateSize(_repeated_defaultConstrainedCardinalDegreesOfFreedom_codec);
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
    /// A null argument is ignored. Nested messages merge recursively, and an empty target is
    /// created first when this side has none. Enum, text and flag overwrite only when other holds a
    /// non-default value, and both lists append. For example, logs [b] merged with logs [a] gives
    /// [b, a].
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(DatumReferenceFrameCoordinateSystemResult other) {
      if (other == null) {
        return;
      }
      if (other.request_ != null) {
        // The target is created through the property so that merging writes into a message owned
        // by this object, rather than adopting other's instance.
        if (request_ == null) {
          Request = new global::Garrolor.FeatureCommunication.DatumReferenceFrameCoordinateSystemRequest();
        }
        Request.MergeFrom(other.Request);
      }
      if (other.transformationFromDrfCoordinatesToInputCoordinates_ != null) {
        if (transformationFromDrfCoordinatesToInputCoordinates_ == null) {
          TransformationFromDrfCoordinatesToInputCoordinates = new global::Garrolor.FeatureCommunication.Transformation();
        }
        TransformationFromDrfCoordinatesToInputCoordinates.MergeFrom(other.TransformationFromDrfCoordinatesToInputCoordinates);
      }
      if (other.polarAxisInInputCoordinates_ != null) {
        if (polarAxisInInputCoordinates_ == null) {
          PolarAxisInInputCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
        }
        PolarAxisInInputCoordinates.MergeFrom(other.PolarAxisInInputCoordinates);
      }
      if (other.clockingVectorInInputCoordinates_ != null) {
        if (clockingVectorInInputCoordinates_ == null) {
          ClockingVectorInInputCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
        }
        ClockingVectorInInputCoordinates.MergeFrom(other.ClockingVectorInInputCoordinates);
      }
      if (other.ErrorCode != global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode.Unspecified) {
        ErrorCode = other.ErrorCode;
      }
      if (other.ErrorString.Length != 0) {
        ErrorString = other.ErrorString;
      }
      if (other.DatumsConstrainCardinalDegreesOfFreedom != false) {
        DatumsConstrainCardinalDegreesOfFreedom = other.DatumsConstrainCardinalDegreesOfFreedom;
      }
      // Appends to the existing entries. Duplicates are not removed, so merging the same source
      // twice repeats its entries.
      defaultConstrainedCardinalDegreesOfFreedom_.Add(other.defaultConstrainedCardinalDegreesOfFreedom_);
      logs_.Add(other.logs_);
      if (other.metadata_ != null) {
        if (metadata_ == null) {
          Metadata = new global::Garrolor.FeatureCommunication.Metadata();
        }
        Metadata.MergeFrom(other.Metadata);
      }
      // Combines the unknown fields from both sides.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Reads into this existing instance, so the incoming data is merged with what is already here
    /// rather than replacing it: lists grow and nested messages merge.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Loops until ReadTag returns 0, which marks the end of this message's bytes. It switches on
    /// the full tag, so field number and wire type must match together. A known field number
    /// arriving with another wire type falls to default and is kept as an unknown field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Stores the unrecognised field so that a later write sends it out again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // If field 1 appears again, the new data merges into the existing request instead of
          // replacing it.
          case 10: {
            if (request_ == null) {
              Request = new global::Garrolor.FeatureCommunication.DatumReferenceFrameCoordinateSystemRequest();
            }
            input.ReadMessage(Request);
            break;
          }
          case 18: {
            if (transformationFromDrfCoordinatesToInputCoordinates_ == null) {
              TransformationFromDrfCoordinatesToInputCoordinates = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(TransformationFromDrfCoordinatesToInputCoordinates);
            break;
          }
          case 26: {
            if (polarAxisInInputCoordinates_ == null) {
              PolarAxisInInputCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(PolarAxisInInputCoordinates);
            break;
          }
          case 34: {
            if (clockingVectorInInputCoordinates_ == null) {
              ClockingVectorInInputCoordinates = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ClockingVectorInInputCoordinates);
            break;
          }
          case 40: {
            // Any int is cast, so a code that this enum does not name is kept as its raw number.
            ErrorCode = (global::Garrolor.FeatureCommunication.CoordinateSystemErrorCode) input.ReadEnum();
            break;
          }
          case 50: {
            // If the field appears more than once, each occurrence overwrites the last, so the
            // final value read wins.
            ErrorString = input.ReadString();
            break;
          }
          case 56: {
            DatumsConstrainCardinalDegreesOfFreedom = input.ReadBool();
            break;
          }
          case 66: {
            // Reads the string that follows this tag and appends it to the list, so one string is
            // added per occurrence of tag 66.
            defaultConstrainedCardinalDegreesOfFreedom_.AddEntriesFrom(ref input, _repeated_defaultConstrainedCardinalDegreesOfFreedom_codec);
            break;
          }
          case 74: {
            // Parses the nested Log that follows this tag and appends it to logs_.
            logs_.AddEntriesFrom(ref input, _repeated_logs_codec);
            break;
          }
          case 82: {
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
