/*
 * Cylindricity check with no fields of its own beyond the basic tolerance check; it reports an
 * empty output set and declares that data transforms do not affect its results.
 */
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.GDT;
using System.Collections.Generic;

namespace GARSALIA.Data.Metrology
{
    [Blur("GDTCheckCylindricityToy", 0)]
    public class GDTCheckCylindricityToy : GDTCheckBasicTolToy
    {
        public override string DescriptiveName => Strings.Cylindricity;

        /////////////////////////////////////////
        /// CODE
        ////////////////////////////////////////
        #region code

        public GDTCheckCylindricityToy()
        {
        }

        public GDTCheckCylindricityToy(GDTCheckCylindricityToy source)
        {
            Set(source);
        }

        protected GDTCheckCylindricityToy(BlurSerializer s) : base(s)
        {
        }

        public override HashSet<Toy> GetOutputs()
        {
            // A fresh empty set is returned on every call, so changing it never affects the check.
            return new();
        }

        public override bool DataTransformAffectsResults => false;

        #endregion

    }
}
