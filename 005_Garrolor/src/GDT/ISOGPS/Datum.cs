/*
 * Describes a datum as a protobuf message: a 64-bit id, the feature ids that make it up, a
 * MaterialModifier enum, three free-form modifier strings and a flag. Serialization runs WriteTo →
 * InternalWriteTo, and parsing runs Parser or MergeFrom(CodedInputStream) → InternalMergeFrom.
 * Each walks the seven fields in field-number order and puts unrecognised data last. The enum's
 * field-initializer value RegardlessOfMaterial plays the part of "unset". Like a zero id, an empty
 * string or a false flag, it is skipped by the writer, the size count, the hash and the merge.
 * Equals and GetHashCode cover every field, including unknown fields kept from parsing.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Datum : pb::IMessage<Datum>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Parser used for whole-message reads; its factory yields an empty Datum whose defaults,
    /// including RegardlessOfMaterial, hold for every field the input omits.
    /// </summary>
    private static readonly pb::MessageParser<Datum> _parser = new pb::MessageParser<Datum>(() => new Datum());
    /// <summary>
    /// Null until a tag with no matching case is read; from then on it collects those fields so
    /// InternalWriteTo can emit them again after the known ones.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Datum> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Entry 0 of the shared file descriptor's message list; reflection and the JSON formatter
      // used by ToString take the field layout from it.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[0]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Datum() {
      OnConstruction();
    }

    /// <summary>
    /// Hook for another part of this partial class; with no body anywhere, the call in the
    /// constructor does nothing.
    /// </summary>
    partial void OnConstruction();

    /// <summary>
    /// Only FeatureIds needs Clone. The enum, bool and ulong are values and the strings are
    /// immutable, so the copy's list can change without touching the source.
    /// </summary>
    public Datum(Datum other) : this() {
      datumId_ = other.datumId_;
      featureIds_ = other.featureIds_.Clone();
      materialBoundaryModifier_ = other.materialBoundaryModifier_;
      filtrationModifiers_ = other.filtrationModifiers_;
      associationModifiers_ = other.associationModifiers_;
      customizationModifiers_ = other.customizationModifiers_;
      definesViewRatherThanFunction_ = other.definesViewRatherThanFunction_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Datum Clone() {
      return new Datum(this);
    }

    public const int DatumIdFieldNumber = 1;
    private ulong datumId_;
    public ulong DatumId {
      get { return datumId_; }
      set {
        datumId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 2;
    /// <summary>
    /// Tag 18 (field 2, wire type 2) means the ids are written packed: one tag and one length for
    /// the whole list, then 8 bytes per id.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(18);
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int MaterialBoundaryModifierFieldNumber = 3;
    /// <summary>
    /// This initializer value is the field's default; the code below compares against it to decide
    /// whether the field counts as set.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.MaterialModifier materialBoundaryModifier_ = global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial;
    public global::Garrolor.GDT.ISOGPS.MaterialModifier MaterialBoundaryModifier {
      get { return materialBoundaryModifier_; }
      set {
        materialBoundaryModifier_ = value;
      }
    }

    public const int FiltrationModifiersFieldNumber = 4;
    private string filtrationModifiers_ = "";
    public string FiltrationModifiers {
      get { return filtrationModifiers_; }
      set {
        // Throws on null, so every string field is at least empty; empty is the unset state and is
        // not written.
        filtrationModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int AssociationModifiersFieldNumber = 5;
    private string associationModifiers_ = "";
    public string AssociationModifiers {
      get { return associationModifiers_; }
      set {
        associationModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int CustomizationModifiersFieldNumber = 6;
    private string customizationModifiers_ = "";
    public string CustomizationModifiers {
      get { return customizationModifiers_; }
      set {
        customizationModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int DefinesViewRatherThanFunctionFieldNumber = 7;
    private bool definesViewRatherThanFunction_;
    public bool DefinesViewRatherThanFunction {
      get { return definesViewRatherThanFunction_; }
      set {
        definesViewRatherThanFunction_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Datum);
    }

    /// <summary>
    /// Compares every field in order; the list compares element by element, and the unknown-field
    /// sets must match too. Two messages that differ only in unrecognised parsed data are therefore
    /// not equal.
    /// </summary>
    public bool Equals(Datum other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (DatumId != other.DatumId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (MaterialBoundaryModifier != other.MaterialBoundaryModifier) return false;
      if (FiltrationModifiers != other.FiltrationModifiers) return false;
      if (AssociationModifiers != other.AssociationModifiers) return false;
      if (CustomizationModifiers != other.CustomizationModifiers) return false;
      if (DefinesViewRatherThanFunction != other.DefinesViewRatherThanFunction) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Default-valued fields are left out of the XOR, matching how they are left off the wire;
      // the list hash is always included.
      if (DatumId != 0UL) hash ^= DatumId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (MaterialBoundaryModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) hash ^= MaterialBoundaryModifier.GetHashCode();
      if (FiltrationModifiers.Length != 0) hash ^= FiltrationModifiers.GetHashCode();
      if (AssociationModifiers.Length != 0) hash ^= AssociationModifiers.GetHashCode();
      if (CustomizationModifiers.Length != 0) hash ^= CustomizationModifiers.GetHashCode();
      if (DefinesViewRatherThanFunction != false) hash ^= DefinesViewRatherThanFunction.GetHashCode();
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
      if (DatumId != 0UL) {
        // Tag 9 is field 1 with wire type 1, followed by the id as 8 fixed bytes.
        output.WriteRawTag(9);
        output.WriteFixed64(DatumId);
      }
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (MaterialBoundaryModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) {
        // Tag 24 is field 3 with wire type 0; the enum's integer value follows as a varint.
        output.WriteRawTag(24);
        output.WriteEnum((int) MaterialBoundaryModifier);
      }
      if (FiltrationModifiers.Length != 0) {
        // Tags 34, 42 and 50 are fields 4, 5 and 6 with wire type 2: a length prefix, then the
        // UTF-8 bytes.
        output.WriteRawTag(34);
        output.WriteString(FiltrationModifiers);
      }
      if (AssociationModifiers.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(AssociationModifiers);
      }
      if (CustomizationModifiers.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(CustomizationModifiers);
      }
      if (DefinesViewRatherThanFunction != false) {
        // Tag 56 is field 7 as a varint; only true reaches here, so the byte written is 1.
        output.WriteRawTag(56);
        output.WriteBool(DefinesViewRatherThanFunction);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (DatumId != 0UL) {
        // Tag byte plus eight data bytes. Example: DatumId 3, one feature id, an enum value from 1
        // to 127, the three strings empty and the flag true give 9 + (1 + 1 + 8) + (1 + 1) + (1 +
        // 1) = 23 bytes.
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (MaterialBoundaryModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MaterialBoundaryModifier);
      }
      if (FiltrationModifiers.Length != 0) {
        // One tag byte plus length prefix plus UTF-8 bytes; for "A" that is 1 + 1 + 1 = 3.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FiltrationModifiers);
      }
      if (AssociationModifiers.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AssociationModifiers);
      }
      if (CustomizationModifiers.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(CustomizationModifiers);
      }
      if (DefinesViewRatherThanFunction != false) {
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Datum other) {
      if (other == null) {
        return;
      }
      if (other.DatumId != 0UL) {
        DatumId = other.DatumId;
      }
      // List entries are appended, so merging repeats any id both messages hold.
      featureIds_.Add(other.featureIds_);
      // A source left at RegardlessOfMaterial never overwrites this message's setting, so a merge
      // cannot reset the enum to its default; the same holds for empty strings and a false flag.
      if (other.MaterialBoundaryModifier != global::Garrolor.GDT.ISOGPS.MaterialModifier.RegardlessOfMaterial) {
        MaterialBoundaryModifier = other.MaterialBoundaryModifier;
      }
      if (other.FiltrationModifiers.Length != 0) {
        FiltrationModifiers = other.FiltrationModifiers;
      }
      if (other.AssociationModifiers.Length != 0) {
        AssociationModifiers = other.AssociationModifiers;
      }
      if (other.CustomizationModifiers.Length != 0) {
        CustomizationModifiers = other.CustomizationModifiers;
      }
      if (other.DefinesViewRatherThanFunction != false) {
        DefinesViewRatherThanFunction = other.DefinesViewRatherThanFunction;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4, found in the low three bits, closes a group; reaching it returns from this
      // call without reading further fields.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            // A later occurrence of the same tag overwrites this value, so the last one read wins.
            DatumId = input.ReadFixed64();
            break;
          }
          case 18:
          // Both the packed form (18) and one id per tag (17) are accepted; each appends to the
          // list.
          case 17: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 24: {
            // The integer is cast without checking it against the named values, so an unrecognised
            // number is kept as is and written back unchanged.
            MaterialBoundaryModifier = (global::Garrolor.GDT.ISOGPS.MaterialModifier) input.ReadEnum();
            break;
          }
          case 34: {
            FiltrationModifiers = input.ReadString();
            break;
          }
          case 42: {
            AssociationModifiers = input.ReadString();
            break;
          }
          case 50: {
            CustomizationModifiers = input.ReadString();
            break;
          }
          case 56: {
            DefinesViewRatherThanFunction = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}
