/*
 * Describes a feature and converts it to and from the protobuf wire format. A feature is made of a
 * fixed64 id, an optional Shape, an optional Vector3, a nested list of further Feature messages
 * and a flag. Scalars at their defaults (id 0, flag false) and null messages are left out of the
 * output, so an unset value and a default one read back the same. MergeFrom overwrites scalars
 * only with non-default values, merges nested messages and appends list entries. InternalMergeFrom
 * applies the same rules tag by tag as it reads. InternalWriteTo and CalculateSize walk the fields
 * in the same order and with the same conditions, so they must stay in step.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Feature : pb::IMessage<Feature>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Feature> _parser = new pb::MessageParser<Feature>(() => new Feature());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Feature> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // The descriptor is found by its position in the reflection file's message list, so the
      // index must match that list.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[11]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Feature() {
      OnConstruction();
    }

    partial void OnConstruction();

    public Feature(Feature other) : this() {
      // Value fields are copied directly and message fields through their Clone. The readonly list
      // may be reassigned here only because this is a constructor.
      featureId_ = other.featureId_;
      nominalShape_ = other.nominalShape_ != null ? other.nominalShape_.Clone() : null;
      dEPRECATEDWorkplaneSurfaceNormal_ = other.dEPRECATEDWorkplaneSurfaceNormal_ != null ? other.dEPRECATEDWorkplaneSurfaceNormal_.Clone() : null;
      dEPRECATEDChildFeatures_ = other.dEPRECATEDChildFeatures_.Clone();
      useWorkplane_ = other.useWorkplane_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Feature Clone() {
      return new Feature(this);
    }

    public const int FeatureIdFieldNumber = 1;
    /// <summary>
    /// Zero is never written, so an id of 0 cannot be told apart from a missing id after a round
    /// trip.
    /// </summary>
    private ulong featureId_;
    public ulong FeatureId {
      get { return featureId_; }
      set {
        featureId_ = value;
      }
    }

    public const int NominalShapeFieldNumber = 2;
    private global::Garrolor.FeatureCommunication.Shape nominalShape_;
    public global::Garrolor.FeatureCommunication.Shape NominalShape {
      get { return nominalShape_; }
      set {
        nominalShape_ = value;
      }
    }

    public const int DEPRECATEDWorkplaneSurfaceNormalFieldNumber = 3;
    private global::Garrolor.FeatureCommunication.Vector3 dEPRECATEDWorkplaneSurfaceNormal_;
    public global::Garrolor.FeatureCommunication.Vector3 DEPRECATEDWorkplaneSurfaceNormal {
      get { return dEPRECATEDWorkplaneSurfaceNormal_; }
      set {
        dEPRECATEDWorkplaneSurfaceNormal_ = value;
      }
    }

    public const int DEPRECATEDChildFeaturesFieldNumber = 4;
    /// <summary>
    /// Tag 34 is field 4 with wire type 2. Each child Feature goes out as its own length-delimited
    /// entry under that tag, and because the element type is Feature itself the list can nest to
    /// any depth.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Feature> _repeated_dEPRECATEDChildFeatures_codec
        = pb::FieldCodec.ForMessage(34, global::Garrolor.FeatureCommunication.Feature.Parser);
    /// <summary>
    /// The list is readonly and exposed only through a getter, so callers edit it in place but
    /// cannot swap or null it.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> dEPRECATEDChildFeatures_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature>();
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> DEPRECATEDChildFeatures {
      get { return dEPRECATEDChildFeatures_; }
    }

    public const int UseWorkplaneFieldNumber = 5;
    private bool useWorkplane_;
    public bool UseWorkplane {
      get { return useWorkplane_; }
      set {
        useWorkplane_ = value;
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Feature);
    }

    public bool Equals(Feature other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (FeatureId != other.FeatureId) return false;
      if (!object.Equals(NominalShape, other.NominalShape)) return false;
      if (!object.Equals(DEPRECATEDWorkplaneSurfaceNormal, other.DEPRECATEDWorkplaneSurfaceNormal)) return false;
      // RepeatedField equality compares the count and then the elements in order, so the same
      // children in a different order are unequal.
      if(!dEPRECATEDChildFeatures_.Equals(other.dEPRECATEDChildFeatures_)) return false;
      if (UseWorkplane != other.UseWorkplane) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Default values are skipped so that an unset field and one set to its default hash alike,
      // matching Equals.
      if (FeatureId != 0UL) hash ^= FeatureId.GetHashCode();
      if (nominalShape_ != null) hash ^= NominalShape.GetHashCode();
      if (dEPRECATEDWorkplaneSurfaceNormal_ != null) hash ^= DEPRECATEDWorkplaneSurfaceNormal.GetHashCode();
      hash ^= dEPRECATEDChildFeatures_.GetHashCode();
      if (UseWorkplane != false) hash ^= UseWorkplane.GetHashCode();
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
      if (FeatureId != 0UL) {
        // Tag 9 is field 1 with wire type 1 (64-bit fixed), which fits the 8 raw bytes that
        // WriteFixed64 emits.
        output.WriteRawTag(9);
        output.WriteFixed64(FeatureId);
      }
      if (nominalShape_ != null) {
        output.WriteRawTag(18);
        output.WriteMessage(NominalShape);
      }
      if (dEPRECATEDWorkplaneSurfaceNormal_ != null) {
        output.WriteRawTag(26);
        output.WriteMessage(DEPRECATEDWorkplaneSurfaceNormal);
      }
      // An empty list writes nothing. Otherwise each child is written with tag 34.
      dEPRECATEDChildFeatures_.WriteTo(ref output, _repeated_dEPRECATEDChildFeatures_codec);
      if (UseWorkplane != false) {
        // Tag 40 is field 5 with wire type 0 (varint). Only true is ever written.
        output.WriteRawTag(40);
        output.WriteBool(UseWorkplane);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (FeatureId != 0UL) {
        // One tag byte plus the 8 bytes of a fixed64, so any non-zero id costs 9 bytes.
        size += 1 + 8;
      }
      if (nominalShape_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(NominalShape);
      }
      if (dEPRECATEDWorkplaneSurfaceNormal_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DEPRECATEDWorkplaneSurfaceNormal);
      }
      size += dEPRECATEDChildFeatures_.CalculateSize(_repeated_dEPRECATEDChildFeatures_codec);
      if (UseWorkplane != false) {
        // One tag byte plus one varint byte holding true.
        size += 1 + 1;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Feature other) {
      if (other == null) {
        return;
      }
      // For example, merging a Feature whose id is 0 keeps this instance's id, while a non-zero id
      // overwrites it.
      if (other.FeatureId != 0UL) {
        FeatureId = other.FeatureId;
      }
      if (other.nominalShape_ != null) {
        if (nominalShape_ == null) {
          // A Shape is created only when this side has none, so existing content is merged into
          // rather than discarded.
          NominalShape = new global::Garrolor.FeatureCommunication.Shape();
        }
        NominalShape.MergeFrom(other.NominalShape);
      }
      if (other.dEPRECATEDWorkplaneSurfaceNormal_ != null) {
        if (dEPRECATEDWorkplaneSurfaceNormal_ == null) {
          DEPRECATEDWorkplaneSurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
        }
        DEPRECATEDWorkplaneSurfaceNormal.MergeFrom(other.DEPRECATEDWorkplaneSurfaceNormal);
      }
      // Children are appended, not matched by id, so merging the same message twice duplicates
      // them.
      dEPRECATEDChildFeatures_.Add(other.dEPRECATEDChildFeatures_);
      // MergeFrom can set UseWorkplane to true but can never clear it, because a false value from
      // other is ignored.
      if (other.UseWorkplane != false) {
        UseWorkplane = other.UseWorkplane;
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
          case 9: {
            // If tag 9 appears twice in the input, the later value overwrites the earlier one.
            FeatureId = input.ReadFixed64();
            break;
          }
          case 18: {
            if (nominalShape_ == null) {
              NominalShape = new global::Garrolor.FeatureCommunication.Shape();
            }
            input.ReadMessage(NominalShape);
            break;
          }
          case 26: {
            if (dEPRECATEDWorkplaneSurfaceNormal_ == null) {
              DEPRECATEDWorkplaneSurfaceNormal = new global::Garrolor.FeatureCommunication.Vector3();
            }
            input.ReadMessage(DEPRECATEDWorkplaneSurfaceNormal);
            break;
          }
          case 34: {
            // Each occurrence of tag 34 parses one child Feature and appends it.
            dEPRECATEDChildFeatures_.AddEntriesFrom(ref input, _repeated_dEPRECATEDChildFeatures_codec);
            break;
          }
          case 40: {
            // Repeated tags for field 5 also resolve to the last value read.
            UseWorkplane = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}
