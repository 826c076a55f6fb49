/*
 * Binds the measurement-limit dialog to ApplicationSettings for ten shape kinds, from Line to
 * Paraboloid. Each kind gets the same trio: a BoolValue that turns its count limit on or off, an
 * IntValue that edits the limit and whose EnabledCheck follows that toggle, and an IntIterator
 * wrapping the IntValue. Every value is read from and written straight to the settings singleton,
 * and nothing is cached in the view model. When a toggle changes, the flag is stored first and the
 * kind's iterator is then refreshed through the facade, so the count display reflects the new
 * flag.
 */
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Settings;
using BuildingStrings = UI.Localization.BuildingStrings;

namespace UI.Navigation.ViewModels.Dialog
{
  public class MeasurementLimitSettingsViewModel : RefreshableVmBase
  {
    /// <summary>
    /// Expression-bodied, so every lambda below looks up ApplicationSettings.Instance when it runs
    /// rather than capturing the instance present at construction.
    /// </summary>
    private ApplicationSettings AppSettings => ApplicationSettings.Instance;

    public MeasurementLimitSettingsViewModel(IFacade facade)
    {
      // The label is passed as a lambda, so its text is fetched from the string resources when
      // asked for, not once here. DataSource lets the control read the current flag from settings.
      LineLimitEnabledDisplay = new BoolValue(() => BuildingStrings.Line)
      {
        DataSource = () => AppSettings.LineCountLimitEnabled,
        OnUserChanged = () =>
        {
          // The flag is written before the refresh request so that the refreshed iterator, whose
          // inner IntValue checks LineCountLimitEnabled, sees the new state; swapping these two
          // lines would refresh against the old value. LineMeasurementLimitDisplay is assigned
          // further down, which works because this lambda only reads it when the user toggles,
          // after construction.
          AppSettings.LineCountLimitEnabled = LineLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(LineMeasurementLimitDisplay);

          return null;
        },
      };

      // Kept as a local, so it is reachable only through the iterator built from it. The facade is
      // handed over as a lambda, and EnabledCheck ties the field to the toggle above: with
      // LineCountLimitEnabled false, EnabledCheck returns false.
      var lineCountLimitDisplay = new IntValue(() => facade, () => BuildingStrings.Line)
      {
        DataSource = () => AppSettings.LineCountLimit,
        EnabledCheck = () => AppSettings.LineCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          // Stores the edited number unchanged; this view model applies no range check of its own.
          AppSettings.LineCountLimit = value;

          return null;
        },
      };

      // Both this action and CommandWhenChanged above write LineCountLimit, so whichever of the
      // two the iterator uses to commit a value, the same setting ends up holding it.
      LineMeasurementLimitDisplay = new IntIterator(() => facade, lineCountLimitDisplay,
        value => { AppSettings.LineCountLimit = value; });


      // The Plane block repeats the Line pattern with the PlaneCountLimit settings; only the label
      // source differs, coming from PropertyStrings instead of BuildingStrings.
      PlaneLimitEnabledDisplay = new BoolValue(() => PropertyStrings.Plane)
      {
        DataSource = () => AppSettings.PlaneCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.PlaneCountLimitEnabled = PlaneLimitEnabledDisplay.BuildingValue;
          // As with Line, the refresh targets PlaneMeasurementLimitDisplay rather than the
          // IntValue local, which has no property of its own to name here.
          facade.RequestRefresh(PlaneMeasurementLimitDisplay);

          return null;
        },
      };

      var planeCountLimitDisplay = new IntValue(() => facade, () => PropertyStrings.Plane)
      {
        DataSource = () => AppSettings.PlaneCountLimit,
        EnabledCheck = () => AppSettings.PlaneCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.PlaneCountLimit = value;

          return null;
        },
      };

      PlaneMeasurementLimitDisplay = new IntIterator(() => facade, planeCountLimitDisplay,
        value => { AppSettings.PlaneCountLimit = value; });


      CircleLimitEnabledDisplay = new BoolValue(() => PropertyStrings.Circle)
      {
        DataSource = () => AppSettings.CircleCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.CircleCountLimitEnabled = CircleLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(CircleMeasurementLimitDisplay);

          return null;
        },
      };

      var circleCountLimitDisplay = new IntValue(() => facade, () => PropertyStrings.Circle)
      {
        DataSource = () => AppSettings.CircleCountLimit,
        EnabledCheck = () => AppSettings.CircleCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.CircleCountLimit = value;

          return null;
        },
      };

      CircleMeasurementLimitDisplay = new IntIterator(() => facade, circleCountLimitDisplay,
        value => { AppSettings.CircleCountLimit = value; });


      // Slot, Ellipse and Cone take their labels from Localization.Strings; the wiring is
      // otherwise the same as for Line.
      SlotLimitEnabledDisplay = new BoolValue(() => Localization.Strings.Slot)
      {
        DataSource = () => AppSettings.SlotCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.SlotCountLimitEnabled = SlotLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(SlotMeasurementLimitDisplay);

          return null;
        },
      };

      var slotCountLimitDisplay = new IntValue(() => facade, () => Localization.Strings.Slot)
      {
        DataSource = () => AppSettings.SlotCountLimit,
        EnabledCheck = () => AppSettings.SlotCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.SlotCountLimit = value;

          return null;
        },
      };

      SlotMeasurementLimitDisplay = new IntIterator(() => facade, slotCountLimitDisplay,
        value => { AppSettings.SlotCountLimit = value; });


      EllipseLimitEnabledDisplay = new BoolValue(() => Localization.Strings.Ellipse)
      {
        DataSource = () => AppSettings.EllipseCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.EllipseCountLimitEnabled = EllipseLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(EllipseMeasurementLimitDisplay);

          return null;
        },
      };

      var ellipseCountLimitDisplay = new IntValue(() => facade, () => Localization.Strings.Ellipse)
      {
        DataSource = () => AppSettings.EllipseCountLimit,
        EnabledCheck = () => AppSettings.EllipseCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.EllipseCountLimit = value;

          return null;
        },
      };

      EllipseMeasurementLimitDisplay = new IntIterator(() => facade, ellipseCountLimitDisplay,
        value => { AppSettings.EllipseCountLimit = value; });


      CylinderLimitEnabledDisplay = new BoolValue(() => PropertyStrings.Cylinder)
      {
        DataSource = () => AppSettings.CylinderCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.CylinderCountLimitEnabled = CylinderLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(CylinderMeasurementLimitDisplay);

          return null;
        },
      };

      var cylinderCountLimitDisplay = new IntValue(() => facade, () => PropertyStrings.Cylinder)
      {
        DataSource = () => AppSettings.CylinderCountLimit,
        EnabledCheck = () => AppSettings.CylinderCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.CylinderCountLimit = value;

          return null;
        },
      };

      CylinderMeasurementLimitDisplay = new IntIterator(() => facade, cylinderCountLimitDisplay,
        value => { AppSettings.CylinderCountLimit = value; });


      // Sphere, like Plane, Circle, Cylinder and Torus, takes its label from PropertyStrings.
      SphereLimitEnabledDisplay = new BoolValue(() => PropertyStrings.Sphere)
      {
        DataSource = () => AppSettings.SphereCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.SphereCountLimitEnabled = SphereLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(SphereMeasurementLimitDisplay);

          return null;
        },
      };

      var sphereCountLimitDisplay = new IntValue(() => facade, () => PropertyStrings.Sphere)
      {
        DataSource = () => AppSettings.SphereCountLimit,
        EnabledCheck = () => AppSettings.SphereCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.SphereCountLimit = value;

          return null;
        },
      };

      SphereMeasurementLimitDisplay = new IntIterator(() => facade, sphereCountLimitDisplay,
        value => { AppSettings.SphereCountLimit = value; });


      ConeLimitEnabledDisplay = new BoolValue(() => Localization.Strings.Cone)
      {
        DataSource = () => AppSettings.ConeCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.ConeCountLimitEnabled = ConeLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(ConeMeasurementLimitDisplay);

          return null;
        },
      };

      var coneCountLimitDisplay = new IntValue(() => facade, () => Localization.Strings.Cone)
      {
        DataSource = () => AppSettings.ConeCountLimit,
        EnabledCheck = () => AppSettings.ConeCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.ConeCountLimit = value;

          return null;
        },
      };

      ConeMeasurementLimitDisplay = new IntIterator(() => facade, coneCountLimitDisplay,
        value => { AppSettings.ConeCountLimit = value; });


      TorusLimitEnabledDisplay = new BoolValue(() => PropertyStrings.Torus)
      {
        DataSource = () => AppSettings.TorusCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.TorusCountLimitEnabled = TorusLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(TorusMeasurementLimitDisplay);

          return null;
        },
      };

      var torusCountLimitDisplay = new IntValue(() => facade, () => PropertyStrings.Torus)
      {
        DataSource = () => AppSettings.TorusCountLimit,
        EnabledCheck = () => AppSettings.TorusCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.TorusCountLimit = value;

          return null;
        },
      };

      TorusMeasurementLimitDisplay = new IntIterator(() => facade, torusCountLimitDisplay,
        value => { AppSettings.TorusCountLimit = value; });


      // Paraboloid is the last of the ten kinds. Adding another kind means repeating this trio and
      // adding a matching pair of Refreshable properties below.
      ParaboloidLimitEnabledDisplay = new BoolValue(() => PropertyStrings.Paraboloid)
      {
        DataSource = () => AppSettings.ParaboloidCountLimitEnabled,
        OnUserChanged = () =>
        {
          AppSettings.ParaboloidCountLimitEnabled = ParaboloidLimitEnabledDisplay.BuildingValue;
          facade.RequestRefresh(ParaboloidMeasurementLimitDisplay);

          return null;
        },
      };

      var paraboloidCountLimitDisplay = new IntValue(() => facade, () => PropertyStrings.Paraboloid)
      {
        DataSource = () => AppSettings.ParaboloidCountLimit,
        EnabledCheck = () => AppSettings.ParaboloidCountLimitEnabled,
        CommandWhenChanged = value =>
        {
          AppSettings.ParaboloidCountLimit = value;

          return null;
        },
      };

      ParaboloidMeasurementLimitDisplay = new IntIterator(() => facade, paraboloidCountLimitDisplay,
        value => { AppSettings.ParaboloidCountLimit = value; });
    }

    /// <summary>
    /// Getter-only, so each display object is created once in the constructor and the same instance
    /// is kept for the view model's lifetime. BoolValue toggles and IntIterator limits alternate in
    /// pairs, one pair per shape kind.
    /// </summary>
    [Refreshable] public BoolValue LineLimitEnabledDisplay { get; }

    /// <summary>
    /// The iterator is the only exposed handle on the kind's count limit; the IntValue it wraps is
    /// not a property.
    /// </summary>
    [Refreshable] public IntIterator LineMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue PlaneLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator PlaneMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue CircleLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator CircleMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue SlotLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator SlotMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue EllipseLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator EllipseMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue CylinderLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator CylinderMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue SphereLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator SphereMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue ConeLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator ConeMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue TorusLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator TorusMeasurementLimitDisplay { get; }


    [Refreshable] public BoolValue ParaboloidLimitEnabledDisplay { get; }

    [Refreshable] public IntIterator ParaboloidMeasurementLimitDisplay { get; }
  }
}
