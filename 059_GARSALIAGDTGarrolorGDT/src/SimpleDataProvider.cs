/*
 * Supplies measured surface points to the Garrolor engine through IDataProvider, taken from a
 * dictionary the caller fills. Every other kind of data is reported as absent: its has- method
 * returns false, and its getter returns null or throws NotSupportedException.
 */
using Garrolor.FeatureCommunication;
using Garrolor.GDT;
using Garrolor.MetrologyBuildingBlocks;
using Plane = Garrolor.MetrologyBuildingBlocks.Plane;
using System.Collections.Generic;

namespace GARSALIA.GDT.GarrolorGDT
{
    internal class SimpleDataProvider : IDataProvider
    {
        /// <summary>
        /// Public and filled by the caller, keyed by the Garrolor feature ID handed out by the reuse
        /// manager.
        /// </summary>
        public Dictionary<ulong, double[,]> data;

        public SimpleDataProvider()
        {
            data = new Dictionary<ulong, double[,]>();
        }
        /// <summary>
        /// Throws rather than returning empty data. Since hasNominalSurfaceData always returns
        /// false, a caller that checks it first never reaches this.
        /// </summary>
        public double[,] getNominalSurfaceData(ulong featureID)
        {
            throw new System.NotSupportedException();
        }

        public Shape getResolvedShape(ulong featureID)
        {
            return null;
        }

        /// <summary>
        /// Indexes the dictionary directly, so an ID that was never added throws
        /// KeyNotFoundException. Check hasSurfaceData first, as the log writer does.
        /// </summary>
        public double[,] getSurfaceData(ulong featureID)
        {
            return data[featureID];
        }
        public bool hasNominalSurfaceData(ulong featureID)
        {
            return false;
        }

        public bool hasResolvedShape(ulong featureID)
        {
            return false;
        }

        public bool hasSurfaceData(ulong featureID)
        {
            return data.ContainsKey(featureID);
        }

        public bool hasPreresolvedCentroids(ulong featureID)
        {
            return false;
        }

        public double[,] getPreresolvedCentroids(ulong featureID)
        {
            return null;
        }
        public bool hasSamplePlane(ulong featureID)
        {
            return false;
        }
        /// <summary>
        /// Both plane getters throw, and hasSamplePlane returns false for every ID.
        /// </summary>
        public Plane getNominalSamplePlane(ulong featureID)
        {
            throw new System.NotSupportedException();
        }
        public Plane getMeasuredSamplePlane(ulong featureID)
        {
            throw new System.NotSupportedException();
        }
        public double[,] findClosestPointsAndVectors(ulong featureID, double[,] targetPoints)
        {
            throw new System.NotSupportedException();
        }

        public double[,] getKnownCircularCrossSections(ulong featureID)
        {
            return null;
        }

        public double[,] getKnown2DLineCrossSections(ulong featureID)
        {
            return null;
        }
    }
}
