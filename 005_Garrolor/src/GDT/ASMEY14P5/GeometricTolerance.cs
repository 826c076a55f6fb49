/*
 * Holds one geometric tolerance as a Protocol Buffers message whose content is a single choice
 * among sixteen tolerance kinds, each a nested message of its own. All sixteen properties share
 * one object slot and one case field, so setting any of them replaces the previous choice.
 * Copying, equality, hashing, sizing, writing, merging and parsing each check the case first to
 * find the one active kind. Writing emits a tag and the length-prefixed nested message for that
 * kind, then any unrecognized fields kept from earlier parsing or merging. Parsing reads tags
 * until the input ends and merges repeated occurrences of the same kind.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  #region Messages
  /// <summary>
  ///ASME-Y14p5 Geometric Tolerances
  /// </summary>
  public sealed class GeometricTolerance : pb::IMessage<GeometricTolerance>, pb::IBufferMessage {
    /// <summary>
    /// One shared, read-only parser for the type; its factory lambda gives every parse a fresh,
    /// empty GeometricTolerance to fill, so parsing never touches an existing instance.
    /// </summary>
    private static readonly pb::MessageParser<GeometricTolerance> _parser = new pb::MessageParser<GeometricTolerance>(() => new GeometricTolerance());
    /// <summary>
    /// Stays null until a field with an unrecognized tag is read or merged in. It is kept so that
    /// writing the message out again reproduces those bytes, and it takes part in copying,
    /// equality, hashing and size calculation.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Entry point for building instances from serialized data, for example through the parser's
    /// ParseFrom methods, which end up in InternalMergeFrom below.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<GeometricTolerance> Parser { get { return _parser; } }

    /// <summary>
    /// The descriptor is fetched by position, index 19, from the message list of the reflection
    /// class for the whole schema file. The index therefore depends on the order of messages in
    /// that file and must match it.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[19]; }
    }

    /// <summary>
    /// The IMessage version returns the same static descriptor, so code that reflects over a
    /// message through the interface sees the same type information as code that uses the class
    /// directly.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// A new message has no tolerance chosen (case None) and no unknown fields, so it serializes to
    /// zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricTolerance() {
    }

    /// <summary>
    /// Deep copy constructor: only the active member is cloned, through its own Clone, and the
    /// unknown fields are cloned as well. When the source has no tolerance (case None), no branch
    /// runs and the copy also stays empty.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricTolerance(GeometricTolerance other) : this() {
      // The switch is needed because only the active kind has an object; the property for any
      // other kind returns null, and calling Clone on it would throw.
      switch (other.ToleranceUnionCase) {
        case ToleranceUnionOneofCase.Straightness:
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

      // Copying the unknown fields means the copy writes exactly the same bytes as the source,
      // including fields this type does not recognize.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns an independent copy built by the copy constructor above; assigning a different
    /// tolerance kind on the copy leaves the original's choice unchanged.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public GeometricTolerance Clone() {
      return new GeometricTolerance(this);
    }

    /// <summary>Field number for the "straightness" field.</summary>
    public const int StraightnessFieldNumber = 1;
    /// <summary>
    /// Accessor rule shared by all sixteen kinds: the getter returns the stored object only while
    /// the case says this kind is active, and returns null otherwise. The setter overwrites the
    /// shared slot, so, for example, assigning Flatness and then Straightness leaves Flatness
    /// reading as null.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Straightness Straightness {
      // The cast cannot fail when the slot was filled through the setters, because every setter
      // stores the object and its matching case together.
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness ? (global::Garrolor.GDT.ASMEY14P5.Straightness) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        // Assigning null clears the whole choice (case None) instead of recording a null member,
        // so a null getter result always means this kind is not set.
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Straightness;
      }
    }

    /// <summary>Field number for the "straightness_per_unit" field.</summary>
    public const int StraightnessPerUnitFieldNumber = 2;
    /// <summary>
    /// Same rule as Straightness: assigning a non-null value here discards whichever of the other
    /// fifteen kinds was held before.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.StraightnessPerUnit StraightnessPerUnit {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.StraightnessPerUnit ? (global::Garrolor.GDT.ASMEY14P5.StraightnessPerUnit) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.StraightnessPerUnit;
      }
    }

    /// <summary>Field number for the "flatness" field.</summary>
    public const int FlatnessFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Flatness Flatness {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Flatness ? (global::Garrolor.GDT.ASMEY14P5.Flatness) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Flatness;
      }
    }

    /// <summary>Field number for the "flatness_per_unit" field.</summary>
    public const int FlatnessPerUnitFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnit FlatnessPerUnit {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.FlatnessPerUnit ? (global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnit) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.FlatnessPerUnit;
      }
    }

    /// <summary>Field number for the "circularity" field.</summary>
    public const int CircularityFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Circularity Circularity {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Circularity ? (global::Garrolor.GDT.ASMEY14P5.Circularity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Circularity;
      }
    }

    /// <summary>Field number for the "cylindricity" field.</summary>
    public const int CylindricityFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Cylindricity Cylindricity {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Cylindricity ? (global::Garrolor.GDT.ASMEY14P5.Cylindricity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Cylindricity;
      }
    }

    /// <summary>Field number for the "garrolor_conicity" field.</summary>
    public const int GarrolorConicityFieldNumber = 7;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.GarrolorConicity GarrolorConicity {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorConicity ? (global::Garrolor.GDT.ASMEY14P5.GarrolorConicity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.GarrolorConicity;
      }
    }

    /// <summary>Field number for the "circular_runout" field.</summary>
    public const int CircularRunoutFieldNumber = 8;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.CircularRunout CircularRunout {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.CircularRunout ? (global::Garrolor.GDT.ASMEY14P5.CircularRunout) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.CircularRunout;
      }
    }

    /// <summary>Field number for the "total_runout" field.</summary>
    public const int TotalRunoutFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.TotalRunout TotalRunout {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.TotalRunout ? (global::Garrolor.GDT.ASMEY14P5.TotalRunout) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.TotalRunout;
      }
    }

    /// <summary>Field number for the "symmetry" field.</summary>
    public const int SymmetryFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Symmetry Symmetry {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Symmetry ? (global::Garrolor.GDT.ASMEY14P5.Symmetry) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Symmetry;
      }
    }

    /// <summary>Field number for the "concentricity" field.</summary>
    public const int ConcentricityFieldNumber = 11;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Concentricity Concentricity {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Concentricity ? (global::Garrolor.GDT.ASMEY14P5.Concentricity) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Concentricity;
      }
    }

    /// <summary>Field number for the "orientation" field.</summary>
    public const int OrientationFieldNumber = 12;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Orientation Orientation {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Orientation ? (global::Garrolor.GDT.ASMEY14P5.Orientation) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Orientation;
      }
    }

    /// <summary>Field number for the "position" field.</summary>
    public const int PositionFieldNumber = 13;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.Position Position {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.Position ? (global::Garrolor.GDT.ASMEY14P5.Position) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.Position;
      }
    }

    /// <summary>Field number for the "profile_of_a_line" field.</summary>
    public const int ProfileOfALineFieldNumber = 14;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.ProfileOfALine ProfileOfALine {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfALine ? (global::Garrolor.GDT.ASMEY14P5.ProfileOfALine) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.ProfileOfALine;
      }
    }

    /// <summary>Field number for the "profile_of_a_surface" field.</summary>
    public const int ProfileOfASurfaceFieldNumber = 15;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.ProfileOfASurface ProfileOfASurface {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfASurface ? (global::Garrolor.GDT.ASMEY14P5.ProfileOfASurface) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.ProfileOfASurface;
      }
    }

    /// <summary>Field number for the "garrolor_line_profile_per_unit" field.</summary>
    public const int GarrolorLineProfilePerUnitFieldNumber = 16;
    /// <summary>
    /// This is the only kind whose field number exceeds 15, which is why its tag takes two bytes
    /// when written and when counted in CalculateSize.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.GarrolorLineProfilePerUnit GarrolorLineProfilePerUnit {
      get { return toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorLineProfilePerUnit ? (global::Garrolor.GDT.ASMEY14P5.GarrolorLineProfilePerUnit) toleranceUnion_ : null; }
      set {
        toleranceUnion_ = value;
        toleranceUnionCase_ = value == null ? ToleranceUnionOneofCase.None : ToleranceUnionOneofCase.GarrolorLineProfilePerUnit;
      }
    }

    /// <summary>
    /// Single storage slot for whichever tolerance kind is active; it is typed as object because it
    /// can hold any of the sixteen nested message types, with toleranceUnionCase_ telling which.
    /// </summary>
    private object toleranceUnion_;
    /// <summary>Enum of possible cases for the "tolerance_union" oneof.</summary>
    public enum ToleranceUnionOneofCase {
      /// <summary>
      /// None is the default value and means no tolerance chosen; every other value equals the
      /// field number of its kind, for example Position = 13 matching PositionFieldNumber.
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
      GarrolorLineProfilePerUnit = 16,
    }
    /// <summary>
    /// Starts at None, matching the null slot above; the two fields change together only in the
    /// setters and in ClearToleranceUnion.
    /// </summary>
    private ToleranceUnionOneofCase toleranceUnionCase_ = ToleranceUnionOneofCase.None;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceUnionOneofCase ToleranceUnionCase {
      // Read-only view of the case; the only way to change it is through the sixteen setters,
      // ClearToleranceUnion, or a merge or parse that calls those setters.
      get { return toleranceUnionCase_; }
    }

    /// <summary>
    /// Resets the case and the slot together; afterwards every kind's getter returns null and
    /// nothing but unknown fields is written.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void ClearToleranceUnion() {
      toleranceUnionCase_ = ToleranceUnionOneofCase.None;
      toleranceUnion_ = null;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as-cast turns any object that is not a GeometricTolerance into null, which the typed
      // overload below reports as not equal.
      return Equals(other as GeometricTolerance);
    }

    /// <summary>
    /// Value equality: null is unequal, the same reference is equal, and otherwise the sixteen
    /// kinds, the case and the unknown fields must all match.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(GeometricTolerance other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Because inactive kinds read as null, two messages holding the same kind compare null with
      // null fifteen times and let the active member's own Equals decide; messages holding
      // different kinds fail at the first kind where one side is non-null.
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
      if (ToleranceUnionCase != other.ToleranceUnionCase) return false;
      // With two arguments this is the static object.Equals, so two absent unknown-field sets
      // count as equal and an absent set never equals a present one.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// The hash starts at 1, is XORed with the active member's hash and then with the case number,
    /// and finally with the unknown fields if present. For an empty message with no unknown fields
    /// the result is 1 ^ 0 = 1. Equal messages feed identical inputs, so they hash alike.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Each kind's hash is read only when that kind is active; reading an inactive one would
      // return null and throw on GetHashCode.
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
      // Mixing in the case number lets the chosen kind itself affect the hash, not only the
      // member's contents.
      hash ^= (int) toleranceUnionCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces the library's diagnostic JSON text for the message, for use in logs and debugging
      // output.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the library, which calls InternalWriteTo below through the
      // IBufferMessage interface.
      output.WriteRawMessage(this);
    }
    /// <summary>
    /// Only one of these independent checks can match, because the case holds a single value. Each
    /// writes a tag and then the member as a length-prefixed message. The tag is the field number
    /// shifted left by three bits, ORed with wire type 2 for length-delimited data: field 1 gives 8
    /// + 2 = 10, and field 15 gives 120 + 2 = 122.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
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
        // Field 16 gives 128 + 2 = 130. Since that exceeds 127, the varint needs two bytes: the
        // low seven bits (2) with the continuation bit set, which is 130, then the remaining bits,
        // which is 1.
        output.WriteRawTag(130, 1);
        output.WriteMessage(GarrolorLineProfilePerUnit);
      }
      // Unknown fields are written after the known field, so data this type does not recognize
      // survives a read-and-write cycle.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must count exactly the bytes InternalWriteTo writes, because enclosing messages use this
    /// figure for their length prefixes. ComputeMessageSize covers the member's length prefix and
    /// body, and the added 1 is the single-byte tag used by fields 1 to 15.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // With case None and no unknown fields the result stays 0, matching the empty output of
      // InternalWriteTo.
      int size = 0;
      if (toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness) {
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
        // Two bytes here for the two-byte tag of field 16 (130, 1); any change to a tag in
        // InternalWriteTo has to be mirrored in these counts.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(GarrolorLineProfilePerUnit);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Merges another message into this one. A null argument is ignored. If the other message has
    /// no tolerance, only its unknown fields are merged. If it holds the same kind as this one, its
    /// contents merge into the existing member; if it holds a different kind, this message switches
    /// to that kind.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(GeometricTolerance other) {
      if (other == null) {
        return;
      }
      switch (other.ToleranceUnionCase) {
        case ToleranceUnionOneofCase.Straightness:
          // The getter returns null both when nothing is set and when another kind is active; for
          // example, if this holds Flatness and the other holds Straightness, a new Straightness
          // is assigned here and the Flatness is dropped.
          if (Straightness == null) {
            Straightness = new global::Garrolor.GDT.ASMEY14P5.Straightness();
          }
          // The other message's object is never stored directly; its contents are merged into this
          // message's own instance.
          Straightness.MergeFrom(other.Straightness);
          break;
        case ToleranceUnionOneofCase.StraightnessPerUnit:
          if (StraightnessPerUnit == null) {
            StraightnessPerUnit = new global::Garrolor.GDT.ASMEY14P5.StraightnessPerUnit();
          }
          StraightnessPerUnit.MergeFrom(other.StraightnessPerUnit);
          break;
        case ToleranceUnionOneofCase.Flatness:
          if (Flatness == null) {
            Flatness = new global::Garrolor.GDT.ASMEY14P5.Flatness();
          }
          Flatness.MergeFrom(other.Flatness);
          break;
        case ToleranceUnionOneofCase.FlatnessPerUnit:
          if (FlatnessPerUnit == null) {
            FlatnessPerUnit = new global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnit();
          }
          FlatnessPerUnit.MergeFrom(other.FlatnessPerUnit);
          break;
        case ToleranceUnionOneofCase.Circularity:
          if (Circularity == null) {
            Circularity = new global::Garrolor.GDT.ASMEY14P5.Circularity();
          }
          Circularity.MergeFrom(other.Circularity);
          break;
        case ToleranceUnionOneofCase.Cylindricity:
          if (Cylindricity == null) {
            Cylindricity = new global::Garrolor.GDT.ASMEY14P5.Cylindricity();
          }
          Cylindricity.MergeFrom(other.Cylindricity);
          break;
        case ToleranceUnionOneofCase.GarrolorConicity:
          if (GarrolorConicity == null) {
            GarrolorConicity = new global::Garrolor.GDT.ASMEY14P5.GarrolorConicity();
          }
          GarrolorConicity.MergeFrom(other.GarrolorConicity);
          break;
        case ToleranceUnionOneofCase.CircularRunout:
          if (CircularRunout == null) {
            CircularRunout = new global::Garrolor.GDT.ASMEY14P5.CircularRunout();
          }
          CircularRunout.MergeFrom(other.CircularRunout);
          break;
        case ToleranceUnionOneofCase.TotalRunout:
          if (TotalRunout == null) {
            TotalRunout = new global::Garrolor.GDT.ASMEY14P5.TotalRunout();
          }
          TotalRunout.MergeFrom(other.TotalRunout);
          break;
        case ToleranceUnionOneofCase.Symmetry:
          if (Symmetry == null) {
            Symmetry = new global::Garrolor.GDT.ASMEY14P5.Symmetry();
          }
          Symmetry.MergeFrom(other.Symmetry);
          break;
        case ToleranceUnionOneofCase.Concentricity:
          if (Concentricity == null) {
            Concentricity = new global::Garrolor.GDT.ASMEY14P5.Concentricity();
          }
          Concentricity.MergeFrom(other.Concentricity);
          break;
        case ToleranceUnionOneofCase.Orientation:
          if (Orientation == null) {
            Orientation = new global::Garrolor.GDT.ASMEY14P5.Orientation();
          }
          Orientation.MergeFrom(other.Orientation);
          break;
        case ToleranceUnionOneofCase.Position:
          if (Position == null) {
            Position = new global::Garrolor.GDT.ASMEY14P5.Position();
          }
          Position.MergeFrom(other.Position);
          break;
        case ToleranceUnionOneofCase.ProfileOfALine:
          if (ProfileOfALine == null) {
            ProfileOfALine = new global::Garrolor.GDT.ASMEY14P5.ProfileOfALine();
          }
          ProfileOfALine.MergeFrom(other.ProfileOfALine);
          break;
        case ToleranceUnionOneofCase.ProfileOfASurface:
          if (ProfileOfASurface == null) {
            ProfileOfASurface = new global::Garrolor.GDT.ASMEY14P5.ProfileOfASurface();
          }
          ProfileOfASurface.MergeFrom(other.ProfileOfASurface);
          break;
        case ToleranceUnionOneofCase.GarrolorLineProfilePerUnit:
          if (GarrolorLineProfilePerUnit == null) {
            GarrolorLineProfilePerUnit = new global::Garrolor.GDT.ASMEY14P5.GarrolorLineProfilePerUnit();
          }
          GarrolorLineProfilePerUnit.MergeFrom(other.GarrolorLineProfilePerUnit);
          break;
      }

      // The other message's unknown fields are combined with this message's own rather than
      // replacing them.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Hands the stream to the library, which calls InternalMergeFrom below; the data is merged
      // into the current state instead of clearing it first.
      input.ReadRawMessage(this);
    }
    /// <summary>
    /// Reads fields one tag at a time and routes each recognized tag to its tolerance kind.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 when the input, or the current length-limited nested message, is
      // exhausted, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed below goes to the unknown fields, including a known field number
            // sent with another wire type; for example, tag 8 (field 1 as a varint) is kept as
            // unknown instead of being read as Straightness.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Pattern for every kind: a fresh builder is made and, if the same kind is already
          // active, its current contents are merged in first, so repeated occurrences of field 1
          // combine. The stream data is then merged on top, and the assignment sets the case,
          // discarding any other kind read earlier.
          case 10: {
            global::Garrolor.GDT.ASMEY14P5.Straightness subBuilder = new global::Garrolor.GDT.ASMEY14P5.Straightness();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Straightness) {
              subBuilder.MergeFrom(Straightness);
            }
            // Reads the length prefix, then fills the builder from exactly that many bytes.
            input.ReadMessage(subBuilder);
            Straightness = subBuilder;
            break;
          }
          case 18: {
            global::Garrolor.GDT.ASMEY14P5.StraightnessPerUnit subBuilder = new global::Garrolor.GDT.ASMEY14P5.StraightnessPerUnit();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.StraightnessPerUnit) {
              subBuilder.MergeFrom(StraightnessPerUnit);
            }
            input.ReadMessage(subBuilder);
            StraightnessPerUnit = subBuilder;
            break;
          }
          case 26: {
            global::Garrolor.GDT.ASMEY14P5.Flatness subBuilder = new global::Garrolor.GDT.ASMEY14P5.Flatness();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Flatness) {
              subBuilder.MergeFrom(Flatness);
            }
            input.ReadMessage(subBuilder);
            Flatness = subBuilder;
            break;
          }
          case 34: {
            global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnit subBuilder = new global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnit();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.FlatnessPerUnit) {
              subBuilder.MergeFrom(FlatnessPerUnit);
            }
            input.ReadMessage(subBuilder);
            FlatnessPerUnit = subBuilder;
            break;
          }
          case 42: {
            global::Garrolor.GDT.ASMEY14P5.Circularity subBuilder = new global::Garrolor.GDT.ASMEY14P5.Circularity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Circularity) {
              subBuilder.MergeFrom(Circularity);
            }
            input.ReadMessage(subBuilder);
            Circularity = subBuilder;
            break;
          }
          case 50: {
            global::Garrolor.GDT.ASMEY14P5.Cylindricity subBuilder = new global::Garrolor.GDT.ASMEY14P5.Cylindricity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Cylindricity) {
              subBuilder.MergeFrom(Cylindricity);
            }
            input.ReadMessage(subBuilder);
            Cylindricity = subBuilder;
            break;
          }
          case 58: {
            global::Garrolor.GDT.ASMEY14P5.GarrolorConicity subBuilder = new global::Garrolor.GDT.ASMEY14P5.GarrolorConicity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorConicity) {
              subBuilder.MergeFrom(GarrolorConicity);
            }
            input.ReadMessage(subBuilder);
            GarrolorConicity = subBuilder;
            break;
          }
          case 66: {
            global::Garrolor.GDT.ASMEY14P5.CircularRunout subBuilder = new global::Garrolor.GDT.ASMEY14P5.CircularRunout();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.CircularRunout) {
              subBuilder.MergeFrom(CircularRunout);
            }
            input.ReadMessage(subBuilder);
            CircularRunout = subBuilder;
            break;
          }
          case 74: {
            global::Garrolor.GDT.ASMEY14P5.TotalRunout subBuilder = new global::Garrolor.GDT.ASMEY14P5.TotalRunout();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.TotalRunout) {
              subBuilder.MergeFrom(TotalRunout);
            }
            input.ReadMessage(subBuilder);
            TotalRunout = subBuilder;
            break;
          }
          case 82: {
            global::Garrolor.GDT.ASMEY14P5.Symmetry subBuilder = new global::Garrolor.GDT.ASMEY14P5.Symmetry();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Symmetry) {
              subBuilder.MergeFrom(Symmetry);
            }
            input.ReadMessage(subBuilder);
            Symmetry = subBuilder;
            break;
          }
          case 90: {
            global::Garrolor.GDT.ASMEY14P5.Concentricity subBuilder = new global::Garrolor.GDT.ASMEY14P5.Concentricity();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Concentricity) {
              subBuilder.MergeFrom(Concentricity);
            }
            input.ReadMessage(subBuilder);
            Concentricity = subBuilder;
            break;
          }
          case 98: {
            global::Garrolor.GDT.ASMEY14P5.Orientation subBuilder = new global::Garrolor.GDT.ASMEY14P5.Orientation();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Orientation) {
              subBuilder.MergeFrom(Orientation);
            }
            input.ReadMessage(subBuilder);
            Orientation = subBuilder;
            break;
          }
          case 106: {
            global::Garrolor.GDT.ASMEY14P5.Position subBuilder = new global::Garrolor.GDT.ASMEY14P5.Position();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.Position) {
              subBuilder.MergeFrom(Position);
            }
            input.ReadMessage(subBuilder);
            Position = subBuilder;
            break;
          }
          case 114: {
            global::Garrolor.GDT.ASMEY14P5.ProfileOfALine subBuilder = new global::Garrolor.GDT.ASMEY14P5.ProfileOfALine();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfALine) {
              subBuilder.MergeFrom(ProfileOfALine);
            }
            input.ReadMessage(subBuilder);
            ProfileOfALine = subBuilder;
            break;
          }
          case 122: {
            global::Garrolor.GDT.ASMEY14P5.ProfileOfASurface subBuilder = new global::Garrolor.GDT.ASMEY14P5.ProfileOfASurface();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.ProfileOfASurface) {
              subBuilder.MergeFrom(ProfileOfASurface);
            }
            input.ReadMessage(subBuilder);
            ProfileOfASurface = subBuilder;
            break;
          }
          // 130 is the full tag value for field 16; it arrives as the two bytes 130, 1, which
          // ReadTag decodes back to 130.
          case 130: {
            global::Garrolor.GDT.ASMEY14P5.GarrolorLineProfilePerUnit subBuilder = new global::Garrolor.GDT.ASMEY14P5.GarrolorLineProfilePerUnit();
            if (toleranceUnionCase_ == ToleranceUnionOneofCase.GarrolorLineProfilePerUnit) {
              subBuilder.MergeFrom(GarrolorLineProfilePerUnit);
            }
            input.ReadMessage(subBuilder);
            GarrolorLineProfilePerUnit = subBuilder;
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
