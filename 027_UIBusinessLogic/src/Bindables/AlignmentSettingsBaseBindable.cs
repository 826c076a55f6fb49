/*
 * Exposes the settings of a list of Alignment objects as bindable UI values: a scale-variation
 * toggle and a scale reset button, plus six per-axis movement and rotation toggles and a
 * reference-frame button inside a container. Each value object is built on first read and cached
 * in its backing field, so later reads return the same instance. Displayed values combine every
 * alignment's setting through ClrExtensions.Define. User edits return commands built from the
 * current Alignments list and the value's BuildingValue. Enabled state is checked on demand, from
 * lock state for most values and also from instrument and frozen state for the scale values.
 */
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using System.Collections.Generic;
using System.Linq;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// Subclasses supply the facade and the alignments. The list is stored as the same instance and
/// every lambda reads Alignments when invoked, so changes the caller makes to that list later show
/// up in data, enabled checks and commands.
/// </summary>
public abstract class AlignmentSettingsBaseBindable : RefreshableVmBase
{
    /// <summary>
    /// Backing fields stay null until their property is first read. The ??= in each getter then
    /// fills them once.
    /// </summary>
    private BoolValue _varyScale;

    private ButtonValue _resetScale;

    /// <summary>
    /// Passed into every command and prompt created below.
    /// </summary>
    protected readonly IFacade _facade;
    protected List<Alignment> Alignments { get; }

    private ContainerDetail _allowMovementRotation;
    private BoolValue       _allowMovementX;
    private BoolValue       _allowMovementY;
    private BoolValue       _allowMovementZ;
    private BoolValue       _allowRotationX;
    private BoolValue       _allowRotationY;
    private BoolValue       _allowRotationZ;
    private ButtonValue     _relativeFrameButton;

    protected AlignmentSettingsBaseBindable(IFacade facade, List<Alignment> alignments)
    {
        _facade = facade;
        Alignments = alignments;
    }

    [Property(Group.Advanced, true, 1000, Order = 5, Composite = CompositeGroup.AlignmentCombinedScale)]
    public virtual BoolValue VaryScale
    {
        get
        {
            // OnUserChanged reads _varyScale.BuildingValue through the field. This works because
            // ??= stores the new instance before any callback can run.
            return _varyScale ??=
                new BoolValue(() => PropertyStrings.Allow_to_Vary)
                {
                    DataSource = () => ClrExtensions.Define(Alignments, a => a.Behavior.Settings.VaryScale, false),
                    EnabledCheck = IsValidForScaleChange,
                    OnUserChanged = () => new SetAllowScaleToVaryCommand(_facade, Alignments, _varyScale.BuildingValue)
                };
        }
    }

    [Property(Group.Advanced, true, 1000, Order = 6, Composite = CompositeGroup.AlignmentCombinedScale)]
    public virtual ButtonValue ResetScale
    {
        get
        {
            // The same localized string is passed for both text lambdas. The click collects the
            // instruments of every alignment into one list. An instrument returned by two
            // alignments appears twice, because SelectMany does not merge the per-alignment sets.
            return _resetScale ??= new ButtonValue(
                () => PropertyStrings.Reset,
                () => PropertyStrings.Reset, horizontalAlignment: HorizontalAlignment.Left)
            {
                EnabledCheck = IsValidForScaleChange,
                OnUserClicked = () =>
                    new SetInstrumentScaleCommand(_facade, Alignments.SelectMany(a => a.GetInstruments()).ToList())
            };
        }
    }

    /// <summary>
    /// Returns true only if every alignment is unlocked, has exactly one instrument that is
    /// unlocked, and is not frozen. It stops at the first alignment that fails. An empty list
    /// returns true. Example: with two alignments, where the second has two instruments, the loop
    /// returns false at the instrument-count check on the second pass.
    /// </summary>
    bool IsValidForScaleChange()
    {
        foreach (Alignment alignment in Alignments)
        {
            // If the alignment is locked, we can't change scale
            if (alignment.Locked)
            {
                return false;
            }

            // if alignment doesn't have an instrument, or if the instrument is locked, we can't change instrument scale
            // i.e. we can only change the alignment scale and not instrument scale
            HashSet<Instrument> instruments = alignment.GetInstruments();
            // The null test comes first so Count is never read on null. First() cannot throw here
            // because the count is already known to be exactly one.
            if (instruments == null || instruments.Count != 1 || instruments.First().Locked)
            {
                return false;
            }

            // frozen alignments can't be scaled
            if (alignment.IsFrozen)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Content is locked if any alignment is locked. The container shows only when every
    /// alignment's Behavior is an AlignmentBestFit. All() on an empty list is true, so it is
    /// visible when there are no alignments.
    /// </summary>
    [Container(Group.AllowMovementRotation, Group.Advanced, Order = 100)]
    public ContainerDetail AllowMovementRotation =>
        _allowMovementRotation ??= new ContainerDetail
        {
            PreferedStyle = "NoExpander",
            IsExpanded = true,
            IsContentLocked = () => Alignments.Any(a => a.Locked),
            IsVisible = () => Alignments.All(a => a.Behavior is AlignmentBestFit)
        };

    [Property(Group.AllowMovementRotation, true, 1000, Composite = CompositeGroup.AllowMovementRotationTemplate)]
    public BoolValue AllowMovementX
    {
        get
        {
            // The command sets the member named by the string on each alignment's
            // Behavior.Settings and also receives the alignments. Because the name is a string,
            // the compiler does not check it against the settings type. Enabled needs only that no
            // alignment is locked; instrument and frozen state are not consulted here.
            return _allowMovementX ??=
                new BoolValue(() => "X")
                {
                    DataSource = () => ClrExtensions.Define(Alignments, a => a.Behavior.Settings.AllowMovementX, false),
                    OnUserChanged = () =>
                        new SetPropertyOrFieldCommand(_facade,
                            Alignments.Select(a => a.Behavior).Select(b => b.Settings), "AllowMovementX",
                            _allowMovementX.BuildingValue, Alignments),
                    EnabledCheck = () => Alignments.All(a => !a.Locked)
                };
        }
    }

    [Property(Group.AllowMovementRotation, true, 1000, Composite = CompositeGroup.AllowMovementRotationTemplate)]
    public BoolValue AllowMovementY
    {
        get
        {
            // Same pattern as AllowMovementX, differing only in label, settings member and
            // member-name string.
            return _allowMovementY ??=
                new BoolValue(() => "Y")
                {
                    DataSource = () => ClrExtensions.Define(Alignments, a => a.Behavior.Settings.AllowMovementY, false),
                    OnUserChanged = () =>
                        new SetPropertyOrFieldCommand(_facade,
                            Alignments.Select(a => a.Behavior).Select(b => b.Settings), "AllowMovementY",
                            _allowMovementY.BuildingValue, Alignments),
                    EnabledCheck = () => Alignments.All(a => !a.Locked)
                };
        }
    }

    [Property(Group.AllowMovementRotation, true, 1000, Composite = CompositeGroup.AllowMovementRotationTemplate)]
    public BoolValue AllowMovementZ
    {
        get
        {
            // Same pattern for the Z movement flag.
            return _allowMovementZ ??=
                new BoolValue(() => "Z")
                {
                    DataSource = () => ClrExtensions.Define(Alignments, a => a.Behavior.Settings.AllowMovementZ, false),
                    OnUserChanged = () =>
                        new SetPropertyOrFieldCommand(_facade,
                            Alignments.Select(a => a.Behavior).Select(b => b.Settings), "AllowMovementZ",
                            _allowMovementZ.BuildingValue, Alignments),
                    EnabledCheck = () => Alignments.All(a => !a.Locked)
                };
        }
    }

    [Property(Group.AllowMovementRotation, true, 1000, Composite = CompositeGroup.AllowMovementRotationTemplate)]
    public BoolValue AllowRotationX
    {
        get
        {
            // Rotation toggles follow the movement pattern with labels RX, RY and RZ and the
            // AllowRotation members.
            return _allowRotationX ??=
                new BoolValue(() => "RX")
                {
                    DataSource = () => ClrExtensions.Define(Alignments, a => a.Behavior.Settings.AllowRotationX, false),
                    OnUserChanged = () =>
                        new SetPropertyOrFieldCommand(_facade,
                            Alignments.Select(a => a.Behavior).Select(b => b.Settings), "AllowRotationX",
                            _allowRotationX.BuildingValue, Alignments),
                    EnabledCheck = () => Alignments.All(a => !a.Locked)
                };
        }
    }

    [Property(Group.AllowMovementRotation, true, 1000, Composite = CompositeGroup.AllowMovementRotationTemplate)]
    public BoolValue AllowRotationY
    {
        get
        {
            // Same pattern for rotation about Y.
            return _allowRotationY ??=
                new BoolValue(() => "RY")
                {
                    DataSource = () => ClrExtensions.Define(Alignments, a => a.Behavior.Settings.AllowRotationY, false),
                    OnUserChanged = () =>
                        new SetPropertyOrFieldCommand(_facade,
                            Alignments.Select(a => a.Behavior).Select(b => b.Settings), "AllowRotationY",
                            _allowRotationY.BuildingValue, Alignments),
                    EnabledCheck = () => Alignments.All(a => !a.Locked)
                };
        }
    }

    [Property(Group.AllowMovementRotation, true, 1000, Composite = CompositeGroup.AllowMovementRotationTemplate)]
    public BoolValue AllowRotationZ
    {
        get
        {
            // Same pattern for rotation about Z.
            return _allowRotationZ ??=
                new BoolValue(() => "RZ")
                {
                    DataSource = () => ClrExtensions.Define(Alignments, a => a.Behavior.Settings.AllowRotationZ, false),
                    OnUserChanged = () =>
                        new SetPropertyOrFieldCommand(_facade,
                            Alignments.Select(a => a.Behavior).Select(b => b.Settings), "AllowRotationZ",
                            _allowRotationZ.BuildingValue, Alignments),
                    EnabledCheck = () => Alignments.All(a => !a.Locked)
                };
        }
    }

    [Property(Group.AllowMovementRotation, true, 1000, Composite = CompositeGroup.AllowMovementRotationTemplate)]
    public ButtonValue RelativeFrameButton
    {
        get
        {
            // For an alignment without a frame of reference, the shown name falls back to the
            // first WorldFrameToy found under the building root. First() throws if the building
            // has none.
            return _relativeFrameButton ??= new ButtonValue(
                () => PropertyStrings.Reference_Frame,
                () => ClrExtensions.Define(Alignments, a => a.GetFrameOfReference()?.Name ?? _facade.Building.Root.GetDescendentToysOfType<WorldFrameToy>().First().Name,
                    false))
            {
                // Clicking opens an interactive prompt instead of producing a command directly.
                OnUserClicked = () =>
                {
                    // The step gets a lambda rather than the list, so it reads Alignments when it
                    // runs.
                    SelectAlignmentReferenceFrameStep step = new SelectAlignmentReferenceFrameStep(_facade, () => Alignments);
                    _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, step, () => Localization.Strings.SetAlignmentFrameText));
                    // Returning null means no command comes from the click itself; any change is
                    // left to the prompt workflow.
                    return null;
                },
                EnabledCheck = () => Alignments.All(a => !a.Locked)
            };
        }
    }
}
