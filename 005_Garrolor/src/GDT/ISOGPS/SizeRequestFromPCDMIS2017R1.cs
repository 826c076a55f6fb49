/*
 * Holds a size request made of a 64-bit request id, an optional SizeTolerance and a list of
 * Feature messages, and converts it to and from the protobuf wire format. Writing runs from
 * WriteTo into InternalWriteTo, and reading runs from MergeFrom(CodedInputStream) into
 * InternalMergeFrom, which fills an existing instance tag by tag. CalculateSize has to count
 * exactly the bytes InternalWriteTo emits. A zero id or a null tolerance is left out of the
 * output. Tags the reader does not handle are kept in _unknownFields and written back out, and
 * Clone, Equals and GetHashCode all take them into account.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  /// <summary>
  /// Provides a SizeTolerance callout request for one or more Features
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCode]
  public sealed class SizeRequestFromPCDMIS2017R1 : pb::IMessage<SizeRequestFromPCDMIS2017R1>, pb::IBufferMessage {
    /// <summary>
    /// Shared parser whose factory makes an empty instance, which parsing then fills through
    /// InternalMergeFrom.
    /// </summary>
    private static readonly pb::MessageParser<SizeRequestFromPCDMIS2017R1> _parser = new pb::MessageParser<SizeRequestFromPCDMIS2017R1>(() => new SizeRequestFromPCDMIS2017R1());
    /// <summary>
    /// Stays null until an unrecognised tag is read or merged in, which is why every use checks for
    /// null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Never null, so callers add to Features directly instead of assigning a new list.
    /// </summary>
    private readonly pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> features_ = new pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature>();
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SizeRequestFromPCDMIS2017R1> Parser { get { return _parser; } }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Picks this message's descriptor by its position in the message types of the shared
      // reflection descriptor.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[36]; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeRequestFromPCDMIS2017R1() {
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeRequestFromPCDMIS2017R1(SizeRequestFromPCDMIS2017R1 other) : this() {
      sizeRequestId_ = other.sizeRequestId_;
      // The copy gets its own tolerance and feature list, so editing the clone leaves the source
      // untouched.
      sizeTolerance_ = other.sizeTolerance_ != null ? other.sizeTolerance_.Clone() : null;
      features_ = other.features_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SizeRequestFromPCDMIS2017R1 Clone() {
      return new SizeRequestFromPCDMIS2017R1(this);
    }

    /// <summary>Field number for the "sizeRequestId" field.</summary>
    public const int SizeRequestIdFieldNumber = 1;
    /// <summary>
    /// Defaults to 0, and 0 is treated as unset: it is not written, hashed or merged.
    /// </summary>
    private ulong sizeRequestId_;
    /// <summary>
    /// A unique integer identifier for this SizeRequest
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public ulong SizeRequestId {
      get { return sizeRequestId_; }
      set {
        sizeRequestId_ = value;
      }
    }

    /// <summary>Field number for the "sizeTolerance" field.</summary>
    public const int SizeToleranceFieldNumber = 2;
    private global::Garrolor.GDT.ISOGPS.SizeTolerance sizeTolerance_;
    /// <summary>
    /// SizeTolerance representing the SIZE+/- for the LimitFit callout.
    ///
    /// The user can specify any lower/upper size tolerance to be applied to
    /// all Features in the Tolerance Set.
    ///
    /// The size tolerance my be supplied as:
    /// .
    /// Absolute values - min/max size limits:  (for example = 3.00/6.00)
    /// OR
    /// Differential values [DEFAULT] - usually min/max size deviation:
    /// (for example = -0.005/+0.006)
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::Garrolor.GDT.ISOGPS.SizeTolerance SizeTolerance {
      get { return sizeTolerance_; }
      set {
        sizeTolerance_ = value;
      }
    }

    /// <summary>Field number for the "features" field.</summary>
    public const int FeaturesFieldNumber = 3;
    /// <summary>
    /// Tag 26 is field 3 shifted left three bits plus wire type 2 (length-delimited): (3 &lt;&lt;
    /// 3) | 2 = 26.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.FeatureCommunication.Feature> _repeated_features_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.FeatureCommunication.Feature.Parser);
    /// <summary>
    /// Collection of Feature contained within the pattern. Most descriptors will be a series of at least one PAT
    /// Feature.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pbc::RepeatedField<global::Garrolor.FeatureCommunication.Feature> Features {
      get { return features_; }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SizeRequestFromPCDMIS2017R1);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SizeRequestFromPCDMIS2017R1 other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (SizeRequestId != other.SizeRequestId) return false;
      // object.Equals returns true when both tolerances are null and false when only one side is
      // null.
      if (!object.Equals(SizeTolerance, other.SizeTolerance)) return false;
      if(!features_.Equals(other.features_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // Starts at 1 and XORs in only set fields, so two equal messages always produce the same
      // hash.
      if (SizeRequestId != 0UL) hash ^= SizeRequestId.GetHashCode();
      if (sizeTolerance_ != null) hash ^= SizeTolerance.GetHashCode();
      hash ^= features_.GetHashCode();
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
      // Tag 9 is (1 << 3) | 1, wire type 1 being fixed64, so an id of 5 goes out as byte 09
      // followed by 05 and seven zero bytes.
      if (SizeRequestId != 0UL) {
        output.WriteRawTag(9);
        output.WriteFixed64(SizeRequestId);
      }
      if (sizeTolerance_ != null) {
        // Tag 18 is (2 << 3) | 2, and WriteMessage puts the nested message's length before its
        // bytes.
        output.WriteRawTag(18);
        output.WriteMessage(SizeTolerance);
      }
      // Each feature is written with its own tag 26, and an empty list writes nothing.
      features_.WriteTo(ref output, _repeated_features_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (SizeRequestId != 0UL) {
        // One tag byte plus the eight bytes a fixed64 value always takes, whatever the id is.
        size += 1 + 8;
      }
      if (sizeTolerance_ != null) {
        // ComputeMessageSize already includes the length prefix, so only the tag byte is added
        // here.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(SizeTolerance);
      }
      size += features_.CalculateSize(_repeated_features_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SizeRequestFromPCDMIS2017R1 other) {
      if (other == null) {
        return;
      }
      // A zero id in other cannot clear this one, because zero counts as unset.
      if (other.SizeRequestId != 0UL) {
        SizeRequestId = other.SizeRequestId;
      }
      if (other.sizeTolerance_ != null) {
        // The tolerance is merged field by field into the existing one instead of being replaced.
        if (sizeTolerance_ == null) {
          SizeTolerance = new global::Garrolor.GDT.ISOGPS.SizeTolerance();
        }
        SizeTolerance.MergeFrom(other.SizeTolerance);
      }
      // Features are appended, so merging the same message twice doubles the list.
      features_.Add(other.features_);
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
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 9: {
            SizeRequestId = input.ReadFixed64();
            break;
          }
          case 18: {
            // If tag 18 appears more than once, each occurrence merges into the same tolerance
            // instance.
            if (sizeTolerance_ == null) {
              SizeTolerance = new global::Garrolor.GDT.ISOGPS.SizeTolerance();
            }
            input.ReadMessage(SizeTolerance);
            break;
          }
          case 26: {
            // Appends the decoded features to the list without clearing it first.
            features_.AddEntriesFrom(ref input, _repeated_features_codec);
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
