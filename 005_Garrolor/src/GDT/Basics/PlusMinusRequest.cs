/*
 * Holds a protobuf request made of four repeated lists (location, distance and angle tolerances
 * plus features), two optional transformation submessages and one enum choice, and moves it to and
 * from the binary wire format. Parsing enters through MergeFrom(CodedInputStream), which hands off
 * to InternalMergeFrom; that method reads tags one at a time and routes each to the matching
 * field, keeping unrecognized ones in _unknownFields. Writing goes the other way through WriteTo
 * and InternalWriteTo, and CalculateSize must count exactly the bytes InternalWriteTo emits.
 * MergeFrom(PlusMinusRequest) combines two in-memory messages: lists are appended, submessages
 * merged and the enum is taken only when non-zero.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.Basics {

#region Messages
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
[global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
public sealed class PlusMinusRequest : pb::IMessage<PlusMinusRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// Shared parser whose factory starts every parse from an empty instance, which InternalMergeFrom
  /// then fills.
  /// </summary>
  private static readonly pb::MessageParser<PlusMinusRequest> _parser = new pb::MessageParser<PlusMinusRequest>(() => new PlusMinusRequest());
  /// <summary>
  /// Stays null until an unrecognized tag is read or merged in, so the null checks in hashing,
  /// sizing and writing skip it in the common case.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pb::MessageParser<PlusMinusRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Index 3 selects the fourth message type of the reflection descriptor, so this index must
    // follow the order of message types there.
    get { return global::Garrolor.GDT.Basics.GDTBasicsReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public PlusMinusRequest() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public PlusMinusRequest(PlusMinusRequest other) : this() {
    // The four repeated fields are readonly, so the copy replaces them in the constructor with
    // their own cloned lists, and adding to or removing from the copy's lists leaves the source's
    // lists unchanged.
    locationTolerances_ = other.locationTolerances_.Clone();
    distanceTolerances_ = other.distanceTolerances_.Clone();
    angleTolerances_ = other.angleTolerances_.Clone();
    features_ = other.features_.Clone();
    // A missing transformation stays null in the copy rather than becoming an empty message, so
    // presence is preserved.
    transformationFromMeasuredToNominal_ = other.transformationFromMeasuredToNominal_ != null ? other.transformationFromMeasuredToNominal_.Clone() : null;
    transformationFromReportCoordinatesToNominal_ = other.transformationFromReportCoordinatesToNominal_ != null ? other.transformationFromReportCoordinatesToNominal_.Clone() : null;
    // The enum is a value type, so plain assignment copies it.
    tolerancedFeatureGenerator_ = other.tolerancedFeatureGenerator_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public PlusMinusRequest Clone() {
    return new PlusMinusRequest(this);
  }

  /// <summary>Field number for the "locationTolerances" field.</summary>
  public const int LocationTolerancesFieldNumber = 1;
  /// <summary>
  /// Tag 10 is field number 1 shifted left by 3 with wire type 2 (length-delimited): 1*8+2 = 10;
  /// the other list codecs follow the same rule, 2*8+2 = 18, 7*8+2 = 58 and 3*8+2 = 26.
  /// </summary>
  private static readonly pb::FieldCodec<global::Garrolor.GDT.Basics.LocationTolerance> _repeated_locationTolerances_codec
      = pb::FieldCodec.ForMessage(10, global::Garrolor.GDT.Basics.LocationTolerance.Parser);
  /// <summary>
  /// Readonly and created up front, so the list is never null; callers change its contents through
  /// the getter rather than by replacing it.
  /// </summary>
  private readonly pbc::RepeatedField<global::Garrolor.GDT.Basics.LocationTolerance> locationTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.Basics.LocationTolerance>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public pbc::RepeatedField<global::Garrolor.GDT.Basics.LocationTolerance> LocationTolerances {
    get { return locationTolerances_; }
  }

  /// <summary>Field number for the "distanceTolerances" field.</summary>
  public const int DistanceTolerancesFieldNumber = 2;
  private static readonly pb::FieldCodec<global::Garrolor.GDT.Basics.DistanceTolerance> _repeated_distanceTolerances_codec
      = pb::FieldCodec.ForMessage(18, global::Garrolor.GDT.Basics.DistanceTolerance.Parser);
  private readonly pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceTolerance> distanceTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceTolerance>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public pbc::RepeatedField<global::Garrolor.GDT.Basics.DistanceTolerance> DistanceTolerances {
    get { return distanceTolerances_; }
  }

  /// <summary>Field number for the "angleTolerances" field.</summary>
  public const int AngleTolerancesFieldNumber = 7;
  private static readonly pb::FieldCodec<global::Garrolor.GDT.Basics.AngleTolerance> _repeated_angleTolerances_codec
      = pb::FieldCodec.ForMessage(58, global::Garrolor.GDT.Basics.AngleTolerance.Parser);
  private readonly pbc::RepeatedField<global::Garrolor.GDT.Basics.AngleTolerance> angleTolerances_ = new pbc::RepeatedField<global::Garrolor.GDT.Basics.AngleTolerance>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public pbc::RepeatedField<global::Garrolor.GDT.Basics.AngleTolerance> AngleTolerances {
    get { return angleTolerances_; }
  }

  /// <summary>Field number for the "features" field.</summary>
  public const int FeaturesFieldNumber = 3;
  private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Feature> _repeated_features_codec
      = pb::FieldCodec.ForMessage(26, global::Garrolor.FeatureCommunication.Feature.Parser);
  private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> features_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> Features {
    get { return features_; }
  }

  /// <summary>Field number for the "transformationFromMeasuredToNominal" field.</summary>
  public const int TransformationFromMeasuredToNominalFieldNumber = 4;
  /// <summary>
  /// Null means the field is absent; it is then skipped when writing, sizing and hashing.
  /// </summary>
  private global::Garrolor.FeatureCommunication.Transformation transformationFromMeasuredToNominal_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public global::Garrolor.FeatureCommunication.Transformation TransformationFromMeasuredToNominal {
    get { return transformationFromMeasuredToNominal_; }
    set {
      transformationFromMeasuredToNominal_ = value;
    }
  }

  /// <summary>Field number for the "transformationFromReportCoordinatesToNominal" field.</summary>
  public const int TransformationFromReportCoordinatesToNominalFieldNumber = 5;
  private global::Garrolor.FeatureCommunication.Transformation transformationFromReportCoordinatesToNominal_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public global::Garrolor.FeatureCommunication.Transformation TransformationFromReportCoordinatesToNominal {
    get { return transformationFromReportCoordinatesToNominal_; }
    set {
      transformationFromReportCoordinatesToNominal_ = value;
    }
  }

  /// <summary>Field number for the "tolerancedFeatureGenerator" field.</summary>
  public const int TolerancedFeatureGeneratorFieldNumber = 6;
  /// <summary>
  /// Zero is the proto3 default and counts as unset: it is never written, sized or hashed, and
  /// MergeFrom never copies it over an existing value.
  /// </summary>
  private global::Garrolor.GDT.Basics.TolerancedFeatureGenerator tolerancedFeatureGenerator_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public global::Garrolor.GDT.Basics.TolerancedFeatureGenerator TolerancedFeatureGenerator {
    get { return tolerancedFeatureGenerator_; }
    set {
      tolerancedFeatureGenerator_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override bool Equals(object other) {
    return Equals(other as PlusMinusRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public bool Equals(PlusMinusRequest other) {
    // A null argument, including an object that was not a PlusMinusRequest and became null through
    // the cast in Equals(object), is never equal.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The lists are compared by their own Equals, field by field; the first mismatch ends the
    // comparison.
    if(!locationTolerances_.Equals(other.locationTolerances_)) return false;
    if(!distanceTolerances_.Equals(other.distanceTolerances_)) return false;
    if(!angleTolerances_.Equals(other.angleTolerances_)) return false;
    if(!features_.Equals(other.features_)) return false;
    // object.Equals treats two null transformations as equal and a null against a non-null one as
    // different.
    if (!object.Equals(TransformationFromMeasuredToNominal, other.TransformationFromMeasuredToNominal)) return false;
    if (!object.Equals(TransformationFromReportCoordinatesToNominal, other.TransformationFromReportCoordinatesToNominal)) return false;
    if (TolerancedFeatureGenerator != other.TolerancedFeatureGenerator) return false;
    // Unknown fields take part in equality, so two messages with the same known fields but
    // different unrecognized data are not equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override int GetHashCode() {
    // Starting from 1, each field's hash is XORed in; absent submessages and a zero enum are
    // skipped, matching how Equals treats them as defaults.
    int hash = 1;
    hash ^= locationTolerances_.GetHashCode();
    hash ^= distanceTolerances_.GetHashCode();
    hash ^= angleTolerances_.GetHashCode();
    hash ^= features_.GetHashCode();
    if (transformationFromMeasuredToNominal_ != null) hash ^= TransformationFromMeasuredToNominal.GetHashCode();
    if (transformationFromReportCoordinatesToNominal_ != null) hash ^= TransformationFromReportCoordinatesToNominal.GetHashCode();
    if (TolerancedFeatureGenerator != 0) hash ^= TolerancedFeatureGenerator.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public override string ToString() {
    // Produces a JSON-style text form meant for logs and debugging.
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // Routes into InternalWriteTo below through the buffer-based write path.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Fields are written in field-number order 1, 2, 3, 4, 5, 6, 7, which is why the angle
    // tolerances (field 7) come last even though their property is declared before features.
    locationTolerances_.WriteTo(ref output, _repeated_locationTolerances_codec);
    distanceTolerances_.WriteTo(ref output, _repeated_distanceTolerances_codec);
    features_.WriteTo(ref output, _repeated_features_codec);
    if (transformationFromMeasuredToNominal_ != null) {
      // 34 = 4*8+2, the length-delimited tag of field 4, followed by the submessage with its
      // length prefix.
      output.WriteRawTag(34);
      output.WriteMessage(TransformationFromMeasuredToNominal);
    }
    if (transformationFromReportCoordinatesToNominal_ != null) {
      output.WriteRawTag(42);
      output.WriteMessage(TransformationFromReportCoordinatesToNominal);
    }
    if (TolerancedFeatureGenerator != 0) {
      // 48 = 6*8+0, since an enum uses wire type 0 (varint).
      output.WriteRawTag(48);
      output.WriteEnum((int) TolerancedFeatureGenerator);
    }
    angleTolerances_.WriteTo(ref output, _repeated_angleTolerances_codec);
    // Unrecognized fields kept from parsing are written back after the known ones, so a
    // parse-then-write round trip does not drop them.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public int CalculateSize() {
    // Must match InternalWriteTo byte for byte, since the result can be used to size the output
    // before writing.
    int size = 0;
    size += locationTolerances_.CalculateSize(_repeated_locationTolerances_codec);
    size += distanceTolerances_.CalculateSize(_repeated_distanceTolerances_codec);
    size += angleTolerances_.CalculateSize(_repeated_angleTolerances_codec);
    size += features_.CalculateSize(_repeated_features_codec);
    if (transformationFromMeasuredToNominal_ != null) {
      // The 1 is the tag byte; field numbers 4 to 6 with any wire type give tags below 128 and so
      // fit in one varint byte, while ComputeMessageSize adds the length prefix to the submessage
      // body.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransformationFromMeasuredToNominal);
    }
    if (transformationFromReportCoordinatesToNominal_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(TransformationFromReportCoordinatesToNominal);
    }
    if (TolerancedFeatureGenerator != 0) {
      // For example, an enum value of 2 costs 1 tag byte plus 1 varint byte, so 2 bytes in total.
      size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) TolerancedFeatureGenerator);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(PlusMinusRequest other) {
    // Merging a null message is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // Lists are appended, not replaced, so merging the same source twice duplicates its entries.
    locationTolerances_.Add(other.locationTolerances_);
    distanceTolerances_.Add(other.distanceTolerances_);
    angleTolerances_.Add(other.angleTolerances_);
    features_.Add(other.features_);
    if (other.transformationFromMeasuredToNominal_ != null) {
      // A missing local transformation is created empty first, so the merge below fills it with
      // the source's contents.
      if (transformationFromMeasuredToNominal_ == null) {
        TransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
      }
      TransformationFromMeasuredToNominal.MergeFrom(other.TransformationFromMeasuredToNominal);
    }
    if (other.transformationFromReportCoordinatesToNominal_ != null) {
      if (transformationFromReportCoordinatesToNominal_ == null) {
        TransformationFromReportCoordinatesToNominal = new global::Garrolor.FeatureCommunication.Transformation();
      }
      TransformationFromReportCoordinatesToNominal.MergeFrom(other.TransformationFromReportCoordinatesToNominal);
    }
    // A zero source value cannot be told apart from unset, so it never overwrites a non-zero local
    // value.
    if (other.TolerancedFeatureGenerator != 0) {
      TolerancedFeatureGenerator = other.TolerancedFeatureGenerator;
    }
    // Combines both sets of unrecognized fields; the result stays null only if both are null.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    // Routes into InternalMergeFrom below through the buffer-based read path; fields already
    // present are merged, not cleared.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag not handled below, including a known field number sent with an unexpected wire
          // type, is kept as an unknown field rather than failing the parse.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Appends the entry or entries for this tag, so occurrences spread through the input all
          // end up in the list in the order read.
          locationTolerances_.AddEntriesFrom(ref input, _repeated_locationTolerances_codec);
          break;
        }
        case 18: {
          distanceTolerances_.AddEntriesFrom(ref input, _repeated_distanceTolerances_codec);
          break;
        }
        case 26: {
          features_.AddEntriesFrom(ref input, _repeated_features_codec);
          break;
        }
        case 34: {
          // When the same field appears more than once, the later occurrence merges into the
          // existing submessage instead of replacing it.
          if (transformationFromMeasuredToNominal_ == null) {
            TransformationFromMeasuredToNominal = new global::Garrolor.FeatureCommunication.Transformation();
          }
          input.ReadMessage(TransformationFromMeasuredToNominal);
          break;
        }
        case 42: {
          if (transformationFromReportCoordinatesToNominal_ == null) {
            TransformationFromReportCoordinatesToNominal = new global::Garrolor.FeatureCommunication.Transformation();
          }
          input.ReadMessage(TransformationFromReportCoordinatesToNominal);
          break;
        }
        case 48: {
          // The raw integer is cast without a range check, so a number with no named enum member
          // is stored as that number.
          TolerancedFeatureGenerator = (global::Garrolor.GDT.Basics.TolerancedFeatureGenerator) input.ReadEnum();
          break;
        }
        case 58: {
          // Tag 58 is field 7 as a length-delimited message; it may appear anywhere in the input,
          // not only after field 6.
          angleTolerances_.AddEntriesFrom(ref input, _repeated_angleTolerances_codec);
          break;
        }
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
