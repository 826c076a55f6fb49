/*
 * Tree view model for an EmbeddedFileToy with no visibility state and a fixed icon. Its context
 * menu is the base set plus the extract-embedded-files action.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using System.Collections.Generic;
using UI.BusinessLogic.Commands;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.ViewModels.Toys
{
    [Blur]
    public class EmbeddedFileToyViewModel : ToyViewModel<EmbeddedFileToy>
    {
        public EmbeddedFileToyViewModel(EmbeddedFileToy fileToy, IFacade facade)
            : base(fileToy, facade, VisibilityState.NotApplicable) { }

        protected EmbeddedFileToyViewModel(BlurSerializer s) 
            : base(s) { }


        #region Overrides

        public override string IconResource => "EmbeddedFileIcon";

        #endregion

        #region Menu Items

        /// <summary>
        /// Adds to the set the base returns, so the base items are kept, and because it is a
        /// HashSet a type already present is not added twice.
        /// </summary>
        public override HashSet<System.Type> GetMenuItems()
        {
            var types = base.GetMenuItems();
            types.Add(typeof(ExtractEmbeddedFilesUserAction));
            return types;
        }

        

    #endregion
}   }
