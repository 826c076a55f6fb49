/*
 * Defines one report entry that links to the toy being reported and an optional frame of
 * reference, each in its own prescribed cubby. Setting either link to null removes its cubby. A
 * ReportItemOptionsToy child is always created as part of the required children.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;

    [Blur("ReportItemToy", 0)]
    public class ReportItemToy : MetrologyBuildingToy, IUpdateWhenWalked
    {
        public ReportItemToy()
        {
        }

        protected ReportItemToy(BlurSerializer s)
            : base(s)
        {
        }

        /// <summary>
        /// With null, the existing item cubby is removed through the building, and the method
        /// returns null whether or not a cubby existed. Otherwise the cubby is reused or created,
        /// the toy is attached, and the building's compute engine marks the cubby dirty.
        /// </summary>
        public Cubby SetItemToReport(MetrologyBuildingToy toyToReport)
        {
            var building = GetBuilding();
            if (toyToReport == null)
            {
                var currCubby = GetPrescribedChild(PrescribedChild.ItemToReport);
                if (currCubby == null)
                {
                    return null;
                }

                building?.RemoveCubby(currCubby);

                return null;
            }

            var cubby = GetPrescribedChildOrAdd(PrescribedChild.ItemToReport);
            cubby.AttachToy(toyToReport);
            building?.ComputeEngine.MarkDirty(cubby);
            return cubby;
        }

        public MetrologyBuildingToy GetItemToReport()
        {
            return GetPrescribedChildsToy(PrescribedChild.ItemToReport) as MetrologyBuildingToy;
        }

        public Cubby GetItemToReportCubby()
        {
            return GetPrescribedChild(PrescribedChild.ItemToReport);
        }

        /// <summary>
        /// Null removes the frame cubby and returns null. Otherwise the frame replaces any previous
        /// one, and the cubby is marked dirty and returned.
        /// </summary>
        public Cubby SetFrameOfReference(FrameToy frame)
        {
            if (frame == null)
            {
                RemoveFrameOfReference();
                return null;
            }

            var cubby = this.GetPrescribedChildOrAdd(PrescribedChild.FrameOfReference);
            cubby.ReplaceToy(frame);
            cubby.MarkDirty();
            return cubby;
        }

        public FrameToy GetFrameOfReference()
        {
            return this.GetPrescribedChildsToy(PrescribedChild.FrameOfReference) as FrameToy;
        }

        public Cubby GetFrameOfReferenceCubby()
        {
            return GetPrescribedChild(PrescribedChild.FrameOfReference);
        }

        /// <summary>
        /// Returns false when no frame cubby exists. Otherwise it asks the cubby's building to
        /// remove it and returns true, even if the cubby has no building.
        /// </summary>
        public bool RemoveFrameOfReference()
        {
            var cubby = this.GetPrescribedChild(PrescribedChild.FrameOfReference);
            if (cubby == null)
            {
                return false;
            }

            cubby.GetBuilding()?.RemoveCubby(cubby);
            return true;
        }

        public ReportItemOptionsToy GetReportOptions()
        {
            return (ReportItemOptionsToy)GetPrescribedChildsToy(PrescribedChild.ReportItemOptions);
        }

        public ReportItemOptionsToy GetReportOptionsOrAdd()
        {
            return (ReportItemOptionsToy)GetPrescribedChildsToyOrAdd(PrescribedChild.ReportItemOptions);
        }

        #region Overrides of MetrologyBuildingToy

        /// <summary>
        /// Item and frame slots start empty and are filled by their setters, while the options slot
        /// gets a new ReportItemOptionsToy.
        /// </summary>
        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            switch (pc)
            {
                case PrescribedChild.ItemToReport:
                case PrescribedChild.FrameOfReference:
                    return this.AddEmptyPrescribedCubby(pc);

                case PrescribedChild.ReportItemOptions:
                    return this.AddPrescribedChild(new ReportItemOptionsToy(), pc);

                default:
                    return base.MakePrescribedChild(pc);
            }
        }

        /// <summary>
        /// The base children are made first, then the options child is ensured.
        /// </summary>
        public override void MakeRequiredChildren()
        {
            base.MakeRequiredChildren();
            GetReportOptionsOrAdd();
        }

        #endregion
    }
}
