/*
 * Supplies the UI for choosing the objects whose frames get averaged, working on the toy of a
 * frame construction view model. Clicking the pick button starts a prompt workflow that empties
 * the primary, secondary and origin buckets, then runs a frame-average step on that toy. The
 * object list reads the primary bucket's children each time it is evaluated and wraps each child
 * in an item that is enabled only while the view model is not locked by the user.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Interfaces.Data;
using UI.Interfaces.Prompting;
using UI.Localization;

namespace UI.BusinessLogic.Bindables;

/// <summary>
/// Both constructor arguments are captured by the lambdas below, so the toy and the lock flags are
/// read when those lambdas run rather than at construction.
/// </summary>
public class FrameConstructionAverageFramesBindable(
    IFacade facade,
    FrameConstructionViewModel frameConstructionVm) : RefreshableVmBase
{
    /// <summary>
    /// Created on first access and cached, so every read returns the same button.
    /// </summary>
    private ButtonValue _pickObjectInput;
    private CollectionValue<InputWrapperItem> _objectInputs;

    /// <summary>
    ///     Gets the pick frame feature button.
    /// </summary>
    /// <value>
    ///     The pick frame feature button.
    /// </value>
    [Property(Group.FrameFeature, false, 10, "FrameInputButtonTemplate")]
    public ButtonValue PickObjectInput =>
        _pickObjectInput ??= new ButtonValue(() => Strings.Objects, () => Strings.Pick,
            DisplayPropertyTooltip.None,
            HorizontalAlignment.Right)
        {
            OnUserClicked = () =>
            {
                // The bucket getters are lambdas, so each step looks up the toy's bucket only when
                // it uses it, not while the list is built.
                List<IPromptStep> steps =
                [
                    new ClearInputBucketStep(facade,
                        () => frameConstructionVm.Toy.GetPrimaryBucket()),
                    new ClearInputBucketStep(facade,
                        () => frameConstructionVm.Toy.GetSecondaryBucket()),
                    new ClearInputBucketStep(facade,
                        () => frameConstructionVm.Toy.GetOriginBucket()),
                    new AddToFrameAverageInputBucketStep(facade, () => frameConstructionVm.Toy)
                ];

                // The prompt text is also passed as a lambda and read on demand.
                facade.PromptingManager.BeginPrompt(new PromptWorkflow(facade, steps,
                    () => PromptingStrings.SelectObjectsWhoseFramesShouldBeAveraged));

                // The workflow carries on through the prompting manager; the click handler returns
                // null.
                return null;
            },
            EnabledCheck = () => !frameConstructionVm.DisableForPrompt && !frameConstructionVm.LockedByUser
        };

    /// <summary>
    ///     Gets the primary object inputs.
    /// </summary>
    /// <value>
    ///     The primary object inputs.
    /// </value>
    [Property(Group.FrameFeature, false, 20, "FrameInputListTemplate")]
    public CollectionValue<InputWrapperItem> ObjectInputs =>
        _objectInputs
        ??= new(
            () => frameConstructionVm.Toy?.GetPrimaryBucket()?.Children.Select(c =>
                new InputWrapperItem(facade, c, () => !frameConstructionVm.LockedByUser)),
            () => null,
            () => !frameConstructionVm.LockedByUser, Strings.Primary_Input);
}
