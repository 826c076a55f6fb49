/*
 * Keeps a spreadsheet workbook for a toy and the dynamic cells that feed it, and exposes Edit and
 * Save buttons for them. The workbook is held as a plain object and is only read, written, created
 * or updated through the spreadsheet service taken from the IoC container. Deserialization reads
 * the base data, then the workbook from the raw stream, then the dynamic cells object; Serialize
 * writes them in the same order, so the two must change together. Replacing the workbook through
 * the property clears the dynamic cells and requests a refresh, while duplication remaps the cells
 * onto the copied view models.
 */
using System.IO;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Spreadsheet;
using GARSALIA.Graphics;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.ViewModels.Spreadsheet;

using UI.Injection;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Spreadsheet;
using UI.Localization;

namespace UI.BusinessLogic.ViewModels.Toys;

[Blur("SpreadsheetToyViewModel")]
public class SpreadsheetToyViewModel : ToyViewModel<SpreadsheetToy>, IVmDuplicationPostProcessing {
    /// <summary>
    /// Gets the spreadsheet service.
    /// </summary>
    public static ISpreadsheetService GetSpreadsheetService() {
        return IoC.Current.Container.GetInstance<ISpreadsheetService>();
    }


    /// <summary>
    /// The spreadsheet workbook.
    /// </summary>
    private object? _workbook;

    /// <summary>
    /// Gets or sets the spreadsheet workbook.
    /// </summary>
    public object? Workbook {
        get => _workbook;
        set {
            // Setting the same workbook again does nothing; any other value, null included, clears
            // the dynamic cells and asks the facade to refresh this view model.
            if (Equals(value, _workbook))
                return;
            _workbook = value;
            DynamicCells.Clear();
            Facade.RequestRefresh(this);
        }
    }


    /// <summary>
    /// Starts empty and is replaced by the deserialized instance in the protected constructor.
    /// </summary>
    public DynamicCells DynamicCells { get; } = [];


    public SpreadsheetToyViewModel(SpreadsheetToy toy, IFacade facade) : base(toy, facade, VisibilityState.Public) { }

    protected SpreadsheetToyViewModel(BlurSerializer s) : base(s) {
        _workbook = GetSpreadsheetService().Read(s.Stream);
        DynamicCells = (DynamicCells)s.ReadObject();
    }

    public override void Serialize(BlurSerializer s) {
        base.Serialize(s);
        // A null workbook is replaced by a new one so the stream always holds a workbook for the
        // constructor to read. This assigns the field directly, so no cells are cleared and no
        // refresh is requested.
        if (_workbook == null) {
            _workbook = GetSpreadsheetService().CreateNewWorkbook();
        }

        GetSpreadsheetService().Write(_workbook, s.Stream);
        s.Write(DynamicCells);
    }

    public override string IconResource => "SpreadsheetIcon";

    public override HashSet<Type> GetMenuItems() {
        HashSet<Type> menuItems = base.GetMenuItems();
        menuItems.Add(typeof(AddPlaySaveSpreadsheetUserAction));
        menuItems.Add(typeof(ShowSpreadsheetUserAction));
        return menuItems;
    }

    private ButtonValue? _editSpreadsheetButton;

    [Mapping.Property(Mapping.Group.None, true, 1000, null, Mapping.CompositeGroup.None,
        false, false, PreferedTemplate = "ButtonNoLabel", Intersectable = false, Order = 5)]
    public ButtonValue EditSpreadsheetButton => _editSpreadsheetButton ??= new ButtonValue(
        () => Strings.Edit,
        () => Strings.Edit,
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Center)
    {
        OnUserClicked = () => {
            // The first click creates a workbook through the setter, which clears cells and
            // refreshes. Later clicks push the current values of the dynamic cells into the
            // existing workbook.
            if (Workbook == null) {
                Workbook = GetSpreadsheetService().CreateNewWorkbook();
            }
            else {
                GetSpreadsheetService().GenerateWithLatestValues(Workbook, DynamicCells);
            }
            // The scheduler wraps the clicking thread's synchronization context. It is captured
            // here because code inside Task.Run would see a different current context.
            var scheduler = new System.Reactive.Concurrency.SynchronizationContextScheduler(SynchronizationContext.Current!);

            Task.Run(() => {
                var svm = new SpreadsheetViewModel(Facade, this, scheduler);
                svm.ShowAndForget();
            });
            return null;
        }
    };

    private ButtonValue? _saveReport;
    // The value of the buttonvalue does not change, so only a new ButtonValue when needed
    [Mapping.Property(Mapping.Group.None, true, 1000, null, Mapping.CompositeGroup.None,
        false, false, PreferedTemplate = "ButtonNoLabelIgnoreLock", Intersectable = false, Order = 20)]
    public ButtonValue SaveSpreadsheet => _saveReport ??= new ButtonValue(
        () => Strings.Save,
        () => Strings.Save,
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Center)
    {
        OnUserClicked = () => {
            // The button is only enabled while Workbook is non-null, through EnabledCheck.
            SaveSpreadsheetUserAction.Save(Facade, Toy, "");
            return null;
        },
        EnabledCheck = () => Workbook != null
    };

    public void DuplicationPostProcessing(IToyViewModel sourceToyVm, Dictionary<MetrologyBuildingToy, MetrologyBuildingToy> sourceToTargetToyLookup, Dictionary<IToyViewModel, IToyViewModel> sourceToTargetVmLookup, GarsaliaDuplicationUserInfo duplicationOptions) {
        // The source must be a SpreadsheetToyViewModel, or the cast throws. Its cells are mapped
        // through sourceToTargetVmLookup, the map from source view models to their duplicates.
        var source = (SpreadsheetToyViewModel)sourceToyVm;
        DynamicCells.MapInstances(source.DynamicCells, sourceToTargetVmLookup);
    }
    
    /// <summary>
    /// Goes through the Workbook setter, so the dynamic cells are cleared and a refresh is
    /// requested.
    /// </summary>
    public void SetWorkbook(object workbookWithImportedXlsx) {
        Workbook = workbookWithImportedXlsx;
    }
}
