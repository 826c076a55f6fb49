/*
 * Gathers CAD selections keyed by CAD toy. Face selections build up in a list for each toy, while
 * a whole model is stored as a null list. Once a toy is marked whole, later faces for it are
 * dropped, because the ?. skips Add on the null list. Marking a toy whole replaces any faces
 * already collected for it.
 */
using GARSALIA.Graphics;
using GARSALIA.GraphicsPanes;
using GARSALIA.Data.Metrology;
using Prism.Events;

namespace UI.Interfaces.Dialogs
{
    public class CadFacesHolder
    {
        public void AddFaces(IEnumerable<SelectedObCADModelInfo> toAdd)
        {
            foreach (var selectedOb in toAdd)
                ProcessSelectedObCadModelInfo(selectedOb);
        }
        public void AddFaces(IEnumerable<Data.ICadComponentSelection> toAdd)
        {
            foreach (var selectedOb in toAdd)
                ProcessSelectedObCadModelInfo(selectedOb.ComponentInfo);
        }

        private void ProcessSelectedObCadModelInfo(SelectedObCADModelInfo info)
        {
            // Ignored silently unless the object is a toy view model whose toy is a CADToy.
            if (info.Ob is Data.IToyViewModel tvm)
            {
                if (tvm.GetToy() is CADToy cad)
                {
                    if (Selection.TryGetValue(cad, out var cadfaceList))
                        cadfaceList?.Add(info);
                    else
                        Selection.Add(cad, new List<SelectedObCADModelInfo>() { info });
                }
            }
        }

        public void AddFullModels(IEnumerable<CADToy> toAdd)
        {
            foreach (var cad in toAdd)
            {
                if (Selection.TryGetValue(cad, out var cadfaceList))
                    Selection[cad] = null;
                else
                    Selection.Add(cad, null);
            }
        }

        public Dictionary<CADToy, List<SelectedObCADModelInfo>> Selection { get; } = new();
    }
}
