/*
 * Defines a report toy whose InputBucket prescribed slot is filled with a new InputBucket when
 * created; every other slot is left to the base class.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;

    [Blur("ReportToy", 0)]
    public class ReportToy : MetrologyBuildingToy, IUpdateWhenWalked
    {
        public ReportToy()
        {
        }

        protected ReportToy(BlurSerializer s)
            : base(s)
        {
        }

        #region Overrides of MetrologyBuildingToy

        public override string DescriptiveName => Strings.Report;

        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            if (pc == PrescribedChild.InputBucket)
            {
                return this.AddPrescribedChild(new InputBucket(), pc);
            }

            return base.MakePrescribedChild(pc);
        }

        #endregion
    }
}
