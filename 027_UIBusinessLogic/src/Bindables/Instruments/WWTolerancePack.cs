/*
 * Holds a measured value and its tolerance deviation, and derives a display range around the
 * tolerance limits. When both limits are used, the range extends half the band width past each
 * limit: lower -0.1 and upper 0.3 give ToleranceSize 0.4, MinValue -0.3, MaxValue 0.5 and
 * ToleranceRange 0.8. With one limit the range is defaultRange wide and centred on that limit, and
 * with no limits it runs from -0.5 to 0.5.
 */
using GARSALIA.Core;

namespace UI.BusinessLogic.Bindables.Instruments
{
    public class WWTolerancePack
    {
        public double Value { get; set; }
        public IToleranceDeviation Tolerance { get; set; }

        public bool Valid { get; set; }

        public double ToleranceSize => Tolerance.Upper - Tolerance.Lower;

        public double ToleranceRange => MaxValue - MinValue;

        const double defaultRange = 1;

        public double MinValue
        {
            get
            {
                if(Tolerance.UseLower && Tolerance.UseUpper)
                    return Tolerance.Lower - (ToleranceSize / 2);
                if (Tolerance.UseLower)
                    return Tolerance.Lower - (defaultRange / 2);
                // Upper limit only: with an upper limit of 2, MinValue is 1.5 and MaxValue is 2.5.
                if (Tolerance.UseUpper)
                    return Tolerance.Upper - (defaultRange / 2);
                
                return -(defaultRange/2);
            }
        }
        
        public double MaxValue
        {
            get 
            {
                if (Tolerance.UseLower && Tolerance.UseUpper)
                    return Tolerance.Upper + (ToleranceSize / 2);
                if (Tolerance.UseLower)
                    return Tolerance.Lower + (defaultRange / 2);
                if (Tolerance.UseUpper)
                    return Tolerance.Upper + (defaultRange / 2);
                
                return (defaultRange/2);
            }
        }

        public WWTolerancePack()
        {
            Value = 0.0;
            // Starts at value 0 with an unset tolerance, so a new pack reports the range -0.5 to
            // 0.5.
            Tolerance = SetToleranceDeviation.CreateUnset();
        }
    }
}
