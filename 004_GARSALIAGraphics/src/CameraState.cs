/*
 * A camera's viewing extent (field width, field height, near limit) and pose (position, target, up
 * vector). It can be saved and restored through BlurSerializer, copied, printed as text or CSV,
 * and blended between two states. Serialize and the reading constructor must agree on field order,
 * and the constructor picks the vector format from the saved schema number. LERP interpolates the
 * three scalars directly and the pose through whole camera transforms.
 */
using System;

using GARSALIA.Core;

namespace GARSALIA.Graphics;

[Blur("CameraState", 1)]
public partial class CameraState : IBlurSerializable
{
    protected double _fieldWidth;
    protected double _fieldHeight;
    protected double _nearLimit;
    protected NVector3 _position;
    protected NVector3 _target;
    protected NVector3 _upVector;
    public const double DesiredDistToFieldWidthRatio = 2.5;

    public double FieldWidth => _fieldWidth;
    public double FieldHeight => _fieldHeight;
    public double NearLimit => _nearLimit;
    public NVector3 Position => _position;
    public NVector3 Target => _target;
    public NVector3 UpVector => _upVector;

    /// <summary>
    /// Height is written before width, and the reading constructor depends on this exact order, so
    /// any change here must be matched there.
    /// </summary>
    public void Serialize(BlurSerializer s)
    {
        s.Write(_fieldHeight);
        s.Write(_fieldWidth);
        s.Write(_nearLimit);
        s.Write(_position);
        s.Write(_target);
        s.Write(_upVector);
    }

    protected CameraState(BlurSerializer s)
    {
        // The three doubles come first under every schema. When the saved schema is below 1, the
        // vectors go through NVector3.ReadLegacyVector; otherwise they are read with
        // s.Read<NVector3>().
        int schema = s.GetSavedSchema<CameraState>(this);

        _fieldHeight = s.ReadDouble();
        _fieldWidth = s.ReadDouble();
        _nearLimit = s.ReadDouble();

        if (schema < 1)
        {
            _position = NVector3.ReadLegacyVector(s);
            _target = NVector3.ReadLegacyVector(s);
            _upVector = NVector3.ReadLegacyVector(s);
        }
        else
        {
            _position = s.Read<NVector3>();
            _target = s.Read<NVector3>();
            _upVector = s.Read<NVector3>();
        }
    }

    /// <summary>
    /// Defaults are a 2 by 2 field, a near limit of 0, the camera at z = -5 and +Y as up.
    /// </summary>
    public CameraState()
    {
        _fieldWidth = _fieldHeight = 2;
        _nearLimit = 0.0;
        _position = new NVector3(0.0, 0.0, -5.0);
        _target = new NVector3();
        _upVector = new NVector3(0.0, 1.0, 0.0);
    }

    public CameraState(CameraState rhs)
    {
        // A null rhs returns at once, leaving every field at its type default instead of the
        // values the parameterless constructor sets.
        if (rhs == null) return;
        _fieldWidth = rhs._fieldWidth;
        _fieldHeight = rhs._fieldHeight;
        _nearLimit = rhs._nearLimit;
        _position = rhs._position;
        _target = rhs._target;
        _upVector = rhs._upVector;
    }

    public override string ToString()
    {
        return $"CameraState: Position={_position}, Target={_target}, UpVector={_upVector}, FieldWidth={FieldWidth}, FieldHeight={FieldHeight}, NearLimit={NearLimit}";
    }

    public string GetBriefCSVString()
    {
        // Produces thirteen fields in fixed order: the label, width, height, near limit, then x,
        // y, z of position, target and up vector.
        return "CameraState," + FieldWidth.ToString() + "," + FieldHeight.ToString() + "," + NearLimit.ToString() + "," +
            Position.x.ToString() + "," + Position.y.ToString() + "," + Position.z.ToString() + "," +
            Target.x.ToString() + "," + Target.y.ToString() + "," + Target.z.ToString() + "," +
            UpVector.x.ToString() + "," + UpVector.y.ToString() + "," + UpVector.z.ToString();
    }

    static readonly CameraState _defaultCamera = new CameraState();

    static CameraState InnerGetCameraDirect(double fieldWidth, double fieldHeight, double nearLimit, NVector3 position, NVector3 target, NVector3 upVector)
    {
        // The object initializer runs after the parameterless constructor, so every default it
        // sets is overwritten.
        return new CameraState { _fieldWidth = fieldWidth, _fieldHeight = fieldHeight, _nearLimit = nearLimit, _position = position, _target = target, _upVector = upVector };
    }

    /// <summary>
    /// Keeps only the component with the largest magnitude, as a signed unit axis. Ties favour x,
    /// then y, and a zero component counts as positive. Example: (0.2, -0.9, 0.9) passes ay &gt;=
    /// az, so the result is (0, -1, 0); the zero vector gives (1, 0, 0).
    /// </summary>
    public static NVector3 SnapToNearestAxis(NVector3 vector)
    {
        double ax = Math.Abs(vector.x);
        double ay = Math.Abs(vector.y);
        double az = Math.Abs(vector.z);
        if (ax >= ay && ax >= az) return new NVector3(vector.x >= 0 ? 1.0 : -1.0, 0.0, 0.0);
        if (ay >= az) return new NVector3(0.0, vector.y >= 0 ? 1.0 : -1.0, 0.0);
        return new NVector3(0.0, 0.0, vector.z >= 0 ? 1.0 : -1.0);
    }

    public static CameraState LERP(CameraState min, CameraState max, double value)
    {
        double fieldWidth = MathUtils.LERP(min.FieldWidth, max.FieldWidth, value);
        double fieldHeight = MathUtils.LERP(min.FieldHeight, max.FieldHeight, value);
        double nearLimit = MathUtils.LERP(min.NearLimit, max.NearLimit, value);

        // GetFreeLookCamera rebuilds position, target and up from the blended translation and X
        // and Y axes. Only those three vectors are kept, paired with the separately interpolated
        // width, height and near limit.
        NTransform freeLookTransform = NTransform.LERP(min.GetCameraTransform(), max.GetCameraTransform(), value);
        CameraState freeLookState = GetFreeLookCamera(freeLookTransform.GetTranslation(), freeLookTransform.GetXAxis(), freeLookTransform.GetYAxis(), fieldWidth);

        return new CameraState(InnerGetCameraDirect(fieldWidth, fieldHeight, nearLimit, freeLookState.Position, freeLookState.Target, freeLookState.UpVector));
    }
}
