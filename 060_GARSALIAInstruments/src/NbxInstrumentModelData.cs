/*
 * Extends InstrumentModelData with a units profile and a list of meshes. Serialization writes the
 * base fields first and then these two, and the reading constructor consumes them in the same
 * order after the base constructor.
 */
using GARSALIA.Core;
using System.Collections.Generic;

namespace GARSALIA.Instruments
{
    [BlurAttribute("NbxInstrumentModelData", 0)]
    public class NbxInstrumentModelData : InstrumentModelData
    {
        public UnitsProfile Units { get; set; }
        public IList<NMesh> MeshData { get; set; }

        public override void Serialize(GARSALIA.Core.BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(Units);
            s.WriteObjects(MeshData);
        }

        protected NbxInstrumentModelData(GARSALIA.Core.BlurSerializer s)
            : base(s)
        {
            Units = (GARSALIA.Core.UnitsProfile)s.ReadObject();
            MeshData = s.ReadObjectList<GARSALIA.Core.NMesh>();
        }

        /// <summary>
        /// Starts with a fresh units profile and an empty mesh list, so neither property is null
        /// after construction.
        /// </summary>
        public NbxInstrumentModelData()
        {
            Units = new UnitsProfile();
            MeshData = new List<NMesh>();
        }
    }
}
