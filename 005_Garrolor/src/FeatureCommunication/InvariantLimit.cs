/*
 * Holds a protocol buffers message pairing a list of Vector3 points with an optional Shape, and
 * reads and writes it in the binary wire format through Google.Protobuf. Parsing enters through
 * Parser or MergeFrom(CodedInputStream) and ends in InternalMergeFrom. Writing enters through
 * WriteTo and ends in InternalWriteTo, and CalculateSize reports the byte length that the write
 * will produce. Unrecognised fields are kept in _unknownFields so they survive a parse followed by
 * a write.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {
  #region Messages

  public sealed class InvariantLimit : pb::IMessage<InvariantLimit>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory makes a fresh empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<InvariantLimit> _parser = new pb::MessageParser<InvariantLimit>(() => new InvariantLimit());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<InvariantLimit> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 18 picks this message's entry from the file descriptor's message list, so it must
      // stay in step with that list's order.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[18]; }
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
    public InvariantLimit() {
    }

    /// <summary>
    /// Clones the point list and the boundary, so the copy shares neither with the source. A null
    /// boundary stays null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InvariantLimit(InvariantLimit other) : this() {
      measuredPoints_ = other.measuredPoints_.Clone();
      nominalBoundary_ = other.nominalBoundary_ != null ? other.nominalBoundary_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public InvariantLimit Clone() {
      return new InvariantLimit(this);
    }

    /// <summary>Field number for the "MeasuredPoints" field.</summary>
    public const int MeasuredPointsFieldNumber = 1;
    /// <summary>
    /// Codec for field 1. Its tag is 10 = (1 &lt;&lt; 3) | 2, and each point is written as a
    /// length-delimited nested Vector3.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Vector3> _repeated_measuredPoints_codec
        = pb::FieldCodec.ForMessage(10, global::Garrolor.FeatureCommunication.Vector3.Parser);
    /// <summary>
    /// Readonly list with no setter, so callers add or clear points in place. An empty list writes
    /// no bytes.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> measuredPoints_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Vector3> MeasuredPoints {
      get { return measuredPoints_; }
    }

    /// <summary>Field number for the "NominalBoundary" field.</summary>
    public const int NominalBoundaryFieldNumber = 2;
    /// <summary>
    /// Null means field 2 is absent, and it is then skipped when writing, sizing and hashing.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Shape nominalBoundary_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Shape NominalBoundary {
      get { return nominalBoundary_; }
      set {
        nominalBoundary_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as InvariantLimit);
    }

    /// <summary>
    /// The points must match in count, order and value. The boundary is compared with
    /// object.Equals, so two nulls count as equal. Unknown fields must also match.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(InvariantLimit other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if(!measuredPoints_.Equals(other.measuredPoints_)) return false;
      if (!object.Equals(NominalBoundary, other.NominalBoundary)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts from 1 and XORs in the point list, then the boundary and unknown fields when they are
    /// present.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      hash ^= measuredPoints_.GetHashCode();
      if (nominalBoundary_ != null) hash ^= NominalBoundary.GetHashCode();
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

    /// <summary>
    /// Writes the points first, each with tag 10 through the codec, then the boundary with tag 18 =
    /// (2 &lt;&lt; 3) | 2, then any unknown fields. With no points, no boundary and no unknown
    /// data, nothing is written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      measuredPoints_.WriteTo(ref output, _repeated_measuredPoints_codec);
      if (nominalBoundary_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(NominalBoundary);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo byte for byte, because a parent message uses this value as the
    /// length prefix. The boundary costs one tag byte plus its length-prefixed body.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      size += measuredPoints_.CalculateSize(_repeated_measuredPoints_codec);
      if (nominalBoundary_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NominalBoundary);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// A null argument is ignored. Points from other are appended after the existing ones, so [p1]
    /// merged with [p2, p3] gives [p1, p2, p3]. The boundary merges into this object's own Shape,
    /// which is created empty if missing.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(InvariantLimit other) {
      if (other == null) {
        return;
      }
      measuredPoints_.Add(other.measuredPoints_);
      if (other.nominalBoundary_ != null) {
        if (nominalBoundary_ == null) {
          NominalBoundary = new global::Garrolor.FeatureCommunication.Shape();
        }
        NominalBoundary.MergeFrom(other.NominalBoundary);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0. Tag 10 appends one point per occurrence, tag 18 merges
    /// into the boundary, and any other tag goes to _unknownFields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            measuredPoints_.AddEntriesFrom(ref input, _repeated_measuredPoints_codec);
            break;
          }
          case 18: {
            // The Shape is created only when absent, so a second occurrence of tag 18 merges into
            // the first instead of replacing it.
            if (nominalBoundary_ == null) {
              NominalBoundary = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(NominalBoundary);
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
