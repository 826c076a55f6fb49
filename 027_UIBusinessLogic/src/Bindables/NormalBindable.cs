/*
 * Builds the display properties for a physical toy's normal vector: a label, the normal value, and
 * create, delete, edit and reverse buttons, all in the Normal composite of the Geometry group.
 * Every visibility and enabled check is a lambda, evaluated when asked against whatever toy the
 * view model returns at that moment. Clicking delete or reverse returns a command for the caller
 * to run. Clicking create or edit starts a prompt workflow or an editor and returns null. Create
 * and delete apply only to point toys that are not computed output: create when the normal is
 * invalid, delete when it is valid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.Prompting.Steps;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces;
using UI.Interfaces.Commands.Base;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;
using ButtonValue = UI.BusinessLogic.DisplayProperties.ButtonValue;
using UnitVectorValue = UI.BusinessLogic.DisplayProperties.UnitVectorValue;

namespace UI.BusinessLogic.Bindables
{
    public class NormalBindable : RefreshableVmBase
    {
        protected readonly IFacade _facade;
        private readonly IPhysicalToyViewModel _vm;
        private LabelValue _normalLabel;
        private ButtonValue _createNormal;

        public NormalBindable(IFacade facade, IPhysicalToyViewModel vm, Func<IMultiPanel> panel)
        {
            _facade = facade;
            _vm = vm;

            Normal = _vm.GetNormalDisplayProperty();

            // Delete clears the normal by setting NVector3.Invalid on this one point. It is hidden
            // for computed output, for points without a valid normal, and for points whose first
            // nominal construction is a surface comparison.
            DeleteNormal = new ButtonValue(
               () => Strings.Delete,
               () => Strings.Delete,
               DisplayPropertyTooltip.None,
               DisplayProperties.HorizontalAlignment.Left)
            {
                VisibilityCheck = () => (_vm.GetToy() as PointToy) is { IsComputedOutput: false } pointToy &&
                                        pointToy.Normal.IsValid() &&
                                        !PointBehavior.IsSurfaceComparisonPoint(pointToy
                                            .GetFirstConstructionForWhichIAmANominal() as GeometryConstruction),
                OnUserClicked = () => new SetPointNormalCommand(
                    facade, ((PointToy)_vm.GetToy())
                    .Yield(), NVector3.Invalid),
                EnabledCheck = () => !_vm.GetToy().Locked
            }; ;

            ReverseNormalButtonValue = new ButtonValue(() => Strings.Reverse_Normal,
                                                       () => PropertyStrings.Reverse,
                                                       DisplayPropertyTooltip.None,
                                                       DisplayProperties.HorizontalAlignment.Stretch)
            {
                VisibilityCheck = () => ShowEditButtons,
                OnUserClicked = () => new ReverseNormalCommand(
                    facade, (_vm.GetToy() as PhysicalToy).YieldList()),
                EnabledCheck = () => !_vm.GetToy().Locked
            };

            EditNormalButtonValue = new ButtonValue(() => PropertyStrings.Edit_Normal,
          () => Strings.Edit,
          DisplayPropertyTooltip.None,
          DisplayProperties.HorizontalAlignment.Stretch)
            {

                OnUserClicked = () =>
                {
                    // Data on this button yields only this bindable's own view model, filtered
                    // here to physical toy view models. Returning null means the click produces no
                    // command; the editor is shown and left to run on its own.
                    var editor = new Components.EditNormalVectorViewModel(facade, EditNormalButtonValue.Data().OfType<IPhysicalToyViewModel>(), panel, () => PropertyStrings.Edit_Normal);
                    editor.ShowAndForget();
                    return null;
                },
                VisibilityCheck = () => ShowEditButtons,
                EnabledCheck = () => !_vm.GetToy().Locked,
                Data = () => _vm.Yield()
            };
        }

        /// <summary>
        /// Built on first read. It shows while create, the normal value, edit or reverse shows. It
        /// is enabled by the view model's LockedByUser flag, not by the toy's Locked flag that the
        /// buttons use.
        /// </summary>
        [Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, CompositeGroup.None, false, false,
            Composite = CompositeGroup.Normal,
            Group = Group.Geometry)]
        public LabelValue NormalLabel => _normalLabel ??=
            new LabelValue(() => PropertyStrings.Normal)
            {
                EnabledCheck = () => !_vm.LockedByUser,
                VisibilityCheck = () => CreateNormal.IsVisible || Normal.IsVisible || EditNormalButtonValue.IsVisible ||
                                        ReverseNormalButtonValue.IsVisible
            };

        /// <summary>
        /// Built on first read. The click reads the backing field through
        /// GetCreateNormalViewModels, which works because a click can only come from the instance
        /// this getter has already stored there.
        /// </summary>
        [Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, CompositeGroup.None, false, false,
            Composite = CompositeGroup.Normal,
            Group = Group.Geometry)]
        public ButtonValue CreateNormal =>
            _createNormal ??= new ButtonValue(() => Strings.Create,
          () => Strings.Create,
          DisplayPropertyTooltip.None,
          DisplayProperties.HorizontalAlignment.Left)
            {
                VisibilityCheck = () => _vm.GetToy() is PointToy { IsComputedOutput: false } pTD && !pTD.Normal.IsValid(),
                OnUserClicked = () =>
                {
                    // Only point view models are passed to the create step. Both steps share one
                    // target list and the selection step runs first, so creation reads whatever
                    // targets selection leaves in that list.
                    var prompts = GetCreateNormalViewModels().ToList();
                    var tgts = new List<IProjectionTarget>();
                    var firstSelectCadStep = new SelectCadProjectionTargetStep(_facade, tgts, () => PromptingStrings.Select_CAD_For_Normal);
                    var createStep = new CreatePointNormalStep(_facade, tgts, prompts.OfType<PointToyViewModel>().ToList());

                    var workflow = new PromptWorkflow(_facade,
                                                      new List<IPromptStep>() { firstSelectCadStep, createStep },
                                                      () => PropertyStrings.Create_Projected_Point_Normals);
                    _facade.PromptingManager.BeginPrompt(workflow);
                    return null;
                },
                Data = () => _vm.Yield(),
                EnabledCheck = () => !_vm.GetToy().Locked
            };


        [Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, CompositeGroup.None, false, false,
            Composite = CompositeGroup.Normal,
            Group = Group.Geometry)]
        public UnitVectorValue Normal { get; }

        [Property(UI.BusinessLogic.Mapping.Group.None, true, 1000, null, CompositeGroup.None, false, false,
            Composite = CompositeGroup.Normal,
            Group = Group.Geometry)]
        public ButtonValue DeleteNormal { get; }


        [Property(Order = 8, Composite = CompositeGroup.Normal)]
        public ButtonValue EditNormalButtonValue { get; }

        [Property(Order = 8, Composite = CompositeGroup.Normal)]
        public ButtonValue ReverseNormalButtonValue { get; }

        /// <summary>
        /// Controls edit and reverse visibility, and the cast throws if the toy is not a
        /// PhysicalToy. Computed output and surface comparison points are ruled out first. A point
        /// then needs a valid normal, and any other toy qualifies only when GetDirectContributors
        /// returns null, so even an empty collection hides both buttons.
        /// </summary>
        public bool ShowEditButtons
        {
            get
            {
                var toy = (PhysicalToy)_vm.GetToy();
                if (toy.IsComputedOutput)
                {
                    return false;
                }

                if (PointBehavior.IsSurfaceComparisonPoint(
                        toy.GetFirstConstructionForWhichIAmANominal() as GeometryConstruction))
                {
                    return false;
                }

                if (toy is PointToy pointToy)
                {
                    return pointToy.Normal.IsValid();
                }
                return toy.GetDirectContributors() == null;
            }
        }

        /// <summary>
        /// Must not run before CreateNormal has been read, since it dereferences the lazily set
        /// field directly and would throw on null.
        /// </summary>
        List<IPhysicalToyViewModel> GetCreateNormalViewModels()
        {
            return _createNormal.Data().OfType<IPhysicalToyViewModel>().ToList();
        }
    }
}
