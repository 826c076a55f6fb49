/*
 * Holds five optional three-component points that describe a position's nominal start and its
 * worst form-error zone point, and moves them to and from the protobuf wire format. Each point is
 * its own Vector3 message held by reference, and null means absent, so an absent point is skipped
 * when writing, sizing, hashing and merging. Reading goes from MergeFrom(CodedInputStream) into
 * InternalMergeFrom, and writing goes from WriteTo into InternalWriteTo. CalculateSize must agree
 * byte for byte with what InternalWriteTo emits. Field numbers the reader does not recognize are
 * kept in _unknownFields and written back after the known fields, so a parse and rewrite keeps
 * them.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  /// <summary>
  /// A summary of the position: its nominal start point and the worst zone point of the
  /// form error after alignment.
  /// </summary>
  public sealed class PositionSummary : pb::IMessage<PositionSummary>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser for every instance; its factory makes an empty message that parsing then
    /// fills.
    /// </summary>
    private static readonly pb::MessageParser<PositionSummary> _parser = new pb::MessageParser<PositionSummary>(() => new PositionSummary());
    /// <summary>
    /// Stays null until a clone, merge or parse brings in unrecognized fields, which is why every
    /// use checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<PositionSummary> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 13 picks this message by its position among the messages declared in the file
      // descriptor, so it must stay in step with that order.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[13]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PositionSummary() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PositionSummary(PositionSummary other) : this() {
      // Deep copy: each present point is cloned, so changing a point on the copy leaves the source
      // untouched, and an absent point stays null.
      nominalStartPoint_ = other.nominalStartPoint_ != null ? other.nominalStartPoint_.Clone() : null;
      worstAlignedZonePoint_ = other.worstAlignedZonePoint_ != null ? other.worstAlignedZonePoint_.Clone() : null;
      alignedDeviationForWorstZonePoint_ = other.alignedDeviationForWorstZonePoint_ != null ? other.alignedDeviationForWorstZonePoint_.Clone() : null;
      nominalPointForWorstZonePoint_ = other.nominalPointForWorstZonePoint_ != null ? other.nominalPointForWorstZonePoint_.Clone() : null;
      worstZonePointProjectedToNominalStartPoint_ = other.worstZonePointProjectedToNominalStartPoint_ != null ? other.worstZonePointProjectedToNominalStartPoint_.Clone() : null;
      // Unknown fields are copied as well, so the clone writes the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public PositionSummary Clone() {
      return new PositionSummary(this);
    }

    /// <summary>Field number for the "nominalStartPoint" field.</summary>
    public const int NominalStartPointFieldNumber = 1;
    /// <summary>
    /// Field 1; null until it is set, merged or parsed, and a null value is left off the wire.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 nominalStartPoint_;
    /// <summary>
    /// nominal position start point.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 NominalStartPoint {
      get { return nominalStartPoint_; }
      set {
        nominalStartPoint_ = value;
      }
    }

    /// <summary>Field number for the "worstAlignedZonePoint" field.</summary>
    public const int WorstAlignedZonePointFieldNumber = 2;
    private global::Garrolor.FeatureCommunication.Vector3 worstAlignedZonePoint_;
    /// <summary>
    /// worst zone point of form error.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 WorstAlignedZonePoint {
      get { return worstAlignedZonePoint_; }
      set {
        worstAlignedZonePoint_ = value;
      }
    }

    /// <summary>Field number for the "alignedDeviationForWorstZonePoint" field.</summary>
    public const int AlignedDeviationForWorstZonePointFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.Vector3 alignedDeviationForWorstZonePoint_;
    /// <summary>
    /// after alignment, the zone point measurement becomes this much distance different from "nominalPointForWorstZonePoint"
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 AlignedDeviationForWorstZonePoint {
      get { return alignedDeviationForWorstZonePoint_; }
      set {
        alignedDeviationForWorstZonePoint_ = value;
      }
    }

    /// <summary>Field number for the "nominalPointForWorstZonePoint" field.</summary>
    public const int NominalPointForWorstZonePointFieldNumber = 4;
    /// <summary>
    /// The points are stored as given; nothing in this class computes one field from the others or
    /// checks that they agree.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 nominalPointForWorstZonePoint_;
    /// <summary>
    /// worstAlignedZonePoint minus alignedDeviationForWorstZonePoint.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 NominalPointForWorstZonePoint {
      get { return nominalPointForWorstZonePoint_; }
      set {
        nominalPointForWorstZonePoint_ = value;
      }
    }

    /// <summary>Field number for the "worstZonePointProjectedToNominalStartPoint" field.</summary>
    public const int WorstZonePointProjectedToNominalStartPointFieldNumber = 5;
    /// <summary>
    /// Field 5; like the other points, setting it to null removes it from the written message.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 worstZonePointProjectedToNominalStartPoint_;
    /// <summary>
    /// worstAlignedZonePoint projected onto the nominal start point.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 WorstZonePointProjectedToNominalStartPoint {
      get { return worstZonePointProjectedToNominalStartPoint_; }
      set {
        worstZonePointProjectedToNominalStartPoint_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as PositionSummary);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(PositionSummary other) {
      // A null argument compares unequal, and so does any object that is not a PositionSummary,
      // because Equals(object) passes it in as null.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals treats two absent points as equal and an absent point as unequal to a
      // present one; otherwise it defers to Vector3 equality, stopping at the first difference.
      if (!object.Equals(NominalStartPoint, other.NominalStartPoint)) return false;
      if (!object.Equals(WorstAlignedZonePoint, other.WorstAlignedZonePoint)) return false;
      if (!object.Equals(AlignedDeviationForWorstZonePoint, other.AlignedDeviationForWorstZonePoint)) return false;
      if (!object.Equals(NominalPointForWorstZonePoint, other.NominalPointForWorstZonePoint)) return false;
      if (!object.Equals(WorstZonePointProjectedToNominalStartPoint, other.WorstZonePointProjectedToNominalStartPoint)) return false;
      // Unknown fields count too, so two messages with the same points but different unrecognized
      // data are unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the hash of each present point, so a message with no points and no
      // unknown fields hashes to 1.
      int hash = 1;
      if (nominalStartPoint_ != null) hash ^= NominalStartPoint.GetHashCode();
      if (worstAlignedZonePoint_ != null) hash ^= WorstAlignedZonePoint.GetHashCode();
      if (alignedDeviationForWorstZonePoint_ != null) hash ^= AlignedDeviationForWorstZonePoint.GetHashCode();
      if (nominalPointForWorstZonePoint_ != null) hash ^= NominalPointForWorstZonePoint.GetHashCode();
      if (worstZonePointProjectedToNominalStartPoint_ != null) hash ^= WorstZonePointProjectedToNominalStartPoint.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces a JSON rendering for logs and debugging, not one meant to be parsed back.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to InternalWriteTo through the stream's buffer-based writer.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (nominalStartPoint_ != null) {
        // Tag 10 is field number 1 shifted left three bits (8) plus wire type 2 for a
        // length-prefixed message; the same rule gives 18, 26, 34 and 42 for fields 2 to 5.
        output.WriteRawTag(10);
        // WriteMessage writes the point's length first and then its bytes.
        output.WriteMessage(NominalStartPoint);
      }
      if (worstAlignedZonePoint_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(WorstAlignedZonePoint);
      }
      if (alignedDeviationForWorstZonePoint_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(AlignedDeviationForWorstZonePoint);
      }
      if (nominalPointForWorstZonePoint_ != null) {
        output.WriteRawTag(34);
        output.WriteMessage(NominalPointForWorstZonePoint);
      }
      if (worstZonePointProjectedToNominalStartPoint_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(WorstZonePointProjectedToNominalStartPoint);
      }
      // Unrecognized fields are written last, after all known fields.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (nominalStartPoint_ != null) {
        // The 1 is the single tag byte, and ComputeMessageSize adds the length prefix and the
        // body: a point with a 20-byte body costs 1 + 1 + 20 = 22, since any length under 128 fits
        // in one byte.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NominalStartPoint);
      }
      if (worstAlignedZonePoint_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(WorstAlignedZonePoint);
      }
      if (alignedDeviationForWorstZonePoint_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(AlignedDeviationForWorstZonePoint);
      }
      if (nominalPointForWorstZonePoint_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NominalPointForWorstZonePoint);
      }
      if (worstZonePointProjectedToNominalStartPoint_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(WorstZonePointProjectedToNominalStartPoint);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(PositionSummary other) {
      // Merging from null changes nothing.
      if (other == null) {
        return;
      }
      if (other.nominalStartPoint_ != null) {
        // A missing target point is created empty first, so the incoming point is merged into a
        // point this message owns rather than shared by reference.
        if (nominalStartPoint_ == null) {
          NominalStartPoint = new global::Garrolor.FeatureCommunication.Vector3();
        }
        NominalStartPoint.MergeFrom(other.NominalStartPoint);
      }
      if (other.worstAlignedZonePoint_ != null) {
        if (worstAlignedZonePoint_ == null) {
          WorstAlignedZonePoint = new global::Garrolor.FeatureCommunication.Vector3();
        }
        WorstAlignedZonePoint.MergeFrom(other.WorstAlignedZonePoint);
      }
      if (other.alignedDeviationForWorstZonePoint_ != null) {
        if (alignedDeviationForWorstZonePoint_ == null) {
          AlignedDeviationForWorstZonePoint = new global::Garrolor.FeatureCommunication.Vector3();
        }
        AlignedDeviationForWorstZonePoint.MergeFrom(other.AlignedDeviationForWorstZonePoint);
      }
      if (other.nominalPointForWorstZonePoint_ != null) {
        if (nominalPointForWorstZonePoint_ == null) {
          NominalPointForWorstZonePoint = new global::Garrolor.FeatureCommunication.Vector3();
        }
        NominalPointForWorstZonePoint.MergeFrom(other.NominalPointForWorstZonePoint);
      }
      if (other.worstZonePointProjectedToNominalStartPoint_ != null) {
        if (worstZonePointProjectedToNominalStartPoint_ == null) {
          WorstZonePointProjectedToNominalStartPoint = new global::Garrolor.FeatureCommunication.Vector3();
        }
        WorstZonePointProjectedToNominalStartPoint.MergeFrom(other.WorstZonePointProjectedToNominalStartPoint);
      }
      // Unknown fields from both messages are combined.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Delegates to InternalMergeFrom; reading into a message that already holds points merges
      // into them rather than replacing them.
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
            // Any tag not listed is kept as an unknown field instead of failing, including a known
            // field number sent with another wire type, since the switch matches the whole tag.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A second occurrence of the same field merges into the point already read instead of
            // replacing it.
            if (nominalStartPoint_ == null) {
              NominalStartPoint = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(NominalStartPoint);
            break;
          }
          case 18: {
            if (worstAlignedZonePoint_ == null) {
              WorstAlignedZonePoint = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(WorstAlignedZonePoint);
            break;
          }
          case 26: {
            if (alignedDeviationForWorstZonePoint_ == null) {
              AlignedDeviationForWorstZonePoint = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(AlignedDeviationForWorstZonePoint);
            break;
          }
          case 34: {
            if (nominalPointForWorstZonePoint_ == null) {
              NominalPointForWorstZonePoint = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(NominalPointForWorstZonePoint);
            break;
          }
          case 42: {
            if (worstZonePointProjectedToNominalStartPoint_ == null) {
              WorstZonePointProjectedToNominalStartPoint = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(WorstZonePointProjectedToNominalStartPoint);
            break;
          }
        }
      }
    }

  }

}
