using System;
using System.Windows.Media.Media3D;
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using static UI.BusinessLogic.Managers.InstrumentManager;
using UI.Interfaces.InstrumentInterfaces;
using GARSALIA.Instruments;
using UI.Interfaces.Data;
using UI.BusinessLogic;
using System.Windows.Threading;
using static UI.Settings.UiStaticSettings;
using Prism.Events;
using UI.Localization;

namespace UI.Graphics3D.GraphicsTranslators.DefaultTranslatorSet;

/// <summary>
/// This class is used to translate geometry construction data into something that can be understood by the PaneGraphicsController
/// It essentially defines how geometry constructions are to be drawn (as a bullseye)
/// </summary>
[DefaultTranslator]
class GeometryConstructionToyViewModelTranslator : ToyViewModelTranslator {

	/// <summary>
	/// This function is implemented to handle translation of objects of the supported type
	/// </summary>
	public override void OnUpdateObjectRequest(object obj, int updateLevel, IGraphicsProvider gPro, GraphicsEntitySet gfxSet) {
		// The cast throws if the translator is handed any type other than the one GetSupportedType
		// reports.
		GeometryConstructionToyViewModel vm = (GeometryConstructionToyViewModel)obj;
		GeometryConstruction myModel = vm.Toy;

		// Everything drawn for a construction comes from the shared bullseye helper, so this
		// translator adds no entities of its own.
		UpdateBullseye(vm, myModel, gPro, gfxSet);
	}
	
	public override Type GetSupportedType() {
		return typeof(GeometryConstructionToyViewModel);
	}
}
