/*
 * Holds a lock radius and a flag saying whether one is set, and writes them as double then bool,
 * the same order the protected constructor reads them back.
 */
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;


[Blur("LockRadiusView", 0)]
public class LockRadiusView : IBlurSerializable
{
    private double lockRadius;
    private bool hasLockRadius;

    public double LockRadius
    {
        get => lockRadius;
        set => lockRadius = value;
    }
    public bool HasLockRadius
    {
        get => hasLockRadius;
        set => hasLockRadius = value;
    }
    public void Serialize(BlurSerializer s)
    {
        s.Write(lockRadius);
        s.Write(hasLockRadius);
    }
    protected LockRadiusView(BlurSerializer s)
    {
        lockRadius = s.ReadDouble();
        hasLockRadius = s.ReadBool();
    }
}
