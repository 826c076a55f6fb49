/*
 * Wraps the cubby that holds a GDT check so that it can be displayed in a selectable list. The
 * check and both descriptors are derived from the cubby on every read. Equality and hashing use
 * the cubby alone, so two wrappers for the same cubby match in sets and in collection
 * synchronisation.
 */
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces.Attributes;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Bindables.Components
{
    public class SelectableGDTWrapper : RefreshableVmBase
    {
        private readonly IFacade _facade;

        public Cubby GDTCheckToyCubby { get; }

        /// <summary>
        /// Null when the cubby is null or its data is not a GDT check.
        /// </summary>
        public GDTCheckToy CheckToy => GDTCheckToyCubby?.Data as GDTCheckToy;

        [Refreshable]
        public CubbyViewModel CheckToyDescriptor => GDTCheckToyCubby?.GetViewModel(_facade);

        /// <summary>
        /// The parent is found by taking the check's first GDT bucket holder, requiring it to be a
        /// Toy, then taking that toy's first holder cubby; any missing link gives null.
        /// </summary>
        [Refreshable]
        public CubbyViewModel ParentDescriptor => (CheckToy?.GetFirstGDTBucketHolder() as Toy)?.GetFirstHolderOfMe()?.GetViewModel(_facade);

        public SelectableGDTWrapper(IFacade facade, Cubby gdtCheckCubby) : base()
        {
            _facade = facade;
            GDTCheckToyCubby = gdtCheckCubby;
        }

        public override bool Equals(object obj)
        {
            var wrap = obj as SelectableGDTWrapper;
            if (wrap == null)
            { return false; }
            return GDTCheckToyCubby == wrap.GDTCheckToyCubby;
        }

        public override int GetHashCode()
        {
            // A null cubby hashes to 0, which is consistent with two null-cubby wrappers comparing
            // equal.
            return GDTCheckToyCubby?.GetHashCode() ?? 0;
        }
    }
}
