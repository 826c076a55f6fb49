/// <summary>
/// Face edit codes stored in one signed byte each, with zero meaning Invalid.
/// </summary>
public enum FaceEditOperation : sbyte
{
    Invalid = 0,
    Delete = 1,
    FlipNormal = 2,
}
