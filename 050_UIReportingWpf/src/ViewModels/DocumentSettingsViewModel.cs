/*
 * Backs the document settings dialog, which sets page or figure size and orientation and, for new
 * drawings, a layout template. The two windowed constructors, or the parameterless one followed by
 * InitializeForNewDrawingSettings, seed the fields. CommonInit then decides which choices show and
 * loads sizes either from an existing drawing or from the stored page layout settings. The
 * selector and length editors read and write private fields in inches, and their change handlers
 * keep width, height, orientation and the named page size consistent. SaveChanges writes the
 * values back to the settings in 1/96 inch units, then either creates a new drawing (from a
 * template or plain) or resizes the existing one.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Composition;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Logging;
using Prism.Commands;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toasts;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Interfaces.UI;
using UI.Settings;
using UI.Settings.Base;
using UI.Localization;
using ToastSeverity = UI.Interfaces.ToastSeverity;
using UI.Injection;
using UI.Injection.Services.Interfaces;
using DrawingType = UI.Interfaces.Reports.DrawingType;

namespace UI.Reporting.Wpf.ViewModels;

/// <summary>
/// Makes the class available through System.Composition under both its concrete type and
/// IDocumentSettingsViewModel.
/// </summary>
[Export]
[Export(typeof(IDocumentSettingsViewModel))]
public class DocumentSettingsViewModel : ViewBoss, IDocumentSettingsViewModel
{
    /// <summary>
    /// Paper-size table values are divided by this to get inches. For example, a table width of 850
    /// becomes 8.5 inches in SetWidthHeight.
    /// </summary>
    private const double PaperSizeValueToInchRatio = 100.0;
    /// <summary>
    /// Stored settings and drawing sizes are in units of 1/96 inch. They are divided by this for
    /// display and multiplied back on save, so 816 becomes 8.5 inches and 8.5 is saved as 816.
    /// </summary>
    private const double InchesToUnitsRatio = 96.0;

    /// <summary>
    /// Template items are compared by reference throughout, so these three instances identify the
    /// choices. Picking this one clears the template and re-enables the page-size controls.
    /// </summary>
    private readonly TemplateSelectionItem _noTemplateSelectionItem = new()
    {
        ItemName = Strings.None
    };

    /// <summary>
    /// Picking this entry opens a file dialog rather than becoming the selection itself.
    /// </summary>
    private readonly TemplateSelectionItem _fromDiskTemplateSelectionItem = new()
    {
        ItemName = Strings.From_Disk___
    };

    /// <summary>
    /// A single reused item for whichever template file is in play. Its FileName and ItemName are
    /// overwritten from the saved TemplateName or from each file picked on disk.
    /// </summary>
    private readonly TemplateSelectionItem _customTemplateSelectionItem = new();

    /// <summary>
    /// Non-null only when a new drawing is being created. IsFigure rewrites its DrawingType, and
    /// SaveChanges hands it to the add or template-load command.
    /// </summary>
    private NewDrawingSettings? _newDrawingSettings;

    /// <summary>
    /// This is the standard window constructor and has to be present in every ViewBoss with editable data!!!
    /// </summary>
    public DocumentSettingsViewModel(
        DrawingToyViewModel drawingToyVm,
        IGarsaliaWindow parent)
        : base(
            new(null, true, parent, true, true))
    {
        // The drawing's orientation and page name seed the fields. CommonInit then reloads them,
        // together with the sizes, through UpdatePageSizeForDrawingToy.
        DrawingToyVm = drawingToyVm;
        _selectedPageOrientation = DrawingToyVm.PageOrientation;
        _selectedPageSize = DrawingToyVm.PageName;
        CommonInit();
    }

    /// <summary>
    /// This is the standard window constructor and has to be present in every ViewBoss with editable data!!!
    /// </summary>
    public DocumentSettingsViewModel(
            NewDrawingSettings drawingSettings,
            IGarsaliaWindow parent)
            : base(new(null, true, parent, true, true))
    {
        // There is no drawing here, so the stored page layout settings seed the fields. CommonInit
        // then recomputes width, height and figure size, either from the page name or from the
        // stored sizes divided by 96.
        _selectedPageOrientation = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageOrientation;
        _selectedPageSize = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageName;
        _width = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageWidth;
        _height = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageHeight;
        _figureWidth = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureWidth;
        _figureHeight = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureHeight;

        // Must be set before CommonInit, which reads it to decide whether the template and figure
        // choices appear.
        _newDrawingSettings = drawingSettings;
        CommonInit();
    }

    /// <summary>
    /// This is a special constructor that supports the modular pages.  It starts a dialog without
    /// a window because the dialog is embedded in the main window.
    /// </summary>
    public DocumentSettingsViewModel()
        : base(
            new(null, true, null, true, true))
    {
        // Stored values are copied as they stand. CommonInit, which converts sizes to inches and
        // sets up the choices, runs only when InitializeForNewDrawingSettings is called.
        _selectedPageOrientation = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageOrientation;
        _selectedPageSize = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageName;
        _width = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageWidth;
        _height = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageHeight;
        _figureWidth = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureWidth;
        _figureHeight = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureHeight;
    }

    /// <summary>
    /// Completes the parameterless construction used for embedded pages: it stores the settings and
    /// runs the same CommonInit as the windowed constructors.
    /// </summary>
    public void InitializeForNewDrawingSettings(NewDrawingSettings settings)
    {
        _newDrawingSettings = settings;
        CommonInit();
    }

    /// <summary>
    /// Sets the visible choices, preselects a template and loads sizes. It raises change notices
    /// for the two Show flags by hand because their auto-properties raise none.
    /// </summary>
    private void CommonInit()
    {
        // Only new Layout or Figure drawings can choose a template or switch to figure mode.
        // Editing an existing drawing, or creating any other drawing type, shows neither choice.
        if (_newDrawingSettings is null || (_newDrawingSettings.DrawingType is
            not DrawingType.Regular and not DrawingType.ModularPage))
        {
            ShowTemplateSelection = false;
            ShowFigureSelector = false;
            // When editing, figure mode follows the drawing's type; with no drawing it is false.
            // The IsFigure setter writes the type back only when the value actually changes.
            IsFigure = DrawingToyVm?.DrawingType == DrawingType.ModularPage; 
            PageSizeEnabled = true;
        }
        else
        {
            ShowTemplateSelection = true;
            ShowFigureSelector = true;
            IsFigure = _newDrawingSettings.DrawingType == DrawingType.ModularPage; 
            // A template remembered from the last save is added as the custom item and
            // preselected. The page size is locked because the template supplies it.
            if (!string.IsNullOrEmpty(OverwriteSettingsProfile<PageLayoutSettings>.Instance.TemplateName))
            {
                _customTemplateSelectionItem.FileName = OverwriteSettingsProfile<PageLayoutSettings>.Instance.TemplateName;
                _customTemplateSelectionItem.ItemName = Path.GetFileName(OverwriteSettingsProfile<PageLayoutSettings>.Instance.TemplateName);
                TemplateSelectionItems.Add(_customTemplateSelectionItem);
                _selectedTemplateItem = _customTemplateSelectionItem;
                PageSizeEnabled = false;
            }
            else
            {
                _selectedTemplateItem = _noTemplateSelectionItem;
            }
        }

        RaisePropertyChanged(nameof(ShowTemplateSelection));
        RaisePropertyChanged(nameof(ShowFigureSelector));
        // With no drawing this takes the stored-settings path; with a drawing it copies that
        // drawing's orientation, page name and size.
        UpdatePageSizeForDrawingToy(DrawingToyVm);
    }

    public DrawingToyViewModel? DrawingToyVm { get; }

    private List<TemplateSelectionItem>? _templateSelectionItems;

    /// <summary>
    /// Built lazily with None and From Disk. The custom item is appended as a third entry once a
    /// template file is known.
    /// </summary>
    public List<TemplateSelectionItem> TemplateSelectionItems => _templateSelectionItems ??= [_noTemplateSelectionItem, _fromDiskTemplateSelectionItem];

    private TemplateSelectionItem? _selectedTemplateItem;
    private SelectableValue<TemplateSelectionItem>? _templateSelectionValue;

    /// <summary>
    /// The selector's current value is read from _selectedTemplateItem, so the handler below
    /// decides what stays selected after each pick.
    /// </summary>
    public SelectableValue<TemplateSelectionItem> TemplateSelectionValue => _templateSelectionValue ??= new SelectableValue<TemplateSelectionItem>(
                true,
                () => TemplateSelectionItems,
                () => _selectedTemplateItem!,
                null)
                {
                    OnUserChanged = () =>
                {
                    // From Disk acts as a command. A chosen file becomes the custom item; a
                    // cancelled dialog leaves _selectedTemplateItem unchanged.
                    if (TemplateSelectionValue.BuildingValue == _fromDiskTemplateSelectionItem)
                    {
                        var typeFilter = $"{Strings.Drawings} (*.ind)|*.ind|{Strings.Page_Template} (*.inp)|*.inp|{Strings.All_Files} (*.*)|*.*";

                        var fileDialog = UI.Injection.IoC.Current.Container.GetInstance<IOpenFileService>();
                        fileDialog.Filter = typeFilter;
                        fileDialog.DefaultExt = "*.ind";
                        fileDialog.InitialDirectory = LayoutTemplateSerializer.SaveFolder;
                        fileDialog.RestoreDirectory = true;

                        if (fileDialog.ShowDialog() == true)
                        {
                            _customTemplateSelectionItem.FileName = fileDialog.FileName;
                            _customTemplateSelectionItem.ItemName = Path.GetFileName(fileDialog.FileName);
                            // The custom item is a single instance, so this check keeps a second
                            // pick from adding it to the list twice.
                            if (!TemplateSelectionItems.Contains(_customTemplateSelectionItem))
                            {
                                TemplateSelectionItems.Add(_customTemplateSelectionItem);
                            }

                            _selectedTemplateItem = _customTemplateSelectionItem;
                            PageSizeEnabled = false;
                            // The template is loaded now so its page size and orientation show
                            // before saving. If the load returns null, the selection falls back to
                            // None.
                            var template = LayoutTemplateSerializer.LoadTemplate(_customTemplateSelectionItem.FileName!);
                            if (template is not null)
                            {
                                UpdatePageSizeForDrawingToy(template.DrawingVm);
                            }
                            else
                            {
                                _selectedTemplateItem = _noTemplateSelectionItem;
                            }
                        }
                    }
                    else if (TemplateSelectionValue.BuildingValue == _customTemplateSelectionItem)
                    {
                        _selectedTemplateItem = _customTemplateSelectionItem;
                        PageSizeEnabled = false;
                    }
                    else if (TemplateSelectionValue.BuildingValue == _noTemplateSelectionItem)
                    {
                        _selectedTemplateItem = _noTemplateSelectionItem;
                        PageSizeEnabled = true;
                    }

                    // The refresh lets the selector show _selectedTemplateItem, which can differ
                    // from the clicked item after a cancelled or failed load.
                    Facade?.RequestRefresh(TemplateSelectionValue);

                    return null;
                }
                };

    private bool _pageSizeEnabled = true;

    /// <summary>
    /// Notifies only on a real change. It is false while a template is selected, since the template
    /// dictates the page size.
    /// </summary>
    public bool PageSizeEnabled
    {
        get => _pageSizeEnabled;
        set
        {
            if (value == _pageSizeEnabled)
            {
                return;
            }

            _pageSizeEnabled = value;
            RaisePropertyChanged(nameof(PageSizeEnabled));
        }
    }

    public bool ShowTemplateSelection { get; set; }
    public bool ShowFigureSelector { get; set; }

    private bool _customSize;

    /// <summary>
    /// Turning this on drops the named page size, so SaveChanges stores a null PageName. Turning it
    /// off leaves _selectedPageSize as it was.
    /// </summary>
    public bool CustomSize
    {
        get => _customSize;
        set
        {
            _customSize = value;
            if (value)
            {
                _selectedPageSize = null;
            }
            RaisePropertyChanged(nameof(CustomSize));
        }
    }

    /// <summary>
    /// Page width in inches; it is converted to 1/96 units only on save.
    /// </summary>
    private double _width;
    private LengthValue? _widthValue;

    /// <summary>
    /// Lazily created editor bound to _width. A typed width re-derives the orientation through
    /// SetOrientation. MinValue 0.02 is the lower bound handed to the editor.
    /// </summary>
    public LengthValue WidthValue => _widthValue ??= new LengthValue(
                                         () => Facade,
                                         null)
                                         {
                                             DataSource = () => _width,
                                             OnUserChanged = () =>
                                                             {
                                                                 _width = WidthValue.BuildingValue;
                                                                 SetOrientation();
                                                                 return null;
                                                             },
                                             MinValue = 0.02
                                         };

    private double _height;
    private LengthValue? _heightValue;

    /// <summary>
    /// Works like the width editor. For example, typing height 8.5 while the width is 11 switches
    /// the orientation to Landscape.
    /// </summary>
    public LengthValue HeightValue => _heightValue ??= new LengthValue(
                                          () => Facade,
                                          null)
                                          {
                                              DataSource = () => _height,
                                              OnUserChanged = () =>
                                                              {
                                                                  _height = HeightValue.BuildingValue;
                                                                  SetOrientation();
                                                                  return null;
                                                              },
                                              MinValue = 0.02
                                          };

    private double _figureWidth;
    private LengthValue? _figureWidthValue;

    /// <summary>
    /// Figure sizes are in inches and used only in figure mode. Editing them leaves the page
    /// orientation alone.
    /// </summary>
    public LengthValue FigureWidthValue => _figureWidthValue ??= new LengthValue(
                                               () => Facade,
                                               null)
                                               {
                                                   DataSource = () => _figureWidth,
                                                   OnUserChanged = () =>
                                                                   {
                                                                       _figureWidth = FigureWidthValue.BuildingValue;
                                                                       return null;
                                                                   },
                                                   MinValue = 0.02
                                               };

    private double _figureHeight;
    private LengthValue? _figureHeightValue;

    public LengthValue FigureHeightValue => _figureHeightValue ??= new LengthValue(
                                                () => Facade,
                                                null)
                                                {
                                                    DataSource = () => _figureHeight,
                                                    OnUserChanged = () =>
                                                                    {
                                                                        _figureHeight = FigureHeightValue.BuildingValue;
                                                                        return null;
                                                                    },
                                                    MinValue = 0.02
                                                };

    /// <summary>
    /// A null _selectedPageSize stands for a custom size; the page-size selector then shows Letter.
    /// </summary>
    private bool _definedSize;
    private string? _selectedPageSize;
    private SelectableValue<string>? _pageSizes;
    private PageOrientation _selectedPageOrientation;
    private SelectableValue<PageOrientation>? _pageOrientations;

    /// <summary>
    /// Turning this on takes the page-size selector's current choice and recalculates width and
    /// height from it, so a named size replaces any typed values.
    /// </summary>
    public bool DefinedSize
    {
        get => _definedSize;
        set
        {
            _definedSize = value;
            if (value)
            {
                _selectedPageSize = PageSizes.CurrentSelection;
                SetWidthHeight();
            }
            RaisePropertyChanged(nameof(DefinedSize));
        }
    }

    /// <summary>
    /// Lists paper names from the stored settings and falls back to the name of PaperKind.Letter
    /// when none is selected. Choosing a name recomputes width and height for the current
    /// orientation.
    /// </summary>
    public SelectableValue<string> PageSizes => _pageSizes ??= new SelectableValue<string>(
                                                    false,
                                                    () => OverwriteSettingsProfile<PageLayoutSettings>.Instance.GetPageSizes().Select(p => p.PaperName),
                                                    () => _selectedPageSize ?? PaperKind.Letter.ToString(),
                                                    () => Strings.Paper_Size)
                {
                    OnUserChanged = () =>
                                                                   {
                                                                       _selectedPageSize = PageSizes.BuildingValue;
                                                                       SetWidthHeight();
                                                                       return null;
                                                                   }
                };

    /// <summary>
    /// Offers two fixed options under localized names. Choosing one swaps width and height when
    /// they disagree with it, so 8.5 by 11 with Landscape becomes 11 by 8.5; equal sides are never
    /// swapped.
    /// </summary>
    public SelectableValue<PageOrientation> PageOrientations => _pageOrientations ??=
                                                                    new SelectableValue<PageOrientation>(
                                                                        false,
                                                                        () => [PageOrientation.Portrait, PageOrientation.Landscape],
                                                                        () => _selectedPageOrientation,
                                                                        () => Strings.Orientation)
                {
                    OnUserChanged = () =>
                                                                        {
                                                                            _selectedPageOrientation = PageOrientations.BuildingValue;
                                                                            // Because && binds before ||, this reads as
                                                                            // (Landscape and taller) or (Portrait and wider).
                                                                            if (_selectedPageOrientation == PageOrientation.Landscape && _height > _width ||
                                                                                (_selectedPageOrientation == PageOrientation.Portrait && _width > _height))
                                                                            {
                                                                                SwapWidthAndHeight();
                                                                            }

                                                                            return null;
                                                                        },
                                                                        NamerFunc = (PageOrientation orientation) =>
                                                                                        EnumHelper.GetLocalizationKeyOrientation(orientation).Translate()
                                                                    };

    private bool _isFigure;

    /// <summary>
    /// Switches between page and figure mode. It writes ModularPage or Regular into both the
    /// new-drawing settings and the drawing, if present, so the type follows the checkbox.
    /// </summary>
    public bool IsFigure
    {
        get => _isFigure;
        set
        {
            if (value == _isFigure)
            {
                return;
            }

            _isFigure = value;
                                           
            if (_newDrawingSettings is not null)
            {
                _newDrawingSettings.DrawingType = IsFigure ? DrawingType.ModularPage : DrawingType.Regular;
            }

            if (DrawingToyVm is not null)
            {
                DrawingToyVm.DrawingType = IsFigure ? DrawingType.ModularPage : DrawingType.Regular;
            }

            RaisePropertyChanged(nameof(IsFigure));
        }
    }

    /// <summary>
    /// Each read builds a new command, which can run only while all four length editors hold valid
    /// input. It closes the dialog, stores the sizes in the settings, then creates a new drawing or
    /// resizes the existing one.
    /// </summary>
    public ICommand SaveChanges => new AsyncDelegateCommand(
                                            async _ =>
                                            {
                                                // The dialog closes before any work, so a template
                                                // load failure below can only be reported through a
                                                // toast.
                                                ForceClose();
                                                // Figure mode stores only the figure size; the
                                                // orientation, page size and page name in the
                                                // settings keep their earlier values.
                                                if (IsFigure)
                                                {
                                                    OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureHeight = _figureHeight * InchesToUnitsRatio;
                                                    OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureWidth = _figureWidth * InchesToUnitsRatio;
                                                }
                                                else
                                                {
                                                    OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageOrientation = _selectedPageOrientation;
                                                    OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageHeight = _height * InchesToUnitsRatio;
                                                    OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageWidth = _width * InchesToUnitsRatio;
                                                    // A custom size stores no page name, so the next
                                                    // CommonInit takes the stored width and height
                                                    // instead of a named size.
                                                    OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageName = CustomSize ? null : _selectedPageSize;
                                                }

                                                // Only the creation of a new drawing takes this
                                                // branch. With a drawing present, or without
                                                // new-drawing settings, the existing drawing is
                                                // resized instead.
                                                if (DrawingToyVm == null && _newDrawingSettings != null)
                                                {
                                                    // The template name is stored only when the template
                                                    // choice was visible, so the next new drawing
                                                    // preselects it in CommonInit.
                                                    if (ShowTemplateSelection)
                                                    {
                                                        OverwriteSettingsProfile<PageLayoutSettings>.Instance.TemplateName = _selectedTemplateItem!.FileName;
                                                    }

                                                    if (_selectedTemplateItem == _customTemplateSelectionItem)
                                                    {
                                                        // The file is read here because a template
                                                        // preselected from the saved settings was never
                                                        // loaded by the selection handler.
                                                        var template = LayoutTemplateSerializer.LoadTemplate(_selectedTemplateItem!.FileName!);
                                                        if (template is not null)
                                                        {
                                                            // The new drawing is named Strings.Drawing followed
                                                            // by "1".
                                                            var cmd = new LoadLayoutTemplateCommand(Facade!, template.DrawingVm, template.DrawingItems,
                                                                                                    Strings.Drawing + "1", _newDrawingSettings);
                                                            await cmd.Run();
                                                            // Waits for queued building changes before opening
                                                            // the editor on the new drawing.
                                                            Facade!.WaitForBuildingChangeQueueToCatchUp();
                                                            Injector.GetInstance<IDrawingManager>().ShowEditor(cmd.NewDrawingToy!);
                                                        }
                                                        else
                                                        {
                                                            // No drawing is created, and because the dialog is
                                                            // already closed the toast is the only feedback.
                                                            Aggregator.GetEvent<ShowToastEvent>().Publish(new ShowToastPayload(Strings.Unable_to_Load_File, ToastSeverity.Error));
                                                            return;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        AddDrawingCommand cmd = new(Facade!, _newDrawingSettings);
                                                        await cmd.Run();
                                                        Facade!.WaitForBuildingChangeQueueToCatchUp();
                                                        Injector.GetInstance<IDrawingManager>().ShowEditor(cmd.NewDrawingToy!);
                                                    }
                                                }
                                                else
                                                {
                                                    // Size and orientation are read back from the
                                                    // settings written above, so that write must come
                                                    // first. In figure mode, figure sizes replace page
                                                    // sizes, while the page name and orientation are the
                                                    // earlier stored ones.
                                                    SetDrawingSizeAndOrientationCommand cmd = new(DrawingToyVm!.Toy,
                                                                                                  OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageName,
                                                                                                  OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageOrientation,
                                                                                                  IsFigure ? OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureWidth : OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageWidth, 
                                                                                                  IsFigure ? OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureHeight : OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageHeight, 
                                                                                                  Facade!);
                                                    await cmd.Run();

                                                    // Only when the command reports it can be undone is
                                                    // the drawing window refit and centered, marshalled
                                                    // onto the dispatcher thread.
                                                    if (cmd.CanUndo)
                                                    {
                                                        Dispatcher.Invoke(() =>
                                                                          {
                                                                              Injector.GetInstance<IApplicationHelper>().FirstWindowOfType<IDrawingWindow>().RefitAndCenterView();
                                                                          });
                                                    }
                                                }
                                            }, _ => !WidthValue.DisplayValueIsInvalid && !HeightValue.DisplayValueIsInvalid
                                                    && !FigureHeightValue.DisplayValueIsInvalid && !FigureWidthValue.DisplayValueIsInvalid
                                    );

    /// <summary>
    /// Closes without writing any settings or changing any drawing.
    /// </summary>
    public ICommand Cancel => new DelegateCommand(ForceClose);

    public override string Title => Strings.Document_Settings;

    /// <summary>
    /// Converts the named paper size for the current orientation to inches; table values 1100 by
    /// 850 give 11 by 8.5. A custom size (null name) changes nothing. Both editors are refreshed
    /// afterwards.
    /// </summary>
    private void SetWidthHeight()
    {
        if (_selectedPageSize is not null)
        {
            var sizes = OverwriteSettingsProfile<PageLayoutSettings>.Instance.GetSizeForPageSettings(_selectedPageOrientation, _selectedPageSize);

            _width = sizes.Width / PaperSizeValueToInchRatio;
            _height = sizes.Height / PaperSizeValueToInchRatio;
            WidthValue.ProcessorRefresh();
            HeightValue.ProcessorRefresh();
        }
    }

    /// <summary>
    /// Wider means Landscape and anything else means Portrait, so a square page is Portrait and 11
    /// by 8.5 is Landscape.
    /// </summary>
    private void SetOrientation()
    {
        if (_width > _height)
        {
            _selectedPageOrientation = PageOrientation.Landscape;
        }
        else
        {
            _selectedPageOrientation = PageOrientation.Portrait;
        }
        PageOrientations.ProcessorRefresh();
    }

    /// <summary>
    /// After the swap, both editors are refreshed so they show the new values.
    /// </summary>
    private void SwapWidthAndHeight()
    {
        var tmp = _height;
        _height = _width;
        _width = tmp;
        HeightValue.ProcessorRefresh();
        WidthValue.ProcessorRefresh();
    }

    /// <summary>
    /// Takes orientation, page name and size from a drawing (an existing one or a loaded template).
    /// With null it keeps the current orientation and name and reads the stored settings.
    /// </summary>
    private void UpdatePageSizeForDrawingToy(DrawingToyViewModel? drawingToyViewModel)
    {
        if (drawingToyViewModel != null)
        {
            _selectedPageOrientation = drawingToyViewModel.PageOrientation;
            _selectedPageSize = drawingToyViewModel.PageName;
            Facade?.RequestRefresh(PageOrientations);
            Facade?.RequestRefresh(PageSizes);
        }

        // A null drawing passes the type check because null differs from ModularPage, so a stored
        // page name is used.
        if (!string.IsNullOrWhiteSpace(_selectedPageSize) && drawingToyViewModel?.DrawingType != DrawingType.ModularPage)
        {
            // CustomSize is cleared first; then DefinedSize pulls the name from the page-size
            // selector and recomputes width and height.
            CustomSize = false;
            DefinedSize = true;
            SetWidthHeight();
            // Figure sizes come from the settings converted from 1/96 units, so 480 becomes 5
            // inches.
            _figureWidth = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureWidth / InchesToUnitsRatio;
            _figureHeight = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureHeight / InchesToUnitsRatio;

        }
        else
        {
            // Setting CustomSize clears _selectedPageSize, so a blank name or a figure drawing's
            // page name is dropped here.
            CustomSize = true;
            DefinedSize = false;
            if (drawingToyViewModel != null)
            {
                // For a drawing, its page size also becomes the figure size, so both modes start
                // from the drawing's current dimensions.
                _width = drawingToyViewModel.PageWidth / InchesToUnitsRatio;
                _height = drawingToyViewModel.PageHeight / InchesToUnitsRatio;
                _figureWidth = _width;
                _figureHeight = _height;
            }
            else
            {
                _width = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageWidth / InchesToUnitsRatio;
                _height = OverwriteSettingsProfile<PageLayoutSettings>.Instance.PageHeight / InchesToUnitsRatio;
                _figureWidth = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureWidth / InchesToUnitsRatio;
                _figureHeight = OverwriteSettingsProfile<PageLayoutSettings>.Instance.FigureHeight / InchesToUnitsRatio;
            }
        }

        // The setters above may have changed _selectedPageSize, so both flags are set last from
        // whether a page name survived, which leaves them opposite.
        CustomSize = _selectedPageSize == null;
        DefinedSize = !CustomSize;
    }
}
