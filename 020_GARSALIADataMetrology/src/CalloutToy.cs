/*
 * Keeps one data toy in the MetrologyDataWrapper prescribed child cubby. SetData creates that
 * cubby on demand and attaches the toy to it, and a null argument removes the cubby instead.
 * GetData reads the toy back from the same cubby and returns null if the cubby is missing or holds
 * a toy that is not a MetrologyBuildingToy.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;

namespace GARSALIA.Data.Metrology
{
    /// <summary>
    /// Base toy for information callouts that hold a data toy in a prescribed child.
    /// </summary>
    [Blur("CalloutToy", 0)]
    public class CalloutToy : MetrologyBuildingToy
    {
        public CalloutToy() : base() { }
        protected CalloutToy(BlurSerializer s) : base(s) { }

        public GARSALIA.Data.Framework.Cubby SetData(MetrologyBuildingToy data)
        {
            // Passing null clears the data; when the toy has no building, nothing is removed and
            // GetData still finds the old cubby.
            if (data == null)
            {
                RemoveData();
                return null;
            }

            // set the copy of the template
            var cubby = GetPrescribedChildOrAdd(PrescribedChild.MetrologyDataWrapper);
            cubby.AttachToy(data, true, false);

            return cubby;
        }

        public MetrologyBuildingToy GetData()
        {
            return (GetPrescribedChild(PrescribedChild.MetrologyDataWrapper)?.GetToy() as MetrologyBuildingToy);
        }

        private void RemoveData()
        {
            var cubby = GetPrescribedChild(PrescribedChild.MetrologyDataWrapper);
            if (cubby == null) return;
            GetBuilding()?.RemoveCubby(cubby);
        }

        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            // Only the data wrapper tag gets an empty cubby here; every other tag falls through to
            // the base class.
            if (pc == PrescribedChild.MetrologyDataWrapper) return AddEmptyPrescribedCubby(pc);
            return base.MakePrescribedChild(pc);
        }
    }
}
