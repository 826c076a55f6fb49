/*
 * Holds a list of unsigned 64-bit identifiers as a Protocol Buffers message and converts it to and
 * from the binary wire format. The same codec is used by the writer, the size calculation and the
 * parser. Merging appends entries. Fields the parser does not recognise are kept in an
 * unknown-field set and written back out after the list, so they survive a read-then-write round
 * trip.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ListOfDependencies : pb::IMessage<ListOfDependencies>
      , pb::IBufferMessage
  {
    /// <summary>
    /// One shared parser; its factory creates a fresh empty instance for each parse.
    /// </summary>
    private static readonly pb::MessageParser<ListOfDependencies> _parser = new pb::MessageParser<ListOfDependencies>(() => new ListOfDependencies());
    /// <summary>
    /// Stays null until an unrecognised field is read or merged in, which is why every use below
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<ListOfDependencies> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Looks the descriptor up by its position among the message types of the reflection
      // descriptor, so that position must match this type.
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[32]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ListOfDependencies() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Both the list and the unknown fields are cloned, so changing the copy does not change the
    /// source's collections.
    /// </summary>
    public ListOfDependencies(ListOfDependencies other) : this() {
      dependencies_ = other.dependencies_.Clone();
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ListOfDependencies Clone() {
      return new ListOfDependencies(this);
    }

    public const int DependenciesFieldNumber = 1;
    /// <summary>
    /// Tag 10 is field 1 with wire type 2, so the values are written packed: one tag, one length,
    /// then 8 bytes per value.
    /// </summary>
    private static readonly pb::FieldCodec<ulong> _repeated_dependencies_codec
        = pb::FieldCodec.ForFixed64(10);
    private readonly pbc::RepeatedField<ulong> dependencies_ = new pbc::RepeatedField<ulong>();
    public pbc::RepeatedField<ulong> Dependencies {
      get { return dependencies_; }
    }

    public override bool Equals(object other) {
      return Equals(other as ListOfDependencies);
    }

    public bool Equals(ListOfDependencies other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Lists are equal only if they hold the same values in the same order.
      if(!dependencies_.Equals(other.dependencies_)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      hash ^= dependencies_.GetHashCode();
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
      dependencies_.WriteTo(ref output, _repeated_dependencies_codec);
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      // Example: three entries give 1 tag byte plus 1 length byte plus 24 data bytes, 26 in all;
      // an empty list adds 0 and is not written.
      size += dependencies_.CalculateSize(_repeated_dependencies_codec);
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(ListOfDependencies other) {
      if (other == null) {
        return;
      }
      // Appends the other list's entries after the existing ones; duplicates are kept.
      dependencies_.Add(other.dependencies_);
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the message's input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      // Wire type 4 marks the end of a group, so parsing of this message stops there.
      if ((tag & 7) == 4) {
        // Abort on any end group tag.
        return;
      }
      switch(tag) {
          default:
            // Unrecognised tags are stored rather than skipped, so WriteTo can emit them again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          // Packed form (tag 10) and unpacked fixed64 form (tag 9, field 1 with wire type 1) are
          // both accepted, and both append.
          case 10:
          case 9: {
            dependencies_.AddEntriesFrom(ref input, _repeated_dependencies_codec);
            break;
          }
        }
      }
    }

  }

}
