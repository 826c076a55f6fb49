/*
 * Exported as an ISubPanel, this PropertyMapViewModel variant ignores context changes. Each
 * Rebuild disposes the previous refresh tokens and empties the multi-edit list before
 * InnerRebuild.
 */
#nullable enable

using System.Composition;
using UI.Interfaces.Data;
using UI.Interfaces.Navigation;
using UI.Interfaces.Settings;


namespace UI.Navigation.ViewModels.Tree
{
    [Export(typeof(ISubPanel))]
    public class SubMapViewModel : PropertyMapViewModel, ISubPanel
    {
        #region Construction

        public SubMapViewModel(IFacade facade) : base(facade)
        {
        }

        protected override void Rebuild()
        {
            // Entries may be null, so they are disposed with the null-conditional call.
            _refreshTokens.ForEach( t => t?.Dispose() );
            _refreshTokens.Clear();
            // Same lock EnableMultiEditRefreshes holds while reading this list.
            lock (_multiProperties) 
            { 
                _multiProperties.Clear(); 
            }

            InnerRebuild();
        }

        protected override bool RespondToContextChanged => false;

        #endregion // Construction
    }
}
