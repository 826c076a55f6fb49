/*
 * Base translator for physical toys, giving them shared display rules and lists of dimension
 * graphics. Dimension lists are stored at consecutive indices from 999, one per dimension, and are
 * built through DimensionGraphicsHelper and then given the toy's normal entity settings. An
 * optional direction arrow is kept at entity index 998. Lists past the current dimension count are
 * removed so that a shorter list of dimensions leaves no stale graphics.
 */
using System.Collections.Generic;
using System.Drawing;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet
{
	internal abstract class PhysicalToyViewModelTranslator : ToyViewModelTranslator
	{
		/// <summary>
		/// An invalid toy loses every graphic in its set, and false tells the caller to stop
		/// updating it.
		/// </summary>
		protected static bool CheckPhysicalToyAndClearGfxIfNotValid(PhysicalToy physicalToy, GraphicsEntitySet gfxSet)
		{
			if (physicalToy.Valid)
				return true;
			RemoveAllGraphics(gfxSet);
			return false;
		}

		protected static void RemoveAllGraphics(GraphicsEntitySet gfxSet)
		{
			var allGfx = gfxSet.GetAllEntities();
			foreach (var entity in allGfx)
				entity.Remove();
			gfxSet.Clear();
		}

		/// <summary>
		/// Draw-over entities get a depth displacement of -4000, and point toys among them -10000;
		/// wire geometry is dashed when this toy is the nominal or computed nominal of its
		/// construction.
		/// </summary>
		protected void GiveEntityNormalPhysicalToySettings(PhysicalToy physicalToy, IToyViewModel vm, IGraphicsEntity gfx)
		{
			gfx.Overlay = physicalToy.WasExtractedFromCad;
			gfx.AlwaysOnTop = ((IPhysicalToyViewModel)vm).AlwaysOnTop;

			gfx.ZDisplacement = gfx.Overlay ? -4000 : 0;
			if ((physicalToy is PointToyBase) && gfx.ZDisplacement != 0)
				gfx.ZDisplacement = -10000;
			if (gfx is IGraphicsWireGeometry wireGeom)
			{
				var temp = physicalToy.GetConstructionForWhichIAmTheNominalOrActual();
				wireGeom.Dashed = temp != null && (temp.GetNominal() == physicalToy || temp.GetComputedNominal() == physicalToy);
			}
		}

		/// <summary>
		/// Reuses the set's mesh entity if present, else creates one through the provider.
		/// </summary>
		protected static IGraphicsEntity GenerateMeshGraphics(PhysicalToy physToy, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
		{
			var gfxMesh = (IGraphicsMesh)gfxSet.GetOrCreateEntity(gPro.AddMesh);
			gfxMesh.SetMesh(physToy.GraphicalMesh);
			return gfxMesh;
		}

		public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet)
		{
			var toyVm = (IToyViewModel)obj;
			var toy = (PhysicalToy)toyVm.GetToy();


			if (toyVm is IDirectionalToyViewModel directionalVM)
			{
				// The direction arrow is drawn when the view model asks for it or the pane draws
				// normals, and is removed and its slot cleared otherwise.
				IGraphicsLine gfxVec = (IGraphicsLine)gfxSet.GetEntity(998);
				if (directionalVM.DrawDirection || PaneVm.GraphicSettings.DrawNormals)
				{
					if (gfxVec == null)
					{
						gfxVec = gPro.AddLine();
						gfxSet.SetEntity(998, gfxVec);
						gfxVec.DrawArrowAtEnd = true;
					}
					var temp = toy.GetGeometry();
					gfxVec.Frame = temp.Transform;
					GiveEntityNormalToySettings(toy, toyVm, gfxVec);
					GiveEntityNormalPhysicalToySettings(toy, toyVm, gfxVec);
					// The length comes from the ray, defaulting to 2; else from the radius; else a
					// fifth of the geometry size, where a missing size gives 10 / 5 = 2.
					if (toy is IRay ray)
						gfxVec.Length = ray.GetRay().Length.GetValueOrDefault(2);
					else if (toy is IRadius radius)
						gfxVec.Length = radius.Radius;
					else
						gfxVec.Length = temp.GetSize().GetValueOrDefault(10) / 5;
					gfxVec.Update();
				}
				else if (gfxVec != null)
				{
					gfxVec.Remove();
					gfxSet.SetEntity(998, null);
				}
			}
		}

		/// <summary>
		/// Walks consecutive list indices from dimIndex and stops at the first missing list, so a
		/// gap ends the cleanup.
		/// </summary>
		protected void RemoveGraphicDimensions(GraphicsEntitySet gfxSet, int dimIndex = 999)
		{
			var entityList = gfxSet.GetEntityList(dimIndex);
			while (entityList != null)
			{
				foreach (var gfx in entityList)
				{
					gfx?.Remove();
				}
				gfxSet.SetEntityList(dimIndex, null);
				dimIndex++;
				entityList = gfxSet.GetEntityList(dimIndex);
			}
		}

		protected void UpdateDimensions(IDimensionableToyViewModel toyVm, Toy toy, IGraphicsProvider gPro, GraphicsEntitySet gfxSet, bool showLabel = true)
		{
			// Hidden dimensions, a toy not shown as visible, or no dimensions at all clear every
			// dimension list.
			if ((toy is PhysicalToy physToy && !physToy.ShowDimensions) || !ShowAsVisible(toyVm))
			{
				RemoveGraphicDimensions(gfxSet);
				return;
			}

			var dimsToDisplay = toyVm.GetDimensions();
			int lengthOfDims = dimsToDisplay?.Count ?? 0;
			if (lengthOfDims == 0)
			{
				RemoveGraphicDimensions(gfxSet);
				return;
			}

			// A special colour uses the default for the toy type, else the toy's own colour; both
			// are forced fully opaque.
			var displayColor = toyVm.UsingSpecialColor
				? Color.FromArgb(255,
					OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors.GetDefaultColorForToyType(toy.GetType(),
						PaneVm.InDrawing))
				: Color.FromArgb(255, ((IObjectColor)toy).ObjectColor);
			var gfxUpdateSettings = GetBasicEntitySettings(toy, toyVm);
			//updating the dims
			for (int currentDimIndex = 0; currentDimIndex < lengthOfDims; currentDimIndex++)
			{
				var dimChar = dimsToDisplay[currentDimIndex];
				// Dimension i always owns list 999 + i, so a dimension keeps its entities between
				// updates while the order stays the same.
				var gfxList = gfxSet.GetOrAddEntityList(999 + currentDimIndex);

				//Update the gfx for a dimension, with any detailed dimeonsion settings on
				DimensionGraphicsHelper.CreateGraphicsForDimension(toyVm, dimChar, gPro, gfxList, showLabel, displayColor);

				//Update dim gfx settings based on the 'normal' settings
				foreach (var gfx in gfxList)
				{
					if (gfx == null)
						continue;
					// Normal toy settings are applied over the helper's pieces while each one
					// keeps the colour the helper gave it.
					UpdateGfxFromInfo(gfx, gfxUpdateSettings, false, false, gfx.DisplayColor);
					gfx.Update();
				}
			}

			// Lists left from an earlier, longer set of dimensions are removed.
			RemoveGraphicDimensions(gfxSet, 999 + lengthOfDims);
		}
	}
}
