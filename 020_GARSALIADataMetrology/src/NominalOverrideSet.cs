/*
 * Legacy list of nominal overrides that can be loaded but never written, since Serialize throws.
 * ConvertToDictionary keys each nominal by a CriteriaId built from its item's tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology
{
    [Blur("NominalOverrideSet")]
    [Obsolete]
    public class NominalOverrideSet : IBlurSerializable
    {
        public void Serialize(BlurSerializer s)
        {
            throw new InvalidOperationException();
        }

        private List<NominalOverrideItem> nominalOverrideList = new List<NominalOverrideItem>();

        protected NominalOverrideSet(BlurSerializer s)
        {
            nominalOverrideList = s.ReadObjectList<NominalOverrideItem>();
        }

        public List<NominalOverrideItem> NominalOverrideList
        {
            get { return nominalOverrideList; }
            set { nominalOverrideList = value; }
        }

        public NominalOverrideSet()
        {
        }

        public Dictionary<CriteriaId, double> ConvertToDictionary()
        {
            // Two items whose CriteriaIds compare equal make ToDictionary throw ArgumentException.
            return NominalOverrideList.ToDictionary(o => new CriteriaId(o.Tag), o => o.Nominal);
        }
    }
}
