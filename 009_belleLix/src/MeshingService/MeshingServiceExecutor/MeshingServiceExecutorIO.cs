/*
 * Holds what the meshing service executor uses. Input carries a config file path, config text and
 * a progress delegate. InOut carries the cloud to mesh, and Output carries the created mesh.
 */
#pragma warning disable CA1720 // Identifier contains type name
namespace belleLix.MeshingService.MeshingServiceExecutor
{
    public class Input
    {
        /// <summary>
        /// Both config strings are independent fields and are null until assigned.
        /// </summary>
        public string ConfigFilePath;
        public string ConfigTextContent;
        public valradex.ProgressDelegate ProgressBar;
    }
    public class InOut
    {
        public valradex.Data.Cloud.IMPointCloud CloudToMesh;
    }
    public class Output
    {
        public valradex.Data.Surface.IMMesh CreatedMesh;
    }
}
#pragma warning restore CA1720 // Identifier contains type name
