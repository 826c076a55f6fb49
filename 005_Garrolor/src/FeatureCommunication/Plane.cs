/*
 * Holds a plane description and serialises it to and from the protobuf wire format. The
 * description has three optional Vector3 messages (Center, SurfaceNormal, ZHat) and two doubles
 * (Height, Length). A nested vector counts as present only when non-null, and a double only when
 * not equal to 0. InternalWriteTo, CalculateSize, MergeFrom and GetHashCode all apply these same
 * presence tests, so they agree with one another. Parsing and MergeFrom(Plane) merge into a vector
 * already held instead of replacing it, creating an empty Vector3 first when none exists. Fields
 * with unhandled tags are kept in _unknownFields and written back after the known ones.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Plane : pb::IMessage<Plane>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Plane> _parser = new pb::MessageParser<Plane>(() => new Plane());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Plane> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 5 is this message's position in the reflection descriptor's list of message types.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[5]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Plane() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Each present vector is copied through its own Clone, so the copy holds separate Vector3
    /// objects. Absent ones stay null.
    /// </summary>
    public Plane(Plane other) : this() {
      center_ = other.center_ != null ? other.center_.Clone() : null;
      surfaceNormal_ = other.surfaceNormal_ != null ? other.surfaceNormal_.Clone() : null;
      zHat_ = other.zHat_ != null ? other.zHat_.Clone() : null;
      height_ = other.height_;
      length_ = other.length_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Plane Clone() {
      return new Plane(this);
    }

    public const int CenterFieldNumber = 1;
    private global::Garrolor.FeatureCommunication.Vector3 center_;
    public global::Garrolor.FeatureCommunication.Vector3 Center {
      get { return center_; }
      set {
        // Assigning null marks the vector absent. It is then not written, not counted in the size
        // and left out of the hash.
        center_ = value;
      }
    }

    public const int SurfaceNormalFieldNumber = 2;
    private global::Garrolor.FeatureCommunication.Vector3 surfaceNormal_;
    public global::Garrolor.FeatureCommunication.Vector3 SurfaceNormal {
      get { return surfaceNormal_; }
      set {
        surfaceNormal_ = value;
      }
    }

    public const int ZHatFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.Vector3 zHat_;
    public global::Garrolor.FeatureCommunication.Vector3 ZHat {
      get { return zHat_; }
      set {
        zHat_ = value;
      }
    }

    public const int HeightFieldNumber = 4;
    private double height_;
    public double Height {
      get { return height_; }
      set {
        height_ = value;
      }
    }

    public const int LengthFieldNumber = 5;
    private double length_;
    public double Length {
      get { return length_; }
      set {
        length_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Plane);
    }

    public bool Equals(Plane other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Center, other.Center)) return false;
      if (!object.Equals(SurfaceNormal, other.SurfaceNormal)) return false;
      if (!object.Equals(ZHat, other.ZHat)) return false;
      // The bitwise comparer compares raw bit patterns. Two NaN values with identical bits count
      // as equal, while 0.0 and -0.0 do not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Height, other.Height)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Length, other.Length)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (center_ != null) hash ^= Center.GetHashCode();
      if (surfaceNormal_ != null) hash ^= SurfaceNormal.GetHashCode();
      if (zHat_ != null) hash ^= ZHat.GetHashCode();
      // A Height of -0.0 compares equal to 0D, so, like 0.0, it is skipped here, not written and
      // not copied by MergeFrom. After a write and read it comes back as 0.0.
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
      if (center_ != null) {
        // Tag 10 is field 1 with wire type 2. The nested vector is written with a length prefix,
        // which is why CalculateSize uses ComputeMessageSize for it.
        output.WriteRawTag(10);
        output.WriteMessage(Center);
      }
      if (surfaceNormal_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(SurfaceNormal);
      }
      if (zHat_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(ZHat);
      }
      if (Height != 0D) {
        // Tag 33 is field 4 with wire type 1, so the double takes exactly eight bytes after the
        // tag, matching the 1 + 8 in CalculateSize.
        output.WriteRawTag(33);
        output.WriteDouble(Height);
      }
      if (Length != 0D) {
        // Tag 41 is field 5 with wire type 1, written the same way as Height.
        output.WriteRawTag(41);
        output.WriteDouble(Length);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (center_ != null) {
        // ComputeMessageSize already includes the length prefix. The 1 is the tag byte, which
        // stays one byte for field numbers below 16.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Center);
      }
      if (surfaceNormal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SurfaceNormal);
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

    public void MergeFrom(Plane other) {
      if (other == null) {
        return;
      }
      // Other's vector is merged through Vector3.MergeFrom into the vector this Plane already
      // holds, or into a new empty one. This Plane therefore keeps its own Vector3 object instead
      // of referencing other's.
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
      if (other.zHat_ != null) {
        if (zHat_ == null) {
          ZHat = new global::Garrolor.FeatureCommunication.Vector3();
        }
        ZHat.MergeFrom(other.ZHat);
      }
      // A Height or Length of 0 in other counts as unset and leaves this value unchanged. Any
      // other value overwrites it.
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
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When the same vector tag appears more than once, later occurrences merge into the
            // vector built by earlier ones instead of starting over.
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
          case 26: {
            if (zHat_ == null) {
              ZHat = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ZHat);
            break;
          }
          case 33: {
            // A repeated double tag overwrites, so the last value on the wire wins.
            Height = input.ReadDouble();
            break;
          }
          case 41: {
            Length = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
