/*
 * Holds a size modifier as a protobuf message: a symbol enum and a string `Length`. Both fields
 * treat their zero value (`Unspecified`, and the empty string) as unset. That value is skipped
 * when writing, sizing and hashing, and it never overwrites during `MergeFrom`. The nested
 * `Types.SizeSymbol` enum defines the allowed symbol values. Unrecognised tags are preserved in
 * `_unknownFields`.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class SizeModifier : pb::IMessage<SizeModifier>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<SizeModifier> _parser = new pb::MessageParser<SizeModifier>(() => new SizeModifier());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<SizeModifier> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[20]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public SizeModifier() {
      OnConstruction();
    }

    partial void OnConstruction();

    public SizeModifier(SizeModifier other) : this() {
      symbol_ = other.symbol_;
      length_ = other.length_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public SizeModifier Clone() {
      return new SizeModifier(this);
    }

    public const int SymbolFieldNumber = 1;
    /// <summary>
    /// `Unspecified` is 0, the value used when the field is missing from the input.
    /// </summary>
    private global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol symbol_ = global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol.Unspecified;
    public global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol Symbol {
      get { return symbol_; }
      set {
        symbol_ = value;
      }
    }

    public const int LengthFieldNumber = 2;
    private string length_ = "";
    public string Length {
      get { return length_; }
      set {
        // Throws on null, so the `.Length` checks below can rely on a non-null string.
        length_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    public override bool Equals(object other) {
      return Equals(other as SizeModifier);
    }

    public bool Equals(SizeModifier other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Symbol != other.Symbol) return false;
      // Ordinal string comparison; an empty string on both sides counts as equal.
      if (Length != other.Length) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (Symbol != global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol.Unspecified) hash ^= Symbol.GetHashCode();
      if (Length.Length != 0) hash ^= Length.GetHashCode();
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
      // Tag 8 is (1 << 3) | 0: field 1 sent as a varint enum.
      if (Symbol != global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol.Unspecified) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Symbol);
      }
      if (Length.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Length);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (Symbol != global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol.Unspecified) {
        // The enum size is that of its varint, so symbol 1 costs 1 + 1 = 2 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Symbol);
      }
      if (Length.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Length);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(SizeModifier other) {
      if (other == null) {
        return;
      }
      if (other.Symbol != global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol.Unspecified) {
        Symbol = other.Symbol;
      }
      if (other.Length.Length != 0) {
        Length = other.Length;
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
          case 8: {
            // The integer is cast without checking, so an undeclared symbol number survives a
            // parse-and-write round trip.
            Symbol = (global::Garrolor.GDT.ISOGPS.SizeModifier.Types.SizeSymbol) input.ReadEnum();
            break;
          }
          case 18: {
            Length = input.ReadString();
            break;
          }
        }
      }
    }

    public static partial class Types {
      /// <summary>
      /// The `OriginalName` attributes keep the schema's value names, which reflection and JSON
      /// formatting use in place of the C# names.
      /// </summary>
      public enum SizeSymbol {
        [pbr::OriginalName("SIZE_SYMBOL_Unspecified")] Unspecified = 0,
        [pbr::OriginalName("SIZE_SYMBOL_MolrmsUpper")] MolrmsUpper = 1,
      }

    }

  }

}
