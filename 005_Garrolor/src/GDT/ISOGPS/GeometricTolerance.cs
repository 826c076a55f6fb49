#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  /// <summary>
  /// Sealed message type. Besides IMessage it implements IBufferMessage, so the library's
  /// WriteRawMessage and ReadRawMessage can call the explicit InternalWriteTo and InternalMergeFrom
  /// members further down.
  /// </summary>
  public sealed class GeometricTolerance : pb::IMessage<GeometricTolerance>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser. Its factory builds an empty instance that parsing then fills through
    /// InternalMergeFrom, so every parse starts with ToleranceUnionCase at None and no unknown
    /// fields.
    /// </summary>
    private static readonly pb::MessageParser<GeometricTolerance> _parser = new pb::MessageParser<GeometricTolerance>(() => new GeometricTolerance());
    /// <summary>
    /// Holds fields read from the wire whose tags this type has no case for. It stays null until
    /// the first such tag, is written back out by InternalWriteTo, and takes part in Equals,
    /// GetHashCode and CalculateSize.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "Straightness" field.</summary>
    public const int StraightnessFieldNumber = 1;
    /// <summary>
    /// The one live member of the oneof, typed as object. Only toleranceUnionCase_ says which
    /// concrete type it holds, so the two are always changed together, as the setters and
    /// ClearToleranceUnion do.
    /// </summary>
    private object toleranceUnion_;
    /// <summary>Enum of possible cases for the "toleranceUnion" oneof.</summary>
    public enum ToleranceUnionOneofCase {
      /// <summary>
      /// None means no member is set. Every member property then returns null, and nothing from the
      /// oneof is written or sized.
      /// </summary>
      None = 0,
      Straightness = 1,
      StraightnessPerUnit = 2,
      Flatness = 3,
      FlatnessPerUnit = 4,
      Circularity = 5,
      Cylindricity = 6,
      GarrolorConicity = 7,
      CircularRunout = 8,
      TotalRunout = 9,
      Symmetry = 10,
      Concentricity = 11,
      Orientation = 12,
      Position = 13,
      ProfileOfALine = 14,
      ProfileOfASurface = 15,
      /// <summary>
      /// The only case whose field number is above 15, which is why its tag takes two bytes on the
      /// wire while every other tag takes one.
      /// </summary>
      GarrolorLineProfilePerUnit = 16,
    }
    /// <summary>
    /// Tells which member toleranceUnion_ currently holds. The default value None makes a new
    /// instance read as having no tolerance set.
    /// </summary>
    private ToleranceUnionOneofCase toleranceUnionCase_;

    /// <summary>
    /// Parsing entry point: Parser.ParseFrom creates an instance through the factory above and
    /// feeds the input into it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GeometricTolerance> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this type's descriptor by its position in the message list of the reflection class's
      // file descriptor, so the index has to follow the order of messages there. Reflection-based
      // helpers such as JsonFormatter work from this descriptor.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[22]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      // Explicit interface form, so code holding only an IMessage reaches the same static
      // descriptor.
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves the case at None and the unknown fields null. The parser factory and the copy
    /// constructor both start from here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricTolerance() {
    }

    /// <summary>
    /// Copies only the active member, through its own Clone, and assigns it through the property
    /// setter so the case follows. When the source's case is None, nothing from the oneof is copied
    /// and the new message stays empty apart from unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricTolerance(GeometricTolerance other) : this() {
      switch (other.ToleranceUnionCase) {
        case ToleranceUnionOneofCase.Straightness:
          // Assigning the clone rather than other.Straightness keeps the two messages from sharing
          // one member instance, so a later edit to one message's member does not show up in the
          // other.
          Straightness = other.Straightness.Clone();
          break;
        case ToleranceUnionOneofCase.StraightnessPerUnit:
          StraightnessPerUnit = other.StraightnessPerUnit.Clone();
          break;
        case ToleranceUnionOneofCase.Flatness:
          Flatness = other.Flatness.Clone();
          break;
        case ToleranceUnionOneofCase.FlatnessPerUnit:
          FlatnessPerUnit = other.FlatnessPerUnit.Clone();
          break;
        case ToleranceUnionOneofCase.Circularity:
          Circularity = other.Circularity.Clone();
          break;
        case ToleranceUnionOneofCase.Cylindricity:
          Cylindricity = other.Cylindricity.Clone();
          break;
        case ToleranceUnionOneofCase.GarrolorConicity:
          GarrolorConicity = other.GarrolorConicity.Clone();
          break;
        case ToleranceUnionOneofCase.CircularRunout:
          CircularRunout = other.CircularRunout.Clone();
          break;
        case ToleranceUnionOneofCase.TotalRunout:
          TotalRunout = other.TotalRunout.Clone();
          break;
        case ToleranceUnionOneofCase.Symmetry:
          Symmetry = other.Symmetry.Clone();
          break;
        case ToleranceUnionOneofCase.Concentricity:
          Concentricity = other.Concentricity.Clone();
          break;
        case ToleranceUnionOneofCase.Orientation:
          Orientation = other.Orientation.Clone();
          break;
        case ToleranceUnionOneofCase.Position:
          Position = other.Position.Clone();
          break;
        case ToleranceUnionOneofCase.ProfileOfALine:
          ProfileOfALine = other.ProfileOfALine.Clone();
          break;
        case ToleranceUnionOneofCase.ProfileOfASurface:
          ProfileOfASurface = other.ProfileOfASurface.Clone();
          break;
        case ToleranceUnionOneofCase.GarrolorLineProfilePerUnit:
          GarrolorLineProfilePerUnit = other.GarrolorLineProfilePerUnit.Clone();
          break;
      }

      // Unknown fields are copied as well, so the copy writes the same bytes as its source,
      // including tags this type does not recognise.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricTolerance Clone() {
      // Goes through the copy constructor, so the result holds the Clone of the active member
      // instead of the same instance.
      return new GeometricTolerance(this);
    }

    /// <summary>Field number for the "StraightnessPerUnit" field.</summary>
    public const int StraightnessPerUnitFieldNumber = 2;
    /// <summary>
    /// One of sixteen accessors over the shared slot. They all follow the same getter and setter
    /// rules, described here and on the lines below.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Straightness Straightness {
      // Returns the stored object only while the case is Straightness, and null otherwise.
      // toleranceUnion_ may hold another kind at that moment, so the case check is what keeps the
      // cast from failing.
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness ? (Straightness) toleranceUnion_ : null; }
      set {
        // Assigning a value replaces whichever member was active. Assigning null sets the case to
        // None and empties the slot no matter which kind was live. For example, setting
        // Straightness to null while Flatness is active also discards Flatness.
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Straightness;
      }
    }

    /// <summary>Field number for the "Flatness" field.</summary>
    public const int FlatnessFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public StraightnessPerUnit StraightnessPerUnit {
      // The cast cannot fail: this setter is the only place that stores an object together with
      // the StraightnessPerUnit case, and the value it stores has that type.
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.StraightnessPerUnit ? (StraightnessPerUnit) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.StraightnessPerUnit;
      }
    }

    /// <summary>Field number for the "FlatnessPerUnit" field.</summary>
    public const int FlatnessPerUnitFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Flatness Flatness {
      // Field 3. Its entry on the wire starts with tag byte 26, which is 3 shifted left three bits
      // with wire type 2 added.
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Flatness ? (Flatness) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Flatness;
      }
    }

    /// <summary>Field number for the "Circularity" field.</summary>
    public const int CircularityFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public FlatnessPerUnit FlatnessPerUnit {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.FlatnessPerUnit ? (FlatnessPerUnit) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.FlatnessPerUnit;
      }
    }

    /// <summary>Field number for the "Cylindricity" field.</summary>
    public const int CylindricityFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Circularity Circularity {
      // Field 5, written with tag byte 42 (5<<3|2).
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Circularity ? (Circularity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Circularity;
      }
    }

    /// <summary>Field number for the "GarrolorConicity" field.</summary>
    public const int GarrolorConicityFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Cylindricity Cylindricity {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Cylindricity ? (Cylindricity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Cylindricity;
      }
    }

    /// <summary>Field number for the "CircularRunout" field.</summary>
    public const int CircularRunoutFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GarrolorConicity GarrolorConicity {
      // Field 7, written with tag byte 58 (7<<3|2).
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorConicity ? (GarrolorConicity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.GarrolorConicity;
      }
    }

    /// <summary>Field number for the "TotalRunout" field.</summary>
    public const int TotalRunoutFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public CircularRunout CircularRunout {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.CircularRunout ? (CircularRunout) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.CircularRunout;
      }
    }

    /// <summary>Field number for the "Symmetry" field.</summary>
    public const int SymmetryFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public TotalRunout TotalRunout {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.TotalRunout ? (TotalRunout) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.TotalRunout;
      }
    }

    /// <summary>Field number for the "Concentricity" field.</summary>
    public const int ConcentricityFieldNumber = 11;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Symmetry Symmetry {
      // Field 10, written with tag byte 82 (10<<3|2).
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Symmetry ? (Symmetry) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Symmetry;
      }
    }

    /// <summary>Field number for the "Orientation" field.</summary>
    public const int OrientationFieldNumber = 12;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Concentricity Concentricity {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Concentricity ? (Concentricity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Concentricity;
      }
    }

    /// <summary>Field number for the "Position" field.</summary>
    public const int PositionFieldNumber = 13;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Orientation Orientation {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Orientation ? (Orientation) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Orientation;
      }
    }

    /// <summary>Field number for the "ProfileOfALine" field.</summary>
    public const int ProfileOfALineFieldNumber = 14;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Position Position {
      // Field 13, written with tag byte 106 (13<<3|2).
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Position ? (Position) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Position;
      }
    }

    /// <summary>Field number for the "ProfileOfASurface" field.</summary>
    public const int ProfileOfASurfaceFieldNumber = 15;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProfileOfALine ProfileOfALine {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfALine ? (ProfileOfALine) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.ProfileOfALine;
      }
    }

    /// <summary>Field number for the "GarrolorLineProfilePerUnit" field.</summary>
    public const int GarrolorLineProfilePerUnitFieldNumber = 16;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProfileOfASurface ProfileOfASurface {
      // Field 15, tag byte 122 (15<<3|2). This is the highest field number whose tag still fits in
      // one byte, since the result stays below 128.
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfASurface ? (ProfileOfASurface) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.ProfileOfASurface;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GarrolorLineProfilePerUnit GarrolorLineProfilePerUnit {
      // Field 16. Its tag value is 130, which needs two varint bytes, so InternalWriteTo,
      // CalculateSize and InternalMergeFrom each treat it differently from the other fifteen
      // kinds.
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorLineProfilePerUnit ? (GarrolorLineProfilePerUnit) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.GarrolorLineProfilePerUnit;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceUnionOneofCase ToleranceUnionCase {
      // Read-only view of the case. At most one member property is non-null at a time, so
      // switching on this value is the direct way to find out which kind is present.
      get { return toleranceUnionCase_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearToleranceUnion() {
      // Resets both parts of the oneof together. Afterwards every member property returns null,
      // and the message writes and sizes only its unknown fields.
      toleranceUnionCase_ = ToleranceUnionOneofCase.None;
      toleranceUnion_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // An argument of any other type turns into null through the as cast, so it falls into the
      // null check below and compares unequal.
      return Equals(other as GeometricTolerance);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GeometricTolerance other) {
      // A null argument is never equal, even to an empty message.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // The same instance is equal to itself without any field being compared.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive members read as null, so for each kind both sides are null unless it is the
      // active one. Two messages with different active kinds fail at whichever of their two kinds
      // comes first in this list, because object.Equals of a value and null is false.
      if (!object.Equals(Straightness, other.Straightness)) return false;
      if (!object.Equals(StraightnessPerUnit, other.StraightnessPerUnit)) return false;
      if (!object.Equals(Flatness, other.Flatness)) return false;
      if (!object.Equals(FlatnessPerUnit, other.FlatnessPerUnit)) return false;
      if (!object.Equals(Circularity, other.Circularity)) return false;
      if (!object.Equals(Cylindricity, other.Cylindricity)) return false;
      if (!object.Equals(GarrolorConicity, other.GarrolorConicity)) return false;
      if (!object.Equals(CircularRunout, other.CircularRunout)) return false;
      if (!object.Equals(TotalRunout, other.TotalRunout)) return false;
      if (!object.Equals(Symmetry, other.Symmetry)) return false;
      if (!object.Equals(Concentricity, other.Concentricity)) return false;
      if (!object.Equals(Orientation, other.Orientation)) return false;
      if (!object.Equals(Position, other.Position)) return false;
      if (!object.Equals(ProfileOfALine, other.ProfileOfALine)) return false;
      if (!object.Equals(ProfileOfASurface, other.ProfileOfASurface)) return false;
      if (!object.Equals(GarrolorLineProfilePerUnit, other.GarrolorLineProfilePerUnit)) return false;
      // Also compares the case values directly, which covers two messages whose member comparisons
      // all passed.
      if (ToleranceUnionCase != other.ToleranceUnionCase) return false;
      // Unknown fields count toward equality: messages with equal tolerances but different
      // unrecognised fields compare unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1, then XORs in the active member's hash, the case number and the unknown
      // fields. For example, with Flatness active and no unknown fields the result is 1 ^
      // Flatness.GetHashCode() ^ 3. Equals compares the same three parts, so equal messages get
      // equal hashes.
      int hash = 1;
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness) hash ^= Straightness.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.StraightnessPerUnit) hash ^= StraightnessPerUnit.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Flatness) hash ^= Flatness.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.FlatnessPerUnit) hash ^= FlatnessPerUnit.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Circularity) hash ^= Circularity.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Cylindricity) hash ^= Cylindricity.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorConicity) hash ^= GarrolorConicity.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.CircularRunout) hash ^= CircularRunout.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.TotalRunout) hash ^= TotalRunout.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Symmetry) hash ^= Symmetry.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Concentricity) hash ^= Concentricity.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Orientation) hash ^= Orientation.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Position) hash ^= Position.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfALine) hash ^= ProfileOfALine.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfASurface) hash ^= ProfileOfASurface.GetHashCode();
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorLineProfilePerUnit) hash ^= GarrolorLineProfilePerUnit.GetHashCode();
      // Mixes in the case number, so an empty message with case None gives 1 ^ 0 = 1 when there
      // are no unknown fields.
      hash ^= (int) toleranceUnionCase_;
      // A null unknown-field set adds nothing, which matches Equals treating two null sets as
      // equal.
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON text through the library's diagnostic formatter, using the
      // descriptor to name the fields.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Passes the stream to WriteRawMessage, which calls InternalWriteTo below with a
      // WriteContext over that stream.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Each tag byte is the field number shifted left three bits, combined with wire type 2 for
      // length-delimited data: field 1 gives 1<<3|2 = 10. WriteMessage then writes the member's
      // length followed by its bytes. Only the block that matches the case runs, so at most one
      // member reaches the output.
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness) {
        output.WriteRawTag(10);
        output.WriteMessage(Straightness);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.StraightnessPerUnit) {
        output.WriteRawTag(18);
        output.WriteMessage(StraightnessPerUnit);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Flatness) {
        output.WriteRawTag(26);
        output.WriteMessage(Flatness);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.FlatnessPerUnit) {
        output.WriteRawTag(34);
        output.WriteMessage(FlatnessPerUnit);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Circularity) {
        output.WriteRawTag(42);
        output.WriteMessage(Circularity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Cylindricity) {
        output.WriteRawTag(50);
        output.WriteMessage(Cylindricity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorConicity) {
        output.WriteRawTag(58);
        output.WriteMessage(GarrolorConicity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.CircularRunout) {
        output.WriteRawTag(66);
        output.WriteMessage(CircularRunout);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.TotalRunout) {
        output.WriteRawTag(74);
        output.WriteMessage(TotalRunout);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Symmetry) {
        output.WriteRawTag(82);
        output.WriteMessage(Symmetry);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Concentricity) {
        output.WriteRawTag(90);
        output.WriteMessage(Concentricity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Orientation) {
        output.WriteRawTag(98);
        output.WriteMessage(Orientation);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Position) {
        output.WriteRawTag(106);
        output.WriteMessage(Position);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfALine) {
        output.WriteRawTag(114);
        output.WriteMessage(ProfileOfALine);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfASurface) {
        output.WriteRawTag(122);
        output.WriteMessage(ProfileOfASurface);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorLineProfilePerUnit) {
        // Field 16 gives 16<<3|2 = 130, which does not fit in seven bits, so the tag is written as
        // two varint bytes. The first is the low seven bits, 2, with the continuation bit set (128
        // + 2 = 130), and the second is 130 >> 7 = 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(GarrolorLineProfilePerUnit);
      }
      // Unknown fields are written after the oneof member, so a message parsed with unrecognised
      // tags writes them back instead of dropping them.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must agree byte for byte with InternalWriteTo, because the library uses this figure as the
      // length prefix when this message is written nested inside another. Each term adds the tag
      // length to ComputeMessageSize, which counts both the member's length prefix and its body.
      int size = 0;
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness) {
        // One tag byte is enough for fields 1 to 15, whose tags 10 through 122 are all below 128.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Straightness);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.StraightnessPerUnit) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(StraightnessPerUnit);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Flatness) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Flatness);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.FlatnessPerUnit) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(FlatnessPerUnit);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Circularity) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Circularity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Cylindricity) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Cylindricity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorConicity) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(GarrolorConicity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.CircularRunout) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(CircularRunout);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.TotalRunout) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(TotalRunout);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Symmetry) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Symmetry);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Concentricity) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Concentricity);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Orientation) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Orientation);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Position) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Position);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfALine) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProfileOfALine);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfASurface) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProfileOfASurface);
      }
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorLineProfilePerUnit) {
        // Two bytes for the tag, matching the 130, 1 pair that InternalWriteTo writes for field
        // 16.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(GarrolorLineProfilePerUnit);
      }
      if (_unknownFields != null) {
        // Adds the encoded size of the stored unknown fields, which InternalWriteTo writes after
        // the member.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GeometricTolerance other) {
      // A null source is ignored and leaves this message unchanged, with no exception.
      if (other == null) {
        return;
      }
      // Only the source's active member is merged. If that kind is not active here, its getter
      // returns null, so a new empty member is created and its setter replaces whatever was
      // active. If the kind is already active, the source's fields are merged into the existing
      // instance. A source whose case is None changes nothing except unknown fields.
      switch (other.ToleranceUnionCase) {
        case ToleranceUnionOneofCase.Straightness:
          if (Straightness == null) {
            // Example: this message holds Flatness and the source holds Straightness. Straightness
            // reads null here, so a new one is assigned, the case becomes Straightness and
            // Flatness is dropped. The source's values are then merged into the new member.
            Straightness = new global::Garrolor.GDT.ISOGPS.Straightness();
          }
          Straightness.MergeFrom(other.Straightness);
          break;
        case ToleranceUnionOneofCase.StraightnessPerUnit:
          if (StraightnessPerUnit == null) {
            StraightnessPerUnit = new global::Garrolor.GDT.ISOGPS.StraightnessPerUnit();
          }
          StraightnessPerUnit.MergeFrom(other.StraightnessPerUnit);
          break;
        case ToleranceUnionOneofCase.Flatness:
          if (Flatness == null) {
            Flatness = new global::Garrolor.GDT.ISOGPS.Flatness();
          }
          Flatness.MergeFrom(other.Flatness);
          break;
        case ToleranceUnionOneofCase.FlatnessPerUnit:
          if (FlatnessPerUnit == null) {
            FlatnessPerUnit = new global::Garrolor.GDT.ISOGPS.FlatnessPerUnit();
          }
          FlatnessPerUnit.MergeFrom(other.FlatnessPerUnit);
          break;
        case ToleranceUnionOneofCase.Circularity:
          if (Circularity == null) {
            Circularity = new global::Garrolor.GDT.ISOGPS.Circularity();
          }
          Circularity.MergeFrom(other.Circularity);
          break;
        case ToleranceUnionOneofCase.Cylindricity:
          if (Cylindricity == null) {
            Cylindricity = new global::Garrolor.GDT.ISOGPS.Cylindricity();
          }
          Cylindricity.MergeFrom(other.Cylindricity);
          break;
        case ToleranceUnionOneofCase.GarrolorConicity:
          if (GarrolorConicity == null) {
            GarrolorConicity = new global::Garrolor.GDT.ISOGPS.GarrolorConicity();
          }
          GarrolorConicity.MergeFrom(other.GarrolorConicity);
          break;
        case ToleranceUnionOneofCase.CircularRunout:
          if (CircularRunout == null) {
            CircularRunout = new global::Garrolor.GDT.ISOGPS.CircularRunout();
          }
          CircularRunout.MergeFrom(other.CircularRunout);
          break;
        case ToleranceUnionOneofCase.TotalRunout:
          if (TotalRunout == null) {
            TotalRunout = new global::Garrolor.GDT.ISOGPS.TotalRunout();
          }
          TotalRunout.MergeFrom(other.TotalRunout);
          break;
        case ToleranceUnionOneofCase.Symmetry:
          if (Symmetry == null) {
            Symmetry = new global::Garrolor.GDT.ISOGPS.Symmetry();
          }
          Symmetry.MergeFrom(other.Symmetry);
          break;
        case ToleranceUnionOneofCase.Concentricity:
          if (Concentricity == null) {
            Concentricity = new global::Garrolor.GDT.ISOGPS.Concentricity();
          }
          Concentricity.MergeFrom(other.Concentricity);
          break;
        case ToleranceUnionOneofCase.Orientation:
          if (Orientation == null) {
            Orientation = new global::Garrolor.GDT.ISOGPS.Orientation();
          }
          Orientation.MergeFrom(other.Orientation);
          break;
        case ToleranceUnionOneofCase.Position:
          if (Position == null) {
            Position = new global::Garrolor.GDT.ISOGPS.Position();
          }
          Position.MergeFrom(other.Position);
          break;
        case ToleranceUnionOneofCase.ProfileOfALine:
          if (ProfileOfALine == null) {
            ProfileOfALine = new global::Garrolor.GDT.ISOGPS.ProfileOfALine();
          }
          ProfileOfALine.MergeFrom(other.ProfileOfALine);
          break;
        case ToleranceUnionOneofCase.ProfileOfASurface:
          if (ProfileOfASurface == null) {
            ProfileOfASurface = new global::Garrolor.GDT.ISOGPS.ProfileOfASurface();
          }
          ProfileOfASurface.MergeFrom(other.ProfileOfASurface);
          break;
        case ToleranceUnionOneofCase.GarrolorLineProfilePerUnit:
          if (GarrolorLineProfilePerUnit == null) {
            GarrolorLineProfilePerUnit = new global::Garrolor.GDT.ISOGPS.GarrolorLineProfilePerUnit();
          }
          GarrolorLineProfilePerUnit.MergeFrom(other.GarrolorLineProfilePerUnit);
          break;
      }

      // The source's unknown fields are added to this message's set, and a set is created if this
      // message had none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Passes the stream to ReadRawMessage, which drives InternalMergeFrom below. Reading merges
      // into the current contents instead of clearing them first.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 once the input is used up, which ends the loop. Each nonzero tag packs
      // the field number and wire type the same way InternalWriteTo writes them.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags with no matching case are kept in the unknown-field set instead of being
            // rejected. This includes a known field number sent with another wire type: field 1 as
            // a varint arrives as tag 8, not 10.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // A fresh instance is built, seeded with the current Straightness if that kind is
            // already active, then filled from the input. Repeated field-1 entries therefore merge
            // into one value. A field-1 entry after some other kind replaces that kind, because
            // the setter switches the case, so the last kind read wins.
            global::Garrolor.GDT.ISOGPS.Straightness subBuilder = new global::Garrolor.GDT.ISOGPS.Straightness();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness) {
              subBuilder.MergeFrom(Straightness);
            }
            // ReadMessage reads the length prefix and parses exactly that many bytes into the
            // builder before control returns to this loop.
            input.ReadMessage(subBuilder);
            // Assigning through the property is what updates toleranceUnionCase_. Storing the
            // builder straight into toleranceUnion_ would leave the case pointing at the previous
            // kind.
            Straightness = subBuilder;
            break;
          }
          case 18: {
            global::Garrolor.GDT.ISOGPS.StraightnessPerUnit subBuilder = new global::Garrolor.GDT.ISOGPS.StraightnessPerUnit();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.StraightnessPerUnit) {
              subBuilder.MergeFrom(StraightnessPerUnit);
            }
            input.ReadMessage(subBuilder);
            StraightnessPerUnit = subBuilder;
            break;
          }
          case 26: {
            global::Garrolor.GDT.ISOGPS.Flatness subBuilder = new global::Garrolor.GDT.ISOGPS.Flatness();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Flatness) {
              subBuilder.MergeFrom(Flatness);
            }
            input.ReadMessage(subBuilder);
            Flatness = subBuilder;
            break;
          }
          case 34: {
            global::Garrolor.GDT.ISOGPS.FlatnessPerUnit subBuilder = new global::Garrolor.GDT.ISOGPS.FlatnessPerUnit();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.FlatnessPerUnit) {
              subBuilder.MergeFrom(FlatnessPerUnit);
            }
            input.ReadMessage(subBuilder);
            FlatnessPerUnit = subBuilder;
            break;
          }
          case 42: {
            global::Garrolor.GDT.ISOGPS.Circularity subBuilder = new global::Garrolor.GDT.ISOGPS.Circularity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Circularity) {
              subBuilder.MergeFrom(Circularity);
            }
            input.ReadMessage(subBuilder);
            Circularity = subBuilder;
            break;
          }
          case 50: {
            global::Garrolor.GDT.ISOGPS.Cylindricity subBuilder = new global::Garrolor.GDT.ISOGPS.Cylindricity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Cylindricity) {
              subBuilder.MergeFrom(Cylindricity);
            }
            input.ReadMessage(subBuilder);
            Cylindricity = subBuilder;
            break;
          }
          case 58: {
            global::Garrolor.GDT.ISOGPS.GarrolorConicity subBuilder = new global::Garrolor.GDT.ISOGPS.GarrolorConicity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorConicity) {
              subBuilder.MergeFrom(GarrolorConicity);
            }
            input.ReadMessage(subBuilder);
            GarrolorConicity = subBuilder;
            break;
          }
          case 66: {
            global::Garrolor.GDT.ISOGPS.CircularRunout subBuilder = new global::Garrolor.GDT.ISOGPS.CircularRunout();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.CircularRunout) {
              subBuilder.MergeFrom(CircularRunout);
            }
            input.ReadMessage(subBuilder);
            CircularRunout = subBuilder;
            break;
          }
          case 74: {
            global::Garrolor.GDT.ISOGPS.TotalRunout subBuilder = new global::Garrolor.GDT.ISOGPS.TotalRunout();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.TotalRunout) {
              subBuilder.MergeFrom(TotalRunout);
            }
            input.ReadMessage(subBuilder);
            TotalRunout = subBuilder;
            break;
          }
          case 82: {
            global::Garrolor.GDT.ISOGPS.Symmetry subBuilder = new global::Garrolor.GDT.ISOGPS.Symmetry();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Symmetry) {
              subBuilder.MergeFrom(Symmetry);
            }
            input.ReadMessage(subBuilder);
            Symmetry = subBuilder;
            break;
          }
          case 90: {
            global::Garrolor.GDT.ISOGPS.Concentricity subBuilder = new global::Garrolor.GDT.ISOGPS.Concentricity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Concentricity) {
              subBuilder.MergeFrom(Concentricity);
            }
            input.ReadMessage(subBuilder);
            Concentricity = subBuilder;
            break;
          }
          case 98: {
            global::Garrolor.GDT.ISOGPS.Orientation subBuilder = new global::Garrolor.GDT.ISOGPS.Orientation();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Orientation) {
              subBuilder.MergeFrom(Orientation);
            }
            input.ReadMessage(subBuilder);
            Orientation = subBuilder;
            break;
          }
          case 106: {
            global::Garrolor.GDT.ISOGPS.Position subBuilder = new global::Garrolor.GDT.ISOGPS.Position();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Position) {
              subBuilder.MergeFrom(Position);
            }
            input.ReadMessage(subBuilder);
            Position = subBuilder;
            break;
          }
          case 114: {
            global::Garrolor.GDT.ISOGPS.ProfileOfALine subBuilder = new global::Garrolor.GDT.ISOGPS.ProfileOfALine();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfALine) {
              subBuilder.MergeFrom(ProfileOfALine);
            }
            input.ReadMessage(subBuilder);
            ProfileOfALine = subBuilder;
            break;
          }
          case 122: {
            global::Garrolor.GDT.ISOGPS.ProfileOfASurface subBuilder = new global::Garrolor.GDT.ISOGPS.ProfileOfASurface();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfASurface) {
              subBuilder.MergeFrom(ProfileOfASurface);
            }
            input.ReadMessage(subBuilder);
            ProfileOfASurface = subBuilder;
            break;
          }
          // ReadTag hands back the two bytes written for field 16 as the single decoded value 130,
          // so this case label is 130 rather than a byte pair.
          case 130: {
            global::Garrolor.GDT.ISOGPS.GarrolorLineProfilePerUnit subBuilder = new global::Garrolor.GDT.ISOGPS.GarrolorLineProfilePerUnit();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorLineProfilePerUnit) {
              subBuilder.MergeFrom(GarrolorLineProfilePerUnit);
            }
            input.ReadMessage(subBuilder);
            // As with every other kind, the setter makes GarrolorLineProfilePerUnit the active
            // member and discards any other kind parsed earlier in the same input.
            GarrolorLineProfilePerUnit = subBuilder;
            break;
          }
        }
      }
    }
  }

}

#endregion Designer generated code
