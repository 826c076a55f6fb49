/*
 * Extension helpers that walk the building's cubby and toy tree and link data objects to their
 * view models through the facade's ViewModelManager. Most lookups return null or -1 instead of
 * throwing when a link in the chain is missing, so callers must check for those. The IsEqual
 * overloads compare fit summaries field by field and call each other for nested parts, using a
 * 1e-14 tolerance on doubles. The hierarchy dumps recurse through children and share one
 * RecursionSafety instance, so a cycle ends that branch instead of recursing forever.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Core.Annotations;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Fitting;
using GARSALIA.GDT;
using GARSALIA.Geometry;
using UI.BusinessLogic.ViewModels.Behaviors.Settings;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces;
using UI.Interfaces.Data;

namespace UI.BusinessLogic
{
	public static class BuildingExtensionMethods
	{
		/// <summary>
		/// ToList gives the caller its own list to change; a null facade gives an empty list.
		/// </summary>
		[DebuggerStepThrough]
		public static List<Cubby> GetMeasurementFeaturesCubbies(this IFacade facade)
		{
			return facade?.Building.ActivePlayList.Children.ToList() ?? new List<Cubby>();
		}

		/// <summary>
		/// Null for a null facade; a target that is not a MetrologyBuildingToy is passed on as null
		/// by the as-cast.
		/// </summary>
		[DebuggerStepThrough]
		public static Cubby GetMeasurementOrderCubbyForMeasurementTarget(this IFacade facade, IMeasurementTarget measurementTarget)
		{
			return facade?.Building.ActivePlayList.FindPlayToyFromData((measurementTarget as MetrologyBuildingToy));
		}

		/// <summary>
		/// Both helpers accept a null facade, so that case ends in -1, as does a cubby that is
		/// missing or is not one of the active play list's children.
		/// </summary>
		[DebuggerStepThrough]
		public static int GetIndexOfCubbyWithFeature(this IFacade facade, IMeasurementTarget target)
		{
			var cubbies = facade.GetMeasurementFeaturesCubbies();
			var cubby = facade.GetMeasurementOrderCubbyForMeasurementTarget(target);

			if (cubby == null)
				return -1;

			return cubbies.IndexOf(cubby);
		}

		/// <summary>
		/// Two nulls are equal and one null is not; otherwise validity, both summary results, the
		/// residual pair and the weight must all match through their own IsEqual overloads.
		/// </summary>
		public static bool IsEqual(this ResidualContributorSummary me, ResidualContributorSummary other)
		{
			if (me == null && other == null) return true;
			if (me == null || other == null) return false;

			return me.IsValid == other.IsValid
			       && me.SummaryResultsAngular.IsEqual(other.SummaryResultsAngular)
			       && me.SummaryResultsLinear.IsEqual(other.SummaryResultsLinear)
			       && me.ResidualCubbyToyPair.IsEqual(other.ResidualCubbyToyPair)
			       && me.WeightUsed.IsEqual(other.WeightUsed);
		}

		/// <summary>
		/// Avg, Rms and Max must agree within 1e-14 and Count exactly; for example, Avg values of
		/// 1.0 and 1.0 + 1e-15 still count as equal.
		/// </summary>
		public static bool IsEqual(this FitResults me, FitResults other)
		{
			if (me == null && other == null) return true;
			if (me == null || other == null) return false;
			return me.Avg.IsEqualWithinTolerance(other.Avg, 1e-14) &&
			       me.Count == other.Count &&
			       me.Rms.IsEqualWithinTolerance(other.Rms, 1e-14) &&
			       me.Max.IsEqualWithinTolerance(other.Max, 1e-14);
		}

		/// <summary>
		/// The null rules match the other overloads, and all three weights must agree within 1e-14.
		/// </summary>
		public static bool IsEqual(this WeightLinearAngularValue me, WeightLinearAngularValue other)
		{
			if (me == null && other == null) return true;
			if (me == null || other == null) return false;

			return me.AngularWeight.IsEqualWithinTolerance(other.AngularWeight, 1e-14)
				   && me.LinearWeight.IsEqualWithinTolerance(other.LinearWeight, 1e-14)
				   && me.OverallWeight.IsEqualWithinTolerance(other.OverallWeight, 1e-14);
		}

		/// <summary>
		/// A null source, or one exposing no toy, gives null before the view model manager is
		/// asked.
		/// </summary>
		[DebuggerStepThrough]
		public static IToyViewModel GetToyViewModel(this IExposeToy someClass, IFacade facade)
		{
			if (someClass == null)
				return null;

			var toy = someClass.GetToy();
			if (toy == null)
				return null;

			return toy.GetViewModel(facade);
		}

		/// <summary>
		/// Unlike GetToyViewModel, a null source still reaches the manager, which is then handed a
		/// null toy.
		/// </summary>
		[DebuggerStepThrough]
		[CanBeNull]
		public static IToyViewModel WaitForToyToBeWrapped(this IExposeToy someClass, IFacade facade)
		{
			return facade.ViewModelManager.WaitForToyToBeWrapped(someClass?.GetToy());
		}

		/// <summary>
		/// The search starts at the parent, so the toy itself is never returned even if it is a
		/// bucket; it ends with null at the first ancestor that is not a Toy.
		/// </summary>
		public static IGDTBucket GetFirstGDTBucketHolder(this Toy toy)
		{
			var parent = toy.GetParent() as Toy;
			if (parent == null) return null;

			if (parent is IGDTBucket bucket)
				return bucket;

			return parent.GetFirstGDTBucketHolder();
		}

		/// <summary>
		/// Only the three datum tags map to an order; any other tag throws.
		/// </summary>
		public static GDTDatumOrder GetDatumOrderFromPrescribedChild(this PrescribedChild child)
		{
			switch (child)
			{
				case PrescribedChild.primaryDatum:
					return GDTDatumOrder.Primary;
				case PrescribedChild.secondaryDatum:
					return GDTDatumOrder.Secondary;
				case PrescribedChild.tertiaryDatum:
					return GDTDatumOrder.Tertiary;
				default:
					throw new ArgumentOutOfRangeException("Should be one of three datums prescribed childs!");
			}
		}

		/// <summary>
		/// Returns the first holder of the parent; null if any link is missing or that holder is
		/// not a Cubby.
		/// </summary>
		[DebuggerStepThrough]
		public static Cubby FirstTreeNodeParent(this Cubby cubby)
		{
			return cubby?.GetParent()?.GetWhoHoldsMe()?[0] as Cubby;
		}

		/// <summary>
		/// -1 for a null cubby, a missing parent, or a parent whose children do not include the
		/// cubby.
		/// </summary>
		[DebuggerStepThrough]
		public static int IndexInParent(this Cubby cubby)
		{
			return cubby?.GetParent()?.GetChildren().IndexOf(cubby) ?? -1;
		}

		/// <summary>
		/// Tries each path to the root and returns the first DrawingToy it meets. A colour bar,
		/// table or callout, matched by tag or toy type, ends only the current path, and the next
		/// path is then tried. The toy-type checks skip the starting toy, so starting on a callout
		/// or table still searches past it.
		/// </summary>
		[CanBeNull]
		public static DrawingToy FindDrawingAncestor(this Thing toy)
		{
			if (toy == null)
				return null;

			foreach (var path in toy.GetAllPathsToRoot())
			{
				foreach (var cubbie in path)
				{
					if (cubbie.GetToy() is DrawingToy drawing)
						return drawing;

					if (cubbie.ChildTag == PrescribedChild.selectColorBar)
						break; // stop searching ( don't want to drill into colorbars)

					if (cubbie.ChildTag == PrescribedChild.selectTable)
						break; // stop searching ( don't want to drill into tables)

					var cubToy = cubbie.GetToy();
					if (cubToy != toy)
					{
						if (cubToy is DrawingColorBar)
							break; // stop searching ( don't want to drill into colorbars)

						if (cubToy is CalloutToy)
							break; // stop searching ( don't want to drill circular random callout drawings)

						if (cubToy is DrawingTable)
							break; // stop searching ( don't want to drill into tables)
					}
				}
			}

			return null;
		}

		/// <summary>
		/// toyVm must implement IExposeToy or the cast throws; the climb stops with null at
		/// RootToy, at a missing parent or at a parent with no view model.
		/// </summary>
		[CanBeNull]
		public static ICriteria GetFirstCriteriableToyVmAncestor(this IToyViewModel toyVm, IFacade facade)
		{
			if (toyVm is ICriteria criteria)
				return criteria;

			var parent = ((IExposeToy)toyVm).GetToy().GetParent()?.GetToy();
			if (parent == null)
				return null;

			if (parent is RootToy)
				return null; // can't find any criteria

			var parentToyViewModel = parent.GetViewModel(facade);
			if (parentToyViewModel is ICriteria criteriaParent)
				return criteriaParent;

			if (parentToyViewModel == null)
				return null;

			return parentToyViewModel.GetFirstCriteriableToyVmAncestor(facade);
		}

		/// <summary>
		/// True for a null thing as well as for one that has no building.
		/// </summary>
		public static bool IsDisconnected(this Thing thing)
		{
			return thing?.GetBuilding() == null;
		}

		/// <summary>
		/// Null when the manager's view model for the cubby is not a CubbyViewModel.
		/// </summary>
		[DebuggerStepThrough]
		public static CubbyViewModel GetViewModel(this Cubby cubby, IFacade facade)
		{
			return facade.ViewModelManager.ViewModelForCubby(cubby) as CubbyViewModel;
		}

		public static IToyViewModel GetViewModel(this Toy toy, IFacade facade)
		{
			return facade.ViewModelManager.ViewModelForToy(toy);
		}

		/// <summary>
		/// A view model of another type gives null instead of throwing.
		/// </summary>
		[DebuggerStepThrough]
		public static T GetViewModel<T>(this Toy toy, IFacade facade) where T : class, IExposeToy
		{
			return toy.GetViewModel(facade) as T;
		}

		/// <summary>
		/// Invalid toys give NVector3.Invalid; a cylinder gives its first end point and a line its
		/// start; any other geometry throws NotImplementedException.
		/// </summary>
		public static NVector3 GetBeginCoordinate(this PhysicalToy toy)
		{
			if (!toy.Valid)
				return NVector3.Invalid;

			switch (toy.GetGeometry())
			{
				case Cylinder cyl:
				{
					NVector3 centerA = default, centerB = default;
					cyl.GetEndPoints(ref centerA, ref centerB);
					return centerA;
				}

				case Line line:
					line.GetEndPoints(out var start, out _);
					return start;
			}

			throw new NotImplementedException();
		}

		/// <summary>
		/// Same cases as GetBeginCoordinate, but returns the second end point.
		/// </summary>
		public static NVector3 GetEndCoordinate(this PhysicalToy toy)
		{
			if (!toy.Valid)
				return NVector3.Invalid;

			switch (toy.GetGeometry())
			{
				case Cylinder cyl:
				{
					NVector3 centerA = default, centerB = default;
					cyl.GetEndPoints(ref centerA, ref centerB);
					return centerB;
				}

				case Line line:
					line.GetEndPoints(out _, out var end);
					return end;
			}

			throw new NotImplementedException();
		}

		/// <summary>
		/// Null for an invalid toy or one outside a metrology building; otherwise the plane's
		/// distance term in the building's working frame, with the normal discarded.
		/// </summary>
		public static double? DistanceFromOriginAlongNormal(this PlaneToy toy)
		{
			if (!toy.Valid) return null;

			var building = toy.GetMetrologyBuilding();
			if (building == null) return null;

			NVector3 normal = default;
			double distFromOrigin = default;
			toy.BoundedPlaneGeom.GetCoefficientsInFrame(building.Converter.WorkingFrameRef, ref normal, ref distFromOrigin);
			return distFromOrigin;
		}

		/// <summary>
		/// Returns null when there are no deleted items at all, but an empty list when items exist
		/// and none of them is a cubby entry with a removed cubby.
		/// </summary>
		public static List<Cubby> GetCubbies(this DeletionTracker tracker)
		{
			if (tracker.deletedItems != null && tracker.deletedItems.Any())
			{
				return tracker.deletedItems.OfType<DeletedCubbyInfo>().Where(item => item.removedCubby != null).Select(item => item.removedCubby).ToList();
			}

			return null;
		}

		/// <summary>
		/// Same contract as GetCubbies, applied to DeletedToyInfo entries.
		/// </summary>
		public static List<Toy> GetToys(this DeletionTracker tracker)
		{
			if (tracker.deletedItems != null && tracker.deletedItems.Any())
			{
				return tracker.deletedItems.OfType<DeletedToyInfo>().Where(item => item.removedToy != null).Select(item => item.removedToy).ToList();
			}

			return null;
		}

		/// <summary>
		/// Each child line starts with CRLF and tabIndex + 1 tabs: from tabIndex 0, direct children
		/// get one tab and grandchildren two. Push before the children and Pop after them keep the
		/// safety state in step with the recursion. A node already visited returns null, which
		/// interpolates as an empty entry.
		/// </summary>
		public static string GetChildrenHierarchyFromCubbyVm(this ICubbyViewModel child, int tabIndex = 0, RecursionSafety circularSafety = null)
		{
			circularSafety ??= new RecursionSafety();
			if (circularSafety.HaveBeenHereBefore(child))
				return null;

			circularSafety.Push(child);

			var displayString = $"[{child.Cubby.GetPath(true)}]";

			var spacing = "\t";
			for (var i = 0; i < tabIndex; i++)
			{
				spacing += "\t";
			}

			foreach (var childVm in child.Children)
			{
				var temp = childVm.GetChildrenHierarchyFromCubbyVm(tabIndex + 1, circularSafety);
				displayString += $"\r\n{spacing}{temp}";
			}

			circularSafety.Pop();

			return displayString;
		}

		/// <summary>
		/// Uses the same layout as the view-model version, but first lists each cubby child inline
		/// after a ** marker, then recurses into the data's children.
		/// </summary>
		public static string GetChildrenHierarchy(this Cubby cubby, int tabIndex = 0, RecursionSafety circularSafety = null)
		{
			circularSafety ??= new RecursionSafety();
			if (circularSafety.HaveBeenHereBefore(cubby))
				return null;

			circularSafety.Push(cubby);
			var dataChildren = cubby.Data.Children;

			var displayString = $"[{cubby.GetPath(true)}]";

			var spacing = "\t";
			for (var i = 0; i < tabIndex; i++)
			{
				spacing += "\t";
			}

			foreach (var weightChildCub in cubby.Children)
			{
				displayString += $"\r\n{spacing}**{weightChildCub}";
			}

			foreach (var dataChild in dataChildren)
			{
				var temp = dataChild.GetChildrenHierarchy(tabIndex + 1, circularSafety);
				displayString += $"\r\n{spacing}{temp}";
			}

			circularSafety.Pop();

			return displayString;
		}

		/// <summary>
		/// Null for a null cubby or when no child toy is a T; otherwise the first match in child
		/// order.
		/// </summary>
		public static T GetWeightToy<T>(this Cubby cubby) where T : Toy
		{
			if (cubby == null)
				return null;

			return cubby.GetChildren().Select(c => c.GetToy()).OfType<T>().FirstOrDefault();
		}

		public static IGeometryConstructionBehaviorViewModel GetConstructionBehaviorViewModel(this GeometryConstruction c, IFacade facade)
		{
			var viewModel = c.GetViewModel(facade) as GeometryConstructionToyViewModel;

			return viewModel?.ConstructionBehaviorViewModel;
		}

		/// <summary>
		/// Both overloads return the same Settings object through the interface that fits the
		/// construction type; a view model of another type gives null.
		/// </summary>
		public static IConstructionBehaviorSettingsViewModel GetConstructionBehaviorSettingsViewModel(this Construction c, IFacade facade)
		{
			var viewModel = c.GetViewModel(facade) as GeometryConstructionToyViewModel;

			if (viewModel == null)
				return null;

			return viewModel.ConstructionBehaviorViewModel.Settings;
		}

		public static IGeometryBehaviorSettingsViewModel GetConstructionBehaviorSettingsViewModel(this GeometryConstruction c, IFacade facade)
		{
			var viewModel = c.GetViewModel(facade) as GeometryConstructionToyViewModel;

			if (viewModel == null)
				return null;

			return viewModel.ConstructionBehaviorViewModel.Settings;
		}

		/// <summary>
		/// Drills through containers in the alignment's input bucket for the first construction
		/// with FrameWizardBehavior; null if there is no bucket or no match.
		/// </summary>
		public static Construction GetFrameConstruction(this Alignment alignment)
		{
			var primeBucket = alignment.GetActualInputBucket(false);
			if (primeBucket == null)
				return null;

			return primeBucket.GetChildToysOfTypeAndDrillContainers<Construction>().FirstOrDefault(con => con.Behavior is FrameWizardBehavior);
		}

		/// <summary>
		/// Primary, secondary and origin read the orientation, rotation and origin source slots of
		/// the input bucket; each gives null if a link is missing or the toy is not an InputBucket.
		/// </summary>
		public static InputBucket GetPrimaryBucket(this Construction construction)
		{
			return construction.GetInputBucket()?.GetPrescribedChild(PrescribedChild.frameOrientationSourceBucket)?.GetToy() as InputBucket;
		}

		public static InputBucket GetSecondaryBucket(this Construction construction)
		{
			return construction.GetInputBucket()?.GetPrescribedChild(PrescribedChild.frameRotationSourceBucket)?.GetToy() as InputBucket;
		}

		public static InputBucket GetOriginBucket(this Construction construction)
		{
			return construction.GetInputBucket()?.GetPrescribedChild(PrescribedChild.frameOriginSourceBucket)?.GetToy() as InputBucket;
		}
	}
}
