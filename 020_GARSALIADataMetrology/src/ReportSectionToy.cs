/*
 * Defines a report section with an optional header flag and text, and a drawing used as its
 * section template. The template is stored in the ItemToReport prescribed slot, which starts empty
 * and is removed when the template is cleared.
 */
namespace GARSALIA.Data.Metrology
{
    using GARSALIA.Core;
    using GARSALIA.Data.Framework;

    [Blur("ReportSectionToy", 1)]
    public class ReportSectionToy : MetrologyBuildingToy, IUpdateWhenWalked
    {
        public ReportSectionToy()
        {
        }

        /// <summary>
        /// Schema 0 files carry no header fields, so those files keep IncludeHeader false and
        /// HeaderText null.
        /// </summary>
        protected ReportSectionToy(BlurSerializer s) : base(s)
        {
            var schema = s.GetSavedSchema(this);
            if (schema < 1)
            {
                return;
            }

            this.IncludeHeader = s.ReadBool();
            this.HeaderText = s.ReadString();
        }

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(this.IncludeHeader);
            s.Write(this.HeaderText);
        }

        public Cubby GetSectionTemplateCubby()
        {
            return this.GetPrescribedChild(PrescribedChild.ItemToReport);
        }

        /// <summary>
        /// Returns null when the slot is empty or holds a toy that is not a DrawingToy.
        /// </summary>
        public DrawingToy GetSectionTemplateToy()
        {
            return this.GetPrescribedChildsToy(PrescribedChild.ItemToReport) as DrawingToy;
        }

        /// <summary>
        /// Null removes the template cubby through the building, if there is one; otherwise the
        /// cubby is reused or created and its toy replaced.
        /// </summary>
        public void SetSectionTemplateToy(DrawingToy templateToSet)
        {
            if (templateToSet == null)
            {
                Cubby currentSectionTemplateCubby = this.GetPrescribedChild(PrescribedChild.ItemToReport);
                if (currentSectionTemplateCubby == null)
                {
                    return;
                }

                Building b = this.GetBuilding();
                b?.RemoveCubby(currentSectionTemplateCubby);

                return;
            }

            var  sectionTemplateCubby =
                this.GetPrescribedChildOrAdd(PrescribedChild.ItemToReport);
            sectionTemplateCubby.ReplaceToy(templateToSet);
        }

        public bool IncludeHeader { get; set; }

        public string HeaderText { get; set; }

        public override Cubby MakePrescribedChild(PrescribedChild pc)
        {
            if (pc == PrescribedChild.ItemToReport)
            {
                return this.AddEmptyPrescribedCubby(pc);
            }

            return base.MakePrescribedChild(pc);
        }
    }
}
