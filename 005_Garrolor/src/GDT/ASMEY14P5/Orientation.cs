/*
 * Holds one orientation tolerance record as a protocol buffer message and converts it to and from
 * the protobuf wire format. It has thirteen fields, each kept in a private backing field behind a
 * plain property. Two of the fields are repeated lists, and three are nested messages that stay
 * null until they are set or read. Parsing runs from MergeFrom(CodedInputStream) into
 * InternalMergeFrom, and writing runs from WriteTo into InternalWriteTo. CalculateSize must count
 * exactly the bytes that InternalWriteTo emits. A scalar or enum field holding its default value
 * is left off the wire, skipped in the hash and not copied by MergeFrom, so for those fields
 * "default" and "unset" cannot be told apart.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ASMEY14P5 {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Orientation : pb::IMessage<Orientation>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser that builds each instance through the parameterless constructor, so
    /// OnConstruction also runs for parsed messages.
    /// </summary>
    private static readonly pb::MessageParser<Orientation> _parser = new pb::MessageParser<Orientation>(() => new Orientation());
    /// <summary>
    /// Collects fields read from input whose tags this class does not handle. It stays null until
    /// such a field arrives, and it is written back out after the known fields, so that data
    /// survives a parse and a rewrite.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Orientation> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 17 picks this message out of the message types of the file descriptor, so it has to
      // match the position of this message in that descriptor.
      get { return global::Garrolor.GDT.ASMEY14P5.ASMEY14P5CommunicationReflection.Descriptor.MessageTypes[17]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Orientation() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Copy constructor behind Clone. Scalars and enums are copied by value, and both repeated
    /// fields are cloned so that each copy owns its own list. Each nested message is cloned when
    /// present and left null otherwise.
    /// </summary>
    public Orientation(Orientation other) : this() {
      orientationSymbol_ = other.orientationSymbol_;
      toleranceId_ = other.toleranceId_;
      featureIds_ = other.featureIds_.Clone();
      toleranceZoneShapeSymbol_ = other.toleranceZoneShapeSymbol_;
      specifiedToleranceZoneDirection_ = other.specifiedToleranceZoneDirection_ != null ? other.specifiedToleranceZoneDirection_.Clone() : null;
      tolerance_ = other.tolerance_;
      materialConditionModifier_ = other.materialConditionModifier_;
      projectedZone_ = other.projectedZone_ != null ? other.projectedZone_.Clone() : null;
      toleranceTangentPlane_ = other.toleranceTangentPlane_;
      featureMathType_ = other.featureMathType_;
      datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
      toleranceZoneMathType_ = other.toleranceZoneMathType_;
      datumCoordinateSystem_ = other.datumCoordinateSystem_ != null ? other.datumCoordinateSystem_.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Orientation Clone() {
      return new Orientation(this);
    }

    public const int OrientationSymbolFieldNumber = 1;
    /// <summary>
    /// Starts at Parallelism, which is the enum's zero value. Writing, hashing and merging all
    /// treat Parallelism as unset, so a message holding it carries no field 1 on the wire.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol orientationSymbol_ = global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol.Parallelism;
    public global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol OrientationSymbol {
      get { return orientationSymbol_; }
      set {
        orientationSymbol_ = value;
      }
    }

    public const int ToleranceIdFieldNumber = 2;
    /// <summary>
    /// Written as fixed64 under tag 17, which is field 2 shifted left 3 bits plus wire type 1. A
    /// non-zero id therefore costs 9 bytes, as CalculateSize counts.
    /// </summary>
    private ulong toleranceId_;
    public ulong ToleranceId {
      get { return toleranceId_; }
      set {
        toleranceId_ = value;
      }
    }

    public const int FeatureIdsFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 with wire type 2, so the ids are written as one packed length-delimited
    /// block. For three ids that is 1 tag byte, 1 length byte and 24 bytes of data.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
        = pb::FieldCodec.ForFixed64(26);
    /// <summary>
    /// Readonly and exposed only through a getter. Callers edit the list in place but cannot
    /// replace it, which is why Equals, GetHashCode and MergeFrom can call into it without a null
    /// check.
    /// </summary>
    private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> FeatureIds {
      get { return featureIds_; }
    }

    public const int ToleranceZoneShapeSymbolFieldNumber = 4;
    /// <summary>
    /// None is the value treated as unset here, so it is neither written nor hashed, and it never
    /// overwrites a set value during a merge.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol toleranceZoneShapeSymbol_ = global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None;
    public global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol ToleranceZoneShapeSymbol {
      get { return toleranceZoneShapeSymbol_; }
      set {
        toleranceZoneShapeSymbol_ = value;
      }
    }

    public const int SpecifiedToleranceZoneDirectionFieldNumber = 5;
    /// <summary>
    /// Null means the direction is absent. It is only written, hashed or merged when it is
    /// non-null.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Vector3 specifiedToleranceZoneDirection_;
    public global::Garrolor.FeatureCommunication.Vector3 SpecifiedToleranceZoneDirection {
      get { return specifiedToleranceZoneDirection_; }
      set {
        specifiedToleranceZoneDirection_ = value;
      }
    }

    public const int ToleranceFieldNumber = 6;
    /// <summary>
    /// Equals compares this value bit by bit, so two NaNs with the same bits are equal while 0.0
    /// and -0.0 are not. On write, -0.0 compares equal to 0D and is omitted just like 0.0.
    /// </summary>
    private double tolerance_;
    public double Tolerance {
      get { return tolerance_; }
      set {
        tolerance_ = value;
      }
    }

    public const int MaterialConditionModifierFieldNumber = 7;
    /// <summary>
    /// RegardlessOfMaterial is the value that every check in this class treats as unset. It is
    /// therefore never written, and it never replaces a set value in MergeFrom.
    /// </summary>
    private global::Garrolor.GDT.ASMEY14P5.MaterialModifier materialConditionModifier_ = global::Garrolor.GDT.ASMEY14P5.MaterialModifier.RegardlessOfMaterial;
    public global::Garrolor.GDT.ASMEY14P5.MaterialModifier MaterialConditionModifier {
      get { return materialConditionModifier_; }
      set {
        materialConditionModifier_ = value;
      }
    }

    public const int ProjectedZoneFieldNumber = 8;
    private global::Garrolor.GDT.ASMEY14P5.ProjectedZone projectedZone_;
    public global::Garrolor.GDT.ASMEY14P5.ProjectedZone ProjectedZone {
      get { return projectedZone_; }
      set {
        projectedZone_ = value;
      }
    }

    public const int ToleranceTangentPlaneFieldNumber = 9;
    /// <summary>
    /// Only true is written: tag 72 followed by a single byte, which gives the 2 bytes counted in
    /// CalculateSize.
    /// </summary>
    private bool toleranceTangentPlane_;
    public bool ToleranceTangentPlane {
      get { return toleranceTangentPlane_; }
      set {
        toleranceTangentPlane_ = value;
      }
    }

    public const int FeatureMathTypeFieldNumber = 10;
    private global::Garrolor.GDT.ASMEY14P5.MathType featureMathType_ = global::Garrolor.GDT.ASMEY14P5.MathType.Default;
    public global::Garrolor.GDT.ASMEY14P5.MathType FeatureMathType {
      get { return featureMathType_; }
      set {
        featureMathType_ = value;
      }
    }

    public const int DatumReferenceFrameFieldNumber = 11;
    /// <summary>
    /// Tag 90 is field 11 with wire type 2. Each Datum is written as its own length-delimited entry
    /// under this tag and read back with the Datum parser.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ASMEY14P5.Datum> _repeated_datumReferenceFrame_codec
        = pb::FieldCodec.ForMessage(90, global::Garrolor.GDT.ASMEY14P5.Datum.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum>();
    public pbc::RepeatedField<global::Garrolor.GDT.ASMEY14P5.Datum> DatumReferenceFrame {
      get { return datumReferenceFrame_; }
    }

    public const int ToleranceZoneMathTypeFieldNumber = 12;
    private global::Garrolor.GDT.ASMEY14P5.MathType toleranceZoneMathType_ = global::Garrolor.GDT.ASMEY14P5.MathType.Default;
    public global::Garrolor.GDT.ASMEY14P5.MathType ToleranceZoneMathType {
      get { return toleranceZoneMathType_; }
      set {
        toleranceZoneMathType_ = value;
      }
    }

    public const int DatumCoordinateSystemFieldNumber = 13;
    /// <summary>
    /// Null when absent. Both MergeFrom and parsing create it on demand and then merge into it.
    /// </summary>
    private global::Garrolor.FeatureCommunication.Transformation datumCoordinateSystem_;
    public global::Garrolor.FeatureCommunication.Transformation DatumCoordinateSystem {
      get { return datumCoordinateSystem_; }
      set {
        datumCoordinateSystem_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Orientation);
    }

    /// <summary>
    /// Compares fields in declaration order and stops at the first difference. Repeated fields are
    /// compared by their own Equals, nested messages through object.Equals (which treats two nulls
    /// as equal), and unknown fields last.
    /// </summary>
    public bool Equals(Orientation other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (OrientationSymbol != other.OrientationSymbol) return false;
      if (ToleranceId != other.ToleranceId) return false;
      if(!featureIds_.Equals(other.featureIds_)) return false;
      if (ToleranceZoneShapeSymbol != other.ToleranceZoneShapeSymbol) return false;
      if (!object.Equals(SpecifiedToleranceZoneDirection, other.SpecifiedToleranceZoneDirection)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
      if (MaterialConditionModifier != other.MaterialConditionModifier) return false;
      if (!object.Equals(ProjectedZone, other.ProjectedZone)) return false;
      if (ToleranceTangentPlane != other.ToleranceTangentPlane) return false;
      if (FeatureMathType != other.FeatureMathType) return false;
      if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
      if (ToleranceZoneMathType != other.ToleranceZoneMathType) return false;
      if (!object.Equals(DatumCoordinateSystem, other.DatumCoordinateSystem)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// XORs the hashes of non-default fields into a seed of 1; fields at their default add nothing.
    /// Both lists are always mixed in, even when empty. Because Equals compares the same values,
    /// equal messages produce equal hashes.
    /// </summary>
    public override int GetHashCode() {
      int hash = 1;
      if (OrientationSymbol != global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol.Parallelism) hash ^= OrientationSymbol.GetHashCode();
      if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
      hash ^= featureIds_.GetHashCode();
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) hash ^= ToleranceZoneShapeSymbol.GetHashCode();
      if (specifiedToleranceZoneDirection_ != null) hash ^= SpecifiedToleranceZoneDirection.GetHashCode();
      if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
      if (MaterialConditionModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.RegardlessOfMaterial) hash ^= MaterialConditionModifier.GetHashCode();
      if (projectedZone_ != null) hash ^= ProjectedZone.GetHashCode();
      if (ToleranceTangentPlane != false) hash ^= ToleranceTangentPlane.GetHashCode();
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) hash ^= FeatureMathType.GetHashCode();
      hash ^= datumReferenceFrame_.GetHashCode();
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) hash ^= ToleranceZoneMathType.GetHashCode();
      if (datumCoordinateSystem_ != null) hash ^= DatumCoordinateSystem.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as diagnostic JSON. The DebuggerDisplay attribute on the class shows
    /// this text in the debugger.
    /// </summary>
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// WriteRawMessage writes the fields through InternalWriteTo with no length prefix in front of
    /// them.
    /// </summary>
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Emits fields in field-number order, each as a fixed tag byte followed by its value. Any
    /// scalar or enum at its default, and any null nested message, is skipped. For example,
    /// OrientationSymbol set to Angularity writes tag 8 (field 1, varint) followed by the value 2.
    /// Unknown fields go last.
    /// </summary>
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (OrientationSymbol != global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol.Parallelism) {
        output.WriteRawTag(8);
        output.WriteEnum((int) OrientationSymbol);
      }
      if (ToleranceId != 0UL) {
        output.WriteRawTag(17);
        output.WriteFixed64(ToleranceId);
      }
      featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        output.WriteRawTag(32);
        output.WriteEnum((int) ToleranceZoneShapeSymbol);
      }
      if (specifiedToleranceZoneDirection_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(SpecifiedToleranceZoneDirection);
      }
      if (Tolerance != 0D) {
        output.WriteRawTag(49);
        output.WriteDouble(Tolerance);
      }
      if (MaterialConditionModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.RegardlessOfMaterial) {
        output.WriteRawTag(56);
        output.WriteEnum((int) MaterialConditionModifier);
      }
      if (projectedZone_ != null) {
        output.WriteRawTag(66);
        output.WriteMessage(ProjectedZone);
      }
      if (ToleranceTangentPlane != false) {
        output.WriteRawTag(72);
        output.WriteBool(ToleranceTangentPlane);
      }
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        output.WriteRawTag(80);
        output.WriteEnum((int) FeatureMathType);
      }
      datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        output.WriteRawTag(96);
        output.WriteEnum((int) ToleranceZoneMathType);
      }
      if (datumCoordinateSystem_ != null) {
        output.WriteRawTag(106);
        output.WriteMessage(DatumCoordinateSystem);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must add up exactly the bytes that InternalWriteTo produces, field for field. Every tag in
    /// this message fits in one byte, hence the leading 1 on each term; fixed64 and double values
    /// add 8 more.
    /// </summary>
    public int CalculateSize() {
      int size = 0;
      if (OrientationSymbol != global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol.Parallelism) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) OrientationSymbol);
      }
      if (ToleranceId != 0UL) {
        size += 1 + 8;
      }
      size += featureIds_.CalculateSize(_repeated_featureIds_codec);
      if (ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneShapeSymbol);
      }
      if (specifiedToleranceZoneDirection_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SpecifiedToleranceZoneDirection);
      }
      if (Tolerance != 0D) {
        size += 1 + 8;
      }
      if (MaterialConditionModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.RegardlessOfMaterial) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MaterialConditionModifier);
      }
      if (projectedZone_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(ProjectedZone);
      }
      if (ToleranceTangentPlane != false) {
        size += 1 + 1;
      }
      if (FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) FeatureMathType);
      }
      size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
      if (ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) ToleranceZoneMathType);
      }
      if (datumCoordinateSystem_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DatumCoordinateSystem);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Scalars and enums are overwritten only when the other message holds a non-default value, so
    /// merging can never reset a field to its default. Repeated fields are appended. A nested
    /// message is merged field by field, after first creating an empty one if this side has none. A
    /// null argument leaves this message unchanged.
    /// </summary>
    public void MergeFrom(Orientation other) {
      if (other == null) {
        return;
      }
      if (other.OrientationSymbol != global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol.Parallelism) {
        OrientationSymbol = other.OrientationSymbol;
      }
      if (other.ToleranceId != 0UL) {
        ToleranceId = other.ToleranceId;
      }
      // Appends rather than replaces: merging ids [1,2] into a message holding [3] leaves [3,1,2].
      featureIds_.Add(other.featureIds_);
      if (other.ToleranceZoneShapeSymbol != global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol.None) {
        ToleranceZoneShapeSymbol = other.ToleranceZoneShapeSymbol;
      }
      if (other.specifiedToleranceZoneDirection_ != null) {
        if (specifiedToleranceZoneDirection_ == null) {
          SpecifiedToleranceZoneDirection = new global::Garrolor.FeatureCommunication.Vector3();
        }
        SpecifiedToleranceZoneDirection.MergeFrom(other.SpecifiedToleranceZoneDirection);
      }
      if (other.Tolerance != 0D) {
        Tolerance = other.Tolerance;
      }
      if (other.MaterialConditionModifier != global::Garrolor.GDT.ASMEY14P5.MaterialModifier.RegardlessOfMaterial) {
        MaterialConditionModifier = other.MaterialConditionModifier;
      }
      if (other.projectedZone_ != null) {
        if (projectedZone_ == null) {
          ProjectedZone = new global::Garrolor.GDT.ASMEY14P5.ProjectedZone();
        }
        ProjectedZone.MergeFrom(other.ProjectedZone);
      }
      if (other.ToleranceTangentPlane != false) {
        ToleranceTangentPlane = other.ToleranceTangentPlane;
      }
      if (other.FeatureMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        FeatureMathType = other.FeatureMathType;
      }
      datumReferenceFrame_.Add(other.datumReferenceFrame_);
      if (other.ToleranceZoneMathType != global::Garrolor.GDT.ASMEY14P5.MathType.Default) {
        ToleranceZoneMathType = other.ToleranceZoneMathType;
      }
      if (other.datumCoordinateSystem_ != null) {
        if (datumCoordinateSystem_ == null) {
          DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
        }
        DatumCoordinateSystem.MergeFrom(other.DatumCoordinateSystem);
      }
      // The combined set is assigned back because it is returned as a value, which matters while
      // this side's set is still null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Entry point for parsing. ReadRawMessage hands the stream to InternalMergeFrom, so reading
    /// into an existing message merges into it rather than replacing it.
    /// </summary>
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until ReadTag returns 0 at the end of the input or of the current limit. A
    /// repeated scalar tag keeps the last value read, and a repeated message tag merges into the
    /// instance that is already there.
    /// </summary>
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Any tag not listed below is kept in the unknown field set instead of being dropped.
            // This includes a known field number arriving with an unexpected wire type.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            OrientationSymbol = (global::Garrolor.GDT.ASMEY14P5.Orientation.Types.OrientationSymbol) input.ReadEnum();
            break;
          }
          case 17: {
            ToleranceId = input.ReadFixed64();
            break;
          }
          // Both encodings of field 3 are accepted: 26 for a packed block and 25 for a single
          // fixed64 entry.
          case 26:
          case 25: {
            featureIds_.AddEntriesFrom(ref input, _repeated_featureIds_codec);
            break;
          }
          case 32: {
            ToleranceZoneShapeSymbol = (global::Garrolor.GDT.ASMEY14P5.SizeShapeSymbol) input.ReadEnum();
            break;
          }
          case 42: {
            // Creates the direction only when it is absent, so a second tag 42 merges into the
            // first instead of replacing it.
            if (specifiedToleranceZoneDirection_ == null) {
              SpecifiedToleranceZoneDirection = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(SpecifiedToleranceZoneDirection);
            break;
          }
          case 49: {
            Tolerance = input.ReadDouble();
            break;
          }
          case 56: {
            MaterialConditionModifier = (global::Garrolor.GDT.ASMEY14P5.MaterialModifier) input.ReadEnum();
            break;
          }
          case 66: {
            if (projectedZone_ == null) {
              ProjectedZone = new global::Garrolor.GDT.ASMEY14P5.ProjectedZone();
            }
            input.ReadMessage(ProjectedZone);
            break;
          }
          case 72: {
            ToleranceTangentPlane = input.ReadBool();
            break;
          }
          case 80: {
            FeatureMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
          case 90: {
            datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
            break;
          }
          case 96: {
            ToleranceZoneMathType = (global::Garrolor.GDT.ASMEY14P5.MathType) input.ReadEnum();
            break;
          }
          case 106: {
            if (datumCoordinateSystem_ == null) {
              DatumCoordinateSystem = new global::Garrolor.FeatureCommunication.Transformation();
            }
            input.ReadMessage(DatumCoordinateSystem);
            break;
          }
        }
      }
    }

    public static partial class Types {
      /// <summary>
      /// Parallelism is 0, which makes it the default. The OriginalName attributes keep the
      /// schema's names for reflection and JSON.
      /// </summary>
      public enum OrientationSymbol {
        [pbr::OriginalName("ORIENTATION_SYMBOL_Parallelism")] Parallelism = 0,
        [pbr::OriginalName("ORIENTATION_SYMBOL_Perpendicularity")] Perpendicularity = 1,
        [pbr::OriginalName("ORIENTATION_SYMBOL_Angularity")] Angularity = 2,
      }

    }

  }

}
