/*
 * Holds a derived line as a protobuf message (center and axis vectors plus a length) and reads and
 * writes it in the protobuf wire format. InternalWriteTo skips null vectors and a zero length, and
 * CalculateSize must count the same bytes for the same fields. InternalMergeFrom maps tags 10, 18
 * and 25 back to the three fields and keeps other tags in _unknownFields for rewriting.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DerivedLine : pb::IMessage<DerivedLine>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<DerivedLine> _parser = new pb::MessageParser<DerivedLine>(() => new DerivedLine());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DerivedLine> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // This is position 7 in the file descriptor's message list and must stay in step with it.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[7]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DerivedLine() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Both vectors are cloned, so the copy owns its own Center and Axis.
    /// </summary>
    public DerivedLine(DerivedLine other) : this() {
      center_ = other.center_ != null ? other.center_.Clone() : null;
      axis_ = other.axis_ != null ? other.axis_.Clone() : null;
      length_ = other.length_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DerivedLine Clone() {
      return new DerivedLine(this);
    }

    public const int CenterFieldNumber = 1;
    private global::Garrolor.FeatureCommunication.Vector3 center_;
    public global::Garrolor.FeatureCommunication.Vector3 Center {
      get { return center_; }
      set {
        center_ = value;
      }
    }

    public const int AxisFieldNumber = 2;
    private global::Garrolor.FeatureCommunication.Vector3 axis_;
    public global::Garrolor.FeatureCommunication.Vector3 Axis {
      get { return axis_; }
      set {
        axis_ = value;
      }
    }

    public const int LengthFieldNumber = 3;
    private double length_;
    public double Length {
      get { return length_; }
      set {
        length_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DerivedLine);
    }

    public bool Equals(DerivedLine other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Center, other.Center)) return false;
      if (!object.Equals(Axis, other.Axis)) return false;
      // Length is compared by bit pattern, so a NaN equals the same NaN.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Length, other.Length)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      // The hash starts at 1 and folds in only the fields that are set, so it agrees with Equals.
      int hash = 1;
      if (center_ != null) hash ^= Center.GetHashCode();
      if (axis_ != null) hash ^= Axis.GetHashCode();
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

    /// <summary>
    /// A null vector or a zero length writes nothing, and a reader sees the default again.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (center_ != null) {
        // 10 is field 1 times 8 plus wire type 2, a length-prefixed embedded message; 18 is field
        // 2 the same way.
        output.WriteRawTag(10);
        output.WriteMessage(Center);
      }
      if (axis_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(Axis);
      }
      if (Length != 0D) {
        // 25 is field 3 times 8 plus 1, an eight-byte double.
        output.WriteRawTag(25);
        output.WriteDouble(Length);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (center_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Center);
      }
      if (axis_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Axis);
      }
      if (Length != 0D) {
        // This is one tag byte plus the eight-byte double.
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Vectors are merged into existing ones, which are created empty if needed, while Length is
    /// copied only when non-zero, so a merge cannot zero it.
    /// </summary>
    public void MergeFrom(DerivedLine other) {
      if (other == null) {
        return;
      }
      if (other.center_ != null) {
        if (center_ == null) {
          Center = new global::Garrolor.FeatureCommunication.Vector3();
        }
        Center.MergeFrom(other.Center);
      }
      if (other.axis_ != null) {
        if (axis_ == null) {
          Axis = new global::Garrolor.FeatureCommunication.Vector3();
        }
        Axis.MergeFrom(other.Axis);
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
      // Reading stops when ReadTag returns 0 at the end of the input or the current limit.
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unlisted tags are kept so they survive a read and rewrite.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated field 1 merges into the already read vector rather than replacing it.
            if (center_ == null) {
              Center = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(Center);
            break;
          }
          case 18: {
            if (axis_ == null) {
              Axis = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(Axis);
            break;
          }
          case 25: {
            Length = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
