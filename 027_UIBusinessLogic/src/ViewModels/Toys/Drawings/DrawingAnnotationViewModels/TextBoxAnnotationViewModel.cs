/*
 * Presents a drawing annotation as rich text with a background color and keeps the text's custom
 * fields current. CommonInit subscribes to display-format changes, culture changes and
 * project-setting changes, and each handler asks the shared rich-text helper to update one field
 * category. CommonInit runs from the facade constructor, OnFacadeAssigned and OnRestored, and
 * Cleanup undoes it on deletion. Serialization writes the base data, then the color, then the
 * text, then the distinct custom fields it uses, and the reading constructor consumes them in that
 * same order. BackgroundColorBindable is built lazily, and its callbacks return commands that set
 * the color.
 */
using DryIoc;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Graphics;
using UI.Interfaces.Reports;
using UI.Localization;
using UI.BusinessLogic.ViewModels.Base;

namespace UI.BusinessLogic.ViewModels.Toys.Drawings.DrawingAnnotationViewModels;

[Blur("TextBoxAnnotationViewModel", 0)]
public class TextBoxAnnotationViewModel : AnnotationBaseViewModel, ITextBoxAnnotationVm
{
    //------------------------------------------------------------------------------
    // Private data
    //------------------------------------------------------------------------------
    private readonly static IGarsaliaRichTextBoxHelper RtbHelper = GarsaliaLightVmBase.Injector.GetInstance<IGarsaliaRichTextBoxHelper>();

    // Cultural Globalization
    private IDisposable _cultureChangedToken;
    private string? _textSource;
    /// <summary>
    /// The commands built in BackgroundColorBindable locate this field through the string
    /// "_backgroundColor", so renaming it breaks them.
    /// </summary>
    protected System.Drawing.Color _backgroundColor;

    //------------------------------------------------------------------------------
    // Data fields
    //------------------------------------------------------------------------------
    private ColorBindable _backgroundColorBindable;   // Background color - holds on to ColorBindables until they are garbage collected

    //------------------------------------------------------------------------------
    // Constructor & destructor
    //------------------------------------------------------------------------------
    public TextBoxAnnotationViewModel(IFacade facade, DrawingAnnotation toy) : base(facade, toy)
    {
        CommonInit();
    }

    public TextBoxAnnotationViewModel(TextBoxAnnotationViewModel source) : base(source)
    {
        TextSource = source.TextSource;
        _backgroundColor = source._backgroundColor;
    }

    //------------------------------------------------------------------------------
    // Serialization
    //------------------------------------------------------------------------------
    protected TextBoxAnnotationViewModel(BlurSerializer s) : base(s)
    {
        // The read order must mirror Serialize: base data, color, text, then the custom-field
        // list.
        _backgroundColor = s.ReadColor();
        _textSource = s.ReadString();

        // Each stored field is registered with the shared helper so the text's references can be
        // resolved after loading.
        foreach(var serializableRtbCustomField in s.ReadObjectList<ISerializableRtbCustomField>())
        {
            RtbHelper.RegisterCustomField(serializableRtbCustomField);
        }
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);

        s.Write(_backgroundColor);
        s.Write(_textSource);
        // Only the distinct fields found in _textSource are written, so a field used several times
        // is stored once.
        s.WriteObjects(RtbHelper.GetDistinctFieldsAsSerializable(_textSource));
    }


    //------------------------------------------------------------------------------
    // Common Initialization
    //------------------------------------------------------------------------------
    public override void OnFacadeAssigned(IFacade facade, DrawingAnnotation toy)
    {
        base.OnFacadeAssigned(facade, toy);
        CommonInit();
    }

    public override void OnDeleted()
    {
        // Handlers are removed before base deletion so a deleted annotation no longer reacts to
        // unit, culture or settings changes.
        Cleanup();
        base.OnDeleted();
    }

    public override void OnRestored(DrawingAnnotation toy)
    {
        base.OnRestored(toy);
        // Subscriptions are restored here because OnDeleted removed them.
        CommonInit();
    }

    private void Cleanup()
    {
        _facade.Building.Converter.DisplayFormatter.PropertyChanged -= RefreshUnits;
        _facade.Settings.ProjectSettingsChanged -= OnProjectInfoChangedHandler;

        // The null-conditional call covers an instance whose token was never assigned.
        _cultureChangedToken?.Dispose();
    }

    private void CommonInit()
    {
        // Each subscription maps one kind of change to one field type: units, culture-dependent or
        // project-info.
        _facade.Building.Converter.DisplayFormatter.PropertyChanged += RefreshUnits;
        _cultureChangedToken = Globals.CultureChangedEvent.Register(CultureEvents.Normal, _ => OnCultureChanged());
        _facade.Settings.ProjectSettingsChanged += OnProjectInfoChangedHandler;
    }

    public string TextSource
    {
        get { return _textSource; }
        // The notification is raised on every set, even when the value is unchanged.
        set { _textSource = value; RaisePropertyChanged(nameof(TextSource)); }
    }

    public DrawingAnnotation Toy => AnnotationToy;

    public TextBoxAnnotationViewModel CreateCopy()
    {
        // The copy is built through the facade constructor, so it runs CommonInit and holds its
        // own subscriptions while sharing the same AnnotationToy.
        return new TextBoxAnnotationViewModel(_facade, AnnotationToy)
        {
            TextSource = _textSource,
            _backgroundColor = _backgroundColor
        };
    }
    
    public string PageString() => PageNumber.ToString();
    public string PageTotalString() => PageTotal.ToString();
    public string UserNameString() => Facade.Settings.UserName;
    /// <summary>
    /// Empty or whitespace settings produce the literal placeholder "&lt;Unset&gt;" instead of
    /// blank text.
    /// </summary>
    public string JobNameString() => !string.IsNullOrWhiteSpace(Facade.Settings.JobName) ? Facade.Settings.JobName : "<Unset>";
    public string PartNumberString() => !string.IsNullOrWhiteSpace(Facade.Settings.PartNumber) ? Facade.Settings.PartNumber : "<Unset>";
    public string SerialNumberString() => !string.IsNullOrWhiteSpace(Facade.Settings.SerialNumber) ? Facade.Settings.SerialNumber : "<Unset>";
    /// <summary>
    /// The current unit enum is turned into a localization key and translated, so the result
    /// follows both the units and the culture.
    /// </summary>
    public string LengthUnitsString() => EnumHelper.GetLocalizationKey(Facade.Building.Converter.DisplayFormatter.LengthUnits, false).Translate(null);
    public string AngleUnitsString() => EnumHelper.GetLocalizationKey(Facade.Building.Converter.DisplayFormatter.AngleUnits, false).Translate(null);

    private void RefreshUnits(object sender, EventArgs e) {
        // IRtbUnitsField is passed to the helper together with this view model.
        UpdateField(typeof(IRtbUnitsField));
    }

    public override void OnCultureChanged()
    {
        base.OnCultureChanged();
        UpdateField(typeof(IRtbCultureDependentField));
    }

    private void OnProjectInfoChangedHandler(object sender, EventArgs e) => UpdateField(typeof(IRtbProjectInfoField));

    public int PageNumber { get; set; }
    public int PageTotal { get; set; }

    public void UpdateField(Type toUpdate)
    {
        RtbHelper.UpdateField(this, toUpdate);
    }

    public IFacade Facade => this._facade;
    public Action? EngageEditMode { get; set; }
    public Action? DisengageEditMode { get; set; }
    public override bool CanEdit => true;
    public override void OnEditModeChanged()
    {
        // Notifying before the callbacks run makes bound views reread the text as edit mode
        // switches.
        RaisePropertyChanged(nameof(TextSource));

        if(InEditMode)
        {
            EngageEditMode?.Invoke();
        }
        else
        {
            DisengageEditMode?.Invoke();
        }

        base.OnEditModeChanged();
    }

    //------------------------------------------------------------------------------
    // Background Color
    //------------------------------------------------------------------------------
    [Property(Group.None, true, 1000, null, CompositeGroup.None, false, false, PreferedTemplate = "ToyColorTemplate")]
    public ColorBindable BackgroundColorBindable
    {
        get
        {
            if(_backgroundColorBindable == null)
            {
                // These locals are captured by the closures below, and since the bindable is built
                // only once, they act as per-instance drag state.
                System.Drawing.Color originalColorOnDragStart = _backgroundColor;
                bool inDrag = false;
                var fillColorValue = new ColorValue(
                    true,
                    () => PropertyStrings.Background,
                    DisplayPropertyTooltip.None);
                fillColorValue.DataSource = () => { return _backgroundColor; };
                fillColorValue.DragStarted = () => {
                    // The starting color is saved so DragCompleted can put it back.
                    originalColorOnDragStart = _backgroundColor;
                    inDrag = true;
                };
                fillColorValue.EnabledCheck = () => { return !AnnotationToy.Locked; };
                fillColorValue.DragCompleted = () =>
                {
                    // Drag updates wrote _backgroundColor directly, so restoring the starting
                    // color first lets a single command span the whole drag.
                    _backgroundColor = originalColorOnDragStart;
                    var retval = new SetViewModelPropertyCommand(_facade, this.GetPropOrField("_backgroundColor"), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, fillColorValue.BuildingValue, null);
                    inDrag = false;
                    return retval;
                };
                fillColorValue.OnUserChanged = () =>
                {
                    if(!inDrag)
                    {
                        var newValue = fillColorValue.BuildingValue;
                        // When a new RGB is picked while the background is fully transparent,
                        // alpha is forced to 255. For example, current (A0,R255,G255,B255) and
                        // pick (A0,R255,G0,B0) gives (A255,R255,G0,B0). An alpha-only change keeps
                        // its alpha.
                        if(_backgroundColor.R != newValue.R || _backgroundColor.G != newValue.G || _backgroundColor.B != newValue.B)
                        {
                            if(_backgroundColor.A == 0)
                            {
                                newValue = System.Drawing.Color.FromArgb(255, newValue);
                            }
                        }

                        return new SetViewModelPropertyCommand(_facade, this.GetPropOrField("_backgroundColor"), AnnotationToy, toyVm => ((DrawingAnnotationToyViewModel)toyVm).AnnotationVm, newValue, null);
                    }
                    else
                    {
                        // During a drag the value is applied without a command, and OnToyUpdate is
                        // called so the annotation refreshes live.
                        _backgroundColor = fillColorValue.BuildingValue;
                        _facade.Building.OnToyUpdate(AnnotationToy);
                    }
                
                    // Returning null means no command is recorded for the in-drag path.
                    return null;
                };

                // The checkbox part of the ColorBindable is always hidden and reads false.
                var checkedValue = new BoolValue(() => "", DisplayPropertyTooltip.None)
                {
                    DataSource = () => false,
                    VisibilityCheck = () => false
                };

                // The bindable is cached, so later reads return this same instance and its
                // closures.
                _backgroundColorBindable = new ColorBindable(fillColorValue, checkedValue);
            }
            return _backgroundColorBindable;
        }
    }
}
