/*
 * Flips the normal of planar and point toys, then marks them dirty in the compute engine and
 * requests a sweep. Flipping twice restores the normal, so Undo reruns the same routine on the
 * same list.
 */
using UI.BusinessLogic.Base;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using GARSALIA.Data.Metrology;
using UI.Localization;
using GARSALIA.Logging;
using GARSALIA.Geometry;
using GARSALIA.Data.Framework;

namespace UI.BusinessLogic.Commands;

/// <summary>
/// Used for Plane and Point
/// </summary>
public class ReverseNormalCommand : CommandBase
{
    public override Exception CanExecuteException
    {
        get
        {
            if (!Toys.Any(t => t.Locked))
            {
                return null;
            }
            else
            {
                return new CommandFailureException(CommandStrings.CommandPreventedToyLocked);
            }
        }
    }

    public List<PhysicalToy> Toys { get; }

    public ReverseNormalCommand(IFacade facade, List<PhysicalToy> toys) : base(facade)
    {
        // The caller's list is kept, not copied.
        Toys = toys;
    }

    /// <summary>
    /// A toy that is neither IPlanar nor PointToy ends the method with a warning. Earlier toys have
    /// already been flipped, and MarkDirty and the sweep never run.
    /// </summary>
    void ReverseNormal(List<PhysicalToy> toys)
    {
        foreach (PhysicalToy toy in toys)
        {
            if (toy is IPlanar plane)
            {
                plane.ReverseNormalDirection();
            }
            else if (toy is PointToy pt)
            {
                // A point's normal is a value on the toy, so the reversed value must be written
                // back to the property.
                pt.Normal = pt.Normal.Reverse();
            }
            else
            {
                logger.Warn("'Reverse normals' was called on a non-IPlanar/non-Point toy!");
                return;
            }
        }

        Building.ComputeEngine.MarkDirty(toys, false);

        RequestDirtSweep();
    }

    public override string Description
    {
        get
        {
            return Strings.Reverse_Normal;
        }
        set
        {
        }
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        if (CanExecuteException != null)
            throw CanExecuteException;
        ReverseNormal(Toys);
    }

    /// <summary>
    /// Unlike Do, no lock check runs before undoing.
    /// </summary>
    public override void Undo()
    {
        ReverseNormal(this.Toys);
    }

    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("ReverseNormalCommand");
}
