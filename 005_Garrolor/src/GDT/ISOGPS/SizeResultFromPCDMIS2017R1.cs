/*
 * Holds a size-evaluation result as a protobuf message: the request it answers, an overall
 * in-tolerance flag, a per-feature result list, and a numeric error code with its text. `Request`
 * is an optional nested message that is null when absent, deep-copied by the copy constructor and
 * merged recursively rather than replaced. Writing and sizing visit fields 1 to 5 in order and
 * skip defaults: null, false, empty list, 0 and "". Parsing dispatches on wire tags, and
 * unrecognised ones are preserved in `_unknownFields`.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SizeResultFromPCDMIS2017R1 : pb::IMessage<SizeResultFromPCDMIS2017R1>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<SizeResultFromPCDMIS2017R1> _parser = new pb::MessageParser<SizeResultFromPCDMIS2017R1>(() => new SizeResultFromPCDMIS2017R1());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<SizeResultFromPCDMIS2017R1> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[37]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SizeResultFromPCDMIS2017R1() {
      OnConstruction();
    }

    partial void OnConstruction();

    public SizeResultFromPCDMIS2017R1(SizeResultFromPCDMIS2017R1 other) : this() {
      // Clones the nested request and the result list, so changes to the copy do not reach the
      // source's sub-objects.
      request_ = other.request_ != null ? other.request_.Clone() : null;
      featuresAreInTolerance_ = other.featuresAreInTolerance_;
      featureResults_ = other.featureResults_.Clone();
      errorCode_ = other.errorCode_;
      errorString_ = other.errorString_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public SizeResultFromPCDMIS2017R1 Clone() {
      return new SizeResultFromPCDMIS2017R1(this);
    }

    public const int RequestFieldNumber = 1;
    /// <summary>
    /// Null means "no request". It is written only when non-null, and both `Equals` and
    /// `GetHashCode` handle the null case.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.SizeRequestFromPCDMIS2017R1 request_;
    public global::Garrolor.GDT.ISOGPS.SizeRequestFromPCDMIS2017R1 Request {
      get { return request_; }
      set {
        request_ = value;
      }
    }

    public const int FeaturesAreInToleranceFieldNumber = 2;
    /// <summary>
    /// `false` is the default, so a `false` result is not written and, during a merge, cannot
    /// overwrite an earlier `true`.
    /// </summary>
    private bool featuresAreInTolerance_;
    public bool FeaturesAreInTolerance {
      get { return featuresAreInTolerance_; }
      set {
        featuresAreInTolerance_ = value;
      }
    }

    public const int FeatureResultsFieldNumber = 3;
    /// <summary>
    /// 26 is (3 &lt;&lt; 3) | 2; each `SizeToleranceFeatureResult` is written as its own
    /// length-prefixed entry.
    /// </summary>
    private static readonly pb::FieldCodec<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult> _repeated_featureResults_codec
        = pb::FieldCodec.ForMessage(26, global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult.Parser);
    private readonly pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult> featureResults_ = new pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult>();
    public pbc::RepeatedField<global::Garrolor.GDT.ISOGPS.SizeToleranceFeatureResult> FeatureResults {
      get { return featureResults_; }
    }

    public const int ErrorCodeFieldNumber = 4;
    /// <summary>
    /// Sent as fixed64, so any non-zero code takes 8 bytes. 0 is treated as unset and is not
    /// written.
    /// </summary>
    private ulong errorCode_;
    public ulong ErrorCode {
      get { return errorCode_; }
      set {
        errorCode_ = value;
      }
    }

    public const int ErrorStringFieldNumber = 5;
    private string errorString_ = "";
    /// <summary>
    /// Defaults to "" and rejects null, matching the `.Length` tests in write, size and merge.
    /// </summary>
    public string ErrorString {
      get { return errorString_; }
      set {
        errorString_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as SizeResultFromPCDMIS2017R1);
    }

    public bool Equals(SizeResultFromPCDMIS2017R1 other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!object.Equals(Request, other.Request)) return false;
      if (FeaturesAreInTolerance != other.FeaturesAreInTolerance) return false;
      // Compares the two lists element by element in order, so the same results in a different
      // order are not equal.
      if(!featureResults_.Equals(other.featureResults_)) return false;
      if (ErrorCode != other.ErrorCode) return false;
      if (ErrorString != other.ErrorString) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (request_ != null) hash ^= Request.GetHashCode();
      if (FeaturesAreInTolerance != false) hash ^= FeaturesAreInTolerance.GetHashCode();
      hash ^= featureResults_.GetHashCode();
      if (ErrorCode != 0UL) hash ^= ErrorCode.GetHashCode();
      if (ErrorString.Length != 0) hash ^= ErrorString.GetHashCode();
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
      if (request_ != null) {
        output.WriteRawTag(10);
        output.WriteMessage(Request);
      }
      if (FeaturesAreInTolerance != false) {
        output.WriteRawTag(16);
        output.WriteBool(FeaturesAreInTolerance);
      }
      featureResults_.WriteTo(ref output, _repeated_featureResults_codec);
      if (ErrorCode != 0UL) {
        // 33 is (4 << 3) | 1, the fixed64 wire type.
        output.WriteRawTag(33);
        output.WriteFixed64(ErrorCode);
      }
      if (ErrorString.Length != 0) {
        output.WriteRawTag(42);
        output.WriteString(ErrorString);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (request_ != null) {
        // One tag byte plus the nested message size, which already includes its length prefix.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Request);
      }
      if (FeaturesAreInTolerance != false) {
        size += 1 + 1;
      }
      size += featureResults_.CalculateSize(_repeated_featureResults_codec);
      if (ErrorCode != 0UL) {
        size += 1 + 8;
      }
      if (ErrorString.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ErrorString);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(SizeResultFromPCDMIS2017R1 other) {
      if (other == null) {
        return;
      }
      // A merge with an incoming request merges into the existing one. If this side has none, a
      // fresh instance is created first, so `other`'s object is never shared.
      if (other.request_ != null) {
        if (request_ == null) {
          Request = new global::Garrolor.GDT.ISOGPS.SizeRequestFromPCDMIS2017R1();
        }
        Request.MergeFrom(other.Request);
      }
      if (other.FeaturesAreInTolerance != false) {
        FeaturesAreInTolerance = other.FeaturesAreInTolerance;
      }
      // Appends `other`'s results after the existing ones and keeps any duplicates.
      featureResults_.Add(other.featureResults_);
      if (other.ErrorCode != 0UL) {
        ErrorCode = other.ErrorCode;
      }
      if (other.ErrorString.Length != 0) {
        ErrorString = other.ErrorString;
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
          case 10: {
            // A repeated tag 10 in the input merges into the request already read instead of
            // discarding it.
            if (request_ == null) {
              Request = new global::Garrolor.GDT.ISOGPS.SizeRequestFromPCDMIS2017R1();
            }
            input.ReadMessage(Request);
            break;
          }
          case 16: {
            FeaturesAreInTolerance = input.ReadBool();
            break;
          }
          case 26: {
            // Each occurrence of tag 26 adds one parsed result, so the list order follows the
            // input order.
            featureResults_.AddEntriesFrom(ref input, _repeated_featureResults_codec);
            break;
          }
          case 33: {
            ErrorCode = input.ReadFixed64();
            break;
          }
          case 42: {
            ErrorString = input.ReadString();
            break;
          }
        }
      }
    }

  }

}
