/*
 * Holds at most one of eight geometry messages in a single object slot and serialises it to and
 * from the protobuf wire format. The eight are Cone, Cylinder, Plane, Sphere, Width, DerivedLine,
 * DerivedPoint and DerivedPlane, and shapeUnionCase_ records which one is stored. The typed
 * properties share that slot: a getter returns the value only when the case matches, and a setter
 * replaces whatever was stored before. Writing, size calculation and hashing test the case and
 * handle just the stored member, while Equals compares through every typed getter and then the
 * case. Parsing and MergeFrom(Shape) merge into the current value when the incoming member is of
 * the same kind and otherwise replace it, and unhandled tags go to _unknownFields.
 */
using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Garrolor.FeatureCommunication {

  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed partial class Shape : pb::IMessage<Shape>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The shared parser starts each parse from a new Shape with case None.
    /// </summary>
    private static readonly pb::MessageParser<Shape> _parser = new pb::MessageParser<Shape>(() => new Shape());
    private pb::UnknownFieldSet _unknownFields;
    public static pb::MessageParser<Shape> Parser { get { return _parser; } }

    public static pbr::MessageDescriptor Descriptor {
      // Index 10 is this message's position in the reflection descriptor's message type list.
      get { return global::Garrolor.FeatureCommunication.FeatureCommunicationReflection.Descriptor.MessageTypes[10]; }
    }

    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    public Shape() {
      OnConstruction();
    }

    partial void OnConstruction();

    /// <summary>
    /// Only the active member is cloned, and assigning it through its setter also sets the case.
    /// With case None nothing is copied, and the new object stays empty apart from unknown fields.
    /// </summary>
    public Shape(Shape other) : this() {
      switch (other.ShapeUnionCase) {
        case ShapeUnionOneofCase.Cone:
          Cone = other.Cone.Clone();
          break;
        case ShapeUnionOneofCase.Cylinder:
          Cylinder = other.Cylinder.Clone();
          break;
        case ShapeUnionOneofCase.Plane:
          Plane = other.Plane.Clone();
          break;
        case ShapeUnionOneofCase.Sphere:
          Sphere = other.Sphere.Clone();
          break;
        case ShapeUnionOneofCase.Width:
          Width = other.Width.Clone();
          break;
        case ShapeUnionOneofCase.DerivedLine:
          DerivedLine = other.DerivedLine.Clone();
          break;
        case ShapeUnionOneofCase.DerivedPoint:
          DerivedPoint = other.DerivedPoint.Clone();
          break;
        case ShapeUnionOneofCase.DerivedPlane:
          DerivedPlane = other.DerivedPlane.Clone();
          break;
      }

      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    public Shape Clone() {
      return new Shape(this);
    }

    public const int ConeFieldNumber = 1;
    public global::Garrolor.FeatureCommunication.Cone Cone {
      // Returns null rather than throwing when another member or none is stored, so callers check
      // ShapeUnionCase or test for null before use.
      get { return shapeUnionCase_ == ShapeUnionOneofCase.Cone ? (global::Garrolor.FeatureCommunication.Cone) shapeUnion_ : null; }
      set {
        // Assigning a value switches the case and drops any previously stored member. Assigning
        // null clears the slot to None even when a different member was active, so Cone = null
        // also discards a stored Plane.
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.Cone;
      }
    }

    public const int CylinderFieldNumber = 2;
    public global::Garrolor.FeatureCommunication.Cylinder Cylinder {
      get { return shapeUnionCase_ == ShapeUnionOneofCase.Cylinder ? (global::Garrolor.FeatureCommunication.Cylinder) shapeUnion_ : null; }
      set {
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.Cylinder;
      }
    }

    public const int PlaneFieldNumber = 3;
    public global::Garrolor.FeatureCommunication.Plane Plane {
      get { return shapeUnionCase_ == ShapeUnionOneofCase.Plane ? (global::Garrolor.FeatureCommunication.Plane) shapeUnion_ : null; }
      set {
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.Plane;
      }
    }

    public const int SphereFieldNumber = 4;
    public global::Garrolor.FeatureCommunication.Sphere Sphere {
      get { return shapeUnionCase_ == ShapeUnionOneofCase.Sphere ? (global::Garrolor.FeatureCommunication.Sphere) shapeUnion_ : null; }
      set {
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.Sphere;
      }
    }

    public const int WidthFieldNumber = 5;
    public global::Garrolor.FeatureCommunication.Width Width {
      get { return shapeUnionCase_ == ShapeUnionOneofCase.Width ? (global::Garrolor.FeatureCommunication.Width) shapeUnion_ : null; }
      set {
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.Width;
      }
    }

    public const int DerivedLineFieldNumber = 7;
    public global::Garrolor.FeatureCommunication.DerivedLine DerivedLine {
      get { return shapeUnionCase_ == ShapeUnionOneofCase.DerivedLine ? (global::Garrolor.FeatureCommunication.DerivedLine) shapeUnion_ : null; }
      set {
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.DerivedLine;
      }
    }

    public const int DerivedPointFieldNumber = 8;
    public global::Garrolor.FeatureCommunication.DerivedPoint DerivedPoint {
      get { return shapeUnionCase_ == ShapeUnionOneofCase.DerivedPoint ? (global::Garrolor.FeatureCommunication.DerivedPoint) shapeUnion_ : null; }
      set {
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.DerivedPoint;
      }
    }

    public const int DerivedPlaneFieldNumber = 9;
    public global::Garrolor.FeatureCommunication.DerivedPlane DerivedPlane {
      get { return shapeUnionCase_ == ShapeUnionOneofCase.DerivedPlane ? (global::Garrolor.FeatureCommunication.DerivedPlane) shapeUnion_ : null; }
      set {
        shapeUnion_ = value;
        shapeUnionCase_ = value == null ? ShapeUnionOneofCase.None : ShapeUnionOneofCase.DerivedPlane;
      }
    }

    /// <summary>
    /// The typed setters and ClearShapeUnion update this slot and shapeUnionCase_ together. This
    /// pairing is what keeps the cast in each getter valid.
    /// </summary>
    private object shapeUnion_;
    /// <summary>
    /// Each value equals the field number of its member, and None (0) means nothing is set.
    /// </summary>
    public enum ShapeUnionOneofCase {
      None = 0,
      Cone = 1,
      Cylinder = 2,
      Plane = 3,
      Sphere = 4,
      Width = 5,
      DerivedLine = 7,
      DerivedPoint = 8,
      DerivedPlane = 9,
    }
    private ShapeUnionOneofCase shapeUnionCase_ = ShapeUnionOneofCase.None;
    public ShapeUnionOneofCase ShapeUnionCase {
      get { return shapeUnionCase_; }
    }

    /// <summary>
    /// Resets to None and releases the stored object. Afterwards every typed getter returns null
    /// and only unknown fields are written.
    /// </summary>
    public void ClearShapeUnion() {
      shapeUnionCase_ = ShapeUnionOneofCase.None;
      shapeUnion_ = null;
    }

    public override bool Equals(object other) {
      return Equals(other as Shape);
    }

    public bool Equals(Shape other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Inactive members read as null, so each line compares either a stored value or two nulls. A
      // Cone against a Cylinder fails at the first line, because Cone returns a value on one side
      // and null on the other.
      if (!object.Equals(Cone, other.Cone)) return false;
      if (!object.Equals(Cylinder, other.Cylinder)) return false;
      if (!object.Equals(Plane, other.Plane)) return false;
      if (!object.Equals(Sphere, other.Sphere)) return false;
      if (!object.Equals(Width, other.Width)) return false;
      if (!object.Equals(DerivedLine, other.DerivedLine)) return false;
      if (!object.Equals(DerivedPoint, other.DerivedPoint)) return false;
      if (!object.Equals(DerivedPlane, other.DerivedPlane)) return false;
      // Two instances that both hold case None pass all eight getter checks, and this comparison
      // then confirms the kinds match.
      if (ShapeUnionCase != other.ShapeUnionCase) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    public override int GetHashCode() {
      int hash = 1;
      if (shapeUnionCase_ == ShapeUnionOneofCase.Cone) hash ^= Cone.GetHashCode();
      if (shapeUnionCase_ == ShapeUnionOneofCase.Cylinder) hash ^= Cylinder.GetHashCode();
      if (shapeUnionCase_ == ShapeUnionOneofCase.Plane) hash ^= Plane.GetHashCode();
      if (shapeUnionCase_ == ShapeUnionOneofCase.Sphere) hash ^= Sphere.GetHashCode();
      if (shapeUnionCase_ == ShapeUnionOneofCase.Width) hash ^= Width.GetHashCode();
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedLine) hash ^= DerivedLine.GetHashCode();
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPoint) hash ^= DerivedPoint.GetHashCode();
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPlane) hash ^= DerivedPlane.GetHashCode();
      // Mixes in the case number, so members of different kinds whose own hashes happen to
      // coincide still differ. An empty Shape with no unknown fields hashes to 1.
      hash ^= (int) shapeUnionCase_;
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
      // Only the member matching the current case passes its test, so at most one nested message
      // is written. With None, only unknown fields are emitted.
      if (shapeUnionCase_ == ShapeUnionOneofCase.Cone) {
        // Each tag is the field number times 8 plus wire type 2. Cone's field 1 gives 10, Sphere's
        // 4 gives 34, DerivedLine's 7 gives 58 and DerivedPlane's 9 gives 74.
        output.WriteRawTag(10);
        output.WriteMessage(Cone);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Cylinder) {
        output.WriteRawTag(18);
        output.WriteMessage(Cylinder);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Plane) {
        output.WriteRawTag(26);
        output.WriteMessage(Plane);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Sphere) {
        output.WriteRawTag(34);
        output.WriteMessage(Sphere);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Width) {
        output.WriteRawTag(42);
        output.WriteMessage(Width);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedLine) {
        output.WriteRawTag(58);
        output.WriteMessage(DerivedLine);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPoint) {
        output.WriteRawTag(66);
        output.WriteMessage(DerivedPoint);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPlane) {
        output.WriteRawTag(74);
        output.WriteMessage(DerivedPlane);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    public int CalculateSize() {
      int size = 0;
      if (shapeUnionCase_ == ShapeUnionOneofCase.Cone) {
        // One tag byte plus the nested message with its length prefix, for the same single member
        // the write path chooses.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Cone);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Cylinder) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Cylinder);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Plane) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Plane);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Sphere) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Sphere);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.Width) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Width);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedLine) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DerivedLine);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPoint) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DerivedPoint);
      }
      if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPlane) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(DerivedPlane);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    public void MergeFrom(Shape other) {
      if (other == null) {
        return;
      }
      // If other holds the same kind of member as this, the getter below returns the existing
      // value and other's fields merge into it. If the kinds differ, the getter returns null and a
      // new empty member replaces the current one before receiving other's fields.
      switch (other.ShapeUnionCase) {
        case ShapeUnionOneofCase.Cone:
          if (Cone == null) {
            Cone = new global::Garrolor.FeatureCommunication.Cone();
          }
          Cone.MergeFrom(other.Cone);
          break;
        case ShapeUnionOneofCase.Cylinder:
          if (Cylinder == null) {
            Cylinder = new global::Garrolor.FeatureCommunication.Cylinder();
          }
          Cylinder.MergeFrom(other.Cylinder);
          break;
        case ShapeUnionOneofCase.Plane:
          if (Plane == null) {
            Plane = new global::Garrolor.FeatureCommunication.Plane();
          }
          Plane.MergeFrom(other.Plane);
          break;
        case ShapeUnionOneofCase.Sphere:
          if (Sphere == null) {
            Sphere = new global::Garrolor.FeatureCommunication.Sphere();
          }
          Sphere.MergeFrom(other.Sphere);
          break;
        case ShapeUnionOneofCase.Width:
          if (Width == null) {
            Width = new global::Garrolor.FeatureCommunication.Width();
          }
          Width.MergeFrom(other.Width);
          break;
        case ShapeUnionOneofCase.DerivedLine:
          if (DerivedLine == null) {
            DerivedLine = new global::Garrolor.FeatureCommunication.DerivedLine();
          }
          DerivedLine.MergeFrom(other.DerivedLine);
          break;
        case ShapeUnionOneofCase.DerivedPoint:
          if (DerivedPoint == null) {
            DerivedPoint = new global::Garrolor.FeatureCommunication.DerivedPoint();
          }
          DerivedPoint.MergeFrom(other.DerivedPoint);
          break;
        case ShapeUnionOneofCase.DerivedPlane:
          if (DerivedPlane == null) {
            DerivedPlane = new global::Garrolor.FeatureCommunication.DerivedPlane();
          }
          DerivedPlane.MergeFrom(other.DerivedPlane);
          break;
      }

      // Unknown fields from both sides are combined regardless of which member, if any, was
      // merged.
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
            // The value is built in a fresh subBuilder and assigned only after reading. The
            // assignment switches the case to Cone and discards any different member held before.
            global::Garrolor.FeatureCommunication.Cone subBuilder = new global::Garrolor.FeatureCommunication.Cone();
            // Seeding from the current Cone makes repeated Cone tags merge instead of restart. A
            // Plane tag 26 followed by a Cone tag 10 leaves only the Cone, so the last member kind
            // on the wire wins.
            if (shapeUnionCase_ == ShapeUnionOneofCase.Cone) {
              subBuilder.MergeFrom(Cone);
            }
            input.ReadMessage(subBuilder);
            // Assigning through the setter updates shapeUnion_ and shapeUnionCase_ together.
            Cone = subBuilder;
            break;
          }
          case 18: {
            global::Garrolor.FeatureCommunication.Cylinder subBuilder = new global::Garrolor.FeatureCommunication.Cylinder();
            if (shapeUnionCase_ == ShapeUnionOneofCase.Cylinder) {
              subBuilder.MergeFrom(Cylinder);
            }
            input.ReadMessage(subBuilder);
            Cylinder = subBuilder;
            break;
          }
          case 26: {
            global::Garrolor.FeatureCommunication.Plane subBuilder = new global::Garrolor.FeatureCommunication.Plane();
            if (shapeUnionCase_ == ShapeUnionOneofCase.Plane) {
              subBuilder.MergeFrom(Plane);
            }
            input.ReadMessage(subBuilder);
            Plane = subBuilder;
            break;
          }
          case 34: {
            // Tag 34 is field 4 with wire type 2, handled with the same build-then-assign rule as
            // the cases above.
            global::Garrolor.FeatureCommunication.Sphere subBuilder = new global::Garrolor.FeatureCommunication.Sphere();
            if (shapeUnionCase_ == ShapeUnionOneofCase.Sphere) {
              subBuilder.MergeFrom(Sphere);
            }
            input.ReadMessage(subBuilder);
            Sphere = subBuilder;
            break;
          }
          case 42: {
            global::Garrolor.FeatureCommunication.Width subBuilder = new global::Garrolor.FeatureCommunication.Width();
            if (shapeUnionCase_ == ShapeUnionOneofCase.Width) {
              subBuilder.MergeFrom(Width);
            }
            input.ReadMessage(subBuilder);
            Width = subBuilder;
            break;
          }
          case 58: {
            global::Garrolor.FeatureCommunication.DerivedLine subBuilder = new global::Garrolor.FeatureCommunication.DerivedLine();
            if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedLine) {
              subBuilder.MergeFrom(DerivedLine);
            }
            input.ReadMessage(subBuilder);
            DerivedLine = subBuilder;
            break;
          }
          case 66: {
            // Tag 66 is field 8 with wire type 2. A DerivedPoint read while another member is
            // stored replaces that member.
            global::Garrolor.FeatureCommunication.DerivedPoint subBuilder = new global::Garrolor.FeatureCommunication.DerivedPoint();
            if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPoint) {
              subBuilder.MergeFrom(DerivedPoint);
            }
            input.ReadMessage(subBuilder);
            DerivedPoint = subBuilder;
            break;
          }
          case 74: {
            // Tag 74 is field 9 with wire type 2. As in every case here, the previous DerivedPlane
            // is carried over only when it is the active member.
            global::Garrolor.FeatureCommunication.DerivedPlane subBuilder = new global::Garrolor.FeatureCommunication.DerivedPlane();
            if (shapeUnionCase_ == ShapeUnionOneofCase.DerivedPlane) {
              subBuilder.MergeFrom(DerivedPlane);
            }
            input.ReadMessage(subBuilder);
            DerivedPlane = subBuilder;
            break;
          }
        }
      }
    }

  }

}
