using GARSALIA.Core;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology;

/// <summary>
/// IMPORTANT: I initially had this object as a singular toy under each datum bucket but then I realized that having one toy under each datum toy would be best
/// I want to maintain back compat because some datums are already using this toy
/// </summary>
[Blur("GDTMatModToy", 0)]
public class GDTMatModToy : MetrologyBuildingToy
{
    private GDTMatMod mod;

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        // The deserializing constructor reads the modifier right after the base fields, so this
        // must stay in the same position.
        s.Write<GDTMatMod>(mod);
    }

    protected GDTMatModToy(BlurSerializer s)
        :base(s)
    {
        mod=s.Read<GDTMatMod>();
    }

    public GDTMatMod Mod
    {
        get=>mod; set=>mod=value;
    }

    public GDTMatModToy()
        :base()
    { }

    public GDTMatModToy(GDTMatModToy source)
        :this()
    {
        Set(source);
    }

    public void Set(GDTMatModToy source)
    {
        // A null source resets the modifier to None rather than keeping the current value.
        Mod=source?.Mod??GDTMatMod.None;
    }

    public override string ToString()
    {
        return GetType().Name+$", Mod: {Mod}";
    }

}
