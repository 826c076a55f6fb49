/*
 * Holds one concentricity tolerance record as a protocol buffers message: scalar values, two lists
 * and four optional indicator sub-messages. Parsing enters through Parser or
 * MergeFrom(CodedInputStream), which hand off to InternalMergeFrom and its tag switch. Writing
 * goes through WriteTo into InternalWriteTo, and CalculateSize must agree byte for byte with what
 * InternalWriteTo emits. Scalars and the string at their default value (zero or empty) and null
 * sub-messages are neither written nor hashed, so a field left at its default cannot be told apart
 * from one never set. Tags this type does not recognise are kept in _unknownFields and written
 * back out after the known fields.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {
#region Messages
    /// <summary>
    ///Concentricity
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public sealed class Concentricity : pb::IMessage<Concentricity>
        , pb::IBufferMessage
    {
        /// <summary>
        /// Collects fields read from input whose tags this type does not handle; it stays null
        /// until the first such field arrives, which is why each use below checks for null.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;



      /// <summary>
      /// Shared parser whose factory creates a fresh empty instance for each parse; Parser exposes
      /// it to callers decoding bytes into this type.
      /// </summary>
      private static readonly pb::MessageParser<Concentricity> _parser = new pb::MessageParser<Concentricity>(() => new Concentricity());
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<Concentricity> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Looks the schema up by position in the reflection class's message list, so the index
          // must match where this message sits in that list for reflection and JSON formatting to
          // describe the right type.
          get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[17]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Concentricity() {
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Concentricity(Concentricity other) : this() {
          // Scalars and the string are assigned directly because they are immutable values, while
          // the lists and any present sub-messages are cloned so the copy can be changed without
          // touching the source; a null sub-message stays null.
          toleranceId_ = other.toleranceId_;
          featureIds_ = other.featureIds_.Clone();
          tolerance_ = other.tolerance_;
          materialConditionModifier_ = other.materialConditionModifier_;
          associationModifiers_ = other.associationModifiers_;
          datumReferenceFrame_ = other.datumReferenceFrame_.Clone();
          intersectionPlane_ = other.intersectionPlane_ != null ? other.intersectionPlane_.Clone() : null;
          orientationPlane_ = other.orientationPlane_ != null ? other.orientationPlane_.Clone() : null;
          directionFeature_ = other.directionFeature_ != null ? other.directionFeature_.Clone() : null;
          collectionPlane_ = other.collectionPlane_ != null ? other.collectionPlane_.Clone() : null;
          // Unknown fields are cloned too, so serializing the copy reproduces data this type does
          // not recognise.
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public Concentricity Clone() {
          // Delegates to the copy constructor, so Clone yields an independent instance.
          return new Concentricity(this);
        }

        /// <summary>Field number for the "tolerance_id" field.</summary>
        public const int ToleranceIdFieldNumber = 1;
        private ulong toleranceId_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong ToleranceId {
          get { return toleranceId_; }
          set {
            toleranceId_ = value;
          }
        }

        /// <summary>Field number for the "feature_ids" field.</summary>
        public const int FeatureIdsFieldNumber = 2;
        /// <summary>
        /// Tag 18 is field 2 shifted left three bits (16) plus wire type 2 for length-delimited, so
        /// the list is written packed: one tag, a byte length, then 8 bytes per identifier.
        /// </summary>
        private static readonly pb::FieldCodec<ulong> _repeated_featureIds_codec
            = pb::FieldCodec.ForFixed64(18);
        /// <summary>
        /// Readonly and never null; callers add to or clear the list returned by FeatureIds rather
        /// than replacing it.
        /// </summary>
        private readonly pbc::RepeatedField<ulong> featureIds_ = new pbc::RepeatedField<ulong>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<ulong> FeatureIds {
          get { return featureIds_; }
        }

        /// <summary>Field number for the "tolerance" field.</summary>
        public const int ToleranceFieldNumber = 3;
        private double tolerance_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public double Tolerance {
          get { return tolerance_; }
          set {
            tolerance_ = value;
          }
        }

        /// <summary>Field number for the "material_condition_modifier" field.</summary>
        public const int MaterialConditionModifierFieldNumber = 4;
        /// <summary>
        /// Zero is the enum default; a zero value is skipped when writing, hashing and merging.
        /// </summary>
        private global::Garrolor.GDT.ISOGPS.MaterialModifier materialConditionModifier_ = 0;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Garrolor.GDT.ISOGPS.MaterialModifier MaterialConditionModifier {
          get { return materialConditionModifier_; }
          set {
            materialConditionModifier_ = value;
          }
        }

        /// <summary>Field number for the "association_modifiers" field.</summary>
        public const int AssociationModifiersFieldNumber = 5;
        /// <summary>
        /// Starts as an empty string rather than null, so the Length checks further down need no
        /// null test.
        /// </summary>
        private string associationModifiers_ = "";
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public string AssociationModifiers {
          get { return associationModifiers_; }
          set {
            // CheckNotNull throws ArgumentNullException for null, keeping the rule that this field
            // is never null.
            associationModifiers_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "datum_reference_frame" field.</summary>
        public const int DatumReferenceFrameFieldNumber = 6;
        /// <summary>
        /// Tag 50 is field 6 (48) plus wire type 2; each Datum is written as its own tagged,
        /// length-prefixed entry and decoded with Datum.Parser on read.
        /// </summary>
        private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.Datum> _repeated_datumReferenceFrame_codec
            = pb::FieldCodec.ForMessage(50, global::Garrolor.GDT.ISOGPS.Datum.Parser);
        private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> datumReferenceFrame_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum>();
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.Datum> DatumReferenceFrame {
          get { return datumReferenceFrame_; }
        }

        /// <summary>Field number for the "intersection_plane" field.</summary>
        public const int IntersectionPlaneFieldNumber = 7;
        /// <summary>
        /// Null means absent: unlike the scalar fields, presence is tracked here, and
        /// serialization, hashing and merging all test this backing field for null.
        /// </summary>
        private global::Garrolor.GDT.ISOGPS.SpecialIndicator intersectionPlane_;
        /// <summary>
        /// note: Intersection Point is missing because we use an object for this
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Garrolor.GDT.ISOGPS.SpecialIndicator IntersectionPlane {
          get { return intersectionPlane_; }
          set {
            intersectionPlane_ = value;
          }
        }

        /// <summary>Field number for the "orientation_plane" field.</summary>
        public const int OrientationPlaneFieldNumber = 8;
        private global::Garrolor.GDT.ISOGPS.SpecialIndicator orientationPlane_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Garrolor.GDT.ISOGPS.SpecialIndicator OrientationPlane {
          get { return orientationPlane_; }
          set {
            orientationPlane_ = value;
          }
        }

        /// <summary>Field number for the "direction_feature" field.</summary>
        public const int DirectionFeatureFieldNumber = 9;
        private global::Garrolor.GDT.ISOGPS.SpecialIndicator directionFeature_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Garrolor.GDT.ISOGPS.SpecialIndicator DirectionFeature {
          get { return directionFeature_; }
          set {
            directionFeature_ = value;
          }
        }

        /// <summary>Field number for the "collection_plane" field.</summary>
        public const int CollectionPlaneFieldNumber = 10;
        private global::Garrolor.GDT.ISOGPS.SpecialIndicator collectionPlane_;
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public global::Garrolor.GDT.ISOGPS.SpecialIndicator CollectionPlane {
          get { return collectionPlane_; }
          set {
            collectionPlane_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          // Any object that is not a Concentricity becomes null through the as cast, and the typed
          // overload then returns false.
          return Equals(other as Concentricity);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(Concentricity other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (ToleranceId != other.ToleranceId) return false;
          // Lists compare element by element in order, so the same identifiers in a different
          // order make the messages unequal.
          if(!featureIds_.Equals(other.featureIds_)) return false;
          // Compares the raw bits of the doubles: a NaN equals a NaN with identical bits, while
          // 0.0 and -0.0 count as different even though == treats them as equal.
          if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(Tolerance, other.Tolerance)) return false;
          if (MaterialConditionModifier != other.MaterialConditionModifier) return false;
          if (AssociationModifiers != other.AssociationModifiers) return false;
          if(!datumReferenceFrame_.Equals(other.datumReferenceFrame_)) return false;
          // object.Equals treats two nulls as equal and a single null as unequal, and otherwise
          // uses SpecialIndicator's own Equals.
          if (!object.Equals(IntersectionPlane, other.IntersectionPlane)) return false;
          if (!object.Equals(OrientationPlane, other.OrientationPlane)) return false;
          if (!object.Equals(DirectionFeature, other.DirectionFeature)) return false;
          if (!object.Equals(CollectionPlane, other.CollectionPlane)) return false;
          // Unknown fields take part in equality, so two messages that differ only in unrecognised
          // data are unequal.
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts at 1 and XORs in the hash of each scalar or sub-message that is not at its
          // default, plus the list hashes, so equal messages produce equal hashes.
          int hash = 1;
          if (ToleranceId != 0UL) hash ^= ToleranceId.GetHashCode();
          hash ^= featureIds_.GetHashCode();
          // Uses the same bitwise comparer as Equals so that equal tolerances hash alike; since
          // -0.0 != 0D is false, -0.0 adds nothing here.
          if (Tolerance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(Tolerance);
          if (MaterialConditionModifier != 0) hash ^= MaterialConditionModifier.GetHashCode();
          if (AssociationModifiers.Length != 0) hash ^= AssociationModifiers.GetHashCode();
          hash ^= datumReferenceFrame_.GetHashCode();
          if (intersectionPlane_ != null) hash ^= IntersectionPlane.GetHashCode();
          if (orientationPlane_ != null) hash ^= OrientationPlane.GetHashCode();
          if (directionFeature_ != null) hash ^= DirectionFeature.GetHashCode();
          if (collectionPlane_ != null) hash ^= CollectionPlane.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Returns a JSON rendering meant for logging and debugging, not a stable text format.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // Hands the stream to the buffer-based writer, which ends up in InternalWriteTo below.
          output.WriteRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Tag 9 is field 1 shifted left three bits (8) plus wire type 1 for fixed 64-bit, so the
          // identifier takes 8 bytes whatever its size; it is written only when nonzero.
          if (ToleranceId != 0UL) {
            output.WriteRawTag(9);
            output.WriteFixed64(ToleranceId);
          }
          // An empty list writes nothing, not even a tag.
          featureIds_.WriteTo(ref output, _repeated_featureIds_codec);
          if (Tolerance != 0D) {
            // Tag 25 is field 3 (24) plus wire type 1, carrying the double as 8 little-endian
            // bytes.
            output.WriteRawTag(25);
            output.WriteDouble(Tolerance);
          }
          if (MaterialConditionModifier != 0) {
            // Tag 32 is field 4 with wire type 0, a varint holding the enum's integer value.
            output.WriteRawTag(32);
            output.WriteEnum((int) MaterialConditionModifier);
          }
          if (AssociationModifiers.Length != 0) {
            // Tag 42 is field 5 (40) plus wire type 2: a length prefix followed by the UTF-8
            // bytes.
            output.WriteRawTag(42);
            output.WriteString(AssociationModifiers);
          }
          datumReferenceFrame_.WriteTo(ref output, _repeated_datumReferenceFrame_codec);
          // Tags 58, 66, 74 and 82 are fields 7 to 10 with wire type 2; each present sub-message
          // is written as a length-prefixed nested message.
          if (intersectionPlane_ != null) {
            output.WriteRawTag(58);
            output.WriteMessage(IntersectionPlane);
          }
          if (orientationPlane_ != null) {
            output.WriteRawTag(66);
            output.WriteMessage(OrientationPlane);
          }
          if (directionFeature_ != null) {
            output.WriteRawTag(74);
            output.WriteMessage(DirectionFeature);
          }
          if (collectionPlane_ != null) {
            output.WriteRawTag(82);
            output.WriteMessage(CollectionPlane);
          }
          // Unknown fields go last, after every known field.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Must mirror InternalWriteTo field by field, because this size becomes the length
          // prefix whenever this message is written nested inside another.
          int size = 0;
          if (ToleranceId != 0UL) {
            // One tag byte plus 8 fixed bytes, so any nonzero ToleranceId, whether 5 or the
            // largest value, adds 9.
            size += 1 + 8;
          }
          size += featureIds_.CalculateSize(_repeated_featureIds_codec);
          if (Tolerance != 0D) {
            size += 1 + 8;
          }
          if (MaterialConditionModifier != 0) {
            // One tag byte plus the varint size of the value, e.g. 1 + 1 = 2 for a value of 3; a
            // negative enum value takes 10 varint bytes.
            size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) MaterialConditionModifier);
          }
          if (AssociationModifiers.Length != 0) {
            // ComputeStringSize includes the length prefix: "ab" costs 1 length byte plus 2 data
            // bytes, so 4 bytes with the tag.
            size += 1 + pb::CodedOutputStream.ComputeStringSize(AssociationModifiers);
          }
          size += datumReferenceFrame_.CalculateSize(_repeated_datumReferenceFrame_codec);
          if (intersectionPlane_ != null) {
            // ComputeMessageSize covers the nested message's length prefix and body; the 1 is its
            // tag byte.
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(IntersectionPlane);
          }
          if (orientationPlane_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(OrientationPlane);
          }
          if (directionFeature_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(DirectionFeature);
          }
          if (collectionPlane_ != null) {
            size += 1 + pb::CodedOutputStream.ComputeMessageSize(CollectionPlane);
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(Concentricity other) {
          // A null source is ignored rather than raising an error.
          if (other == null) {
            return;
          }
          // Scalars overwrite only when the source holds a nonzero value: merging a source with
          // ToleranceId 0 into one holding 5 keeps 5, so a merge can never reset a field to zero.
          if (other.ToleranceId != 0UL) {
            ToleranceId = other.ToleranceId;
          }
          // Lists are appended, not replaced: merging [1, 2] into [3] gives [3, 1, 2].
          featureIds_.Add(other.featureIds_);
          if (other.Tolerance != 0D) {
            Tolerance = other.Tolerance;
          }
          if (other.MaterialConditionModifier != 0) {
            MaterialConditionModifier = other.MaterialConditionModifier;
          }
          if (other.AssociationModifiers.Length != 0) {
            AssociationModifiers = other.AssociationModifiers;
          }
          datumReferenceFrame_.Add(other.datumReferenceFrame_);
          // A present sub-message is merged into the existing one field by field, creating an
          // empty target first when this side has none, instead of replacing the reference.
          if (other.intersectionPlane_ != null) {
            if (intersectionPlane_ == null) {
              IntersectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            IntersectionPlane.MergeFrom(other.IntersectionPlane);
          }
          if (other.orientationPlane_ != null) {
            if (orientationPlane_ == null) {
              OrientationPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            OrientationPlane.MergeFrom(other.OrientationPlane);
          }
          if (other.directionFeature_ != null) {
            if (directionFeature_ == null) {
              DirectionFeature = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            DirectionFeature.MergeFrom(other.DirectionFeature);
          }
          if (other.collectionPlane_ != null) {
            if (collectionPlane_ == null) {
              CollectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
            }
            CollectionPlane.MergeFrom(other.CollectionPlane);
          }
          // Unknown fields from both sides are combined, with the result possibly still null when
          // neither side has any.
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Reads to the end of the input through InternalMergeFrom; on an instance that already
          // holds data, this merges into it rather than starting from empty.
          input.ReadRawMessage(this);
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
        [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of input, which ends the loop; a scalar tag that appears
          // again overwrites the earlier value.
          while ((tag = input.ReadTag()) != 0) {
          switch(tag) {
              default:
                // Unrecognised tags are stored rather than dropped, so they survive
                // re-serialization.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 9: {
                ToleranceId = input.ReadFixed64();
                break;
              }
              // Accepts both encodings of field 2: tag 18 (wire type 2) for a packed run of
              // fixed64 values and tag 17 (16 plus wire type 1) for a single unpacked value.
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
                // Casts the read integer directly, so a number with no named MaterialModifier
                // member is kept as is rather than rejected.
                MaterialConditionModifier = (global::Garrolor.GDT.ISOGPS.MaterialModifier) input.ReadEnum();
                break;
              }
              case 42: {
                AssociationModifiers = input.ReadString();
                break;
              }
              case 50: {
                // Each occurrence of tag 50 appends one Datum to the list.
                datumReferenceFrame_.AddEntriesFrom(ref input, _repeated_datumReferenceFrame_codec);
                break;
              }
              case 58: {
                // A repeated tag 58 merges into the indicator already present instead of replacing
                // it; the same holds for tags 66, 74 and 82 below.
                if (intersectionPlane_ == null) {
                  IntersectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
                }
                input.ReadMessage(IntersectionPlane);
                break;
              }
              case 66: {
                if (orientationPlane_ == null) {
                  OrientationPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
                }
                input.ReadMessage(OrientationPlane);
                break;
              }
              case 74: {
                if (directionFeature_ == null) {
                  DirectionFeature = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
                }
                input.ReadMessage(DirectionFeature);
                break;
              }
              case 82: {
                if (collectionPlane_ == null) {
                  CollectionPlane = new global::Garrolor.GDT.ISOGPS.SpecialIndicator();
                }
                input.ReadMessage(CollectionPlane);
                break;
              }
            }
          }
        }
    }
#endregion
}
#endregion Designer generated code
