using System;
using System.Windows.Media.Media3D;
using GARSALIA.Core;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using UI.Data.Display_Settings_Data_Structures;
using UI.Shared;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels;
using UI.BusinessLogic.CADModelProcessing;
using UI.BusinessLogic.Infrastructure;
using UI.Interfaces.Windows;
using static UI.BusinessLogic.Managers.InstrumentManager;
using UI.Interfaces.Events;
using UI.Renderer;
using static GARSALIA.Data.Metrology.Scanner_2000_Stuff.Scanner_2000_Plugin.Scanner_2000;
using static UI.BusinessLogic.Managers.NbxInstrumentController;
using UI.Interfaces.InstrumentInterfaces;
using GARSALIA.Instruments;
using GARSALIA.Instruments.Add_In_Adapter;
using UI.Interfaces.Data;
using UI.Interfaces.Services;
using UI.Data.Commanding;
using UI.BusinessLogic;
using System.Windows.Threading;
using static UI.Settings.UiStaticSettings;
using Prism.Events;
using UI.BusinessLogic.Data;
using UI.BusinessLogic.GuidanceSystem;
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
