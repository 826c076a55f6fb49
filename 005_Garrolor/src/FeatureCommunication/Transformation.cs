/*
 * Carries a coordinate frame as four optional three-component vectors, an origin and the X, Y and
 * Z axis directions, and moves it to and from the protobuf wire format. Each vector is its own
 * Vector3 message held by reference, and null means absent, so an absent vector is skipped when
 * writing, sizing, hashing and merging. Writing runs from WriteTo into InternalWriteTo, and
 * reading runs from MergeFrom(CodedInputStream) into InternalMergeFrom. CalculateSize must agree
 * with what InternalWriteTo emits. Nothing here checks that the axes are unit length or
 * perpendicular, because the vectors are stored as given.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  /// <summary>
  /// A represention of a transformation: an origin and three axis directions.
  /// </summary>
  public sealed class Transformation : pb::IMessage<Transformation>, pb::IBufferMessage {
    private static readonly pb::MessageParser<Transformation> _parser = new pb::MessageParser<Transformation>(() => new Transformation());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Transformation> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 14 must match this message's position among the messages in the file descriptor.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[14]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Transformation() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Transformation(Transformation other) : this() {
      // Each present vector is cloned, so the copy and the source can be changed independently;
      // absent ones stay null.
      origin_ = other.origin_ != null ? other.origin_.Clone() : null;
      xHat_ = other.xHat_ != null ? other.xHat_.Clone() : null;
      yHat_ = other.yHat_ != null ? other.yHat_.Clone() : null;
      zHat_ = other.zHat_ != null ? other.zHat_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Transformation Clone() {
      return new Transformation(this);
    }

    /// <summary>Field number for the "origin" field.</summary>
    public const int OriginFieldNumber = 1;
    /// <summary>
    /// Field 1; null until it is set, merged or parsed, and a null value is left off the wire.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 origin_;
    /// <summary>
    /// origin
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 Origin {
      get { return origin_; }
      set {
        origin_ = value;
      }
    }

    /// <summary>Field number for the "xHat" field.</summary>
    public const int XHatFieldNumber = 2;
    /// <summary>
    /// Fields 2 to 4 hold the axis directions and follow the same rules as the origin.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 xHat_;
    /// <summary>
    /// axis X
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 XHat {
      get { return xHat_; }
      set {
        xHat_ = value;
      }
    }

    /// <summary>Field number for the "yHat" field.</summary>
    public const int YHatFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.Vector3 yHat_;
    /// <summary>
    /// axis Y
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 YHat {
      get { return yHat_; }
      set {
        yHat_ = value;
      }
    }

    /// <summary>Field number for the "zHat" field.</summary>
    public const int ZHatFieldNumber = 4;
    private global::Garrolor.FeatureCommunication.Vector3 zHat_;
    /// <summary>
    /// axis Z
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 ZHat {
      get { return zHat_; }
      set {
        zHat_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Transformation);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Transformation other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // An absent vector equals only an absent vector, and a present one defers to Vector3
      // equality; the checks run in field order and stop at the first difference.
      if (!object.Equals(Origin, other.Origin)) return false;
      if (!object.Equals(XHat, other.XHat)) return false;
      if (!object.Equals(YHat, other.YHat)) return false;
      if (!object.Equals(ZHat, other.ZHat)) return false;
      // Unknown fields take part, so otherwise equal frames with different unrecognized data are
      // unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs the hashes of the present vectors into a start of 1, so a message with nothing set
      // hashes to 1.
      int hash = 1;
      if (origin_ != null) hash ^= Origin.GetHashCode();
      if (xHat_ != null) hash ^= XHat.GetHashCode();
      if (yHat_ != null) hash ^= YHat.GetHashCode();
      if (zHat_ != null) hash ^= ZHat.GetHashCode();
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
      if (origin_ != null) {
        // Tags 10, 18, 26 and 34 are field numbers 1 to 4, each shifted left three bits plus wire
        // type 2, so Origin through ZHat go out in field order.
        output.WriteRawTag(10);
        output.WriteMessage(Origin);
      }
      if (xHat_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(XHat);
      }
      if (yHat_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(YHat);
      }
      if (zHat_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(ZHat);
      }
      // Unrecognized fields are written after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (origin_ != null) {
        // One tag byte plus the length prefix and the body: an origin with a 15-byte body costs 1
        // + 1 + 15 = 17.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Origin);
      }
      if (xHat_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(XHat);
      }
      if (yHat_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(YHat);
      }
      if (zHat_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ZHat);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Transformation other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      if (other.origin_ != null) {
        // An absent target vector is created empty first, so the other message's vector is merged
        // into one this message owns instead of being shared.
        if (origin_ == null) {
          Origin = new global::Garrolor.FeatureCommunication.Vector3();
        }
        Origin.MergeFrom(other.Origin);
      }
      if (other.xHat_ != null) {
        if (xHat_ == null) {
          XHat = new global::Garrolor.FeatureCommunication.Vector3();
        }
        XHat.MergeFrom(other.XHat);
      }
      if (other.yHat_ != null) {
        if (yHat_ == null) {
          YHat = new global::Garrolor.FeatureCommunication.Vector3();
        }
        YHat.MergeFrom(other.YHat);
      }
      if (other.zHat_ != null) {
        if (zHat_ == null) {
          ZHat = new global::Garrolor.FeatureCommunication.Vector3();
        }
        ZHat.MergeFrom(other.ZHat);
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to InternalMergeFrom, which merges into any vectors already present.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unlisted tags, including a known field number with a different wire type, are kept
            // as unknown fields rather than rejected.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A repeated origin entry merges into the vector already read instead of replacing it;
            // the axis cases below do the same.
            if (origin_ == null) {
              Origin = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(Origin);
            break;
          }
          case 18: {
            if (xHat_ == null) {
              XHat = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(XHat);
            break;
          }
          case 26: {
            if (yHat_ == null) {
              YHat = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(YHat);
            break;
          }
          case 34: {
            if (zHat_ == null) {
              ZHat = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(ZHat);
            break;
          }
        }
      }
    }

  }

}
