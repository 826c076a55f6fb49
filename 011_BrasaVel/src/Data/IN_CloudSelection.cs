/*
 * Holds one picked point on a cloud, given by the cloud's name, the point, its index and the ray
 * that picked it, and turns it into the platform's CloudSelection. All values are set once in the
 * constructor and exposed read-only.
 */
using BrasaVel.Data.Base;
using GARSALIA.Core;
using GARSALIA.Data.Metrology.Physical_Toys;
using GARSALIA.Logging;
using System.Collections.Generic;
using UI.BusinessLogic;
using UI.BusinessLogic.Base;
using UI.BusinessLogic.ViewModels.Toys;
using UI.Settings;

namespace BrasaVel.Data
{
    public class IN_CloudSelection : IN_Data, IMultiLineOutput
    {
        public IN_CloudSelection(string cloudToy, IN_NVector selectedPoint, int selectedIndex, IN_Ray ray)
        {
            this.CloudToy = new IN_Data(cloudToy);
            this.SelectedPoint = selectedPoint;
            this.SelectedPointIndex = selectedIndex;
            this.Ray = ray;
        }

        public IN_Data CloudToy { get; }

        public IN_NVector SelectedPoint { get; }

        public int SelectedPointIndex { get; }

        public IN_Ray Ray { get; }

        public CloudSelection Convert()
        {
            // Convert builds one-element lists for the index and the ray and passes
            // NVector3f.Invalid as the measured point, so SelectedPoint itself is not carried into
            // the result.
            Cloud cloudToy = (Cloud)this.CloudToy?.Object.GetToy();
            List<int> selectedPointIndices = new List<int>();
            selectedPointIndices.Add(this.SelectedPointIndex);
            NVector3f selectedPointMeasured = NVector3f.Invalid;
            List<Ray> selectedRays = new List<Ray>();
            selectedRays.Add(this.Ray.Convert());
            return new CloudSelection(cloudToy, selectedPointIndices, selectedPointMeasured, selectedRays);
        }
    }
}
