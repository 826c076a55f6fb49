/*
 * Shows the most recent observation of a target toy as read-only details: probing and approach
 * directions, measurement time, temperature, pressure, humidity and sampling RMS. Each display
 * property is built on first read and cached in its backing field. Its lambdas call
 * GetLatestObservation() each time they run, so every evaluation reads whatever observation is
 * latest at that moment. Visibility checks hide a value when there is no observation or the value
 * is missing. CommonInit runs from the public constructor and from OnFacadeAssigned, while the
 * serializer constructor leaves it to OnFacadeAssigned.
 */
#region

using System.Globalization;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

#endregion

namespace UI.BusinessLogic.ViewModels.Toys.PhysicalToys;

[Blur("TargetToyViewModel")]
public class TargetToyViewModel : PointToyViewModel
{
  #region Properties

  /// <summary>
  /// Holds the Group.Details properties below and starts expanded.
  /// </summary>
  [Container(Group.Details, Group.None, Order = 60)]
  public ContainerDetail DetailsGroup { get; } = new() { IsExpanded = true };
  
  #endregion
  
  #region Ctor

  public TargetToyViewModel(TargetToy toy, UI.Interfaces.Data.IFacade facade) : base(toy, facade)
  {
    CommonInit();
  }

  protected TargetToyViewModel(BlurSerializer s) : base(s)
  {
  }

  /// <summary>
  /// The base handling runs first, then CommonInit, so an instance made by the serializer
  /// constructor, which skips CommonInit, still gets IsFrozenDisplay.
  /// </summary>
  public override void OnFacadeAssigned()
  {
    base.OnFacadeAssigned();
    CommonInit();
  }

  #endregion
  
  #region CommonInit

  protected override void CommonInit()
  {
    // Base initialization must come first; after it, IsFrozenDisplay is set to a new value from
    // GetFrozenDisplayProperty.
    base.CommonInit();

    IsFrozenDisplay = GetFrozenDisplayProperty();
  }

  #endregion
  
  #region Properties

  public override string IconResource => "TargetIcon";

  /// <summary>
  /// Only CommonInit assigns this, so it stays null until CommonInit has run.
  /// </summary>
  [Property(Group.None, true, 5, PreferedTemplate = "BoolEntryLabelLeft")]
  public BoolValue IsFrozenDisplay { get; private set; }

  [Property(Group.Details, true, 65, PreferedTemplate = "UnitVectorValueTemplate")]
  public UnitVectorValue ProbingDirectionDisplay
  {
    get
    {
      // The ??= builds the value once, and later reads return the same instance with its lambdas.
      return _probingDirectionDisplay ??= 
        new UnitVectorValue(() => Facade, () => PropertyStrings.ProbingDirection,
                            DisplayPropertyTooltip.ProbingDirectionTooltip)
        {
          VisibilityCheck = () =>
          {
            NVector3? probingDirection = ((TargetToy)Toy).GetLatestObservation()?.GetProbingDirection();

            // The direction is shown only when an observation exists, it has a probing direction,
            // and that vector passes IsValid(); DataSource falls back to NVector3.Invalid rather
            // than null when any link in the chain is missing.
            return probingDirection.HasValue && probingDirection.Value.IsValid();
          },
          DataSource = () => ((TargetToy)Toy).GetLatestObservation()?.GetProbingDirection() ?? NVector3.Invalid
        };
    }
  }

  private UnitVectorValue  _probingDirectionDisplay;
  
  [Property(Group.Details, true, 70, PreferedTemplate = "UnitVectorValueTemplate")]
  public UnitVectorValue ApproachDirectionDisplay
  {
    get
    {
      // Same pattern as the probing direction, but it reads GetApproachDirection() instead.
      return _approachDirectionDisplay ??=
        new UnitVectorValue(() => Facade, () => PropertyStrings.ApproachDirection,
                            DisplayPropertyTooltip.ApproachDirectionTooltip)
        {
          VisibilityCheck = () =>
          {
            NVector3? approachDirection = ((TargetToy)Toy).GetLatestObservation()?.GetApproachDirection();

            return approachDirection.HasValue && approachDirection.Value.IsValid();
          },
          DataSource = () => ((TargetToy)Toy).GetLatestObservation()?.GetApproachDirection() ?? NVector3.Invalid
        };
    }
  }
  
  private UnitVectorValue _approachDirectionDisplay;

  [Property(Group.Details, true, 75, PreferedTemplate = "TextEntryLabelLeft")]
  [DynamicDataField("Timestamp")]
  public TextValue Timestamp
  {
    get
    {
      // No VisibilityCheck is set. With no observation, DataSource yields a null string, and
      // otherwise it formats the time with the current culture, so the text follows the user's
      // locale.
      return _timestamp ??=
        new TextValue(
          () => Facade,
          () => PropertyStrings.Measurement_Time,
          DisplayPropertyTooltip.TimestampTooltip)
        {
          DataSource = () =>
            ((TargetToy)Toy).GetLatestObservation()?.TimeStamp.ToString(CultureInfo.CurrentCulture)
        };
    }
  }
  
  private TextValue _timestamp;

  [Property(Group.Details, true, 80, PreferedTemplate = "TextEntryLabelLeft")]
  public TemperatureValue TemperatureDisplay
  {
    get
    {
      // Visible only when an observation exists and its Temperature is not null; DataSource uses
      // the same chain, so it yields null in exactly the hidden cases.
      return _temperatureDisplay ??=
        new TemperatureValue(() => Facade, () => PropertyStrings.Temperature,
                             DisplayPropertyTooltip.TemperatureTooltip)
        {
          VisibilityCheck = () => ((TargetToy)Toy).GetLatestObservation()?.Temperature != null,
          DataSource = () => ((TargetToy)Toy).GetLatestObservation()?.Temperature
        };
    }
  }
  
  private TemperatureValue _temperatureDisplay;

  [Property(Group.Details, true, 85, PreferedTemplate = "TextEntryLabelLeft")]
  public PressureValue PressureDisplay
  {
    get
    {
      // Same visibility rule as temperature, applied to Pressure.
      return _pressureDisplay ??= 
        new PressureValue(() => Facade, () => PropertyStrings.Pressure,
                          DisplayPropertyTooltip.PressureTooltip)
        {
          VisibilityCheck = () => ((TargetToy)Toy).GetLatestObservation()?.Pressure != null,
          DataSource = () => ((TargetToy)Toy).GetLatestObservation()?.Pressure
        };
    }
  }
  
  private PressureValue _pressureDisplay;

  [Property(Group.Details, true, 90, PreferedTemplate = "TextEntryLabelLeft")]
  public PercentageValue HumidityDisplay
  {
    get
    {
      // Same visibility rule as temperature, applied to Humidity and shown as a percentage.
      return _humidityDisplay ??=
        new PercentageValue(() => Facade, () => PropertyStrings.Humidity, 
                            DisplayPropertyTooltip.HumidityTooltip, true, true)
        {
          VisibilityCheck = () => ((TargetToy)Toy).GetLatestObservation()?.Humidity != null,
          DataSource = () => ((TargetToy)Toy).GetLatestObservation()?.Humidity
        };
    }
  }
  
  private PercentageValue _humidityDisplay;

  [Property(Group.Details, true, 95, PreferedTemplate = "TextEntryLabelLeft")]
  [DynamicDataField("RMS")]
  public LengthValue Rms
  {
    get
    {
      // SamplingRms from the latest observation is shown as a length and hidden when it is null.
      return _rms ??= new LengthValue(() => Facade, () => PropertyStrings.RMS,
                                      DisplayPropertyTooltip.MeasurementRmsTooltip)
      {
        VisibilityCheck = () => ((TargetToy)Toy).GetLatestObservation()?.SamplingRms != null,
        DataSource = () => ((TargetToy)Toy).GetLatestObservation()?.SamplingRms
      };
    }
  }
  
  private LengthValue _rms; 
  
  #endregion
}
