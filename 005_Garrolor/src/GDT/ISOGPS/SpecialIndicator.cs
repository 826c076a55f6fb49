/*
 * Holds a special indicator, which is a SpecialIndicatorSymbol plus an optional Datum and an
 * optional DefinedAngle, and converts it to and from the protobuf wire format. The two nested
 * messages use null to mean absent, while the symbol has no absent state: ParallelTo is its
 * default, is not written, and is what a reader gets when the field is missing. Serialization,
 * size calculation, merge and parse each walk the same three fields in field-number order, with
 * unknown tags kept in _unknownFields and written last.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SpecialIndicator : pb::IMessage<SpecialIndicator>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<SpecialIndicator> _parser = new pb::MessageParser<SpecialIndicator>(() => new SpecialIndicator());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<SpecialIndicator> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Position 2 in the shared ISOGPSCommunicationReflection message list; it must match that
      // descriptor's order for reflection and ToString to describe this type.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[2]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SpecialIndicator() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// The enum is copied by value and each present nested message is cloned, so the copy shares no
    /// mutable state; absent ones stay null.
    /// </summary>
    public SpecialIndicator(SpecialIndicator other) : this() {
      specialIndicatorSymbol_ = other.specialIndicatorSymbol_;
      datum_ = other.datum_ != null ? other.datum_.Clone() : null;
      definedAngle_ = other.definedAngle_ != null ? other.definedAngle_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public SpecialIndicator Clone() {
      return new SpecialIndicator(this);
    }

    public const int SpecialIndicatorSymbolFieldNumber = 1;
    /// <summary>
    /// Starts at ParallelTo, the value treated as default everywhere below, so setting ParallelTo
    /// explicitly looks the same on the wire as never setting it.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol specialIndicatorSymbol_ = global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol.ParallelTo;
    public global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol SpecialIndicatorSymbol {
      get { return specialIndicatorSymbol_; }
      set {
        specialIndicatorSymbol_ = value;
      }
    }

    public const int DatumFieldNumber = 2;
    private global::Garrolor.GDT.ISOGPS.Datum datum_;
    /// <summary>
    /// The setter accepts null, which clears the field; there is no separate presence flag.
    /// </summary>
    public global::Garrolor.GDT.ISOGPS.Datum Datum {
      get { return datum_; }
      set {
        datum_ = value;
      }
    }

    public const int DefinedAngleFieldNumber = 3;
    private global::Garrolor.GDT.ISOGPS.DefinedAngle definedAngle_;
    public global::Garrolor.GDT.ISOGPS.DefinedAngle DefinedAngle {
      get { return definedAngle_; }
      set {
        definedAngle_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as SpecialIndicator);
    }

    public bool Equals(SpecialIndicator other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SpecialIndicatorSymbol != other.SpecialIndicatorSymbol) return false;
      // object.Equals treats two nulls as equal and a null against a present message as unequal,
      // and otherwise defers to the nested message's own Equals.
      if (!object.Equals(Datum, other.Datum)) return false;
      if (!object.Equals(DefinedAngle, other.DefinedAngle)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (SpecialIndicatorSymbol != global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol.ParallelTo) hash ^= SpecialIndicatorSymbol.GetHashCode();
      // A present but empty Datum still hashes in, matching Equals, which treats empty and absent
      // as different.
      if (datum_ != null) hash ^= Datum.GetHashCode();
      if (definedAngle_ != null) hash ^= DefinedAngle.GetHashCode();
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
      if (SpecialIndicatorSymbol != global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol.ParallelTo) {
        // Tag 8 is field 1 with wire type 0 (varint), and the enum is written as its integer
        // value.
        output.WriteRawTag(8);
        output.WriteEnum((int) SpecialIndicatorSymbol);
      }
      if (datum_ != null) {
        // Tags 18 and 26 are fields 2 and 3 with wire type 2; WriteMessage writes the nested size
        // before the bytes, so a present but empty Datum still costs 2 bytes.
        output.WriteRawTag(18);
        output.WriteMessage(Datum);
      }
      if (definedAngle_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(DefinedAngle);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (SpecialIndicatorSymbol != global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol.ParallelTo) {
        // ComputeEnumSize is the varint size of the integer value; a negative value takes ten
        // bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) SpecialIndicatorSymbol);
      }
      if (datum_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Datum);
      }
      if (definedAngle_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DefinedAngle);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Nested messages are merged field by field rather than replaced: a missing Datum here is
    /// first created empty and then other's Datum is merged into it, so fields set only on this
    /// side survive. A null other is ignored.
    /// </summary>
    public void MergeFrom(SpecialIndicator other) {
      if (other == null) {
        return;
      }
      if (other.SpecialIndicatorSymbol != global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol.ParallelTo) {
        SpecialIndicatorSymbol = other.SpecialIndicatorSymbol;
      }
      if (other.datum_ != null) {
        if (datum_ == null) {
          Datum = new global::Garrolor.GDT.ISOGPS.Datum();
        }
        Datum.MergeFrom(other.Datum);
      }
      if (other.definedAngle_ != null) {
        if (definedAngle_ == null) {
          DefinedAngle = new global::Garrolor.GDT.ISOGPS.DefinedAngle();
        }
        DefinedAngle.MergeFrom(other.DefinedAngle);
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
          case 8: {
            // The integer is cast without a range check, so a value the enum does not name is kept
            // as that number and written back unchanged.
            SpecialIndicatorSymbol = (global::Garrolor.GDT.ISOGPS.SpecialIndicatorSymbol) input.ReadEnum();
            break;
          }
          case 18: {
            // If field 2 appears more than once, later occurrences merge into the Datum already
            // read rather than replacing it; field 3 below behaves the same.
            if (datum_ == null) {
              Datum = new global::Garrolor.GDT.ISOGPS.Datum();
            }
            input.ReadMessage(Datum);
            break;
          }
          case 26: {
            if (definedAngle_ == null) {
              DefinedAngle = new global::Garrolor.GDT.ISOGPS.DefinedAngle();
            }
            input.ReadMessage(DefinedAngle);
            break;
          }
        }
      }
    }

  }

}
