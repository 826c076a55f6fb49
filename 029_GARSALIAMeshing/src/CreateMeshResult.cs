/*
 * Defines two plain data carriers: event arguments naming which preview mesh settings a change
 * affected, and a mesh creation result pairing a success flag with a mesh.
 */
using GARSALIA.Core;
using System;

namespace GARSALIA.Meshing
{
    public class PreviewMeshSettingsChangedEventArgs:EventArgs
    {
        public PreviewMeshSettingInfluence Affected { get; }
        public PreviewMeshSettingsChangedEventArgs(PreviewMeshSettingInfluence affected)
        { Affected = affected; }
    }
    public class CreateMeshResult
    {
        public bool Successful { get; set; }
        public NValueMesh MeshResult { get; set; }

        public CreateMeshResult() { }
    }
}
