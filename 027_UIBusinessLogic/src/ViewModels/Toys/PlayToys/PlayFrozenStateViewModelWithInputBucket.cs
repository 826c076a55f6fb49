/*
 * Holds a freeze-or-thaw choice for a play toy and, when played, applies it to the computable
 * child toys of the toy's input bucket. The choice lives in _freezeOrThaw. It is written to the
 * serializer after the base state and shown in a combo box whose changes go through
 * SetViewModelPropertyCommand. GetPlay reads it to build a FreezeOrThawCommand. The InputFeatures
 * wrapper lets the user pick targets through a prompt step while the toy is unlocked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Play_Toys;
using UI.BusinessLogic.Bindables;
using UI.BusinessLogic.Commands;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.Helpers;
using UI.BusinessLogic.Mapping;
using UI.BusinessLogic.Prompting;
using UI.Interfaces.Commands.Base;
using UI.Localization;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys.PlayToys
{
    [Blur("PlayFrozenStateViewModelWithInputBucket", 0)]
    public class PlayFrozenStateViewModelWithInputBucket : PlayToyWithDataViewModel<PlayFrozenStateWithInputBucket, InputBucket>
    {
        #region constructors
        
        public PlayFrozenStateViewModelWithInputBucket(PlayFrozenStateWithInputBucket target, IFacade facade)
            : base(target, facade)
        {
        }

        protected PlayFrozenStateViewModelWithInputBucket(BlurSerializer s)
            : base(s)
        {
            // This must be read right after base(s), in the same order Serialize writes it, or the
            // option is read from the wrong position in the stream.
            _freezeOrThaw = s.Read<FreezeOrThawOption>();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            // Written after the base state so the deserializing constructor finds it where it
            // reads it.
            s.Write(_freezeOrThaw);
        }
        
        /// <summary>
        /// Any direct child makes the play valid, even one that is not IComputable, though
        /// GetPlay's OfType filter then drops it.
        /// </summary>
        public override bool ValidPlay => DataToy.GetDirectChildToys().Any();
        
        protected override ICommandBase GetPlay()
        {
            List<IComputable> computables = DataToy.GetDirectChildToys().OfType<IComputable>().ToList();
            // Freeze maps to true and Thaw to false in the third argument.
            return new FreezeOrThawCommand(Facade, computables, _freezeOrThaw == FreezeOrThawOption.Freeze, true);
        }
        #endregion
        
        
        #region PromptInputs / InputFeatures
        private PromptInputsWrapper _inputFeatures;

        /// <summary>
        /// The wrapper is built once and cached; its lambdas read DataToy and Toy on each call, so
        /// they follow later changes. Target selection wraps the toy in a ToyHolder, editing is
        /// allowed only while the toy is unlocked, and ValidChild accepts every child.
        /// </summary>
        [Property(Order = 15, Intersectable = false, PreferedTemplate = PreferedTemplates.WrappedPhysicalToyInputsDataTemplateWithoutXYZ)]
        public PromptInputsWrapper InputFeatures =>
            _inputFeatures ?? (_inputFeatures = new PromptInputsWrapper(Facade,
                () => DataToy.Yield(),
                _ => DataToy.Yield(),
                _ => 
                    new SelectTargetsForPlaySetFrozenStateStep(Facade, new ToyHolder<PlayFrozenStateWithInputBucket>{Toy=Toy}).YieldList(),
                () => Strings.Objects,
                () => PromptingStrings.Select_Objects,
                _ => !Toy.Locked)
            { ValidChild = c => true});

        #endregion

        #region Freeze Or Thaw Combo Box
        /// <summary>
        /// This has no initialiser, so a new toy starts at the enum's default value until it is set
        /// or deserialized.
        /// </summary>
        private FreezeOrThawOption _freezeOrThaw;

        public FreezeOrThawOption FreezeOrThaw
        {
            get => _freezeOrThaw;
            set => _freezeOrThaw = value;
        }

        /// <summary>
        /// Enum.GetValues lists the options in order of their underlying values, and the combo
        /// shows them in that order.
        /// </summary>
        private static IEnumerable<FreezeOrThawOption> FreezeOrThawOptions => Enum.GetValues(typeof(FreezeOrThawOption)).Cast<FreezeOrThawOption>();
        
        /// <summary>
        /// A change calls CommandWhenChanged with the new option, which builds a command whose
        /// label is Strings.Freeze or Strings.Thaw. The combo is disabled while the toy is locked.
        /// </summary>
        [Property(Group.None, true, 30, PreferedTemplates.SelectableValueLabelLeft, CompositeGroup.None, false, false)]
        public SelectableValue<FreezeOrThawOption> FreezeOrThawDisplay =>
            _freezeOrThawDisplay ?? (_freezeOrThawDisplay = new SelectableValue<FreezeOrThawOption>
            (
                false,
                () => FreezeOrThawOptions,
                () => _freezeOrThaw,
                () => Strings.Action
            ) {
                CommandWhenChanged = GetSetFrozenCommand,
                NamerFunc = type => EnumHelper.GetLocalizationKey(type).Translate(), 
                EnabledCheck = () => !Toy.Locked
            });

        private SelectableValue<FreezeOrThawOption> _freezeOrThawDisplay;
        /// <summary>
        /// nameof finds the backing field by name, so renaming _freezeOrThaw keeps this lookup in
        /// step.
        /// </summary>
        public SetViewModelPropertyCommand GetSetFrozenCommand(FreezeOrThawOption newValue) =>
            new SetViewModelPropertyCommand(Facade, this.GetPropOrField(nameof(_freezeOrThaw)), Toy, toyVm => toyVm,
                newValue, () => newValue == FreezeOrThawOption.Freeze ? Strings.Freeze : Strings.Thaw);
        #endregion
    }
}
