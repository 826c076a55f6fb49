/*
 * Collects the settings for pulling circular and cylindrical holes out of CAD faces, then runs the
 * extraction. Six doubles hold the diameter and length ranges. Each is shown through a lazily
 * built LengthValue that reads the double and, on a user edit, returns a command that writes it
 * back along with the min/max pair of its range. Two flags choose circles, cylinders or both, and
 * each flag change re-evaluates whether ExtractCommand may run. Executing passes the flags, the
 * six bounds and CadFacesHolder to ExtractManyHolesFromCadCommand, then closes the window.
 */
using System.Collections.Generic;
using System.Composition;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Dialogs;
using UI.Interfaces.UI;
using UI.Localization;

namespace UI.WpfCore.ViewModels {
  /// <summary>
  /// Exported under the interface contract, so composition supplies it to code asking for
  /// IExtractManyHolesFromCAD.
  /// </summary>
  [Export(typeof(IExtractManyHolesFromCAD))]
  public class ExtractMultipleHolesFromCadViewModel : ViewBoss, IExtractManyHolesFromCAD {
    #region Member Variables and Class Related Functions
    /// <summary>
    /// Range bounds read by the LengthValue editors and handed unchanged to the extraction command.
    /// In this class they are written only by the commands built in OnUserChanged, which find them
    /// by field name; the circle range starts as 0.25 to 2.
    /// </summary>
    private double _minCircleDiameter = 0.25;
    private double _maxCircleDiameter = 2;
    private double _minCylinderDiameter = 0.5;
    private double _maxCylinderDiameter = 3;
    private double _minCylinderLength = 0.25;
    private double _maxCylinderLength = 10;

    /// <summary>
    /// The second argument to WindowParameters and manageFacade are passed through to ViewBoss
    /// unchanged.
    /// </summary>
    public ExtractMultipleHolesFromCadViewModel() : base(new WindowParameters(null, true), manageFacade: true) {
    }

    #region Circles
    /// <summary>
    /// Backing flag for ExtractCircles; false at start, so the extract command starts disabled.
    /// </summary>
    private bool _extractCircles;
    /// <summary>
    /// Built on first read of the matching property and reused afterwards, so every binding gets
    /// the same editor object.
    /// </summary>
    private LengthValue? _circleDiameterMin;
    private LengthValue? _circleDiameterMax;

    /// <summary>
    /// MinValue is set to 0 for every editor here; DataSource reads the field on each call, so the
    /// editor always shows the current bound.
    /// </summary>
    [Refreshable]
    public LengthValue CircleDiameterMin => _circleDiameterMin ??
                                            (_circleDiameterMin = new LengthValue(() => Facade, () => Strings.Min) {
                                              DataSource = () => _minCircleDiameter,
                                              MinValue = 0,
                                              OnUserChanged = () => {
                                                // Resolved by name on this view model; nameof keeps
                                                // the lookup in step if the field is renamed.
                                                var @field = this.GetPropOrField(nameof(_minCircleDiameter));
                                                // The callback reads _circleDiameterMin, not a
                                                // local. This works because it only runs on a user
                                                // edit, after the assignment has stored the
                                                // instance. The list holds the minimum first and the
                                                // maximum second, so the command gets the range in a
                                                // fixed order.
                                                return new SetPropertyAndReorderCollectionCommand(Facade,
                                                  _circleDiameterMin.BuildingValue,
                                                  @field,
                                                  new List<IPropFieldEx> {
                                                    @field,
                                                    this.GetPropOrField(nameof(_maxCircleDiameter))
                                                  },
                                                  this);
                                              }
                                            });

    [Refreshable]
    public LengthValue CircleDiameterMax => _circleDiameterMax ??
                                            (_circleDiameterMax = new LengthValue(() => Facade, () => Strings.Max) {
                                              DataSource = () => _maxCircleDiameter,
                                              MinValue = 0,
                                              OnUserChanged = () => {
                                                // Same as the minimum editor, but here the edited
                                                // field is the second list entry.
                                                var @field = this.GetPropOrField(nameof(_maxCircleDiameter));
                                                // The list order stays min, max even though the
                                                // maximum is the one being edited.
                                                return new SetPropertyAndReorderCollectionCommand(Facade,
                                                  _circleDiameterMax.BuildingValue,
                                                  @field,
                                                  new List<IPropFieldEx> {
                                                    this.GetPropOrField(nameof(_minCircleDiameter)),
                                                    @field
                                                  },
                                                  this);
                                              }
                                            });
    #endregion

    #region Cylinders
    /// <summary>
    /// Backing flag for ExtractCylinders; it gates the three cylinder ranges as one group.
    /// </summary>
    private bool _extractCylinders;
    private LengthValue? _cylinderDiameterMin;
    private LengthValue? _cylinderDiameterMax;
    private LengthValue? _cylinderLengthMin;
    private LengthValue? _cylinderLengthMax;

    /// <summary>
    /// Mirrors the circle minimum editor, bound to the cylinder diameter range.
    /// </summary>
    [Refreshable]
    public LengthValue CylinderDiameterMin => _cylinderDiameterMin ??
                                              (_cylinderDiameterMin = new LengthValue(() => Facade, () => Strings.Min) {
                                                DataSource = () => _minCylinderDiameter,
                                                MinValue = 0,
                                                OnUserChanged = () => {
                                                  var @field = this.GetPropOrField(nameof(_minCylinderDiameter));
                                                  return new SetPropertyAndReorderCollectionCommand(Facade,
                                                    _cylinderDiameterMin.BuildingValue,
                                                    @field,
                                                    new List<IPropFieldEx> {
                                                      @field,
                                                      this.GetPropOrField(nameof(_maxCylinderDiameter))
                                                    },
                                                    this);
                                                }
                                              });

    /// <summary>
    /// The ??= form here behaves the same as the ?? with assignment used above: one instance is
    /// created and then reused.
    /// </summary>
    [Refreshable]
    public LengthValue CylinderDiameterMax => _cylinderDiameterMax ??= new LengthValue(() => Facade, () => Strings.Max) {
                                                DataSource = () => _maxCylinderDiameter,
                                                MinValue = 0,
                                                OnUserChanged = () => {
                                                  var @field = this.GetPropOrField(nameof(_maxCylinderDiameter));
                                                  // The edited maximum goes in second, after the
                                                  // minimum it pairs with.
                                                  return new SetPropertyAndReorderCollectionCommand(Facade,
                                                    _cylinderDiameterMax.BuildingValue,
                                                    @field,
                                                    new List<IPropFieldEx> {
                                                      this.GetPropOrField(nameof(_minCylinderDiameter)),
                                                      @field
                                                    },
                                                    this);
                                                }
                                              };

    /// <summary>
    /// Cylinder length has its own pair, separate from the cylinder diameter pair, and starts as
    /// 0.25 to 10.
    /// </summary>
    [Refreshable]
    public LengthValue CylinderLengthMin => _cylinderLengthMin ??
                                              (_cylinderLengthMin = new LengthValue(() => Facade, () => Strings.Min) {
                                                DataSource = () => _minCylinderLength,
                                                MinValue = 0,
                                                OnUserChanged = () => {
                                                  var @field = this.GetPropOrField(nameof(_minCylinderLength));
                                                  // Only the two length fields are listed, so a length
                                                  // edit never touches the diameter bounds.
                                                  return new SetPropertyAndReorderCollectionCommand(Facade,
                                                    _cylinderLengthMin.BuildingValue,
                                                    @field,
                                                    new List<IPropFieldEx> {
                                                      @field,
                                                      this.GetPropOrField(nameof(_maxCylinderLength))
                                                    },
                                                    this);
                                                }
                                              });

    [Refreshable]
    public LengthValue CylinderLengthMax => _cylinderLengthMax ??= new LengthValue(() => Facade, () => Strings.Max) {
                                              DataSource = () => _maxCylinderLength,
                                              MinValue = 0,
                                              OnUserChanged = () => {
                                                var @field = this.GetPropOrField(nameof(_maxCylinderLength));
                                                // Same min-then-max list order as every other range
                                                // editor.
                                                return new SetPropertyAndReorderCollectionCommand(Facade,
                                                  _cylinderLengthMax.BuildingValue,
                                                  @field,
                                                  new List<IPropFieldEx> {
                                                    this.GetPropOrField(nameof(_minCylinderLength)),
                                                    @field
                                                  },
                                                  this);
                                              }
                                            };

    public bool ExtractCircles {
      get => _extractCircles;
      set {
        // Returning on an equal value skips PropertyChanged and a can-execute re-query when a
        // binding writes back the current state.
        if (value == _extractCircles) {
          return;
        }

        _extractCircles = value;
        RaisePropertyChanged();
        // The command's predicate reads both flags, so the bound button must re-query. For
        // example, with both flags off the button is disabled; setting this one true enables it.
        ExtractCommand.RaiseCanExecuteChangedOnUi();
      }
    }

    public bool ExtractCylinders {
      get => _extractCylinders;
      set {
        // Same early return as ExtractCircles, for the same reason.
        if (value == _extractCylinders) {
          return;
        }

        _extractCylinders = value;
        RaisePropertyChanged();
        // Needed here too: clearing this flag while ExtractCircles is false disables the command.
        ExtractCommand.RaiseCanExecuteChangedOnUi();
      }
    }
    #endregion

    /// <summary>
    /// Created on first access of ExtractCommand, so the flag setters always have an instance to
    /// notify.
    /// </summary>
    private DelegateCommand? _extractCommand;

    /// <summary>
    /// The can-execute lambda is ExtractCircles || ExtractCylinders, so the command can run only
    /// when at least one shape type is chosen.
    /// </summary>
    public DelegateCommand ExtractCommand => _extractCommand ??= new DelegateCommand(() => {
                                                 // Every argument is read when the command executes,
                                                 // not when it was built. The latest edits and the
                                                 // CadFacesHolder assigned beforehand are used, and
                                                 // Facade! asserts the facade is set by then.
                                                 var command = new ExtractManyHolesFromCadCommand(Facade!, CadFacesHolder,
                                                   ExtractCircles, _minCircleDiameter, _maxCircleDiameter,
                                                   ExtractCylinders, _minCylinderDiameter, _maxCylinderDiameter,
                                                   _minCylinderLength, _maxCylinderLength);
                                                 // Run is called directly, so the window stays open
                                                 // until the extraction returns.
                                                 command.Run();
                                                 // Placed after Run, so an exception thrown by Run
                                                 // leaves the window open.
                                                 ForceClose();
                                               }, () => ExtractCircles || ExtractCylinders)
                                               ;

    /// <summary>
    /// Assigned from outside before ExtractCommand executes; nothing in this class sets it.
    /// </summary>
    public CadFacesHolder CadFacesHolder { get; set; }

    public override string Title => CommandStrings.ExtractHolesFromCAD;
    #endregion

    /// <summary>
    ///   Load the view.
    /// </summary>
    ///
    public override void Load(IGarsaliaWindow? window = null) {
      // The base load runs first, before the facade is used for the refresh request.
      base.Load(window);

      // Asks the facade to refresh this view model, whose LengthValue properties are marked
      // Refreshable.
      Facade.RequestRefresh(this);
    }
  }
}
