/*
 * Defines two protobuf message classes, FlatnessPerUnit and Flatness, that hold a tolerance id, a
 * list of feature ids and a tolerance value, plus extra enum, double or vector fields, and convert
 * them to and from the protobuf wire format. Each class keeps its values in private fields behind
 * properties. InternalWriteTo and CalculateSize walk the same fields in field-number order and
 * skip any field at its default (zero or null), so the predicted size matches the bytes written.
 * Parsing runs through MergeFrom(CodedInputStream) into InternalMergeFrom, which reads tags until
 * the input ends and keeps unrecognised tags in _unknownFields so they are written back out.
 * Equality, hashing, cloning and merging all cover the same fields, unknown fields included.
 */
#pragma warning disable 1591, 0612
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  #region Messages
  /// <summary>
  /// Message with seven fields. Fields 1 to 3 have the same wire layout as in Flatness; fields 4 to
  /// 7 add a shape enum, two extents and an optional direction vector.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class FlatnessPerUnit : pb::IMessage<FlatnessPerUnit>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One parser is shared by all callers, and its factory creates a fresh empty instance for
    /// every parse.
    /// </summary>
    private static readonly pb::MessageParser<FlatnessPerUnit> _parser = new pb::MessageParser<FlatnessPerUnit>(() => new FlatnessPerUnit());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in; null means there is nothing extra
    /// to hash, size or write.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "ToleranceId" field.</summary>
    public const int ToleranceIdFieldNumber = 1;
    /// <summary>
    /// Encoded as fixed64 (wire tag 9), so a non-zero id costs 8 bytes whatever its magnitude.
    /// </summary>
    private ulong toleranceId_;

    /// <summary>Field number for the "FeatureIds" field.</summary>
    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 is field 2 with wire type 2 (length-delimited), so writing produces one packed block
    /// of 8-byte values rather than one tag per element.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    /// <summary>
    /// Readonly and exposed without a setter, so callers change the list in place; only the copy
    /// constructor assigns it a new list.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();

    /// <summary>Field number for the "Tolerance" field.</summary>
    public const int ToleranceFieldNumber = 3;
    private double tolerance_;

    /// <summary>Field number for the "PerUnitShapeSymbol" field.</summary>
    public const int PerUnitShapeSymbolFieldNumber = 4;
    /// <summary>
    /// Enum value 0 is the default and is never written to the wire.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnitShapeSymbol perUnitShapeSymbol_ = 0;

    /// <summary>Field number for the "PerUnitExtent1" field.</summary>
    public const int PerUnitExtent1FieldNumber = 5;
    private double perUnitExtent1_;

    /// <summary>Field number for the "PerUnitExtent2" field.</summary>
    public const int PerUnitExtent2FieldNumber = 6;
    private double perUnitExtent2_;

    /// <summary>Field number for the "RectangularDirection1" field.</summary>
    public const int RectangularDirection1FieldNumber = 7;
    /// <summary>
    /// Presence is tracked by null rather than by a default value; null means the field is absent
    /// and is not serialized.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 rectangularDirection1_;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<FlatnessPerUnit> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 9 in the file descriptor's message list; it has to line up with where this message
      // is declared in the schema descriptor.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[9]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public FlatnessPerUnit() {
    }

    /// <summary>
    /// Scalars are copied by value, while the list, the nested vector and the unknown fields are
    /// cloned, so the copy shares no mutable object with the source.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public FlatnessPerUnit(FlatnessPerUnit other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      perUnitShapeSymbol_ = other.perUnitShapeSymbol_;
      perUnitExtent1_ = other.perUnitExtent1_;
      perUnitExtent2_ = other.perUnitExtent2_;
      // A null vector stays null, so an absent field in the source is still absent in the copy.
      rectangularDirection1_ = other.rectangularDirection1_ != null ? other.rectangularDirection1_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public FlatnessPerUnit Clone() {
      return new FlatnessPerUnit(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    /// <summary>
    /// No setter: replace contents with Clear and Add rather than assigning a new list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnitShapeSymbol PerUnitShapeSymbol {
      get { return perUnitShapeSymbol_; }
      set {
        perUnitShapeSymbol_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double PerUnitExtent1 {
      get { return perUnitExtent1_; }
      set {
        perUnitExtent1_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double PerUnitExtent2 {
      get { return perUnitExtent2_; }
      set {
        perUnitExtent2_ = value;
      }
    }

    /// <summary>
    /// Assigning null clears the field, after which it is neither written nor counted in the size.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.FeatureCommunication.Vector3 RectangularDirection1 {
      get { return rectangularDirection1_; }
      set {
        rectangularDirection1_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as FlatnessPerUnit);
    }

    /// <summary>
    /// Compares field by field and stops at the first difference. Doubles go through the library's
    /// bitwise comparer rather than ==, and the unknown fields must match too.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(FlatnessPerUnit other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (PerUnitShapeSymbol != other.PerUnitShapeSymbol) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent1, other.PerUnitExtent1)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(PerUnitExtent2, other.PerUnitExtent2)) return false;
      // object.Equals treats two nulls as equal and null against a vector as unequal.
      if (!object.Equals(RectangularDirection1, other.RectangularDirection1)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each field that is not at its default, so default fields add
      // nothing. Objects that Equals calls equal still get the same hash.
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (PerUnitShapeSymbol != 0) hash ^= PerUnitShapeSymbol.GetHashCode();
      if (PerUnitExtent1 != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent1);
      if (PerUnitExtent2 != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(PerUnitExtent2);
      if (rectangularDirection1_ != null) hash ^= RectangularDirection1.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Returns the message as diagnostic JSON, which is also what the DebuggerDisplay attribute
      // shows.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage calls back into InternalWriteTo through the IBufferMessage interface.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // A zero id is skipped, and a reader that sees no field 1 leaves the id at 0, so the round
      // trip still yields the same value.
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      // An empty list writes nothing; otherwise the codec writes tag 18, the byte length, then
      // each id as 8 bytes.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (Tolerance != 0D) {
        // Tag 25 is field 3 with wire type 1 (64-bit).
        output.WriteRawTag(25);
        output.WriteDouble(Tolerance);
      }
      if (PerUnitShapeSymbol != 0) {
        // Tag 32 is field 4 with wire type 0 (varint), the encoding used for enums.
        output.WriteRawTag(32);
        output.WriteEnum((int) PerUnitShapeSymbol);
      }
      if (PerUnitExtent1 != 0D) {
        // Tag 41 is field 5 and tag 49 is field 6, both with wire type 1 (64-bit).
        output.WriteRawTag(41);
        output.WriteDouble(PerUnitExtent1);
      }
      if (PerUnitExtent2 != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(PerUnitExtent2);
      }
      if (rectangularDirection1_ != null) {
        // Tag 58 is field 7 with wire type 2; WriteMessage writes the vector's length before its
        // bytes.
        output.WriteRawTag(58);
        output.WriteMessage(RectangularDirection1);
      }
      if (_unknownFields != null) {
        // Unknown fields are written after all known fields.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Has to mirror InternalWriteTo condition for condition, or the buffer sized from it will
      // not match the output. Every tag here fits in one byte, and each double or fixed64 adds 8.
      // Example: ToleranceId 5, Tolerance 0.1 and everything else default gives 9 + 9 = 18 bytes.
      int size = 0;
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (PerUnitShapeSymbol != 0) {
        // One byte for tag 32 plus the varint length of the enum's integer value, e.g. 1 + 1 = 2
        // for a value of 1.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) PerUnitShapeSymbol);
      }
      if (PerUnitExtent1 != 0D) {
        size += 1 + 8;
      }
      if (PerUnitExtent2 != 0D) {
        size += 1 + 8;
      }
      if (rectangularDirection1_ != null) {
        // One byte for tag 58; ComputeMessageSize counts both the length prefix and the nested
        // body.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(RectangularDirection1);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(FlatnessPerUnit other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Appends rather than replaces, and duplicates are kept: [1, 2] merged with [2, 3] gives [1,
      // 2, 2, 3].
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.PerUnitShapeSymbol != 0) {
        PerUnitShapeSymbol = other.PerUnitShapeSymbol;
      }
      if (other.PerUnitExtent1 != 0D) {
        PerUnitExtent1 = other.PerUnitExtent1;
      }
      if (other.PerUnitExtent2 != 0D) {
        PerUnitExtent2 = other.PerUnitExtent2;
      }
      if (other.rectangularDirection1_ != null) {
        // Creates an empty vector first so the nested merge has a target; the existing vector, if
        // any, is merged into rather than replaced.
        if (rectangularDirection1_ == null) {
          RectangularDirection1 = new global::Garrolor.FeatureCommunication.Vector3();
        }
        RectangularDirection1.MergeFrom(other.RectangularDirection1);
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads into the current instance, so fields already set are overwritten or appended to
      // rather than reset first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or of the current length-limited message, which
      // ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than dropped, so they are written back out by
            // InternalWriteTo.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Accepts both the packed form (tag 18) and single unpacked fixed64 entries (tag 17);
          // AddEntriesFrom handles whichever tag was read.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 32: {
            // The integer is cast without a range check, so a number outside the declared enum
            // members is kept as that number.
            PerUnitShapeSymbol = (global::Garrolor.GDT.ASMEY14P5.FlatnessPerUnitShapeSymbol) input.ReadEnum();
            break;
          }
          case 41: {
            PerUnitExtent1 = input.ReadDouble();
            break;
          }
          case 49: {
            PerUnitExtent2 = input.ReadDouble();
            break;
          }
          case 58: {
            // A repeated field 7 merges into the same vector instead of replacing it.
            if (rectangularDirection1_ == null) {
              RectangularDirection1 = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(RectangularDirection1);
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Same pattern as FlatnessPerUnit with five fields: fields 1 to 3 are identical, and fields 4
  /// and 5 are enums. Field 4 uses the same tag 32 as in FlatnessPerUnit but holds a different enum
  /// type, so bytes parsed into the wrong class are not rejected.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed class Flatness : pb::IMessage<Flatness>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Flatness> _parser = new pb::MessageParser<Flatness>(() => new Flatness());
    private pb::UnknownFieldSet _unknownFields;

    /// <summary>Field number for the "ToleranceId" field.</summary>
    public const int ToleranceIdFieldNumber = 1;
    private ulong toleranceId_;

    /// <summary>Field number for the "FeatureIds" field.</summary>
    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Same tag-18 packed codec as FlatnessPerUnit, so feature ids are encoded identically in both
    /// messages.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();

    /// <summary>Field number for the "Tolerance" field.</summary>
    public const int ToleranceFieldNumber = 3;
    private double tolerance_;

    /// <summary>Field number for the "MaterialConditionModifier" field.</summary>
    public const int MaterialConditionModifierFieldNumber = 4;
    /// <summary>
    /// Enum defaults of 0 here and below mean the field is not written.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MaterialModifier materialConditionModifier_ = 0;

    /// <summary>Field number for the "ToleranceZoneMathType" field.</summary>
    public const int ToleranceZoneMathTypeFieldNumber = 5;
    private global::Garrolor.GDT.ASMEY14P5.MathType toleranceZoneMathType_ = 0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<Flatness> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 10 in the file descriptor's message list, the entry right after FlatnessPerUnit's.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[10]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Flatness() {
    }

    /// <summary>
    /// Only the feature list and the unknown fields need cloning; every other field is a value
    /// type.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Flatness(Flatness other) : this() {
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      tolerance_ = other.tolerance_;
      materialConditionModifier_ = other.materialConditionModifier_;
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public Flatness Clone() {
      return new Flatness(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.MaterialModifier MaterialConditionModifier {
      get { return materialConditionModifier_; }
      set {
        materialConditionModifier_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as Flatness);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(Flatness other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (MaterialConditionModifier != other.MaterialConditionModifier) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // XORs only non-default fields into a seed of 1, matching which fields InternalWriteTo
      // emits.
      int hash = 1;
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (MaterialConditionModifier != 0) hash ^= MaterialConditionModifier.GetHashCode();
      if (ToleranceZoneMathType != 0) hash ^= ToleranceZoneMathType.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Writes in field-number order, skipping default values, then appends the unknown fields.
      if (ToleranceId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceId);
      }
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (Tolerance != 0D) {
        output.WriteRawTag(25);
        output.WriteDouble(Tolerance);
      }
      if (MaterialConditionModifier != 0) {
        output.WriteRawTag(32);
        output.WriteEnum((int) MaterialConditionModifier);
      }
      if (ToleranceZoneMathType != 0) {
        // Tag 40 is field 5 with wire type 0 (varint).
        output.WriteRawTag(40);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      // Must follow the same skip conditions as InternalWriteTo. Example: only
      // MaterialConditionModifier set to 1 gives 1 + 1 = 2 bytes.
      int size = 0;
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (MaterialConditionModifier != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MaterialConditionModifier);
      }
      if (ToleranceZoneMathType != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(Flatness other) {
      if (other == null) {
        return;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      featureIds_.Add(other.featureIds_);
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.MaterialConditionModifier != 0) {
        MaterialConditionModifier = other.MaterialConditionModifier;
      }
      if (other.ToleranceZoneMathType != 0) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Loops until ReadTag returns 0; an unknown tag goes to _unknownFields instead of stopping
      // the parse.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 25: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 32: {
            MaterialConditionModifier = (global::Garrolor.GDT.ASMEY14P5.MaterialModifier) input.ReadEnum();
            break;
          }
          // Casts without checking, so an unlisted enum number is kept as read.
          case 40: {
            ToleranceZoneMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
