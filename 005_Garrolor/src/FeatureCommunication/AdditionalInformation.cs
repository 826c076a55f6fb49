/*
 * Holds a single piece of extra information that is either an index or a size, never both, and
 * converts it to and from the protobuf binary format. Both choices share one boxed storage slot,
 * and a case marker records which one is active. The setters, the copy constructor, MergeFrom and
 * the parser all write through that slot, so the last value assigned decides the case. Equality,
 * hashing, size calculation and writing all check the case first, so an inactive choice never
 * affects them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

#region Messages
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
public sealed class AdditionalInformation : pb::IMessage<AdditionalInformation>
    , pb::IBufferMessage
{
  /// <summary>
  /// Keeps fields read from the wire whose tags this message does not recognise, so they are
  /// written back out and compared in Equals. It stays null until the first such field arrives.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pb::MessageParser<AdditionalInformation> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public static pbr::MessageDescriptor Descriptor {
    // Looks up this message's descriptor by its position in the file descriptor's message list, so
    // that position must match the order of the message definitions.
    get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[20]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public AdditionalInformation() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public AdditionalInformation(AdditionalInformation other) : this() {
    // Copies only the active choice; when the other message's case is None, nothing is assigned
    // and this copy stays at None.
    switch (other.InformationCase) {
      case InformationOneofCase.Index:
        Index = other.Index;
        break;
      case InformationOneofCase.Size:
        Size = other.Size;
        break;
    }

    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public AdditionalInformation Clone() {
    return new AdditionalInformation(this);
  }

  /// <summary>Field number for the "index" field.</summary>
  public const int IndexFieldNumber = 1;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ulong Index {
    // Returns 0 whenever Size or nothing is set, so a 0 result alone cannot tell "index is 0"
    // apart from "index not set"; check InformationCase for that.
    get { return informationCase_ == InformationOneofCase.Index ? (ulong) information_ : 0UL; }
    set {
      // Assigning any value, including 0, makes Index the active case and replaces any Size held
      // in the shared slot.
      information_ = value;
      informationCase_ = InformationOneofCase.Index;
    }
  }

  /// <summary>Field number for the "size" field.</summary>
  public const int SizeFieldNumber = 2;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public ulong Size {
    get { return informationCase_ == InformationOneofCase.Size ? (ulong) information_ : 0UL; }
    set {
      information_ = value;
      informationCase_ = InformationOneofCase.Size;
    }
  }

  /// <summary>
  /// Shared storage for whichever choice is active, kept as a boxed ulong and cast back in the
  /// getters; it is null while the case is None.
  /// </summary>
  private object information_;
  /// <summary>Enum of possible cases for the "information" oneof.</summary>
  public enum InformationOneofCase {
    None = 0,
    Index = 1,
    Size = 2,
  }
  /// <summary>
  /// Starts at None, so a new message has neither choice set and writes no bytes for them.
  /// </summary>
  private InformationOneofCase informationCase_ = InformationOneofCase.None;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public InformationOneofCase InformationCase {
    get { return informationCase_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void ClearInformation() {
    // Resets both the marker and the slot together, so the getters return 0 and nothing is written
    // or counted in the size.
    informationCase_ = InformationOneofCase.None;
    information_ = null;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override bool Equals(object other) {
    return Equals(other as AdditionalInformation);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public bool Equals(AdditionalInformation other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The getters return 0 for an inactive choice, so the case comparison below is still needed: a
    // message with Index set to 0 and an empty one pass these two checks but differ in case.
    if (Index != other.Index) return false;
    if (Size != other.Size) return false;
    if (InformationCase != other.InformationCase) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override int GetHashCode() {
    int hash = 1;
    // Only the active value is mixed in, and the case number follows it, so Index 5 and Size 5
    // still get different hashes.
    if (informationCase_ == InformationOneofCase.Index) hash ^= Index.GetHashCode();
    if (informationCase_ == InformationOneofCase.Size) hash ^= Size.GetHashCode();
    hash ^= (int) informationCase_;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Tag 9 means field 1 with the fixed 64-bit wire type, and tag 17 below means field 2 with the
    // same type; only the active case is written.
    if (informationCase_ == InformationOneofCase.Index) {
      output.WriteRawTag(9);
      output.WriteFixed64(Index);
    }
    if (informationCase_ == InformationOneofCase.Size) {
      output.WriteRawTag(17);
      output.WriteFixed64(Size);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public int CalculateSize() {
    int size = 0;
    if (informationCase_ == InformationOneofCase.Index) {
      // Each present choice takes one tag byte plus eight fixed bytes, so at most 9 bytes come
      // from the choices before unknown fields are added.
      size += 1 + 8;
    }
    if (informationCase_ == InformationOneofCase.Size) {
      size += 1 + 8;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(AdditionalInformation other) {
    if (other == null) {
      return;
    }
    // A set choice in the other message overwrites this one's choice even if it is the other kind.
    // A None case leaves this message unchanged.
    switch (other.InformationCase) {
      case InformationOneofCase.Index:
        Index = other.Index;
        break;
      case InformationOneofCase.Size:
        Size = other.Size;
        break;
    }

    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Reads tags until the end of the input. If both tag 9 and tag 17 appear, the one read later
    // wins because each setter replaces the shared slot.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Unrecognised tags are kept rather than dropped, so they survive a read and rewrite.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 9: {
          Index = input.ReadFixed64();
          break;
        }
        case 17: {
          Size = input.ReadFixed64();
          break;
        }
      }
    }
  }

  /// <summary>
  /// Used through the static Parser property; each parse starts from a fresh, empty instance.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
  private static readonly pb::MessageParser<AdditionalInformation> _parser = new pb::MessageParser<AdditionalInformation>(() => new AdditionalInformation());
}

#endregion
}

#endregion Designer generated code
