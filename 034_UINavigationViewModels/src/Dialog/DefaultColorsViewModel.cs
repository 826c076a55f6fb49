/*
 * Backs a dialog that edits the application-wide default color for each kind of toy, plus the
 * back-face color shared by CAD and mesh toys. Each entry is a ColorBindable built by
 * MakeInitialColorBindable from three functions: a label function, a getter on DefaultColors, and
 * a change handler. The change handler stores the new color and redraws every existing toy view
 * model of the matching type. The current settings are copied at construction so OnCancel can put
 * them back. RestoreDefaults resets them and requests a UI refresh, and culture changes are passed
 * on to each bindable so labels follow the language.
 */
using System.Collections.Generic;
using System.Drawing;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using UI.Settings.Base;

namespace UI.Navigation.ViewModels.Dialog;

/// <summary>
/// Keeps no color values of its own. Every bindable reads and writes through the DefaultColors
/// settings object, so a user edit takes effect immediately, and only OnCancel undoes it.
/// </summary>
public class DefaultColorsViewModel : ViewModelBase
{
    /// <summary>
    /// Holds the colors per color theme, keyed by toy type, as they were when the constructor ran.
    /// It is never updated afterwards, so OnCancel reverts every edit made during this view model's
    /// lifetime, including a RestoreDefaults.
    /// </summary>
    private readonly Dictionary<ColorTheme, Dictionary<System.Type, Color>> _originalSettings;
    /// <summary>
    /// Field initializers run before the base constructor, so this list is already empty rather
    /// than null if the base constructor calls the overridden ProcessorRefresh or OnCultureChanged.
    /// InitializeDefaultColorBindables later replaces it.
    /// </summary>
    private List<ColorBindable> _colorBindables = [];

    public DefaultColorsViewModel() : base(true, true, true, true)
    {
        // Building the bindables does not change any setting, because their getters and handlers
        // run only later. The copy taken on the next line therefore still reflects the values from
        // before the dialog opened.
        InitializeDefaultColorBindables();
        _originalSettings = DefaultColors.GetInitialSettings();
    }

    /// <summary>
    /// Callers get the live list, not a copy, in the order set by the label sort at construction.
    /// </summary>
    public List<ColorBindable> InitialColorBindables => _colorBindables;

    /// <summary>
    /// Looked up on the settings profile on every access rather than cached. Each getter and
    /// handler therefore works on whatever instance OverwriteSettingsProfile holds at the moment it
    /// runs.
    /// </summary>
    public DefaultColors DefaultColors => OverwriteSettingsProfile<ApplicationSettings>.Instance.DefaultColors;

    private void InitializeDefaultColorBindables()
    {
        // There is one entry per color setting, 22 in all. Labels are passed as functions so they
        // can be re-read after a culture change. Getters are passed as functions so the bindable
        // always shows the current stored color.
        _colorBindables =
        [
            MakeInitialColorBindable(() => Strings.Angular_Dimension,
                    () => DefaultColors.AngularDimensionColor,
                    newColor =>
                    {
                        // The setting is stored first, so it already holds the new color when the
                        // matching toys are redrawn below.
                        DefaultColors.AngularDimensionColor = newColor;
                        // Collects every existing angular dimension toy view model. Existing toys
                        // repaint, not just ones created later. The same store-collect-redraw
                        // pattern repeats in each handler below with its own setting and view
                        // model type.
                        var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<AngularDimensionToyViewModel>();
                        Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                        // No command object is produced for a default-color change. Every handler
                        // in this list returns null.
                        return null;
                    }),
            MakeInitialColorBindable(() => Strings.CAD,
                    () => DefaultColors.CadToyColor,
                     newColor =>
                     {
                         DefaultColors.CadToyColor = newColor;
                         var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<CadToyViewModel>();
                         Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                         return null;
                     }),
            MakeInitialColorBindable(() => Strings.Curve,
                       () => DefaultColors.CadCurveColor,
                        newColor =>
                        {
                            DefaultColors.CadCurveColor = newColor;
                            var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<CADCurveToyViewModel>();
                            Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                            return null;
                        }),
            MakeInitialColorBindable(() => Strings.GeneralSurfaces,
                   () => DefaultColors.CadFeatureToyColor,
                   newColor =>
                   {
                       DefaultColors.CadFeatureToyColor = newColor;
                       var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<CADFeatureToyViewModel>();
                       Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                       return null;
                   }),
            MakeInitialColorBindable(() => PropertyStrings.Circle,
                              () => DefaultColors.CircleToyColor,
                              newColor =>
                              {
                                  DefaultColors.CircleToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<CircleToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => Strings.Cloud,
                              () => DefaultColors.CloudColor,
                              newColor =>
                              {
                                  DefaultColors.CloudColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<CloudViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => Strings.Cone,
                             () => DefaultColors.ConeToyColor,
                             newColor =>
                             {
                                 DefaultColors.ConeToyColor = newColor;
                                 var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<ConeToyViewModel>();
                                 Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                 return null;
                             }),
            MakeInitialColorBindable(() => PropertyStrings.Cylinder,
                             () => DefaultColors.CylinderToyColor,
                             newColor =>
                             {
                                 DefaultColors.CylinderToyColor = newColor;
                                 var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<CylinderToyViewModel>();
                                 Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                 return null;
                             }),
            MakeInitialColorBindable(() => Strings.Ellipse,
                            () => DefaultColors.EllipseToyColor,
                            newColor =>
                            {
                                DefaultColors.EllipseToyColor = newColor;
                                var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<EllipseToyViewModel>();
                                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                return null;
                            }),
            MakeInitialColorBindable(() => Strings.Frame,
                            () => DefaultColors.FrameToyColor,
                            newColor =>
                            {
                                DefaultColors.FrameToyColor = newColor;
                                var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<FrameToyViewModel>();
                                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                return null;
                            }),
            MakeInitialColorBindable(() => Strings.Linear_Dimension,
                            () => DefaultColors.LinearDimensionColor,
                            newColor =>
                            {
                                DefaultColors.LinearDimensionColor = newColor;
                                var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<LinearDimensionToyViewModel>();
                                Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                return null;
                            }),
            MakeInitialColorBindable(() => BuildingStrings.Line,
                          () => DefaultColors.LineToyColor,
                          newColor =>
                          {
                              DefaultColors.LineToyColor = newColor;
                              var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<LineToyViewModel>();
                              Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                              return null;
                          }),
            MakeInitialColorBindable(() => Strings.Mesh,
                          () => DefaultColors.MeshToyColor,
                          newColor =>
                          {
                              DefaultColors.MeshToyColor = newColor;
                              var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<MeshToyViewModel>();
                              Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                              return null;
                          }),
            MakeInitialColorBindable(() => PropertyStrings.Paraboloid,
                              () => DefaultColors.ParaboloidToyColor,
                              newColor =>
                              {
                                  DefaultColors.ParaboloidToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<ParaboloidToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => Strings.Perimeter,
                              () => DefaultColors.PerimeterToyColor,
                              newColor =>
                              {
                                  DefaultColors.PerimeterToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<PerimeterToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => PropertyStrings.Plane,
                              () => DefaultColors.PlaneToyColor,
                              newColor =>
                              {
                                  DefaultColors.PlaneToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<PlaneToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => Strings.Point,
                              () => DefaultColors.PointToyColor,
                              newColor =>
                              {
                                  DefaultColors.PointToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<PointToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => PropertyStrings.Point_Group,
                              () => DefaultColors.PointGroupToyColor,
                              newColor =>
                              {
                                  DefaultColors.PointGroupToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<PointToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => Strings.Slot,
                              () => DefaultColors.SlotToyColor,
                              newColor =>
                              {
                                  DefaultColors.SlotToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<SlotToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => PropertyStrings.Sphere,
                              () => DefaultColors.SphereToyColor,
                              newColor =>
                              {
                                  DefaultColors.SphereToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<SphereToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => PropertyStrings.Torus,
                              () => DefaultColors.TorusToyColor,
                              newColor =>
                              {
                                  DefaultColors.TorusToyColor = newColor;
                                  var toysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<TorusToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(toysToUpdate);
                                  return null;
                              }),
            MakeInitialColorBindable(() => Strings.CADMesh_Back_Face_Color,
                              () => DefaultColors.CadBackFaceColor,
                              newColor =>
                              {
                                  // The back-face color applies to two toy types. Both CAD and
                                  // mesh toy view models are therefore collected and redrawn, in
                                  // two separate update calls.
                                  DefaultColors.CadBackFaceColor = newColor;
                                  var cadToysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<CadToyViewModel>();
                                  var meshToysToUpdate = Facade.ViewModelManager.AllToyViewModelsOfType<MeshToyViewModel>();
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(cadToysToUpdate);
                                  Facade.GraphicsPaneMgr.UpdateGraphicsForObjects(meshToysToUpdate);
                                  return null;
                              })
        ];

        // Sorts once, by label text in the culture current at construction, so the written order
        // above has no effect on display order. string.Compare without a culture argument uses the
        // current culture's comparison rules.
        _colorBindables.Sort((x, y) => string.Compare(x.Color.Label, y.Color.Label));
    }

    /// <summary>
    /// Resets every stored color to its default, then asks each bindable to re-read its getter. The
    /// copy kept for OnCancel is left untouched, so a later cancel still returns to the values from
    /// before the dialog.
    /// </summary>
    public void RestoreDefaults()
    {
        // This must run before the refresh, or the bindables would re-read the old colors.
        DefaultColors.SetDefaults();
        ProcessorRefresh();
    }

    public override void ProcessorRefresh()
    {
        // One refresh request per bindable goes through the Facade, so the displayed colors pick
        // up values changed outside the bindables' own setters.
        _colorBindables.ForEach(b => Facade.RequestRefresh(b));
    }

    public void OnCancel()
    {
        // Hands the construction-time copy back to DefaultColors, discarding both individual edits
        // and any RestoreDefaults made since.
        DefaultColors.RestoreSettings(_originalSettings);
    }

    public override void OnCultureChanged()
    {
        // Base handling runs first. Each bindable then re-evaluates its label function in the new
        // culture. The list order stays as sorted at construction.
        base.OnCultureChanged();
        _colorBindables.ForEach(b => b.OnCultureChanged());
    }

    /// <summary>
    /// Wraps one setting as a ColorBindable. A ColorValue is driven by the label and getter
    /// functions and paired with a BoolValue for the default flag. The onUserChanged function
    /// receives the chosen color and returns a command, which every handler above leaves null.
    /// </summary>
    private ColorBindable MakeInitialColorBindable(System.Func<string> labelFunc, System.Func<Color> dataSource, System.Func<Color, ICommandBase> onUserChanged)
    {
        var color = new ColorValue(false, labelFunc)
        {
            DataSource = dataSource
        };
        // The closure captures the ColorValue itself. When the user changes it, the handler
        // therefore receives the BuildingValue current at that moment, not the value at creation.
        color.OnUserChanged = () => onUserChanged.Invoke(color.BuildingValue);
        // The companion flag has an empty label, its value is always false, and its visibility
        // check returns false. It carries no state in this dialog.
        var isDefault = new BoolValue(() => string.Empty)
        {
            DataSource = () => false,
            VisibilityCheck = () => false
        };

        return new ColorBindable(color, isDefault);
    }
}
