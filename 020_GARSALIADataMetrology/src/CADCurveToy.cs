/*
 * Holds CAD curves as lists of points grouped by model and element path, and projects measured
 * points onto CAD edges through the CAD analysis service. Serialize writes the base fields,
 * transform, curve dictionary and offset handling. The deserializing constructor reads them back
 * in that order, defaulting the offset handling to IgnoreCompensation for schema 0 data.
 * ProjectPoint wraps one point in a list and reuses ProjectPoints. AddCurve appends points to
 * existing entries rather than replacing them. GetNominalValue always returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GARSALIA.CAD;
using GARSALIA.Core;
using GARSALIA.Core.ExtensionMethods;
using GARSALIA.Data.Framework;
using GARSALIA.Geometry;
using GARSALIA.Optimization;
using Point = System.Drawing.Point;
using GARSALIA.Core.Serializing.Exceptions;
using Strings = GARSALIA.Data.Metrology.Strings;

namespace GARSALIA.Data.Metrology
{
    [Blur("CADCurveToy", 1)]
    public class CADCurveToy : PhysicalToy, IProjectionTarget, INominalValueProvider
    {
        

        public override void Serialize(BlurSerializer s)
        {
            base.Serialize(s);
            s.Write(this.Transform);
            s.WriteDictionaryObDictionaryStringListOfValue(this.CurveElements);
            s.Write( this.OffsetCompensationMethod );
        }

        public Dictionary<CADModel, Dictionary<string, List<NVector3>>> CurveElements { get; set; }= new Dictionary<CADModel, Dictionary<string, List<NVector3>>>();

        public override NTransform Transform { get; set; } = new NTransform();

        protected CADCurveToy(BlurSerializer s) : base(s)
        {
            int schema = s.GetSavedSchema(typeof(CADCurveToy));

            this.Transform = (NTransform)s.ReadObject();
            
            this.CurveElements = s.ReadDictionaryObDictionaryStringListOfValue<CADModel, NVector3>();
            // Data saved at schema 0 has no offset handling field, so nothing is read and
            // IgnoreCompensation is used.
            this.OffsetCompensationMethod = schema < 1 ? OffsetHandling.IgnoreCompensation : s.Read<OffsetHandling>();
        }
       

       
        public CADCurveToy():base()
        {
            this.OffsetCompensationMethod = OffsetHandling.IgnoreCompensation;
        }
        public CADCurveToy(CADCurveToy source):this()
        {
            // The dictionary object is shared with source, not copied, so AddCurve on either toy
            // changes the curves seen by both.
            this.CurveElements = source.CurveElements;
            this.Transform = source.Transform;
            this.OffsetCompensationMethod = source.OffsetCompensationMethod;
        }
        public override PointAndNormal ProjectPoint(NVector3 measuredPt, NVector3f measuredDirPartToInst)
        {
            var res = ProjectPoints(new List<NVector3>() { measuredPt }, new List<NVector3f>() { measuredDirPartToInst });
            // Returns null when ProjectPoints returns null, which happens with no CAD toy or a
            // failed projection. An empty result also gives null, through FirstOrDefault.
            if (res == null) return null;
           return res.FirstOrDefault(); //single item list?
        }

        public override IList<PointAndNormal> ProjectPoints(List<NVector3> measuredPts, List<NVector3f> measuredDirsPartToInst, CancellationToken cancelToken = new CancellationToken())
        {

            var cad2 = GetCADToy();
            // Without a CAD toy there is nothing to project onto, so the method returns null
            // rather than an empty list.
            if (cad2 == null) return null;

            Dictionary<CADModel, HashSet<string>> dict2 = new Dictionary<CADModel, HashSet<string>>();

            // Only the CAD toy's model is passed to the service. The HashSet removes duplicate
            // paths from ElementPaths.
            dict2.Add(cad2.Model, new HashSet<string>(ElementPaths));
            var res = ProviderStubHub.CADAnalysis.ProjectPointsToCADEdges(dict2, measuredPts, GetBuildingUnits(), cancelToken);
            if (!res.Success) return null;

            // The list is created at full size so the parallel loop can assign each slot by index
            // instead of adding.
            List<PointAndNormal> resultList = ListExtensions.CreateListWithSize<PointAndNormal>(res.Results.Count);
          
            // Each iteration writes only its own index, so the output order matches the order of
            // res.Results.
            Parallel.For(0,resultList.Count, (i) =>
            {
                var np = res.Results[i];
                resultList[i] = new PointAndNormal(np.ProjPoint, np.ProjNormal);
            });
             return resultList;
        }


        public OffsetHandling OffsetCompensationMethod { get; set; }

        public double? GetNominalValue()
        {
            return null;
        }

     
        public void AddCurve(CADModel model, string elementPath, List<NVector3> points)
        {
            // Creates any missing model entry and then any missing path entry, so the new points
            // are appended after the points already stored for that path.
            if (!this.CurveElements.ContainsKey(model))
            {
                this.CurveElements.Add(model, new Dictionary<string, List<NVector3>>());
            }

            if (!this.CurveElements[model].ContainsKey(elementPath))
            {
                this.CurveElements[model].Add(elementPath, new List<NVector3>());
            }

            this.CurveElements[model][elementPath].AddRange(points);
        }
        /// <summary>
        /// Merges every path of one model entry through the three-argument overload.
        /// </summary>
        public void AddCurve(KeyValuePair<CADModel, Dictionary<string, List<NVector3>>> keyValuePair)
        {
            var cad= keyValuePair.Key;
            foreach (var map in keyValuePair.Value)
            {
                AddCurve(cad, map.Key, map.Value);
            }
        }

    }
}
