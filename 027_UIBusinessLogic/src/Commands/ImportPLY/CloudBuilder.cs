/*
 * Turns a parsed PLY file that has no faces into a raw Cloud, one point per vertex, each carrying
 * the vertex position and normal. Files with faces are left to NMeshBuilder, whose CanBuild
 * accepts exactly the case this one rejects.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Data.Metrology;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Importers.Ply;

namespace UI.BusinessLogic.Commands.ImportPLY
{
    public static class CloudBuilder
    {
        public static bool CanBuild(ParsedPlyFile plyFile, out Cloud cloud)
        {
            cloud = null;
            // Any face makes this return false with cloud left null.
            if (plyFile.Faces.Any())
            {
                return false;
            }

            cloud = Build(plyFile);
            return true;
        }

        private static Cloud Build(ParsedPlyFile plyFile)
        {
            var cloud = new Cloud("willBeRenamed", CloudType.Raw);

            var projectionData = new List<GARSALIA.Data.Metrology.Projection.ProjectionData>();
            // Every vertex is converted, including any whose normal is invalid, because no
            // filtering happens here, unlike in NMeshBuilder.
            foreach (var plyVertex in plyFile.Vertices)
            {
                var pd = new GARSALIA.Data.Metrology.Projection.ProjectionData
                {
                    ProjectedPoint = plyVertex.Vector,
                    Normal = plyVertex.Normal,
                };
                projectionData.Add(pd);
            }
            Cloud.FillColoredCloudWithErrors(cloud, projectionData, null, ComparisonSettings.ProjectionMode.ProjectToReference);
            return cloud;
        }
    }
}
