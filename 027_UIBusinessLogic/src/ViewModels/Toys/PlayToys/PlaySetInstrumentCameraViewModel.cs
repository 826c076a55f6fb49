/*
 * Playback step that turns the instrument camera on or off in the main graphics view. A checkbox
 * edits the flag through a SetViewModelPropertyCommand. The flag is saved after the base data, and
 * at play time it is applied by setting InstCameraEnabled on the graphics pane.
 */
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.Interfaces.Data;
using UI.Localization;
using UI.Interfaces.Graphics;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys;
[Blur("PlaySetInstrumentCameraViewModel", 1)]
public class PlaySetInstrumentCameraViewModel : PlayToyViewModel<PlaySetInstrumentCamera>
{
    private bool _enable;
    private BoolValue? _enableCamera;

    public PlaySetInstrumentCameraViewModel(PlaySetInstrumentCamera toy, IFacade facade)
        : base(toy, facade)
    {
    }

    /// <summary>
    /// Schema 0 saved nothing after the base, so such steps load with the camera flag off.
    /// </summary>
    protected PlaySetInstrumentCameraViewModel(BlurSerializer s)
        : base(s)
    {
        // A schema above 0 means the flag was written, so it is read back; the attribute's schema
        // number 1 marks steps that include it.
        if (s.GetSavedSchema(this) > 0)
            _enable = s.ReadBool();
    }

    public override void Serialize(BlurSerializer s)
    {
        base.Serialize(s);
        s.Write(_enable);
    }

    [Property(preferedTemplate: "BoolEntryLabelLeft", order: 40)]
    public BoolValue? EnableCamera => _enableCamera ??= new BoolValue(() => PropertyStrings.EnableInstrumentCamera, DisplayPropertyTooltip.None)
    {
        DataSource = () => _enable,
        OnUserChanged = () => new SetViewModelPropertyCommand(Facade, ReflectionExtensions.GetPropOrField(this, nameof(_enable)), Toy, toyVm => toyVm, _enableCamera.BuildingValue!)
    };

    /// <summary>
    /// The graphics pane is asserted non-null, and the command sets its InstCameraEnabled property
    /// to the stored flag.
    /// </summary>
    protected override Interfaces.Commands.Base.ICommandBase GetPlay()
        => new SetPropertyOrFieldCommand(Facade, Facade.MainGraphicsViewModel.GraphicsPaneViewModel!.Yield(), nameof(IGraphicsPaneViewModel.InstCameraEnabled), _enable);
}
