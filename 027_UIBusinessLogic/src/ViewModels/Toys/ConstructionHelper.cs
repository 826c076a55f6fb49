using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Logging;
using UI.Interfaces.Data;
using UI.Interfaces.InstrumentInterfaces;

namespace UI.BusinessLogic.ViewModels.Toys
{
	public static class ConstructionHelper
	{
		/// <summary>
		/// This list is shared by all callers and can be changed at runtime.
		/// </summary>
		public static readonly List<SwappableBehavior> UserSwappableBehaviors =
		[
			new SwappableBehavior(new AutoFeatureBehavior()),
			new SwappableBehavior(new PointBehavior()),
			new SwappableBehavior(new LineBehavior()),
			new SwappableBehavior(new PlaneBehavior()),
			new SwappableBehavior(new CircleBehavior()),
			new SwappableBehavior(new SlotBehavior()),
			new SwappableBehavior(new EllipseBehavior()),
			new SwappableBehavior(new CylinderBehavior()),
			new SwappableBehavior(new SphereBehavior()),
			new SwappableBehavior(new ConeBehavior()),
			new SwappableBehavior(new TorusBehavior()),
			new SwappableBehavior(new ParaboloidBehavior()),
			new SwappableBehavior(
				new PointGroupToy(), static () => Localization.PropertyStrings.Point_Group
			),
		];

		private static readonly ILogIt logger = LogItFactory.Instance.GetLogger(nameof(ConstructionHelper));

		/// <summary>
		/// Determines if the type of the behavior is one of the user swappable behaviors
		/// </summary>
		public static bool IsUserSwappable(ConstructionBehavior beh)
		{
			// Matches the exact runtime type only, so a subclass of a listed behavior does not
			// count as swappable.
			return UserSwappableBehaviors.Any(b => b.Type == beh.GetType());
		}

		public static string IconResourceForBehavior(ConstructionBehavior beh)
		{
			// Cases are tested top to bottom and the first match wins, so a type must come before
			// any base type it derives from, or it gets the base type's icon.
			switch (beh)
			{
				case CircleBehavior: return nameof(Resources.Icons.CircleFeatureIcon);
				case ConeBehavior: return nameof(Resources.Icons.ConeFeatureIcon);
				case CylinderBehavior: return nameof(Resources.Icons.CylinderFeatureIcon);
				case EllipseBehavior: return nameof(Resources.Icons.EllipseFeatureIcon);
				case LineBehavior: return nameof(Resources.Icons.LineFeatureIcon);
				case ParaboloidBehavior: return nameof(Resources.Icons.ParaboloidFeatureIcon);
				case PlaneBehavior: return nameof(Resources.Icons.PlaneFeatureIcon);
				case GuidePointBehavior: return nameof(Resources.Icons.GuidePointIcon);
				case PointBehavior pointBehavior:
				{
					// A point averaged from several points or a cloud (fit to points or cloud) gets
					// the average point icon; any other point method gets the plain point icon.
					return pointBehavior.EvaluatesToMethod(ConstructionMethod.FitToPoints) ||
					       pointBehavior.EvaluatesToMethod(ConstructionMethod.FitToCloud) ?
						nameof(Resources.Icons.AveragePointFeatureIcon) :
						nameof(Resources.Icons.PointFeatureIcon);
				}
				case GARSALIA.Data.Metrology.Constructions.GeometryConstructions.EdgePointBehavior: return nameof(Resources.Icons.ExtractEdgePointFromCadIcon);
				case SlotBehavior slotBehavior:
				{
					return slotBehavior.SlotBehaviorSettings.SlotType == GARSALIA.Geometry.Slot.TypeOfSlot.Round
								? nameof(Resources.Icons.RoundSlotFeatureIcon)
								: nameof(Resources.Icons.SquareSlotFeatureIcon);
				}
				case SphereBehavior: return nameof(Resources.Icons.SphereFeatureIcon);
				case TorusBehavior: return nameof(Resources.Icons.TorusFeatureIcon);
				case CADFeatureBehavior: return nameof(Resources.Icons.SurfaceFeatureIcon);
				case CADCurveBehavior: return nameof(Resources.Icons.CADCurveIcon);
				case UnknownBehavior: return nameof(Resources.Icons.SmartFeatureIcon);
				case AutoFeatureBehavior: return nameof(Resources.Icons.SmartFeatureIcon);
				case FrameWizardBehavior: return nameof(Resources.Icons.FrameFeatureIcon);
				default: return nameof(Resources.Icons.UndefinedIcon);
			}
		}

		/// <summary>
		/// Puts selected items in a new construction if the destination toy acceptst it
		/// </summary>
		/// <param name="selected">a list of selected cubbies</param>
		/// <param name="destinationToy">the toy instance of the desination construction</param>
		/// <param name="facade">an instance of the facade</param>
		public static void PutSelectedItemsInNewConstructionIfApplicable(List<Cubby> selected, Toy destinationToy,
			IFacade facade)
		{
			// A null destination, or a null or empty selection, does nothing.
			if (destinationToy == null || selected == null || selected.Count == 0)
				return;

			// A construction destination without a single input bucket is left unchanged.
			if (destinationToy is Construction cons && !cons.HasSingleInputBucket())
				return;

			// This refers to the caller's list, not a copy, so any change the next call makes to
			// it is seen by the caller.
			var selToCopy = selected;
			MetrologyBuilding.RemoveConstructionIfItsResultIsAlsoPresent(selToCopy);

			// A computable destination takes the copies into the toy of its first prescribed
			// input, so it needs at least one.
			if (destinationToy is IComputable comp)
				destinationToy = comp.GetPrescribedChildsToy(comp.GetPrescribedInputs()[0]);
			var tracker = new CopyCubbiesTracker(facade.Building, selToCopy, destinationToy);
			tracker.CopyCubbies();
			// A failed copy is only logged; nothing tells the caller.
			if (!tracker.Success)
				logger.Error($"Copy Cubby error while copying to: {destinationToy}");
		}

		public static bool IsGeomFit(this Construction construction)
		{
			var beh = construction.GetActualBehavior();
			// A geometric fit is a fit to points or to clouds, the engine's own test for a fit.
			return beh.EvaluatesToMethod(ConstructionMethod.FitToPoints) ||
					beh.EvaluatesToMethod(ConstructionMethod.FitToCloud);
		}
	}
}
