/*
 * Holds two strings, Version and Customer, and converts them to and from the protobuf wire format.
 * The setters refuse null, so both fields always hold a string and other members read .Length
 * without a null check. An empty string counts as absent: it is not written, hashed or merged.
 * Writing "" and leaving a field unset therefore produce the same bytes.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Metadata : pb::IMessage<Metadata>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<Metadata> _parser = new pb::MessageParser<Metadata>(() => new Metadata());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Metadata> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // The index must match this message's position in the reflection file's message list.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[22]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Metadata() {
      OnConstruction();
    }

    partial void OnConstruction();

    public Metadata(Metadata other) : this() {
      version_ = other.version_;
      // Assigns the fields directly without the null check, which still holds because other's
      // fields are non-null by the same rule.
      customer_ = other.customer_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Metadata Clone() {
      return new Metadata(this);
    }

    public const int VersionFieldNumber = 1;
    /// <summary>
    /// Starts as the empty string and stays non-null, because the setter refuses null and the copy
    /// constructor copies only non-null values.
    /// </summary>
    private string version_ = "";
    public string Version {
      get { return version_; }
      set {
        // CheckNotNull throws ArgumentNullException on null, so assigning null fails instead of
        // being stored.
        version_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public const int CustomerFieldNumber = 2;
    private string customer_ = "";
    public string Customer {
      get { return customer_; }
      set {
        customer_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as Metadata);
    }

    public bool Equals(Metadata other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // String != compares contents ordinally, not references.
      if (Version != other.Version) return false;
      if (Customer != other.Customer) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      // Empty strings are skipped so that an unset field hashes the same as one never written,
      // matching how WriteTo treats them.
      if (Version.Length != 0) hash ^= Version.GetHashCode();
      if (Customer.Length != 0) hash ^= Customer.GetHashCode();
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
      if (Version.Length != 0) {
        // Tag 10 is field 1 with wire type 2, and WriteString writes a length followed by the
        // UTF-8 bytes.
        output.WriteRawTag(10);
        output.WriteString(Version);
      }
      if (Customer.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Customer);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Version.Length != 0) {
        // ComputeStringSize counts the length prefix and the UTF-8 bytes, so a non-ASCII character
        // can take several bytes. For example, "v1" costs 1 tag + 1 length + 2 bytes = 4 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Version);
      }
      if (Customer.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Customer);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Metadata other) {
      if (other == null) {
        return;
      }
      // For example, merging a Metadata whose Version is "" keeps this Version, while "2" replaces
      // it.
      if (other.Version.Length != 0) {
        Version = other.Version;
      }
      if (other.Customer.Length != 0) {
        Customer = other.Customer;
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
            // A repeated tag 10 replaces the earlier Version, so the last value read wins. The
            // value goes through the setter, which keeps the non-null rule.
            Version = input.ReadString();
            break;
          }
          case 18: {
            Customer = input.ReadString();
            break;
          }
        }
      }
    }

  }

}
