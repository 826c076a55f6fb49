/*
 * Holds a projected-zone distance and an optional lower limit as a protobuf message. The lower
 * limit has explicit presence: bit 0 of `_hasBits0` records whether it was set, so a value set to
 * 0 is still written and merged, unlike the plain `ProjectedDistance`. Writing, sizing, merging
 * and parsing all test that bit rather than the stored value. Tags it does not recognise are kept
 * in `_unknownFields` and written back unchanged.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.GDT.ISOGPS {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class ProjectedZone : pb::IMessage<ProjectedZone>
      , pb::IBufferMessage
  {
    private static readonly pb::MessageParser<ProjectedZone> _parser = new pb::MessageParser<ProjectedZone>(() => new ProjectedZone());
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Bit 0 is the presence flag for `ProjectedDistanceLowerLimit`; no other bit is used here.
    /// </summary>
    private int _hasBits0;
    public static pb::MessageParser<ProjectedZone> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      get { return global::Garrolor.GDT.ISOGPS.ISOGPSCommunicationReflection.Descriptor.MessageTypes[3]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public ProjectedZone() {
      OnConstruction();
    }

    partial void OnConstruction();

    public ProjectedZone(ProjectedZone other) : this() {
      // Copies the presence bit together with the values, so the clone reports the same
      // `HasProjectedDistanceLowerLimit`.
      _hasBits0 = other._hasBits0;
      projectedDistance_ = other.projectedDistance_;
      projectedDistanceLowerLimit_ = other.projectedDistanceLowerLimit_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public ProjectedZone Clone() {
      return new ProjectedZone(this);
    }

    public const int ProjectedDistanceFieldNumber = 1;
    /// <summary>
    /// No presence tracking: 0 means "not set" and is neither written nor merged.
    /// </summary>
    private double projectedDistance_;
    public double ProjectedDistance {
      get { return projectedDistance_; }
      set {
        projectedDistance_ = value;
      }
    }

    public const int ProjectedDistanceLowerLimitFieldNumber = 2;
    /// <summary>
    /// Returned by the getter whenever bit 0 is clear, whatever the backing field holds.
    /// </summary>
    private readonly static double ProjectedDistanceLowerLimitDefaultValue = 0D;

    private double projectedDistanceLowerLimit_;
    public double ProjectedDistanceLowerLimit {
      // Checks the presence bit first, so a value stored before `ClearProjectedDistanceLowerLimit`
      // is hidden until the property is set again.
      get { if ((_hasBits0 & 1) != 0) { return projectedDistanceLowerLimit_; } else { return ProjectedDistanceLowerLimitDefaultValue; } }
      set {
        _hasBits0 |= 1;
        projectedDistanceLowerLimit_ = value;
      }
    }
    public bool HasProjectedDistanceLowerLimit {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>
    /// Only clears the flag; the stale double stays in the field but is never read while the bit is
    /// clear.
    /// </summary>
    public void ClearProjectedDistanceLowerLimit() {
      _hasBits0 &= ~1;
    }

    public override bool Equals(object other) {
      return Equals(other as ProjectedZone);
    }

    public bool Equals(ProjectedZone other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ProjectedDistance, other.ProjectedDistance)) return false;
      // Goes through the getter, so an unset lower limit and one explicitly set to 0 compare
      // equal, and their hashes match because 0.0 hashes to 0.
      if (!pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(ProjectedDistanceLowerLimit, other.ProjectedDistanceLowerLimit)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (ProjectedDistance != 0D) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ProjectedDistance);
      if (HasProjectedDistanceLowerLimit) hash ^= pbc::ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(ProjectedDistanceLowerLimit);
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
      if (ProjectedDistance != 0D) {
        output.WriteRawTag(9);
        output.WriteDouble(ProjectedDistance);
      }
      // Written whenever the flag is set, even for 0. Tag 17 is (2 << 3) | 1, the fixed64 form
      // used for doubles.
      if (HasProjectedDistanceLowerLimit) {
        output.WriteRawTag(17);
        output.WriteDouble(ProjectedDistanceLowerLimit);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (ProjectedDistance != 0D) {
        size += 1 + 8;
      }
      if (HasProjectedDistanceLowerLimit) {
        size += 1 + 8;
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(ProjectedZone other) {
      if (other == null) {
        return;
      }
      if (other.ProjectedDistance != 0D) {
        ProjectedDistance = other.ProjectedDistance;
      }
      // Merges on presence rather than value, so an explicit 0 in `other` overwrites a non-zero
      // limit here.
      if (other.HasProjectedDistanceLowerLimit) {
        ProjectedDistanceLowerLimit = other.ProjectedDistanceLowerLimit;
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
            ProjectedDistance = input.ReadDouble();
            break;
          }
          case 17: {
            // Assigning through the property sets the presence bit, so any parsed value, even 0,
            // counts as set.
            ProjectedDistanceLowerLimit = input.ReadDouble();
            break;
          }
        }
      }
    }

  }

}
