/*
 * Sphere is a Protocol Buffers message with a Vector3 Center (field 1), a double Size (field 2)
 * and an OuterType enum (field 3), and it also keeps any fields it does not recognise. Writing
 * runs WriteTo → WriteRawMessage → InternalWriteTo, and reading runs MergeFrom(CodedInputStream) →
 * ReadRawMessage → InternalMergeFrom, so both entry points share one tag layout. A field at its
 * default (null Center, 0 Size, Unspecified) is skipped on write, counts zero bytes in
 * CalculateSize and is ignored by MergeFrom(Sphere). An absent field and a default field therefore
 * cannot be told apart.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Sphere : pb::IMessage<Sphere>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser; its factory builds a fresh Sphere for each parse, and InternalMergeFrom
    /// then fills it.
    /// </summary>
    private static readonly pb::MessageParser<Sphere> _parser = new pb::MessageParser<Sphere>(() => new Sphere());
    /// <summary>
    /// Holds tag/value pairs whose field numbers are not recognised, so they survive a
    /// read-then-write round trip; stays null until one is seen.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Sphere> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks Sphere up by its position, 2, in the shared reflection descriptor's message list.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[2]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Sphere() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Center is cloned so the copy does not share the nested Vector3 with other, while Size and
    /// OuterType copy by value.
    /// </summary>
    public Sphere(Sphere other) : this() {
      center_ = other.center_ != null ? other.center_.Clone() : null;
      size_ = other.size_;
      outerType_ = other.outerType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Sphere Clone() {
      return new Sphere(this);
    }

    /// <summary>
    /// Wire tags are number &lt;&lt; 3 | wire type: field 1 as a length-delimited message gives 10,
    /// field 2 as a 64-bit double gives 17, and field 3 as a varint enum gives 24.
    /// </summary>
    public const int CenterFieldNumber = 1;
    private global::Garrolor.FeatureCommunication.Vector3 center_;
    /// <summary>
    /// A null Center means the field is absent; the setter stores the caller's instance without
    /// copying it.
    /// </summary>
    public global::Garrolor.FeatureCommunication.Vector3 Center {
      get { return center_; }
      set {
        center_ = value;
      }
    }

    public const int SizeFieldNumber = 2;
    private double size_;
    public double Size {
      get { return size_; }
      set {
        size_ = value;
      }
    }

    public const int OuterTypeFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType outerType_ = global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified;
    public global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType OuterType {
      get { return outerType_; }
      set {
        outerType_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Sphere);
    }

    public bool Equals(Sphere other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Center, other.Center)) return false;
      // Doubles compare by bit pattern, so a NaN equals an identical NaN, but 0.0 and -0.0 are
      // unequal.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Size, other.Size)) return false;
      if (OuterType != other.OuterType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (center_ != null) hash ^= Center.GetHashCode();
      // Default fields add nothing, so a Sphere with every field at its default and no unknown
      // fields hashes to 1.
      if (Size != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Size);
      if (OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) hash ^= OuterType.GetHashCode();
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
      if (center_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Center);
      }
      // -0.0 compares equal to 0D here, so it is not written and reads back as 0; NaN is written.
      if (Size != 0D) {
        output.WriteRawTag(17);
        output.WriteDouble(Size);
      }
      if (OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) {
        output.WriteRawTag(24);
        output.WriteEnum((int) OuterType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (center_ != null) {
        // One tag byte plus the nested length prefix and body; e.g. a Center with only X set is 9
        // bytes, giving 1 + (1 + 9) = 11.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Center);
      }
      if (Size != 0D) {
        // Tag 17 takes one byte and a double is always 8 bytes, so a non-zero Size costs 9.
        size += 1 + 8;
      }
      if (OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) OuterType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Sphere other) {
      if (other == null) {
        return;
      }
      // Merges into the existing Center field by field instead of replacing it, creating an empty
      // one first; a zero Size or Unspecified in other never overwrites a value set here.
      if (other.center_ != null) {
        if (center_ == null) {
          Center = new global::Garrolor.FeatureCommunication.Vector3();
        }
        Center.MergeFrom(other.Center);
      }
      if (other.Size != 0D) {
        Size = other.Size;
      }
      if (other.OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) {
        OuterType = other.OuterType;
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
            // Unrecognised tags collect in _unknownFields and are written back after the known
            // fields.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated tag 10 merges into the Center already read rather than replacing it.
            if (center_ == null) {
              Center = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(Center);
            break;
          }
          case 17: {
            Size = input.ReadDouble();
            break;
          }
          case 24: {
            // The int is cast without a range check, so an enum number not defined here is kept
            // and written back unchanged.
            OuterType = (global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}
