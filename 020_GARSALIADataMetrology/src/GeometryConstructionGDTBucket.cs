/*
 * Obsolete toy type that can only be read. Its reading constructor consumes the base data, two
 * flags and a string and discards them, which keeps the stream position aligned. Serialize throws
 * InvalidOperationException.
 */
using System;
using GARSALIA.Core;
using GARSALIA.GDT;

namespace GARSALIA.Data.Metrology
{
    [Obsolete]
    [Blur("GeometryConstructionGDTBucket", serializerSchema: 0)]
    public class GeometryConstructionGDTBucket : MetrologyBuildingToy
    {
        public GeometryConstructionGDTBucket()
        {
        }
        protected GeometryConstructionGDTBucket(BlurSerializer s)
            : base(s)
        {
            s.ReadBool();
            s.ReadBool();
            s.ReadString();
        }

        public override void Serialize(BlurSerializer s)
        {
            throw new InvalidOperationException();
        }
    }
}
