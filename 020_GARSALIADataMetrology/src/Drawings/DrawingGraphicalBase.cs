/*
 * Base drawing item that may exist without a toy, creates its GD1t and GD2t prescribed children as
 * input buckets, and hands every other prescribed child to the base class.
 */
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology.Data_Framework;

namespace GARSALIA.Data.Metrology.Drawings;

[Blur("DrawingGraphicalBase")]
public abstract class DrawingGraphicalBase : DrawingItemWithToy
{
    public override bool CanExistWithoutToy => true;

    public DrawingGraphicalBase() : base()
    {
    }

    protected DrawingGraphicalBase(BlurSerializer s) : base(s)
    {
    }

    public override Cubby MakePrescribedChild(PrescribedChild pc)
    {
        switch (pc)
        {
            case PrescribedChild.GD1t:
            case PrescribedChild.GD2t:
                return AddPrescribedChild(new InputBucket(), pc, true);
            default:
                return base.MakePrescribedChild(pc);
        }
    }
}
