/*
 * Holds two protocol buffer message types, Datum and ProjectedZone, which turn their field values
 * into the binary wire format and back through the Google.Protobuf runtime. CalculateSize must
 * count exactly the bytes that InternalWriteTo emits. WriteTo and MergeFrom(CodedInputStream) hand
 * off to the runtime, which calls back into InternalWriteTo and InternalMergeFrom. A field left at
 * its default (zero, false, empty string or the default enum member) is never written, is skipped
 * by merging and adds nothing to the hash, so a default field and an absent field look the same.
 * Tags the code does not recognize are kept in _unknownFields, so they survive a read followed by
 * a write.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  /// <summary>
  /// Message with twelve fields: a fixed64 id, a repeated list of fixed64 feature ids, two enums, a
  /// double size, a string and six flags. Each field's tag byte is (field number &lt;&lt; 3) | wire
  /// type, and every encode and decode path below relies on those tag values.
  /// </summary>
  public sealed class Datum : pb::IMessage<Datum>, pb::IBufferMessage {
    /// <summary>
    /// One parser is shared by all callers; its factory creates a fresh empty Datum for each parse,
    /// and that Datum is then filled by InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<Datum> _parser = new pb::MessageParser<Datum>(() => new Datum());
    /// <summary>
    /// Stays null until an unknown tag is read or merged in, so every use below checks for null or
    /// passes it to a helper that accepts null.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<Datum> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 0 must match Datum's position in the file descriptor's message list; ProjectedZone
      // uses index 1.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[0]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Datum() {
    }
    /// <summary>
    /// This list object is replaced only in the copy constructor, so a caller holding the
    /// FeatureIds reference sees every later add or removal.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    /// <summary>
    /// Starts as an empty string, not null, so the Length checks in GetHashCode, InternalWriteTo,
    /// CalculateSize and MergeFrom need no null test.
    /// </summary>
    private string datumCustomization_ = "";

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Datum(Datum other) : this() {
      datumId_ = other.datumId_;
      // The clone gives the copy its own list, so adding ids to one Datum leaves the other
      // unchanged; strings are immutable and the other fields are values, so plain assignment
      // suffices for them.
      featureIds_ = other.featureIds_.Clone();
      featureMathType_ = other.featureMathType_;
      materialBoundaryModifier_ = other.materialBoundaryModifier_;
      hasTranslationModifier_ = other.hasTranslationModifier_;
      hasSpecifiedMaterialBoundarySize_ = other.hasSpecifiedMaterialBoundarySize_;
      specifiedMaterialBoundarySize_ = other.specifiedMaterialBoundarySize_;
      useBasicSizeAsMaterialBoundary_ = other.useBasicSizeAsMaterialBoundary_;
      useSurfaceInterpretation_ = other.useSurfaceInterpretation_;
      datumCustomization_ = other.datumCustomization_;
      definesViewRatherThanFunction_ = other.definesViewRatherThanFunction_;
      hasBSCModifier_ = other.hasBSCModifier_;
      // Cloning a null unknown set yields null, which keeps the copy free of an empty set.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public Datum Clone() {
      return new Datum(this);
    }

    /// <summary>Field number for the "DatumId" field.</summary>
    public const int DatumIdFieldNumber = 1;
    /// <summary>
    /// Encoded as fixed64, so a nonzero id always takes 8 bytes on the wire, whatever its size.
    /// </summary>
    private ulong datumId_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong DatumId {
      get { return datumId_; }
      set {
        datumId_ = value;
      }
    }

    /// <summary>Field number for the "FeatureIds" field.</summary>
    public const int FeatureIdsFieldNumber = 2;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<ulong> FeatureIds {
      // There is no setter; callers change the ids by editing this list in place.
      get { return featureIds_; }
    }

    /// <summary>Field number for the "FeatureMathType" field.</summary>
    public const int FeatureMathTypeFieldNumber = 3;
    /// <summary>
    /// The default member marks the field as unset: it is not written, not merged and not hashed.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MathType featureMathType_ = global::Garrolor.GDT.ASMEY14P5.MathType.MtNone;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.MathType FeatureMathType {
      get { return featureMathType_; }
      set {
        featureMathType_ = value;
      }
    }

    /// <summary>Field number for the "MaterialBoundaryModifier" field.</summary>
    public const int MaterialBoundaryModifierFieldNumber = 4;
    private global::Garrolor.GDT.ASMEY14P5.MaterialModifier materialBoundaryModifier_ = global::Garrolor.GDT.ASMEY14P5.MaterialModifier.MmUnknown;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ASMEY14P5.MaterialModifier MaterialBoundaryModifier {
      get { return materialBoundaryModifier_; }
      set {
        materialBoundaryModifier_ = value;
      }
    }

    /// <summary>Field number for the "HasTranslationModifier" field.</summary>
    public const int HasTranslationModifierFieldNumber = 5;
    private bool hasTranslationModifier_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasTranslationModifier {
      get { return hasTranslationModifier_; }
      set {
        hasTranslationModifier_ = value;
      }
    }

    /// <summary>Field number for the "HasSpecifiedMaterialBoundarySize" field.</summary>
    public const int HasSpecifiedMaterialBoundarySizeFieldNumber = 6;
    private bool hasSpecifiedMaterialBoundarySize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasSpecifiedMaterialBoundarySize {
      get { return hasSpecifiedMaterialBoundarySize_; }
      set {
        hasSpecifiedMaterialBoundarySize_ = value;
      }
    }

    /// <summary>Field number for the "SpecifiedMaterialBoundarySize" field.</summary>
    public const int SpecifiedMaterialBoundarySizeFieldNumber = 7;
    private double specifiedMaterialBoundarySize_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double SpecifiedMaterialBoundarySize {
      get { return specifiedMaterialBoundarySize_; }
      set {
        specifiedMaterialBoundarySize_ = value;
      }
    }

    /// <summary>Field number for the "UseBasicSizeAsMaterialBoundary" field.</summary>
    public const int UseBasicSizeAsMaterialBoundaryFieldNumber = 8;
    private bool useBasicSizeAsMaterialBoundary_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool UseBasicSizeAsMaterialBoundary {
      get { return useBasicSizeAsMaterialBoundary_; }
      set {
        useBasicSizeAsMaterialBoundary_ = value;
      }
    }

    /// <summary>Field number for the "UseSurfaceInterpretation" field.</summary>
    public const int UseSurfaceInterpretationFieldNumber = 9;
    private bool useSurfaceInterpretation_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool UseSurfaceInterpretation {
      get { return useSurfaceInterpretation_; }
      set {
        useSurfaceInterpretation_ = value;
      }
    }

    /// <summary>Field number for the "DatumCustomization" field.</summary>
    public const int DatumCustomizationFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string DatumCustomization {
      get { return datumCustomization_; }
      set {
        // A null value throws ArgumentNullException; to clear the field, assign an empty string.
        datumCustomization_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "DefinesViewRatherThanFunction" field.</summary>
    public const int DefinesViewRatherThanFunctionFieldNumber = 11;
    private bool definesViewRatherThanFunction_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool DefinesViewRatherThanFunction {
      get { return definesViewRatherThanFunction_; }
      set {
        definesViewRatherThanFunction_ = value;
      }
    }

    /// <summary>Field number for the "HasBSCModifier" field.</summary>
    public const int HasBSCModifierFieldNumber = 12;
    private bool hasBSCModifier_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool HasBSCModifier {
      get { return hasBSCModifier_; }
      set {
        hasBSCModifier_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // The as cast yields null for any object that is not a Datum, and the typed overload then
      // returns false.
      return Equals(other as Datum);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(Datum other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      // Same-instance shortcut; it skips the field-by-field comparison below.
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DatumId != other.DatumId) return false;
      // RepeatedField equality compares elements in order, so [1,2] and [2,1] are unequal.
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (FeatureMathType != other.FeatureMathType) return false;
      if (MaterialBoundaryModifier != other.MaterialBoundaryModifier) return false;
      if (HasTranslationModifier != other.HasTranslationModifier) return false;
      if (HasSpecifiedMaterialBoundarySize != other.HasSpecifiedMaterialBoundarySize) return false;
      // Compares the raw bits of the two doubles, so two NaNs with identical bits are equal, while
      // 0.0 and -0.0 are not.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(SpecifiedMaterialBoundarySize, other.SpecifiedMaterialBoundarySize)) return false;
      if (UseBasicSizeAsMaterialBoundary != other.UseBasicSizeAsMaterialBoundary) return false;
      if (UseSurfaceInterpretation != other.UseSurfaceInterpretation) return false;
      if (DatumCustomization != other.DatumCustomization) return false;
      if (DefinesViewRatherThanFunction != other.DefinesViewRatherThanFunction) return false;
      if (HasBSCModifier != other.HasBSCModifier) return false;
      // The static object.Equals treats two null unknown sets as equal and a null set against a
      // non-null one as unequal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Each default-valued field is skipped, the same way serialization skips it; Equals compares
      // every field the hash reads, so equal messages always get equal hashes.
      int hash = 1;
      if (DatumId != 0UL) hash ^= DatumId.GetHashCode();
      // The list is hashed even when empty, so its contribution depends only on its elements and
      // their order.
      hash ^= featureIds_.GetHashCode();
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.MtNone) hash ^= FeatureMathType.GetHashCode();
      if (MaterialBoundaryModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.MmUnknown) hash ^= MaterialBoundaryModifier.GetHashCode();
      if (HasTranslationModifier != false) hash ^= HasTranslationModifier.GetHashCode();
      if (HasSpecifiedMaterialBoundarySize != false) hash ^= HasSpecifiedMaterialBoundarySize.GetHashCode();
      if (SpecifiedMaterialBoundarySize != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(SpecifiedMaterialBoundarySize);
      if (UseBasicSizeAsMaterialBoundary != false) hash ^= UseBasicSizeAsMaterialBoundary.GetHashCode();
      if (UseSurfaceInterpretation != false) hash ^= UseSurfaceInterpretation.GetHashCode();
      if (DatumCustomization.Length != 0) hash ^= DatumCustomization.GetHashCode();
      if (DefinesViewRatherThanFunction != false) hash ^= DefinesViewRatherThanFunction.GetHashCode();
      if (HasBSCModifier != false) hash ^= HasBSCModifier.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Renders the message as JSON for logging and debugging, not as the wire format.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // The runtime wraps the stream in a WriteContext and calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (DatumId != 0UL) {
        // Tag 9 is field 1 with wire type 1 (fixed 64-bit): (1 << 3) | 1.
        output.WriteRawTag(9);
        output.WriteFixed64(DatumId);
      }
      // The codec's tag 18 is field 2 with wire type 2, so all ids go out as one packed
      // length-prefixed block; an empty list writes nothing.
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.MtNone) {
        // Tag 24 is field 3 with wire type 0 (varint): (3 << 3) | 0. Fields 4, 5, 6, 8, 9, 11 and
        // 12 follow the same pattern, giving tags 32, 40, 48, 64, 72, 88 and 96.
        output.WriteRawTag(24);
        output.WriteEnum((int) FeatureMathType);
      }
      if (MaterialBoundaryModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.MmUnknown) {
        output.WriteRawTag(32);
        output.WriteEnum((int) MaterialBoundaryModifier);
      }
      if (HasTranslationModifier != false) {
        output.WriteRawTag(40);
        output.WriteBool(HasTranslationModifier);
      }
      if (HasSpecifiedMaterialBoundarySize != false) {
        output.WriteRawTag(48);
        output.WriteBool(HasSpecifiedMaterialBoundarySize);
      }
      if (SpecifiedMaterialBoundarySize != 0D) {
        // Tag 57 is field 7 with wire type 1: (7 << 3) | 1 = 57, followed by the 8 bytes of the
        // double.
        output.WriteRawTag(57);
        output.WriteDouble(SpecifiedMaterialBoundarySize);
      }
      if (UseBasicSizeAsMaterialBoundary != false) {
        output.WriteRawTag(64);
        output.WriteBool(UseBasicSizeAsMaterialBoundary);
      }
      if (UseSurfaceInterpretation != false) {
        output.WriteRawTag(72);
        output.WriteBool(UseSurfaceInterpretation);
      }
      if (DatumCustomization.Length != 0) {
        // Tag 82 is field 10 with wire type 2 (length-delimited): (10 << 3) | 2, followed by the
        // UTF-8 byte count and the bytes.
        output.WriteRawTag(82);
        output.WriteString(DatumCustomization);
      }
      if (DefinesViewRatherThanFunction != false) {
        output.WriteRawTag(88);
        output.WriteBool(DefinesViewRatherThanFunction);
      }
      if (HasBSCModifier != false) {
        output.WriteRawTag(96);
        output.WriteBool(HasBSCModifier);
      }
      if (_unknownFields != null) {
        // Unknown fields go out after all known fields, in the order they were read.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      // Must equal the number of bytes InternalWriteTo produces, because the runtime sizes its
      // output from this value; any change to one method needs the matching change in the other.
      int size = 0;
      if (DatumId != 0UL) {
        // One byte for the tag, because field numbers up to 15 fit in a single varint byte, plus 8
        // bytes of fixed64.
        size += 1 + 8;
      }
      // Packed encoding: three ids cost 1 tag byte + 1 length byte (value 24) + 24 data bytes =
      // 26; an empty list costs 0.
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.MtNone) {
        // One tag byte plus the varint length of the enum's integer value; small non-negative
        // values take 1 byte, and negative values take 10.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FeatureMathType);
      }
      if (MaterialBoundaryModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.MmUnknown) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MaterialBoundaryModifier);
      }
      if (HasTranslationModifier != false) {
        // One tag byte plus one byte for the varint true; false is never written.
        size += 1 + 1;
      }
      if (HasSpecifiedMaterialBoundarySize != false) {
        size += 1 + 1;
      }
      if (SpecifiedMaterialBoundarySize != 0D) {
        size += 1 + 8;
      }
      if (UseBasicSizeAsMaterialBoundary != false) {
        size += 1 + 1;
      }
      if (UseSurfaceInterpretation != false) {
        size += 1 + 1;
      }
      if (DatumCustomization.Length != 0) {
        // Tag byte plus the length prefix plus the UTF-8 bytes; for "abc" that is 1 + (1 + 3) = 5.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(DatumCustomization);
      }
      if (DefinesViewRatherThanFunction != false) {
        size += 1 + 1;
      }
      if (HasBSCModifier != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(Datum other) {
      // Merging from null is a no-op, not an error.
      if (other == null) {
        return;
      }
      // Only non-default values are copied, so a merge can never reset a field to its default: if
      // other.HasBSCModifier is false, a true value here stays true.
      if (other.DatumId != 0UL) {
        DatumId = other.DatumId;
      }
      // Appends rather than replaces and keeps duplicates: [1,2] merged with [2,3] gives
      // [1,2,2,3].
      featureIds_.Add(other.featureIds_);
      if (other.FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.MtNone) {
        FeatureMathType = other.FeatureMathType;
      }
      if (other.MaterialBoundaryModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.MmUnknown) {
        MaterialBoundaryModifier = other.MaterialBoundaryModifier;
      }
      if (other.HasTranslationModifier != false) {
        HasTranslationModifier = other.HasTranslationModifier;
      }
      if (other.HasSpecifiedMaterialBoundarySize != false) {
        HasSpecifiedMaterialBoundarySize = other.HasSpecifiedMaterialBoundarySize;
      }
      if (other.SpecifiedMaterialBoundarySize != 0D) {
        SpecifiedMaterialBoundarySize = other.SpecifiedMaterialBoundarySize;
      }
      if (other.UseBasicSizeAsMaterialBoundary != false) {
        UseBasicSizeAsMaterialBoundary = other.UseBasicSizeAsMaterialBoundary;
      }
      if (other.UseSurfaceInterpretation != false) {
        UseSurfaceInterpretation = other.UseSurfaceInterpretation;
      }
      if (other.DatumCustomization.Length != 0) {
        DatumCustomization = other.DatumCustomization;
      }
      if (other.DefinesViewRatherThanFunction != false) {
        DefinesViewRatherThanFunction = other.DefinesViewRatherThanFunction;
      }
      if (other.HasBSCModifier != false) {
        HasBSCModifier = other.HasBSCModifier;
      }
      // Combines both unknown sets; the result stays null only when both are null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // The runtime wraps the stream in a ParseContext and calls InternalMergeFrom below, which
      // adds to the current values rather than clearing them first.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of input or of the current length limit. A scalar field seen
      // twice is overwritten, so its last occurrence wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags with no matching case, including a known field number sent with an unexpected
            // wire type, are stored unchanged for re-emission.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            DatumId = input.ReadFixed64();
            break;
          }
          // Accepts both the packed form (tag 18) and the one-value-per-tag form (tag 17, wire
          // type 1); both append to the existing list.
          case 18:
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 24: {
            // The integer is cast without validation, so a number the enum does not name is kept
            // as that number and written back unchanged.
            FeatureMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
          case 32: {
            MaterialBoundaryModifier = (global::Garrolor.GDT.ASMEY14P5.MaterialModifier) input.ReadEnum();
            break;
          }
          case 40: {
            HasTranslationModifier = input.ReadBool();
            break;
          }
          case 48: {
            HasSpecifiedMaterialBoundarySize = input.ReadBool();
            break;
          }
          case 57: {
            SpecifiedMaterialBoundarySize = input.ReadDouble();
            break;
          }
          case 64: {
            UseBasicSizeAsMaterialBoundary = input.ReadBool();
            break;
          }
          case 72: {
            UseSurfaceInterpretation = input.ReadBool();
            break;
          }
          case 82: {
            // Reads a length-prefixed UTF-8 string; the result is never null, so the setter's null
            // check passes.
            DatumCustomization = input.ReadString();
            break;
          }
          case 88: {
            DefinesViewRatherThanFunction = input.ReadBool();
            break;
          }
          case 96: {
            HasBSCModifier = input.ReadBool();
            break;
          }
        }
      }
    }
    /// <summary>
    /// The tag given here selects the packed encoding used by WriteTo and CalculateSize for field
    /// 2.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);

  }

  /// <summary>
  /// Message with a single double field; it follows the same write, size, merge and parse scheme as
  /// Datum.
  /// </summary>
  public sealed class ProjectedZone : pb::IMessage<ProjectedZone>, pb::IBufferMessage {
    private static readonly pb::MessageParser<ProjectedZone> _parser = new pb::MessageParser<ProjectedZone>(() => new ProjectedZone());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ProjectedZone> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Index 1 must match ProjectedZone's position in the file descriptor's message list.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[1]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProjectedZone() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProjectedZone(ProjectedZone other) : this() {
      // The double is a value type, so assignment copies it; the unknown set is cloned so the two
      // instances do not share it.
      projectedDistance_ = other.projectedDistance_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ProjectedZone Clone() {
      return new ProjectedZone(this);
    }

    /// <summary>Field number for the "ProjectedDistance" field.</summary>
    public const int ProjectedDistanceFieldNumber = 1;
    private double projectedDistance_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public double ProjectedDistance {
      get { return projectedDistance_; }
      set {
        projectedDistance_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ProjectedZone);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ProjectedZone other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Bitwise comparison: NaNs with identical bits are equal, while 0.0 and -0.0 differ.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ProjectedDistance, other.ProjectedDistance)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // A zero distance is skipped, matching its omission on the wire.
      if (ProjectedDistance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ProjectedDistance);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ProjectedDistance != 0D) {
        // Tag 9 is field 1 with wire type 1: (1 << 3) | 1, followed by the 8 bytes of the double.
        output.WriteRawTag(9);
        output.WriteDouble(ProjectedDistance);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ProjectedDistance != 0D) {
        // One tag byte plus 8 bytes for the double; a zero distance costs 0.
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ProjectedZone other) {
      if (other == null) {
        return;
      }
      // A zero distance in other is not copied, so the merge cannot clear a nonzero value here.
      if (other.ProjectedDistance != 0D) {
        ProjectedDistance = other.ProjectedDistance;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute, global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Tag 9 is the only recognized tag; any other tag, including field 1 with a different
          // wire type, goes to the unknown set.
          case 9: {
            ProjectedDistance = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
