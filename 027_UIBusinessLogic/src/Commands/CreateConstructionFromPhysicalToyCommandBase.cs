/*
 * Shared base for commands that turn a PhysicalToy into a metrology Construction. The constructor
 * stores the placement options. CreateConstructionForPhysicalToy picks a behavior and runs a
 * nested CreateConstructionCommand. It then copies a sole cloud or mesh into the inputs, sets the
 * nominal from the physical toy, and can copy the result under a reference parent, each as a
 * nested command.
 */
#nullable enable
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces;
using UI.BusinessLogic.Base;
using System.Linq;
using GARSALIA.Data.Metrology.Constructions.GeometryConstructions;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Geometry;
using System.Threading;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Commands;

public abstract class CreateConstructionFromPhysicalToyCommandBase : CommandWithToyResult<Construction>
{
    public Cubby? ParentCubby { get; set; }
    public Cubby? ReferenceParentCubby { get; set; }
    public int Index { get; }
    public string? CustomName { get; set; }
    public Construction? NewConstruction { get; set; }
    public bool IsGuidePoint { get; set; }
    public bool ProjectToCloud { get; }
    public bool UseProjPlane { get; set; }

    public CreateConstructionFromPhysicalToyCommandBase(IFacade facade, GARSALIA.Data.Framework.Thing parent, string? customName = null, Cubby? refParentCubby = null, int index = -1, bool isGuidePoint = false, bool projectToCloud = false, bool useProjPlane = true) : base(facade)
    {
        UseProjPlane = useProjPlane;
        // A Cubby parent is used directly. Any other Thing resolves to the first holder of its
        // toy, and a null parent gives a null ParentCubby.
        ParentCubby = parent as Cubby ?? parent?.GetToy().GetFirstHolderOfMe();
        CustomName = customName;
        ReferenceParentCubby = refParentCubby;
        Index = index;
        IsGuidePoint = isGuidePoint;
        ProjectToCloud = projectToCloud;
    }

    /// <summary>
    /// Returns null for a null toy. Otherwise it returns the new construction and also stores it in
    /// NewConstruction, replacing the value from any earlier call.
    /// </summary>
    protected Construction? CreateConstructionForPhysicalToy(PhysicalToy physToy, CancellationToken cancelToken)
    {
        if (physToy is null)
            return null;

        physToy.WasExtractedFromCad = true;

        ConstructionBehavior behavior = IsGuidePoint ? new GuidePointBehavior() : MetrologyBuilding.MakeDefaultConstructionBehaviorFromPhysicalToy(physToy);

        // Automatic nominal extraction is turned off for geometry behaviors. The nominal is
        // instead taken from physToy by SetNominal further down, except for edge-point behaviors.
        if (behavior is GeometryBehavior geomBehavior && geomBehavior.Settings is GeometryConstructionBehaviorSettings geomSettings)
        {
            geomSettings.AttemptAutoNominalExtract = false;
        }
        
        var allKids = Facade.Building.DataNode.GetChildToysAndDrillContainers();
        var cloud = Building.GetSoleCloud();
        var meshes = InputBucket.GetMeshesForAnalysis(allKids);
        // onlyCloud needs a sole cloud in the building, a non-guide point and ProjectToCloud. If
        // both flags hold, the cloud takes priority in the copy step below.
        bool onlyCloud = cloud is not null && !IsGuidePoint && ProjectToCloud;
        // The only CAD mesh is used when there is exactly one and the behavior supports
        // extraction from a mesh.
        bool onlySoleCad = meshes.Count is 1 && behavior.SelectableConstructionMethods.Contains(ConstructionMethod.ExtractFromMesh) && !IsGuidePoint && ProjectToCloud;

        // In either case UseProjPlane is forced to false before it reaches the construction
        // command, overriding the constructor value.
        if (onlyCloud || onlySoleCad)
        {
            UseProjPlane = false;
        }

        // Without a custom name, a 1 is appended to the behavior's descriptive name, so a
        // DescriptiveName of Circle yields Circle1.
        CreateConstructionCommand conCmd = new(Facade, behavior, !IsGuidePoint, ParentCubby, null, false, CustomName ?? $"{behavior.DescriptiveName}1", UseProjPlane, true, true)
        {
            Index = Index
        };
        DoNestedCommand(conCmd, cancelToken);

        // Last throws if the nested command created no cubby holding a Construction; otherwise the
        // last such cubby is taken as the new one.
        var newConCubby = conCmd.CreatedCubbies.Last(cub => cub.GetToy() is Construction);
        NewConstruction = (Construction)newConCubby.GetToy();

        if (NewConstruction is not null)
        {
            if (onlyCloud)
            {
                var cloudCubby = cloud.GetFirstHolderOfMe();
                var copyCmd = new CopyCommand(Facade, cloudCubby.Yield(), NewConstruction.GetInputBucket(), false);
                DoNestedCommand(copyCmd, cancelToken);
            }
            else if (onlySoleCad)
            {
                var cadCubby = meshes.First().GetFirstHolderOfMe();
                var copyCmd = new CopyCommand(Facade, cadCubby.Yield(), NewConstruction.GetInputBucket(), false);
                DoNestedCommand(copyCmd, cancelToken);
            }

            if (NewConstruction.Behavior is SlotBehavior ls)
            {
                // The cast expects the physical toy's geometry to be a Slot whenever the new
                // behavior is a SlotBehavior.
                ls.SlotBehaviorSettings.SlotType = ((Slot)physToy.GetGeometry()).SlotType;
            }

            if (NewConstruction.Behavior is not EdgePointBehavior)
            {
                if (physToy is PlaneToy planeToy)
                {
                    // A plane is re-centered within its bounding points before it becomes the
                    // nominal.
                    planeToy.BoundedPlaneGeom.CenterPlaneWithinBoundingPoints();
                }
                NewConstruction.SetNominal(physToy);
            }

            if (ReferenceParentCubby is not null)
            {
                var copyCmd = new CopyCommand(Facade,
                    [newConCubby],
                    ReferenceParentCubby.GetToy(),
                    false);

                DoNestedCommand(copyCmd, cancelToken);
            }
        }

        return NewConstruction;
    }
}
