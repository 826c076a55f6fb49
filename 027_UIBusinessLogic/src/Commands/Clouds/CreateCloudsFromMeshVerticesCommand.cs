/*
 * Creates one mesh-derived cloud for each non-null mesh, built from the mesh's local vertices and
 * their normals and placed with a copy of the mesh transform. Each new cloud is registered for
 * undo through AddToUndo. If no cloud is created, the command reports LastResult false and skips
 * the dirt sweep.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Base;
using UI.Interfaces;
using UI.Interfaces.Data;
using UI.Localization;

#endregion

namespace UI.BusinessLogic.Commands.Clouds
{
    public class CreateCloudsFromMeshVerticesCommand : CommandWithCubbyResultsBase
    {
        public override string Description { get; set; } = CommandStrings.CreateCloudFromMeshVertices;

        public CreateCloudsFromMeshVerticesCommand(IFacade facade, List<MeshToy> meshes)
            : base(facade)
        {
            Meshes = meshes;
        }

        private List<MeshToy> Meshes { get; }

        public override Exception CanExecuteException { get; }

        public override void Do(CancellationToken cancelToken = default(CancellationToken))
        {
            // An empty mesh list does nothing, and the command is then neither undoable nor
            // successful.
            if (!Meshes.Any())
            {
                CanUndo = false;
                LastResult = false;
                return;
            }

            uint cloudAmount = 0;
            foreach (var mesh in Meshes)
            {
                if (mesh is null)
                {
                    continue;
                }
                // The read lock covers only the reads of vertex and normal data, and it is
                // released before the cloud is built.
                mesh.EnterReadLock();
                var verts = mesh.GetReferenceToMeshDataInLocal().Vertices;
                var normals = mesh.GetReferenceToMeshDataInLocal().GetNormalsForVertices();
                // Keying by vertex drops repeated positions, and the last normal wins. For
                // example, vertices A, B, A give two points, and A keeps the normal at index 2.
                var vertNormalPairs = new Dictionary<NVector3, NVector3f>(verts.Count);
                for (int i = 0; i < verts.Count; i++)
                {
                    vertNormalPairs[verts[i]] = normals[i].ToNVector3f();
                }

                mesh.ExitReadLock();

                // A dictionary's keys and values enumerate in the same order, so each point stays
                // paired with its normal.
                var vertsAsList = vertNormalPairs.Keys.ToList();
                var normalAsList = vertNormalPairs.Values.ToList();

                // Every created cloud gets the same base name with the suffix 1.
                var cloudCubby = Building.AddCloud(Building.DataNode, GARSALIA.Data.Metrology.Strings.Cloud + "1", CloudType.MeshDerivedCloud);
                var cloudtoy = (Cloud) cloudCubby.GetToy();

                cloudtoy.Transform = new NTransform(mesh.Transform);
                
                cloudtoy.AddDataInCloud(new GARSALIA.Core.Octrees.CloudData(
                    allpoints: vertsAsList, 
                    allnormals: normalAsList));
                
                AddToUndo(cloudCubby, cancelToken);

                cloudAmount++;
            }

            if (cloudAmount == 0)
            {
                LastResult = false;
                return;
            }
            RequestDirtSweep();
        }
    }
}
