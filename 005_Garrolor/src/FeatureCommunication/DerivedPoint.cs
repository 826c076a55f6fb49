/*
 * Holds one optional Vector3 message as field 1 and converts it to and from the protobuf wire
 * format. Reading enters through MergeFrom(CodedInputStream) and continues in InternalMergeFrom.
 * Writing enters through WriteTo and continues in InternalWriteTo. CalculateSize must agree byte
 * for byte with what InternalWriteTo emits. Tags the parser does not recognise are kept in
 * _unknownFields and written back out, so they survive a read and write round trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class DerivedPoint : pb::IMessage<DerivedPoint>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The parser is shared across parses, and its factory gives each parse a fresh DerivedPoint
    /// for InternalMergeFrom to fill.
    /// </summary>
    private static readonly pb::MessageParser<DerivedPoint> _parser = new pb::MessageParser<DerivedPoint>(() => new DerivedPoint());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<DerivedPoint> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is looked up by its position in the reflection file's message list, so this
      // index must match that list's order.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[8]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public DerivedPoint() {
      OnConstruction();
    }

    partial void OnConstruction();

    public DerivedPoint(DerivedPoint other) : this() {
      // Calls the nested message's Clone instead of reusing other's reference, and a null Center
      // stays null.
      center_ = other.center_ != null ? other.center_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public DerivedPoint Clone() {
      return new DerivedPoint(this);
    }

    public const int CenterFieldNumber = 1;
    private global::Garrolor.FeatureCommunication.Vector3 center_;
    public global::Garrolor.FeatureCommunication.Vector3 Center {
      get { return center_; }
      set {
        center_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as DerivedPoint);
    }

    public bool Equals(DerivedPoint other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals counts two nulls as equal and a null against a set Center as unequal. Only
      // when both are set does it call Vector3's own Equals.
      if (!object.Equals(Center, other.Center)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // The hash starts at 1 and XORs in only the parts that are present, so an unset Center
      // leaves it unchanged.
      if (center_ != null) hash ^= Center.GetHashCode();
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
        // Tag 10 is field 1 with wire type 2 (length-delimited): (1 << 3) | 2.
        output.WriteRawTag(10);
        output.WriteMessage(Center);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (center_ != null) {
        // Adds one byte for tag 10 plus the nested message's size, which includes its length
        // prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Center);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(DerivedPoint other) {
      if (other == null) {
        return;
      }
      if (other.center_ != null) {
        // Merges into the existing Center field by field instead of replacing it. A new Vector3 is
        // created only when this side has none.
        if (center_ == null) {
          Center = new global::Garrolor.FeatureCommunication.Vector3();
        }
        Center.MergeFrom(other.Center);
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
            // A repeated tag 10 in the input merges into the same Center instead of starting a new
            // one.
            if (center_ == null) {
              Center = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(Center);
            break;
          }
        }
      }
    }

  }

}
