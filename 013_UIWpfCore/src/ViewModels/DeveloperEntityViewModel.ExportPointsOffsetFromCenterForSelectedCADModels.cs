using System.IO;
using GARSALIA.CAD;
using GARSALIA.Data.Metrology;
using UI.BusinessLogic;
using UI.BusinessLogic.ViewModels.Toasts;

// ReSharper disable once CheckNamespace
namespace UI.WpfCore.ViewModels
{
    public partial class DeveloperEntityViewModel
    {
        /// <summary>
        /// Writes the tessellation points of each selected CAD model, offset from the centre of its
        /// bounding box, one "x y z" line each, to the Desktop export folder.
        /// </summary>
        private void ExportPointsOffsetFromCenterForSelectedCADModels()
        {
            var outputDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Exported CAD Models");
            Directory.CreateDirectory(outputDir);
            var count = 0;
            foreach (var cadVm in Facade.SelectionManager.SelectedToyViewModels)
            {
                if (cadVm.GetToy() is not CADToy cadToy)
                    continue;
                var mesh = cadToy.Model?.CreateMeshFromCADTessellation(cadToy.GetBuildingUnits(), new CADTessellationParams(), false, IntPtr.Zero, out _, true, out _);
                if (mesh == null || mesh.Vertices.Count == 0)
                    continue;
                var center = mesh.GetBoundingBox().GetCenter();
                var lines = mesh.Vertices.Select(v => v - center).Select(p => $"{p.x} {p.y} {p.z}");
                File.WriteAllLines(Path.Combine(outputDir, cadVm.Name.BuildingValue + "-PointsOffsetFromCenter.txt"), lines);
                count++;
            }

            Aggregator.GetEvent<ShowToastEvent>().Publish(new ShowToastPayload("Finished", $"Exported points of {count} CAD Models to Desktop folder"));
        }
    }
}
