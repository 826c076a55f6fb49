/*
 * Diameter check built on the length-unit dimension check that adds only a display name and
 * reports that data transforms do not affect its results.
 */
using GARSALIA.Core;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckDiamterToy", 0)]
    public class GDTCheckDiameterToy : GDTCheckDimensionLengthUnitsToy
    {
        public override string DescriptiveName => Strings.Diameter;

        public GDTCheckDiameterToy()
        {
        }


        protected GDTCheckDiameterToy(BlurSerializer s) : base(s) 
        {
        }

        public GDTCheckDiameterToy(GDTCheckDiameterToy source)
        {
            Set(source);
        }

        public override bool DataTransformAffectsResults => false;

    }
}
