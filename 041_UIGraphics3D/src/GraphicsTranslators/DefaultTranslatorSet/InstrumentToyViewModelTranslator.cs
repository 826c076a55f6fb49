/*
 * Supplies the instrument view model's graphics rules: which entity lists feed autoscaling, how
 * entities are greyed when deemphasized, and how the instrument model is split into NBX meshes,
 * CAD models and other scene objects, each paired with a transform. EntityIDInstrument values key
 * the entity lists inside the GraphicsEntitySet, and autoscaling reads only the mesh, CAD and
 * scene-object lists. GetInstrumentModelPieces walks the instrument model's models in step with
 * the view model's prebuilt graphic pieces, using one shared cursor.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Media.Media3D;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic;
using System.Windows.Threading;
using GARSALIA.Fitting;
using GARSALIA.CAD;
using Prism.Events;
using static UI.Settings.UiStaticSettings;
using UI.Localization;
using GARSALIA.Geometry;
using UI.Settings;
using System.Windows;
using UI.Interfaces.Data;
using GARSALIA.Instruments;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet; 
/// <summary>
/// This class is used to translate instrument data into something that can be understood by the PaneGraphicsController
/// It essentially defines how instruments are to be drawn (the instrument's graphic the PaneGraphicsController displays)
/// </summary>
[DefaultTranslator]
class InstrumentToyViewModelTranslator : ToyViewModelTranslator {

	private const double ScanTracePointSize = 0.01;

	/// <summary>
	/// Keys for the entity lists held in the GraphicsEntitySet; each value must stay distinct so
	/// the lists don't collide.
	/// </summary>
	private enum EntityIDInstrument {
		LastRenderedInstModelId = 0,
		NBXMeshes = 1,
		CADModels = 2,
		SceneObs = 3,
		Probe = 4,
		ScanTrace = 5,
		GuidanceGeom = 6,
		GuidanceArrow = 7,
		LineOfSightToProbe = 8,
        ZeroRadiusTarget = 9,
	}
	
    public override Type GetSupportedType()
    {
        return typeof(InstrumentToyViewModel);
    }


    /// <summary>
    /// Absent lists are skipped, so an instrument with no model graphics yields an empty list
    /// rather than null.
    /// </summary>
    public override IList<IGraphicsEntity> GetEntitiesForAutoscale(object obj, GraphicsEntitySet gfxSet) {
        var sceneGfx = gfxSet.GetEntityList((int)EntityIDInstrument.NBXMeshes);
        var cadGfx = gfxSet.GetEntityList((int)EntityIDInstrument.CADModels);
        var sceneObGfx = gfxSet.GetEntityList((int) EntityIDInstrument.SceneObs);
        List<IGraphicsEntity> ret = new List<IGraphicsEntity>();
        if (sceneGfx != null) ret.AddRange(sceneGfx);
        if (cadGfx != null) ret.AddRange(cadGfx);
        if (sceneObGfx != null) ret.AddRange(sceneObGfx);
        return ret;
    }
    
    
    /// <summary>
    /// Does nothing unless the translator set's deemphasis override is on.
    /// </summary>
    protected override void DeemphasizeGraphicsEntity(IGraphicsEntity gfx, bool forPrompting) {
	    if (TranslatorSet.IsDeemphasizedOverride == false)
		    return;
	    // CAD models and scene objects get OverrideColorRGB turned on before the grey DisplayColor
	    // is assigned.
	    if (gfx is IGraphicsCADModel cadGfx) {
		    cadGfx.OverrideColorRGB = true;
	    }
	    else if (gfx is IGraphicsSceneObject gso) {
		    gso.OverrideColorRGB = true;
	    }
	    // Alpha 85 of 255 gives roughly one-third opacity in mid grey.
	    gfx.DisplayColor = Color.FromArgb(85, 100, 100, 100);
    }
    
	static void GetInstrumentModelPieces(IInstrumentToyViewModel vm, Instrument inst,
		out List<Tuple<NMesh,UnitsProfile,NTransform>> nbxMeshes ,
		out List<Tuple<CADModel,NTransform>> cadModels ,
		out List<Tuple<object,NTransform>> sceneObs) {
		nbxMeshes = new();
		cadModels = new();
		sceneObs = new();
		var gfxPieces = vm.Graphics.InstModelPieces;
		int ii = 0;
		// Works on a copy so removing the scale leaves the instrument's own transform untouched.
		var mat = inst.InstTrans.MakeCopy();
		mat.RemoveScale();
		// Starts as the unscaled instrument transform and is used as-is for every piece when no
		// matching kinematic model exists.
		var scaledMat = mat;
		var kinematicModel = inst.LastKinematicModel?.ToList();
		for (int modelIndex = 0; vm.Graphics.InstModel != null && modelIndex<vm.Graphics.InstModel.Models.Count; modelIndex++) {
			var model = vm.Graphics.InstModel.Models[modelIndex];
			// A per-model kinematic transform is applied only when the kinematic model has exactly
			// one entry per instrument model.
			if (kinematicModel?.Count == vm.Graphics.InstModel.Models.Count)
				scaledMat = mat * inst.LastKinematicModel[modelIndex];
			// An NBX model consumes one piece, expected to be a list of meshes. The meshes are
			// taken only if the list's count equals MeshData's count, but the cursor advances
			// either way.
			if (model is NbxInstrumentModelData nbxInstrumentModelData
			    && gfxPieces != null && gfxPieces.Count > ii) {
				var gfx = gfxPieces[ii++] as IList<NMesh>;
				if (gfx?.Count == nbxInstrumentModelData.MeshData.Count) {
					int kk = 0;
					foreach (var mesh in nbxInstrumentModelData.MeshData) {
						var meshGfx = gfx[kk++];
						nbxMeshes.Add(new (meshGfx, nbxInstrumentModelData.Units, scaledMat));
					}
				}
			}
			// A CAD model consumes one piece: a CADModel goes to cadModels, and anything else goes
			// to sceneObs. With models [NBX, CAD] and pieces [mesh list, non-CAD object], piece 1
			// lands in sceneObs. Models of other types consume no piece.
			if (model is CADInstrumentModelData cadInstrumentModelData 
			    && gfxPieces != null && gfxPieces.Count > ii) {
				var gfx = gfxPieces[ii] as CADModel;
				if (gfx != null) {
					cadModels.Add(new (gfx, scaledMat));
				}
				else {
					sceneObs.Add(new(gfxPieces[ii], scaledMat));
				}
			
				ii++;
			}
			
		}
	}
}
