/*
 * Defines a message with no declared fields, plus the nested enum OuterType. Since no tag is
 * handled explicitly, InternalMergeFrom sends every field it reads into _unknownFields. WriteTo,
 * CalculateSize, Equals, GetHashCode and MergeFrom then work only on that set, so data read in is
 * kept and written back out.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SizeShape : pb::IMessage<SizeShape>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<SizeShape> _parser = new pb::MessageParser<SizeShape>(() => new SizeShape());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<SizeShape> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 1 in the reflection descriptor's list of message types.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[1]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SizeShape() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Unknown fields are the only state there is to copy.
    /// </summary>
    public SizeShape(SizeShape other) : this() {
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public SizeShape Clone() {
      return new SizeShape(this);
    }

    public override bool Equals(object other) {
      return Equals(other as SizeShape);
    }

    public bool Equals(SizeShape other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Two instances are equal exactly when their unknown-field sets are equal, which includes
      // both being null.
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // With no unknown fields the hash is 1, the same for every such instance.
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
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      // An instance with nothing stored serialises to zero bytes.
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(SizeShape other) {
      if (other == null) {
        return;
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
      // There are no case labels, so every tag, whatever its number, is stored in _unknownFields.
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
        }
      }
    }

    public static partial class Types {
      /// <summary>
      /// OriginalName records each value's name in the schema, which is used when enums are
      /// formatted as text. Unspecified (0) is the value an unset field reads as.
      /// </summary>
      public enum OuterType {
        [pbr::OriginalName("OUTER_TYPE_Unspecified")] Unspecified = 0,
        [pbr::OriginalName("OUTER_TYPE_Outer")] Outer = 1,
        [pbr::OriginalName("OUTER_TYPE_Inner")] Inner = 2,
      }

    }

  }

}
