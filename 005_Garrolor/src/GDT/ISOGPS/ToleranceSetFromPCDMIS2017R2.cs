/*
 * Holds a tolerance set made of a 64-bit id and a name, an optional SizeTolerance, a list of
 * GeometricTolerance messages, and a pattern id and pattern name. It converts the set to and from
 * the protobuf wire format. Writing runs from WriteTo into InternalWriteTo, and reading runs from
 * MergeFrom(CodedInputStream) into InternalMergeFrom, which fills an existing instance tag by tag.
 * CalculateSize has to count exactly the bytes InternalWriteTo emits. Zero ids, empty strings and
 * a null tolerance are left out of the output. Unrecognised tags are kept in _unknownFields,
 * written back out, and counted by Clone, Equals and GetHashCode.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  /// <summary>
  /// Defines a set of size tolerances and geometric tolerances that can be
  /// applied to a collection of Features.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public sealed class ToleranceSetFromPCDMIS2017R2 : pb::IMessage<ToleranceSetFromPCDMIS2017R2>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory makes an empty instance, which parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<ToleranceSetFromPCDMIS2017R2> _parser = new pb::MessageParser<ToleranceSetFromPCDMIS2017R2>(() => new ToleranceSetFromPCDMIS2017R2());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, so every use checks for null
    /// first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Starts as an empty string rather than null, so Length checks elsewhere never see null.
    /// </summary>
    private string toleranceSetName_ = "";
    /// <summary>
    /// Never null, so callers add to GeometricTolerances directly instead of assigning a new list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricTolerance> geometricTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricTolerance>();
    private string patternName_ = "";
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<ToleranceSetFromPCDMIS2017R2> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by its position in the message types of the shared
      // reflection descriptor.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[35]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceSetFromPCDMIS2017R2() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceSetFromPCDMIS2017R2(ToleranceSetFromPCDMIS2017R2 other) : this() {
      toleranceSetId_ = other.toleranceSetId_;
      toleranceSetName_ = other.toleranceSetName_;
      // The copy gets its own tolerance and geometric tolerance list, so editing the clone leaves
      // the source untouched.
      sizeTolerance_ = other.sizeTolerance_ != null ? other.sizeTolerance_.Clone() : null;
      geometricTolerances_ = other.geometricTolerances_.Clone();
      patternId_ = other.patternId_;
      patternName_ = other.patternName_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ToleranceSetFromPCDMIS2017R2 Clone() {
      return new ToleranceSetFromPCDMIS2017R2(this);
    }

    /// <summary>Field number for the "toleranceSetId" field.</summary>
    public const int ToleranceSetIdFieldNumber = 1;
    /// <summary>
    /// Defaults to 0, and 0 is treated as unset: it is not written, hashed or merged.
    /// </summary>
    private ulong toleranceSetId_;
    /// <summary>
    /// Unique identifier for this Tolerance Set
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong ToleranceSetId {
      get { return toleranceSetId_; }
      set {
        toleranceSetId_ = value;
      }
    }

    /// <summary>Field number for the "toleranceSetName" field.</summary>
    public const int ToleranceSetNameFieldNumber = 2;
    /// <summary>
    /// Unique name for this Tolerance Set
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string ToleranceSetName {
      get { return toleranceSetName_; }
      set {
        // CheckNotNull throws ArgumentNullException for null, so the name is never null, but an
        // empty string is accepted.
        toleranceSetName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "sizeTolerance" field.</summary>
    public const int SizeToleranceFieldNumber = 3;
    private global::Garrolor.GDT.ISOGPS.SizeTolerance sizeTolerance_;
    /// <summary>
    /// SizeTolerance representing the SIZE+/- for the LimitFit callout
    /// in the Size Dimension. The user can specify any lower/upper size
    /// tolerance to be applied to all Features in the Tolerance Set.
    ///
    /// The size tolerance may be supplied as:
    /// .
    /// Absolute values - min/max size limits:  (for example = 3.00/6.00)
    /// OR
    /// Differential values [DEFAULT] - usually min/max size deviation:
    /// (for example = -0.005/+0.006)
    ///
    /// This is overridden by any SIZE tolerance provided by an item in the
    /// GeometricTolerances.
    ///
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.SizeTolerance SizeTolerance {
      get { return sizeTolerance_; }
      set {
        sizeTolerance_ = value;
      }
    }

    /// <summary>Field number for the "geometricTolerances" field.</summary>
    public const int GeometricTolerancesFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4 shifted left three bits plus wire type 2 (length-delimited): (4 &lt;&lt;
    /// 3) | 2 = 34.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.GeometricTolerance> _repeated_geometricTolerances_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.GDT.ISOGPS.GeometricTolerance.Parser);
    /// <summary>
    /// The set of individual GeometricTolerance elements that belong to
    /// this ToleranceSet.
    /// (The number of Tolerances contained within should be less than
    /// or equal to the number of Features contained within this Tolerance Set)
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.GeometricTolerance> GeometricTolerances {
      get { return geometricTolerances_; }
    }

    /// <summary>Field number for the "patternId" field.</summary>
    public const int PatternIdFieldNumber = 5;
    /// <summary>
    /// Defaults to 0 like the set id and is skipped in output, hashing and merging while 0.
    /// </summary>
    private ulong patternId_;
    /// <summary>
    /// For: PCDLRN and only used for Cylindrical cloud patterns:
    /// A user provided pattern ID for the ToleranceSet
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong PatternId {
      get { return patternId_; }
      set {
        patternId_ = value;
      }
    }

    /// <summary>Field number for the "patternName" field.</summary>
    public const int PatternNameFieldNumber = 6;
    /// <summary>
    /// For: PCDLRN and only used for Cylindrical cloud patterns:
    /// A user provided pattern name for the ToleranceSet
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string PatternName {
      get { return patternName_; }
      set {
        // Rejects null the same way ToleranceSetName does.
        patternName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as ToleranceSetFromPCDMIS2017R2);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(ToleranceSetFromPCDMIS2017R2 other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (ToleranceSetId != other.ToleranceSetId) return false;
      if (ToleranceSetName != other.ToleranceSetName) return false;
      // object.Equals returns true when both tolerances are null and false when only one side is
      // null.
      if (!object.Equals(SizeTolerance, other.SizeTolerance)) return false;
      if(!geometricTolerances_.Equals(other.geometricTolerances_)) return false;
      if (PatternId != other.PatternId) return false;
      if (PatternName != other.PatternName) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in only set fields, so two equal messages always produce the same
      // hash.
      int hash = 1;
      if (ToleranceSetId != 0UL) hash ^= ToleranceSetId.GetHashCode();
      if (ToleranceSetName.Length != 0) hash ^= ToleranceSetName.GetHashCode();
      if (sizeTolerance_ != null) hash ^= SizeTolerance.GetHashCode();
      hash ^= geometricTolerances_.GetHashCode();
      if (PatternId != 0UL) hash ^= PatternId.GetHashCode();
      if (PatternName.Length != 0) hash ^= PatternName.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (ToleranceSetId != 0UL) {
        // Tag 9 is (1 << 3) | 1 for a fixed64, so the id always takes eight bytes after the tag.
        output.WriteRawTag(9);
        output.WriteFixed64(ToleranceSetId);
      }
      if (ToleranceSetName.Length != 0) {
        // Tag 18 is (2 << 3) | 2, and WriteString puts the UTF-8 byte length before the text.
        output.WriteRawTag(18);
        output.WriteString(ToleranceSetName);
      }
      if (sizeTolerance_ != null) {
        // Tag 26 is (3 << 3) | 2, with the nested message's length written ahead of it.
        output.WriteRawTag(26);
        output.WriteMessage(SizeTolerance);
      }
      // Each geometric tolerance is written with its own tag 34, and an empty list writes nothing.
      geometricTolerances_.WriteTo(ref output, _repeated_geometricTolerances_codec);
      if (PatternId != 0UL) {
        // Tag 41 is (5 << 3) | 1, another fixed64.
        output.WriteRawTag(41);
        output.WriteFixed64(PatternId);
      }
      if (PatternName.Length != 0) {
        // Tag 50 is (6 << 3) | 2, a length-delimited string.
        output.WriteRawTag(50);
        output.WriteString(PatternName);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (ToleranceSetId != 0UL) {
        // One tag byte plus the eight bytes of a fixed64 id.
        size += 1 + 8;
      }
      if (ToleranceSetName.Length != 0) {
        // ComputeStringSize counts the length prefix and the UTF-8 bytes, so only the tag byte is
        // added.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ToleranceSetName);
      }
      if (sizeTolerance_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SizeTolerance);
      }
      size += geometricTolerances_.CalculateSize(_repeated_geometricTolerances_codec);
      if (PatternId != 0UL) {
        // One tag byte plus eight bytes, the same as for the set id.
        size += 1 + 8;
      }
      if (PatternName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(PatternName);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(ToleranceSetFromPCDMIS2017R2 other) {
      if (other == null) {
        return;
      }
      // Zero ids and empty names in other cannot clear the values held here, because those count
      // as unset.
      if (other.ToleranceSetId != 0UL) {
        ToleranceSetId = other.ToleranceSetId;
      }
      if (other.ToleranceSetName.Length != 0) {
        ToleranceSetName = other.ToleranceSetName;
      }
      if (other.sizeTolerance_ != null) {
        // The tolerance is merged field by field into the existing one instead of being replaced.
        if (sizeTolerance_ == null) {
          SizeTolerance = new global::Garrolor.GDT.ISOGPS.SizeTolerance();
        }
        SizeTolerance.MergeFrom(other.SizeTolerance);
      }
      // Geometric tolerances are appended, so merging the same message twice doubles the list.
      geometricTolerances_.Add(other.geometricTolerances_);
      if (other.PatternId != 0UL) {
        PatternId = other.PatternId;
      }
      if (other.PatternName.Length != 0) {
        PatternName = other.PatternName;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the message, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags are kept rather than dropped, so a later write still carries them.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            ToleranceSetId = input.ReadFixed64();
            break;
          }
          case 18: {
            // A repeated tag 18 overwrites the name, so the last occurrence wins.
            ToleranceSetName = input.ReadString();
            break;
          }
          case 26: {
            // If tag 26 appears more than once, each occurrence merges into the same tolerance
            // instance.
            if (sizeTolerance_ == null) {
              SizeTolerance = new global::Garrolor.GDT.ISOGPS.SizeTolerance();
            }
            input.ReadMessage(SizeTolerance);
            break;
          }
          case 34: {
            // Appends the decoded entries to the list without clearing it first.
            geometricTolerances_.AddEntriesFrom(ref input, _repeated_geometricTolerances_codec);
            break;
          }
          case 41: {
            // A repeated tag 41 overwrites the pattern id, so the last occurrence wins.
            PatternId = input.ReadFixed64();
            break;
          }
          case 50: {
            PatternName = input.ReadString();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
