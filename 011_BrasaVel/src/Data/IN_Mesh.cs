/*
 * Lets a script import a binary STL file into a mesh held by this object, then publishes that mesh
 * as a new mesh item in the current building. The NMesh created in the constructor is reused by
 * every import, and it is also what GetMesh returns.
 */
using System.IO;
using BrasaVel.Actions.Base;
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic.Scripting;

namespace BrasaVel.Data
{
    public class IN_Mesh : IN_Data
    {
        public IN_Mesh()
            : base()
        {
            Mesh = new GARSALIA.Core.NMesh();
        }
        public NMesh GetMesh()
            => Mesh;
        private NMesh Mesh { get; set; }
        [ScriptableMethod("Import file with binary .stl data")]
        public bool ImportBinarySTLData(string filePath, string instrument, double scaleFactorToInches = 1.0)
        {
            // A missing file throws a ScriptCommandException at Failure level. A file that fails
            // to import returns false instead and adds nothing to the building.
            if (!File.Exists(filePath))
                throw new ScriptCommandException("File / file path does not exist!", ScriptCommandException.ScriptCommandExceptionErrorLevel.Failure);

            if (Mesh.ImportBinarySTL(filePath))
            {
                MeshToy item = (MeshToy)CurrentFacade.Building.AddMesh(Strings.Mesh).GetToy();

                // Scaling is applied to the held mesh in place before the toy receives it. The
                // default factor of 1.0 leaves it unchanged.
                Mesh.Scale(scaleFactorToInches);
                item.SetMeshDataInWorld(Mesh);

                //Optional Instrument
                if (instrument is not null)
                {
                    Instrument insrt = (Instrument)ScriptableObject.FindCubbyForFacade(CurrentFacade, instrument).GetToy();
                    if (insrt is not null)
                        item.SetContributor(insrt);
                }

                CurrentFacade.Building.ComputeEngine.RequestSweep();//Request feature sweep to get construction

                return true;
            }
            return false;
        }
    }
}
