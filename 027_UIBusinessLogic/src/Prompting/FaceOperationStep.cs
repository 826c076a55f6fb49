/*
 * Prompt step that applies one CAD face operation, chosen by CadFaceOperation, to picked CAD faces
 * or edges. The operation may reverse or delete them, copy them into a new CAD toy, or extract
 * constructions, general surfaces or edge curves. The chosen operation sets the prompt text, the
 * hover and click features, and which sub-entities can be picked. On selection, either a supplied
 * custom action receives physical toys built from the extraction, or a matching command runs to
 * completion, after which any extracted constructions are excluded from ghosting.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using GARSALIA.Graphics;
using GARSALIA.CAD;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Managers;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Prompting
{
	public class FaceOperationStep : SelectionStep
	{
		readonly bool _noLockedCad;
		readonly CadFaceOperation _faceOperation;
		readonly bool _repeat;
		/// <summary>
		/// When this action is set it replaces the whole command path: the selection is extracted
		/// into physical toys and handed to it, and no face command runs.
		/// </summary>
		readonly System.Action<IEnumerable<PhysicalToy>> _customAction;

 		public FaceOperationStep(IFacade facade, CadFaceOperation faceOperation, bool repeat = false, System.Action<IEnumerable<PhysicalToy>> customAction = null, bool noLockedCad = false)
			:
			base(facade, () => GetPromptText(faceOperation))
		{
			_faceOperation = faceOperation;
			_repeat = repeat;
			_customAction = customAction;
			_noLockedCad = noLockedCad;
		}

		public override SelectionManager.SelectionModes AllowedSelectionModes =>
			SelectionManager.SelectionModes.CADComponent;

		protected override bool RepeatAfterSelection => _repeat;

		public override SelectionModeFeatures MouseOverSelectionFeatures
		{
			get
			{
				// Geometry extraction and slot search are switched on only for
				// ExtractConstruction.
				var geomExtract = _faceOperation == CadFaceOperation.ExtractConstruction;

				var retval = base.MouseOverSelectionFeatures;
				retval.PointSelection = false;
				retval.GeomExtract = geomExtract;
				retval.GeomExtractSlotSearch = geomExtract;
				// Edges stay pickable only for ExtractConstruction and ExtractEdges; every other
				// operation ignores CAD edges on hover and click.
				retval.IgnoreCADEdges = _faceOperation != CadFaceOperation.ExtractConstruction && _faceOperation != CadFaceOperation.ExtractEdges;

				return retval;
			}
		}

		/// <summary>
		/// Clicks reuse the hover features, so click picking follows the same rules as hovering.
		/// </summary>
		public override SelectionModeFeatures MouseClickSelectionFeatures => MouseOverSelectionFeatures;

		public override SelectionModeFeatures MouseGeomSelectionFeatures
		{
			get
			{
				// Geometric selection ignores edges and invisible geometry whatever the operation.
				var retval = base.MouseGeomSelectionFeatures;
				retval.PointSelection = false;
				retval.IgnoreCADEdges = true;
				retval.GeomSelectOnlyVisible = true;
				return retval;
			}
		}

		public override bool AllowMultipleSelection => true;

		protected override IPromptStep OnMakeCopy()
		{
			// The copy keeps noLockedCad, so copies reject locked CAD like the original.
			return new FaceOperationStep(Facade, _faceOperation, _repeat, _customAction, _noLockedCad);
		}

		protected override bool IsSelectable(CadComponentSelection cadSelection)
		{
			// With noLockedCad set, a selection on a locked toy is refused before any operation
			// check.
			if (_noLockedCad && cadSelection.Toy.Locked)
			{
				return false;
			}

			if (_faceOperation == CadFaceOperation.ExtractConstruction)
			{
				// Only entities whose extraction produced geometry qualify, and a missing
				// ExtractResults counts as not selectable.
				return cadSelection.ComponentInfo.SubEntity.Entity.ExtractResults?.GotGeometry ?? false;
			}

			// ExtractEdges accepts only edges; every other operation, including
			// ExtractGeneralSurface, accepts only faces.
			return _faceOperation == CadFaceOperation.ExtractEdges ?
				cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Edge :
				cadSelection.ComponentInfo.SubEntity.Entity.TypeOfEntity == CADModelEntity.EntityType.Face;
		}

		protected override IEnumerable<IPromptStep> OnSelected(List<object> selectedObjects, SelectionSource selectionSource)
		{
			if (_customAction != null)
			{
				// The extraction mode is GeneralSurface only for ExtractGeneralSurface; every
				// other operation uses PrimitiveGeometry on this path.
				var toys = CadOperations.CreatePhysicalToysFromCadExtraction(Facade, selectedObjects.Cast<ICadComponentSelection>().ToList(), _faceOperation == CadFaceOperation.ExtractGeneralSurface ? CadExtractionMode.GeneralSurface : CadExtractionMode.PrimitiveGeometry);
				_customAction(toys);
			}
			else
			{
				ICommandBase cmd;

				switch (_faceOperation)
				{
					case CadFaceOperation.Reverse:
						// Reverse and Delete build the component infos and the owning toys as two
						// sequences in the same selection order; Delete also casts each owner to
						// CADToy.
						cmd = new ReverseCadFaces(Facade, selectedObjects.Cast<CadComponentSelection>().Select(c => c.ComponentInfo), selectedObjects.Cast<CadComponentSelection>().Select(c => c.Toy));
						break;
					case CadFaceOperation.Delete:
						cmd = new DeleteCadFacesCommand(Facade, selectedObjects.Cast<CadComponentSelection>().Select(c => c.ComponentInfo), selectedObjects.Cast<CadComponentSelection>().Select(c => (CADToy) c.Toy).ToList());
						break;
					case CadFaceOperation.Copy:
						// Copying hides the CAD toys the faces came from, unlike the
						// reference-inputs step.
						cmd = new CreateCadToyFromFacesCommand(Facade, selectedObjects.Cast<CadComponentSelection>().Select(c => c.ComponentInfo), hideOriginCadToys: true);
						break;
					case CadFaceOperation.ExtractConstruction:
						// The extraction commands place results under the building's data node.
						// They take the next unique feature name only when the name control is
						// enabled, and null otherwise.
						cmd = new CreateConstructionFromPhysicalToyExtractCommand(Facade,
							selectedObjects.Cast<ICadComponentSelection>().ToList(),
							Facade.Building.DataNode,
							CadExtractionMode.PrimitiveGeometry,
							Facade.ProjectionPlaneSelector.DataContext.NextFeatureNameControlIsEnabled ? Facade.ProjectionPlaneSelector.DataContext.GetNextUniqueFeatureName() : null);

						break;

					case CadFaceOperation.ExtractGeneralSurface:
						cmd = new CreateConstructionFromPhysicalToyExtractCommand(Facade,
							selectedObjects.Cast<ICadComponentSelection>().ToList(),
							Facade.Building.DataNode,
							CadExtractionMode.GeneralSurface,
							Facade.ProjectionPlaneSelector.DataContext.NextFeatureNameControlIsEnabled ? Facade.ProjectionPlaneSelector.DataContext.GetNextUniqueFeatureName() : null);

						break;

					case CadFaceOperation.ExtractEdges:
						cmd = new CreateConstructionFromPhysicalToyExtractCommand(Facade,
							selectedObjects.Cast<ICadComponentSelection>().ToList(),
							Facade.Building.DataNode,
							CadExtractionMode.EdgeCurve,
							Facade.ProjectionPlaneSelector.DataContext.NextFeatureNameControlIsEnabled ? Facade.ProjectionPlaneSelector.DataContext.GetNextUniqueFeatureName() : null);

						break;

					default:
						// This is reached only for an operation value not listed above.
						throw new System.InvalidOperationException();
				}

				// The command is awaited so that NewConstructions is filled before it is read
				// below.
				cmd.Run().Wait();

				if (cmd is CreateConstructionFromPhysicalToyExtractCommand create)
				{
					foreach (var construction in create.NewConstructions)
					{
						// The nominal or computed nominal of each new construction is excluded
						// from ghosting, and constructions that yield none are skipped.
						var toy = construction.GetNominalOrComputedNominal();
						if (toy != null)
						{
							ToysToExcludeFromGhosting.Add(toy);
						}
					}
				}
			}
			return null;
		}

		static string GetPromptText(CadFaceOperation operation)
		{
			switch (operation)
			{
				case CadFaceOperation.Copy:
					return PromptingStrings.CopyCadFacesPrompt;
				case CadFaceOperation.Delete:
					return PromptingStrings.SelectCadFacesToDeletePrompt;
				case CadFaceOperation.Reverse:
					return PromptingStrings.SelectCadFacesToReversePrompt;
				case CadFaceOperation.ExtractConstruction:
					return PromptingStrings.Select_CAD_Features_to_Extract;
				case CadFaceOperation.ExtractGeneralSurface:
					return PromptingStrings.Select_General_Surface_Feature;
				case CadFaceOperation.ExtractEdges:
					// The edge-curve prompt comes from Strings rather than PromptingStrings.
					return Strings.Select_Edge_Curve_Feature;
				default:
					return "";
			}
		}
	}
}
