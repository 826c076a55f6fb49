/*
 * Adds a material modifier to a basic-tolerance check. The modifier is serialized after the base
 * fields and copied in Set.
 */
using GARSALIA.Core;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology;

[Blur("GDTCheckBasicTolWithMatModToy")]
public abstract class GDTCheckBasicTolWithMatModToy : GDTCheckBasicTolToy
{
    private GDTMatMod mod;

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(mod);
    }

    protected GDTCheckBasicTolWithMatModToy(BlurSerializer s) : base(s)
    {
        this.mod = s.Read<GDTMatMod>();
    }

    public GDTMatMod Mod { get => mod;
        set => mod=value;
    }

    public GDTCheckBasicTolWithMatModToy()
    {
    }

    public GDTCheckBasicTolWithMatModToy(GDTCheckBasicTolWithMatModToy source)
    {
        Set(source);
    }

    public override void Set(GDTCheckToy source)
    {
        base.Set(source);
        // A source of another check type resets the modifier to None instead of keeping the
        // current one.
        this.Mod = (source as GDTCheckBasicTolWithMatModToy)?.Mod ?? GDTMatMod.None;
    }

    public override string ToString()
    {
        return $"{base.ToString()}, Mod: {Mod}";
    }
}
