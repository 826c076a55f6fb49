/*
 * Exposes one lazily created label showing the localized "Show" text for an RPS alignment's
 * advanced options. It is enabled unless the alignment view model reports a user lock.
 */
using GARSALIA.Data.Framework;
using UI.BusinessLogic.DisplayProperties;
using UI.BusinessLogic.DisplayProperties.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.BusinessLogic.ViewModels.Toys.Alignments;
using UI.Localization;
using toy = GARSALIA.Data.Framework.Toy;

namespace UI.BusinessLogic.Bindables
{
    public class RpsAdvancedOptionsBindable : RefreshableVmBase
    {
        private LabelValue _advancedOptionsLabel;
        private readonly Interfaces.Data.IFacade _facade;
        private readonly toy _toy;

        /// <summary>
        /// Looked up again on every read; null when the toy's view model is not an
        /// RpsAlignmentViewModel. In that case null != true holds, so the label stays enabled.
        /// </summary>
        public RpsAlignmentViewModel AlignmentVm => _toy.GetViewModel(_facade) as RpsAlignmentViewModel;

        public RpsAdvancedOptionsBindable(Interfaces.Data.IFacade facade, toy toy)
        {
            _facade = facade;
            _toy = toy;
        }

        [Mapping.Property(Mapping.Group.None, true, 1000)]
        public LabelValue AdvancedOptionsLabel => _advancedOptionsLabel ??= new(
                label: () => Strings.Show)
        {
            EnabledCheck = () => AlignmentVm?.LockedByUser != true
        };
    }
}
