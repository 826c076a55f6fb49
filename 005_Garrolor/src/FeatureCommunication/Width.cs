/*
 * Width is a Protocol Buffers message with three nested Vector3 values (Center, SurfaceNormal,
 * ZHat), three doubles (Size, Height, Length) and an OuterType enum, numbered 1 to 7. Writing runs
 * WriteTo → WriteRawMessage → InternalWriteTo, and reading runs MergeFrom(CodedInputStream) →
 * ReadRawMessage → InternalMergeFrom. CalculateSize mirrors InternalWriteTo branch for branch, so
 * both must skip the same defaults: null vectors, 0 doubles and Unspecified. MergeFrom(Width)
 * merges the vectors recursively and copies only non-default scalars.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Width : pb::IMessage<Width>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Width> _parser = new pb::MessageParser<Width>(() => new Width());
    /// <summary>
    /// Unrecognised tag/value pairs kept for round trips; null until one is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Width> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 6 in the shared reflection descriptor's message list.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[6]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Width() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Each nested Vector3 is cloned, so changing the copy's Center, SurfaceNormal or ZHat leaves
    /// other unchanged; doubles and the enum copy by value.
    /// </summary>
    public Width(Width other) : this() {
      center_ = other.center_ != null ? other.center_.Clone() : null;
      surfaceNormal_ = other.surfaceNormal_ != null ? other.surfaceNormal_.Clone() : null;
      size_ = other.size_;
      outerType_ = other.outerType_;
      zHat_ = other.zHat_ != null ? other.zHat_.Clone() : null;
      height_ = other.height_;
      length_ = other.length_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Width Clone() {
      return new Width(this);
    }

    /// <summary>
    /// Tags are number &lt;&lt; 3 | wire type: the vectors use wire type 2 (10, 18, 42), the
    /// doubles wire type 1 (25, 49, 57) and the enum wire type 0 (32).
    /// </summary>
    public const int CenterFieldNumber = 1;
    private global::Garrolor.FeatureCommunication.Vector3 center_;
    public global::Garrolor.FeatureCommunication.Vector3 Center {
      get { return center_; }
      set {
        center_ = value;
      }
    }

    public const int SurfaceNormalFieldNumber = 2;
    private global::Garrolor.FeatureCommunication.Vector3 surfaceNormal_;
    /// <summary>
    /// As with Center and ZHat, null stands for absent, and the setter stores the given reference
    /// without copying it.
    /// </summary>
    public global::Garrolor.FeatureCommunication.Vector3 SurfaceNormal {
      get { return surfaceNormal_; }
      set {
        surfaceNormal_ = value;
      }
    }

    public const int SizeFieldNumber = 3;
    private double size_;
    public double Size {
      get { return size_; }
      set {
        size_ = value;
      }
    }

    public const int OuterTypeFieldNumber = 4;
    private global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType outerType_ = global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified;
    public global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType OuterType {
      get { return outerType_; }
      set {
        outerType_ = value;
      }
    }

    public const int ZHatFieldNumber = 5;
    private global::Garrolor.FeatureCommunication.Vector3 zHat_;
    public global::Garrolor.FeatureCommunication.Vector3 ZHat {
      get { return zHat_; }
      set {
        zHat_ = value;
      }
    }

    public const int HeightFieldNumber = 6;
    private double height_;
    public double Height {
      get { return height_; }
      set {
        height_ = value;
      }
    }

    public const int LengthFieldNumber = 7;
    private double length_;
    public double Length {
      get { return length_; }
      set {
        length_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Width);
    }

    public bool Equals(Width other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Nested vectors compare through Vector3.Equals, so two distinct instances with the same
      // bits are equal, and null equals only null.
      if (!object.Equals(Center, other.Center)) return false;
      if (!object.Equals(SurfaceNormal, other.SurfaceNormal)) return false;
      // Bitwise double comparison: NaN matches an identical NaN, and -0.0 does not match 0.0.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Size, other.Size)) return false;
      if (OuterType != other.OuterType) return false;
      if (!object.Equals(ZHat, other.ZHat)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Height, other.Height)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Length, other.Length)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // XOR of the hashes of non-default fields only, starting from 1; default fields add nothing,
      // which matches how they are omitted on write.
      int hash = 1;
      if (center_ != null) hash ^= Center.GetHashCode();
      if (surfaceNormal_ != null) hash ^= SurfaceNormal.GetHashCode();
      if (Size != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Size);
      if (OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) hash ^= OuterType.GetHashCode();
      if (zHat_ != null) hash ^= ZHat.GetHashCode();
      if (Height != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Height);
      if (Length != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Length);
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
      // Known fields go out in field-number order and unknown fields are appended last, so their
      // original position among known fields is not kept.
      if (center_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Center);
      }
      if (surfaceNormal_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(SurfaceNormal);
      }
      // The != 0D checks treat -0.0 as zero, so a negative-zero double is not written.
      if (Size != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(Size);
      }
      if (OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) {
        output.WriteRawTag(32);
        output.WriteEnum((int) OuterType);
      }
      if (zHat_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(ZHat);
      }
      if (Height != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(Height);
      }
      if (Length != 0D) {
        output.WriteRawTag(57);
        output.WriteDouble(Length);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      // This value becomes the length prefix whenever Width is written as a length-delimited
      // field, so it must match InternalWriteTo exactly. Example: Center (1, 0, 0) costs 11, Size
      // 4.0 costs 9 and Height 2.0 costs 9; with everything else at default the total is 29.
      int size = 0;
      if (center_ != null) {
        // One tag byte plus the nested size with its length prefix; e.g. a SurfaceNormal with only
        // Z set is 9 bytes, giving 1 + 1 + 9 = 11.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Center);
      }
      if (surfaceNormal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SurfaceNormal);
      }
      if (Size != 0D) {
        size += 1 + 8;
      }
      if (OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) {
        // Varint size of the enum number: 1 byte for 0–127, and 10 bytes for a negative value.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) OuterType);
      }
      if (zHat_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ZHat);
      }
      if (Height != 0D) {
        size += 1 + 8;
      }
      if (Length != 0D) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Width other) {
      if (other == null) {
        return;
      }
      // A vector present in other is merged into this one, after creating an empty Vector3 if
      // needed; e.g. merging Center (0, 5, 0) into (1, 2, 3) yields (1, 5, 3).
      if (other.center_ != null) {
        if (center_ == null) {
          Center = new global::Garrolor.FeatureCommunication.Vector3();
        }
        Center.MergeFrom(other.Center);
      }
      if (other.surfaceNormal_ != null) {
        if (surfaceNormal_ == null) {
          SurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
        }
        SurfaceNormal.MergeFrom(other.SurfaceNormal);
      }
      // Scalars copy only when other's value is non-default, so a Size of 0 in other never resets
      // this Size.
      if (other.Size != 0D) {
        Size = other.Size;
      }
      if (other.OuterType != global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType.Unspecified) {
        OuterType = other.OuterType;
      }
      if (other.zHat_ != null) {
        if (zHat_ == null) {
          ZHat = new global::Garrolor.FeatureCommunication.Vector3();
        }
        ZHat.MergeFrom(other.ZHat);
      }
      if (other.Height != 0D) {
        Height = other.Height;
      }
      if (other.Length != 0D) {
        Length = other.Length;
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
            // Unrecognised tags go to _unknownFields, including a known number with an unexpected
            // wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A second tag 10 merges into the Center already read instead of replacing it; tags 18
            // and 42 behave the same way.
            if (center_ == null) {
              Center = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(Center);
            break;
          }
          case 18: {
            if (surfaceNormal_ == null) {
              SurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(SurfaceNormal);
            break;
          }
          // Double cases assign directly, so when a tag repeats, the last value read wins.
          case 25: {
            Size = input.ReadDouble();
            break;
          }
          case 32: {
            // Cast without validation, so an OuterType number not defined here is kept and written
            // back as read.
            OuterType = (global::Garrolor.FeatureCommunication.SizeShape.Types.OuterType) input.ReadEnum();
            break;
          }
          case 42: {
            if (zHat_ == null) {
              ZHat = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ZHat);
            break;
          }
          case 49: {
            Height = input.ReadDouble();
            break;
          }
          case 57: {
            Length = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
