/*
 * Builds a new drawing from a layout template and stores it under a group node, either the
 * drawings group for preflight drawings or the report-templates group. Each annotation view model
 * in the template gets a fresh DrawingAnnotation toy. The view model is paired with that toy in
 * the pre-made lookup before the toy is added to the drawing. Text box annotations also register
 * their custom fields through nested commands. For quick drawings, a graphical view or a cross
 * section is added last through nested commands, so it sits on top of the other items.
 */
using System.Collections.Generic;
using System.Threading;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.Interfaces.Data;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.Injection;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.ViewModels.Toys.Drawings;
using UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;
using UI.Interfaces.Commands.Base;

namespace UI.BusinessLogic.Commands;

public class LoadLayoutTemplateCommand : CommandWithCubbyResultsBase
{
    /// <summary>
    /// Resolved once from the IoC container when the type is first used, and shared by every
    /// instance.
    /// </summary>
    private static readonly IGarsaliaRichTextBoxHelper RtbHelper = IoC.Current.Container.GetInstance<IGarsaliaRichTextBoxHelper>();

    private readonly string _name;
    private readonly DrawingToyViewModel _drawingToyVm;
    private readonly List<DrawingAnnotationToyViewModel> _drawingItems;
    private readonly NewDrawingSettings _newDrawingSettings;

    public override System.Exception CanExecuteException => null;

    public DrawingToy NewDrawingToy { get; set; }

    public override string Description { get; set; } = CommandStrings.Load_Layout_Template;

    /// <summary>
    /// The settings may be null. In that case the drawing type is left as it is on the view model
    /// and neither quick-drawing branch runs.
    /// </summary>
    public LoadLayoutTemplateCommand(IFacade facade, DrawingToyViewModel dtvm, List<DrawingAnnotationToyViewModel> items, string name = null,
        NewDrawingSettings settings = null)
        : base(facade)
    {
        _drawingToyVm = dtvm;
        _drawingItems = items;
        _name = name;
        _newDrawingSettings = settings;
    }

    public override void Do(CancellationToken cancelToken = default)
    {
        var rootCubby = Building.DataNode?.GetToy().GetFirstHolderOfMe();

        // A null settings object compares unequal to Preflight, so it falls back to the
        // report-templates group.
        var groupName = _newDrawingSettings?.DrawingType == DrawingType.Preflight
            ? Strings.Drawings
            : CommandStrings.Report_Templates;

        // Passing DoNestedCommand means any group this call creates is recorded as a nested
        // command of this one.
        var groupNode = CreateGroupCommand.GetOrCreateGroupNode(Facade, rootCubby, groupName, DoNestedCommand);

        if (_newDrawingSettings is not null)
        {
            _drawingToyVm.DrawingType = _newDrawingSettings.DrawingType;
        }

        NewDrawingToy = new DrawingToy();
        _drawingToyVm.Toy = NewDrawingToy;
        _drawingToyVm.Facade = Facade;

        // Called after Toy and Facade are set on the view model, because it runs against the new
        // toy.
        _drawingToyVm.InitializeDrawingType();

        // The existing view model is registered for the new toy before the toy is added to the
        // building.
        Facade.ViewModelManager.AddNewViewModelsToPreMadeLookup(
            new Dictionary<Toy, IToyViewModel>
            {
                { NewDrawingToy, _drawingToyVm }
            });

        // With no group node, the drawing goes straight under the data node; with no name, it
        // takes the default template string.
        var cubby = Facade.Building.AddDrawing(groupNode ?? Facade.Building.DataNode, _name ?? Strings.Template, NewDrawingToy);
        AddToUndo(cubby, cancelToken);

        // Holds the preflight content region, whose bounds are later copied onto the graphical
        // view.
        DrawingContentRegionViewModel gdtRectangle = null;

        foreach (var item in _drawingItems)
        {
            // Do not add the layout RTF annotation
            if (_newDrawingSettings?.DrawingType == DrawingType.Preflight
                && item is DrawingContentRegionViewModel contentRectangle)
            {
                gdtRectangle = contentRectangle;
                continue; // skip the rest
            }

            var drawingItem = new DrawingAnnotation
            {
                AnnotationType = item.AnnotationType,
            };

            item.Toy = drawingItem;
            item.Facade = Facade;

            this.Facade.ViewModelManager.AddNewViewModelsToPreMadeLookup(
                new Dictionary<Toy, IToyViewModel>
                {
                    { drawingItem, item }
                });

            // Add the new item to the drawing data
            Facade.Building.AddDrawingItemToDrawing(NewDrawingToy, item.AnnotationType.GetLocalizationKey().Translate(), drawingItem);

            if (item.AnnotationVm is TextBoxAnnotationViewModel annotationViewModel)
            {
                // The parse returns commands, and each is run nested so undoing this command also
                // undoes the field registrations.
                var customFieldCommands = RtbHelper.ParseAndRegisterNewCustomFields(Facade, annotationViewModel);

                foreach (var command in customFieldCommands)
                {
                    DoNestedCommand(command, cancelToken);
                }
            }
        }

        // Add GDT Rectangle and Image last (the added images should be added on top of the rectangle)
        if ((_newDrawingSettings?.QuickDrawing ?? false) &&
            _newDrawingSettings.CrossSection is null)
        {
            // Add an image representing the current icons
            var image = new AddDrawingGraphicalViewCommand(Facade, NewDrawingToy);
            DoNestedCommand(image, cancelToken);

            // Set the correct size
            if (gdtRectangle is not null)
            {
                // Blocks until the new graphical-view toy has its view model, then casts it so its
                // bounds can be set.
                var gdtRectangleToy = (DrawingGraphicalViewToyViewModel)
                    Facade.ViewModelManager.WaitForToyToBeWrapped(image.NewToy);
                // The view takes the saved content region's position and size. Without such a
                // region it keeps whatever size it was created with.
                gdtRectangleToy.Top = gdtRectangle.Top;
                gdtRectangleToy.Left = gdtRectangle.Left;
                gdtRectangleToy.Width = gdtRectangle.Width;
                gdtRectangleToy.Height = gdtRectangle.Height;
            }
        }

        if ((_newDrawingSettings?.QuickDrawing ?? false) &&
            _newDrawingSettings.CrossSection is not null)
        {
            // Add a cross section and table
            var crossSection = new AddDrawingCrossSectionCommand(
                Facade,
                NewDrawingToy,
                _newDrawingSettings.CrossSection);

            DoNestedCommand(crossSection, cancelToken);
        }

        // One sweep is requested after all nested commands have run.
        RequestDirtSweep();
    }
}
