/*
 * Two bindables expose the inputs for building a frame as property-panel entries, each pairing a
 * pick button with a list that shows what was picked. Every button and list is created on first
 * read and cached in a nullable field, so later reads return the same instance. A button's click
 * builds a step list that clears one bucket of the view model's Toy and then runs a step that
 * fills inputs. It passes that list to the facade's prompting manager. The lists wrap the children
 * of the matching bucket's toy, and the view model's DisableForPrompt and LockedByUser flags gate
 * both buttons and lists.
 */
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
/// Bindable for a frame built from axes, with three slots: primary, secondary and origin. Each slot
/// is a button plus a list, and the Property attribute's number gives its place in the FrameFeature
/// group.
/// </summary>
public class FrameConstructionFromAxesBindable : RefreshableVmBase
{
    /// <summary>
    /// Used to build steps, workflows and list items, and to reach PromptingManager.
    /// </summary>
    private readonly IFacade _facade;
    /// <summary>
    /// Shared view model: Toy supplies buckets to the prompt steps, the *Bucket properties feed the
    /// lists, and its flags drive every enabled check.
    /// </summary>
    private readonly FrameConstructionViewModel _frameConstructionVm;

    /// <summary>
    /// Null until PickPrimaryInput is first read; the same pattern holds for each nullable field
    /// below.
    /// </summary>
    private ButtonValue? _pickPrimaryInput;
    private CollectionValue<InputWrapperItem>? _primaryInputs;

    private ButtonValue? _pickSecondaryInput;
    private CollectionValue<InputWrapperItem>? _secondaryInputs;

    private ButtonValue? _pickOriginInput;
    private CollectionValue<InputWrapperItem>? _originInputs;

    public FrameConstructionFromAxesBindable(IFacade facade, FrameConstructionViewModel frameConstructionVm)
    {
        // Dependencies are stored as given; nothing is built until a property is read.
        _facade = facade;
        _frameConstructionVm = frameConstructionVm;
    }

    /// <summary>
    /// `??` plus the assignment creates the button once and returns it. Label and caption are
    /// passed as delegates, not string values. The button is enabled only while the view model is
    /// neither disabled for a prompt nor locked by the user.
    /// </summary>
    [Property(Group.FrameFeature, false, 10, "FrameInputButtonTemplate")]
    public ButtonValue PickPrimaryInput => _pickPrimaryInput ?? (_pickPrimaryInput = new (
        () => Strings.Primary,
        () => Strings.Pick,
        DisplayPropertyTooltip.None, HorizontalAlignment.Right)
    {
        OnUserClicked =
            () =>
            {
                // The bucket and Toy are passed as delegates, so each step reads them when it
                // calls them rather than when the button is clicked. The clear step is listed
                // before the selection step for the same primary bucket.
                var steps = new List<IPromptStep>
                {
                    new ClearInputBucketStep(_facade, () => _frameConstructionVm.Toy.GetPrimaryBucket()),
                    new SelectInputsForFrameFromAxesStep(_facade, () => _frameConstructionVm.Toy,
                        () => _frameConstructionVm.Toy.GetPrimaryBucket(), () => 
                            PromptingStrings.SelectPrimaryFeaturesPrompt)
                };

                // The title is also a delegate. The click handler's only work is starting this
                // workflow, and it then returns null.
                _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, steps, () => 
                    PropertyStrings.SelectFramePrimaryAxisFeatures));
                return null;
            },
        EnabledCheck = () => !_frameConstructionVm.DisableForPrompt
                             && !_frameConstructionVm.LockedByUser
    });

    /// <summary>
    /// The list reads PrimaryBucket on the view model, while the button's steps use
    /// Toy.GetPrimaryBucket(). If the bucket or its toy is null, the `?.` chain makes the delegate
    /// yield null instead of throwing. Each read of that delegate maps the children into new
    /// InputWrapperItem objects, whose own check is true only while the view model is not locked.
    /// The second delegate always returns null.
    /// </summary>
    [Property(Group.FrameFeature, false, 20, "FrameInputListTemplate")]
    public CollectionValue<InputWrapperItem> PrimaryInputs => _primaryInputs
                                                              ?? (_primaryInputs = new CollectionValue<InputWrapperItem>(
                                                                  () => _frameConstructionVm.PrimaryBucket
                                                                      ?.GetToy()?.Children.Select(c =>
                                                                          new InputWrapperItem(_facade, c,
                                                                              () => !_frameConstructionVm
                                                                                  .LockedByUser)),

                                                                  () => null,
                                                                  () => !_frameConstructionVm.LockedByUser,
                                                                  Strings.Primary_Input));

    /// <summary>
    /// Same shape as the primary button, but aimed at the secondary bucket and its own prompt and
    /// title strings.
    /// </summary>
    [Property(Group.FrameFeature, false, 30, "FrameInputButtonTemplate")]
    public ButtonValue PickSecondaryInput => _pickSecondaryInput ?? (_pickSecondaryInput = new (
        () => Strings.Secondary,
        () => Strings.Pick,
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Right)
    {
        OnUserClicked =
            () =>
            {
                // Clear-then-select again, both through GetSecondaryBucket.
                var steps = new List<IPromptStep>
                {
                    new ClearInputBucketStep(_facade, () => _frameConstructionVm.Toy.GetSecondaryBucket()),

                    new SelectInputsForFrameFromAxesStep(_facade, () => _frameConstructionVm.Toy,
                        () => _frameConstructionVm.Toy.GetSecondaryBucket(), () => PromptingStrings.SelectSecondaryFeaturesPrompt)
                };

                // The title names the secondary-axis selection.
                _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, steps, () => 
                    PropertyStrings.SelectFrameSecondaryAxisFeatures));
                return null;
            },
        EnabledCheck = () => !_frameConstructionVm.DisableForPrompt
                             && !_frameConstructionVm.LockedByUser
    });

    /// <summary>
    /// Mirrors PrimaryInputs over SecondaryBucket, with its caption taken from PropertyStrings
    /// rather than Strings.
    /// </summary>
    [Property(Group.FrameFeature, false, 30, "FrameInputListTemplate")]
    public CollectionValue<InputWrapperItem> SecondaryInputs => _secondaryInputs
                                                                ?? (_secondaryInputs =
                                                                    new CollectionValue<InputWrapperItem>(
                                                                        () => _frameConstructionVm.SecondaryBucket
                                                                            ?.GetToy()
                                                                            ?.Children.Select(c =>
                                                                                new InputWrapperItem(_facade, c,
                                                                                    () => !_frameConstructionVm
                                                                                        .LockedByUser)),

                                                                        () => null,
                                                                        () => !_frameConstructionVm.LockedByUser,
                                                                        PropertyStrings.Secondary_Input));

    /// <summary>
    /// The attribute still applies to PickOriginInput despite the blank line below it. This slot's
    /// label comes from PropertyStrings.Origin_Teritiary.
    /// </summary>
    [Property(Group.FrameFeature, false, 40, "FrameInputButtonTemplate")]

    public ButtonValue PickOriginInput => _pickOriginInput ?? (_pickOriginInput = new(
        () => PropertyStrings.Origin_Teritiary,
        () => Strings.Pick,
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Right)
    {
        OnUserClicked =
            () =>
            {
                // Origin slot: clears GetOriginBucket and then runs the same axes selection step
                // with the tertiary-feature prompt.
                var steps = new List<IPromptStep>
                {
                    new ClearInputBucketStep(_facade, () => _frameConstructionVm.Toy.GetOriginBucket()),
                    
                    new SelectInputsForFrameFromAxesStep(_facade, () => _frameConstructionVm.Toy,
                        () => _frameConstructionVm.Toy.GetOriginBucket(), () => PromptingStrings.SelectTertiaryFeaturePrompt)
                };

                // The title names the tertiary/origin feature selection.
                _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, steps, () => 
                    PropertyStrings.SelectFrameTertiaryOriginFeatures));
                return null;
            },
        EnabledCheck = () => !_frameConstructionVm.DisableForPrompt
                             && !_frameConstructionVm.LockedByUser
    });

    /// <summary>
    /// Lists OriginBucket's toy children. If the bucket or toy is missing it yields null, and items
    /// are editable only while unlocked.
    /// </summary>
    [Property(Group.FrameFeature, false, 50, "FrameInputListTemplate")]
    public CollectionValue<InputWrapperItem> OriginInputs => _originInputs
                                                             ?? (_originInputs = new CollectionValue<InputWrapperItem>(
                                                                 () => _frameConstructionVm.OriginBucket?.GetToy()
                                                                     ?.Children.Select(c =>
                                                                         new InputWrapperItem(_facade, c,
                                                                             () => !_frameConstructionVm
                                                                                 .LockedByUser)),
                                                                 () => null,
                                                                 () => !_frameConstructionVm.LockedByUser,
                                                                 PropertyStrings.Origin_Input));
}

/// <summary>
/// Bindable for a frame built from one object and an origin. It has two slots and, unlike the axes
/// version, uses separate AddToFrameWizard steps that receive only the Toy.
/// </summary>
public class FrameConstructionFromObjectBindable : RefreshableVmBase
{
    /// <summary>
    /// Same roles as in the axes bindable: the facade builds steps and items and starts prompts.
    /// </summary>
    private readonly IFacade _facade;
    private readonly FrameConstructionViewModel _frameConstructionVm;

    /// <summary>
    /// The object slot has its own cache fields but shares the primary bucket, as shown below.
    /// </summary>
    private ButtonValue? _pickObjectInput;
    private CollectionValue<InputWrapperItem>? _objectInputs;

    private ButtonValue? _pickOriginInput;
    private CollectionValue<InputWrapperItem>? _originInputs;
    /// <summary>
    /// Only stores the dependencies.
    /// </summary>
    public FrameConstructionFromObjectBindable(IFacade facade, FrameConstructionViewModel frameConstructionVm)
    {
        _facade = facade;
        _frameConstructionVm = frameConstructionVm;
    }
    
    /// <summary>
    /// Object pick button, first in the group at order 10. It uses the same enabled rule as every
    /// other button here.
    /// </summary>
    [Property(Group.FrameFeature, false, 10, "FrameInputButtonTemplate")]
    public ButtonValue PickObjectInput => _pickObjectInput ?? (_pickObjectInput = new(
        () => Strings.Object, 
        () => Strings.Pick, 
        DisplayPropertyTooltip.None, 
        HorizontalAlignment.Right){
        OnUserClicked =
            () =>
            {
                // Clears the primary bucket, then runs the object step. That step gets no bucket
                // delegate, only a delegate for the Toy.
                var steps = new List<IPromptStep>
                {
                    new ClearInputBucketStep(_facade, () => _frameConstructionVm.Toy.GetPrimaryBucket()),
                    new AddToFrameWizardObjectInputBucketStep(_facade, () => _frameConstructionVm.Toy),
                };

                // Starts the workflow titled by SelectObjectForFrame, then returns null.
                _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, steps, () => PropertyStrings.SelectObjectForFrame));
                return null;
            },
        EnabledCheck = () => !_frameConstructionVm.DisableForPrompt
                             && !_frameConstructionVm.LockedByUser
    });

    /// <summary>
    /// Reads PrimaryBucket, the bucket that PickObjectInput clears. It reuses the primary list's
    /// caption, Strings.Primary_Input.
    /// </summary>
    [Property(Group.FrameFeature, false, 20, "FrameInputListTemplate")]
    public CollectionValue<InputWrapperItem> ObjectInputs => _objectInputs
                                                             ?? (_objectInputs = new CollectionValue<InputWrapperItem>(
                                                                 () => _frameConstructionVm.PrimaryBucket
                                                                     ?.GetToy()?.Children.Select(c =>
                                                                         new InputWrapperItem(_facade, c,
                                                                             () => !_frameConstructionVm
                                                                                 .LockedByUser)),

                                                                 () => null,
                                                                 () => !_frameConstructionVm.LockedByUser,
                                                                 Strings.Primary_Input)); 
    
    /// <summary>
    /// The origin button's label comes from PropertyStrings.Origin__Optional_. Its click and
    /// enabled logic follow the same pattern as the object button.
    /// </summary>
    [Property(Group.FrameFeature, false, 30, "FrameInputButtonTemplate")]
    public ButtonValue PickOriginInput => _pickOriginInput ?? (_pickOriginInput = new(
        () => PropertyStrings.Origin__Optional_, 
        () => Strings.Pick, 
        DisplayPropertyTooltip.None,
        HorizontalAlignment.Right){
        OnUserClicked =
            () =>
            {
                // Clears the origin bucket, then runs the origin step, which is again given only
                // the Toy.
                var steps = new List<IPromptStep>
                {
                    new ClearInputBucketStep(_facade, () => _frameConstructionVm.Toy.GetOriginBucket()),
                    new AddToFrameWizardOriginInputBucketStep(_facade, () => _frameConstructionVm.Toy),
                };

                // This title comes from Strings rather than PropertyStrings.
                _facade.PromptingManager.BeginPrompt(new PromptWorkflow(_facade, steps, () => Strings.SelectOriginForFrame));
                return null;
            },
        EnabledCheck = () => !_frameConstructionVm.DisableForPrompt
                             && !_frameConstructionVm.LockedByUser
    });

    /// <summary>
    /// Same as the axes bindable's OriginInputs: it wraps OriginBucket's toy children, and a
    /// missing bucket or toy yields null.
    /// </summary>
    [Property(Group.FrameFeature, false, 40, "FrameInputListTemplate")]
    public CollectionValue<InputWrapperItem> OriginInputs => _originInputs
                                                             ?? (_originInputs = new CollectionValue<InputWrapperItem>(
                                                                 () => _frameConstructionVm.OriginBucket?.GetToy()
                                                                     ?.Children.Select(c =>
                                                                         new InputWrapperItem(_facade, c,
                                                                             () => !_frameConstructionVm
                                                                                 .LockedByUser)),
                                                                 () => null,
                                                                 () => !_frameConstructionVm.LockedByUser,
                                                                 PropertyStrings.Origin_Input));
}
