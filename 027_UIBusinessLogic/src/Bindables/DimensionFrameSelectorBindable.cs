/*
 * Builds lazily cached display values that show and edit the reference frame and shown components
 * of a group of dimension toys as one selection. Each value reads all toys when it is evaluated
 * and shows the shared state when they agree, or a mixed state when they don't. Edits go out as
 * commands that cover the whole list: SetDimensionReferenceFrameCommand for the frame, and
 * SetDimensionComponentCommand for each component flag. Picking a frame starts a prompt workflow
 * and turns the selector off until that workflow ends. The frame label and each component toggle
 * are enabled only while no toy is locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.MetrologyBuilding_Toys;
using Prism.Commands;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables
{
    /// <summary>
    /// Shared UI logic for showing/setting the reference frame and component of a dimension. 
    /// dim may have only one dimension, or a list of dimensions, but not an empty list.
    /// </summary>
    public class DimensionFrameSelectorBindable : RefreshableVmBase
    {
        private readonly IFacade _facade;
        /// <summary>
        /// Held as passed in and shared by every delegate below. ReferenceFrameName reads _toys[0],
        /// so the list must hold at least one toy.
        /// </summary>
        private readonly List<DimensionFeatureToy> _toys;

        private LabelValue _referenceFrameName;
        private ICommand _pickReferenceFrame;
        private BoolValue _useComponent3D;
        private BoolValue _useComponentX;
        private BoolValue _useComponentY;
        private BoolValue _useComponentZ;
        private BoolValue _useComponentXY;
        private BoolValue _useComponentXZ;
        private BoolValue _useComponentYZ;
        /// <summary>
        /// Starts true. PickReferenceFrame sets it false while a frame-picking prompt is running,
        /// and the workflow's end callback sets it true again.
        /// </summary>
        private bool _frameSelectorEnabled = true;

        public DimensionFrameSelectorBindable(IFacade facade, List<DimensionFeatureToy> dims)
        {
            _facade = facade;
            _toys = dims;
        }

        // Only show dxy, dxz, dyz selection when all dimensions are linear
        private bool ShowDxyDxzDyz => _toys.All(t => t is LinearDimensionFeatureToy);

        [Refreshable]
        public LabelValue ReferenceFrameName
        {
            get
            {
                // Built once and cached. Its delegates re-read _toys each time they run, so
                // refreshes pick up current frames and lock states without rebuilding the value.
                if (_referenceFrameName == null)
                {
                    _referenceFrameName = new LabelValue(() =>
                    {
                        // The first toy's frame is the reference. If every toy returns that same
                        // frame, its name is shown, and a null frame falls back to the
                        // working-frame label. For example, two toys that both have no frame show
                        // Strings.Working_Frame, while one toy with a frame and one without show
                        // MultipleWatermark.
                        var frame = _toys[0].GetFrameOfReference();
                        if (_toys.All(t => t.GetFrameOfReference() == frame))
                        {
                            return ((Toy)frame)?.Name ?? Strings.Working_Frame;
                        }

                        return DisplayProperties.DisplayProperty.MultipleWatermark;
                    })
                    {
                        // A single locked toy disables the label for the whole group.
                        EnabledCheck = () => _toys.All(t => !t.Locked)
                    }; 
                }

                return _referenceFrameName;
            }
        }

        private void OnSetWorkingFrame()
        {
            // Passing null as the frame puts every toy back on the working frame. The value
            // returned by Run is discarded.
            _ = new SetDimensionReferenceFrameCommand(_facade, _toys, null).Run();
        }

        /// <summary>
        /// A new DelegateCommand is created on every get, unlike PickReferenceFrame, which caches
        /// its command with ??=.
        /// </summary>
        public ICommand SetReferenceFrameToWorking => new DelegateCommand(OnSetWorkingFrame);

        
        public ICommand PickReferenceFrame => _pickReferenceFrame ??= new DelegateCommand(() =>
        {
            // When the user picks a frame, the step builds a SetDimensionReferenceFrameCommand
            // that applies it to all toys. The predicate is true when at least one toy's frame
            // differs from the candidate. A frame that every toy already uses therefore gives
            // false.
            var frameSelect = new SelectFrameStep(_facade,
                cubbyVm => new SetDimensionReferenceFrameCommand(_facade, _toys, (FrameToy)cubbyVm.GetToy()),
                toy => _toys.Any(t => t.GetFrameOfReference() != toy));

            var workflow = new PromptWorkflow(_facade, frameSelect,
                () => Strings.SelectDimensionReferenceFrame);
            // The callback is registered before the prompt begins, so the selector comes back on
            // when this workflow ends.
            workflow.DoWhenEnded(() =>
            {
                FrameSelectorEnabled = true;
            });

            // The selector is turned off before BeginPrompt, so the user cannot start a second
            // pick while this one is active.
            FrameSelectorEnabled = false;
            _facade.PromptingManager.BeginPrompt(workflow);
        });

        public bool FrameSelectorEnabled
        {
            get => _frameSelectorEnabled;
            set
            {
                // An unchanged value returns early and raises no PropertyChanged.
                if (_frameSelectorEnabled == value) return;
                _frameSelectorEnabled = value;
                RaisePropertyChanged(nameof(FrameSelectorEnabled));
            }
        }


        [Refreshable]
        public BoolValue UseComponent3D
        {
            get
            {
                if (_useComponent3D == null)
                {
                    // The lambda refers to _useComponent3D inside that field's own initializer.
                    // This works because OnUserChanged runs only after the assignment has
                    // finished. BuildingValue is then applied to every toy through one command.
                    _useComponent3D = new BoolValue(() => "3D",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            // Tri-state result: true when every toy shows the flag, false when
                            // none does, and null (mixed) otherwise. With 3 toys, a count of 3
                            // gives true, 0 gives false, and 2 gives null. An empty list gives a
                            // count of 0, which equals Count, so the result is true.
                            int count = _toys.Count(t =>
                                t.ShownComponents.HasFlag(DimensionComponent.ThreeD));

                            return _toys.Count == count ? true :
                                   count == 0 ? false : null;
                        },
                        OnUserChanged = () => new SetDimensionComponentCommand(_facade, _toys,
                            DimensionComponent.ThreeD, _useComponent3D.BuildingValue),
                        EnabledCheck = () => _toys.All(t => !t.Locked)
                    };
                }

                return _useComponent3D;
            }
        }

        [Refreshable]
        public BoolValue UseComponentX
        {
            get
            {
                if (_useComponentX == null)
                {
                    // Same tri-state pattern as UseComponent3D, for the X flag.
                    _useComponentX = new BoolValue(() => "X",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            // Counts the toys whose ShownComponents include X; the comparison
                            // below turns that count into true, false or null.
                            int count = _toys.Count(t =>
                                t.ShownComponents.HasFlag(DimensionComponent.X));

                            return _toys.Count == count ? true :
                                   count == 0 ? false : null;
                        },
                        OnUserChanged = () => new SetDimensionComponentCommand(_facade, _toys,
                            DimensionComponent.X, _useComponentX.BuildingValue),
                        EnabledCheck = () => _toys.All(t => !t.Locked),
                    };
                }

                return _useComponentX;
            }
        }

        [Refreshable]
        public BoolValue UseComponentY
        {
            get
            {
                if (_useComponentY == null)
                {
                    // Same tri-state pattern, for the Y flag. The user's new value goes to all
                    // toys through one SetDimensionComponentCommand.
                    _useComponentY = new BoolValue(() => "Y",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            int count = _toys.Count(t =>
                                t.ShownComponents.HasFlag(DimensionComponent.Y));

                            return _toys.Count == count ? true :
                                   count == 0 ? false : null;
                        },
                        OnUserChanged = () => new SetDimensionComponentCommand(_facade, _toys,
                            DimensionComponent.Y, _useComponentY.BuildingValue),
                        EnabledCheck = () => _toys.All(t => !t.Locked),
                    };
                }

                return _useComponentY;
            }
        }

        [Refreshable]
        public BoolValue UseComponentZ
        {
            get
            {
                if (_useComponentZ == null)
                {
                    // Same tri-state pattern, for the Z flag. Like the others, it is disabled as
                    // soon as any toy is locked.
                    _useComponentZ = new BoolValue(() => "Z",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            int count = _toys.Count(t =>
                                t.ShownComponents.HasFlag(DimensionComponent.Z));

                            return _toys.Count == count ? true :
                                   count == 0 ? false : null;
                        },
                        OnUserChanged = () => new SetDimensionComponentCommand(_facade, _toys,
                            DimensionComponent.Z, _useComponentZ.BuildingValue),
                        EnabledCheck = () => _toys.All(t => !t.Locked),
                    };
                }

                return _useComponentZ;
            }
        }

        [Refreshable]
        public BoolValue UseComponentXY
        {
            get
            {
                if (_useComponentXY == null)
                {
                    // Visible only when every toy is a LinearDimensionFeatureToy. A single
                    // non-linear dimension hides XY, XZ and YZ for the whole group, and
                    // ShowDxyDxzDyz is re-evaluated on each visibility check.
                    _useComponentXY = new BoolValue(() => "XY",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            // HasFlag tests for Dxy on its own, so a toy showing other components
                            // as well still counts toward the group state.
                            int count = _toys.Count(t =>
                                t.ShownComponents.HasFlag(DimensionComponent.Dxy));

                            return _toys.Count == count ? true :
                                   count == 0 ? false : null;
                        },
                        OnUserChanged = () => new SetDimensionComponentCommand(_facade, _toys,
                            DimensionComponent.Dxy, _useComponentXY.BuildingValue),
                        EnabledCheck = () => _toys.All(t => !t.Locked),
                        VisibilityCheck = () => ShowDxyDxzDyz
                    };
                }

                return _useComponentXY;
            }
        }

        [Refreshable]
        public BoolValue UseComponentXZ
        {
            get
            {
                if (_useComponentXZ == null)
                {
                    // Same visibility rule and tri-state reading as XY, for the Dxz flag.
                    _useComponentXZ = new BoolValue(() => "XZ",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            int count = _toys.Count(t =>
                                t.ShownComponents.HasFlag(DimensionComponent.Dxz));

                            return _toys.Count == count ? true :
                                   count == 0 ? false : null;
                        },
                        OnUserChanged = () => new SetDimensionComponentCommand(_facade, _toys,
                            DimensionComponent.Dxz, _useComponentXZ.BuildingValue),
                        EnabledCheck = () => _toys.All(t => !t.Locked),
                        VisibilityCheck = () => ShowDxyDxzDyz
                    };
                }

                return _useComponentXZ;
            }
        }

        [Refreshable]
        public BoolValue UseComponentYZ
        {
            get
            {
                if (_useComponentYZ == null)
                {
                    // Same visibility rule and tri-state reading as XY, for the Dyz flag. The
                    // command built in OnUserChanged reads BuildingValue at the moment it is
                    // created.
                    _useComponentYZ = new BoolValue(() => "YZ",
                        DisplayPropertyTooltip.None)
                    {
                        DataSource = () =>
                        {
                            int count = _toys.Count(t =>
                                t.ShownComponents.HasFlag(DimensionComponent.Dyz));

                            return _toys.Count == count ? true :
                                   count == 0 ? false : null;
                        },
                        OnUserChanged = () => new SetDimensionComponentCommand(_facade, _toys,
                            DimensionComponent.Dyz, _useComponentYZ.BuildingValue),
                        EnabledCheck = () => _toys.All(t => !t.Locked),
                        VisibilityCheck = () => ShowDxyDxzDyz
                    };
                }

                return _useComponentYZ;
            }
        }
    }
}
