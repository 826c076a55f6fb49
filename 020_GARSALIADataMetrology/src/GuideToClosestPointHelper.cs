/*
 * Keeps a list of named candidate points with normals and, given a test position, returns the
 * candidate nearest to it by straight-line distance.
 */
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;

namespace GARSALIA.Data.Metrology;

public class GuideToClosestPointHelper
{
    #region Nested classes and enums

    public class CandidatePoint
    {
        public string name;
        public NVector3 point;
        public NVector3 normal;
    }
    #endregion

    #region Point Management

    public void AddPoint(string name, NVector3 point, NVector3 normal)
    {
        if (Points == null)
            Points = new List<CandidatePoint>();

        Points.Add(new CandidatePoint() { name = name, point = point, normal = normal });
    }

    public void ClearPoints()
    {
        // Drops the whole list rather than emptying it; AddPoint recreates it on the next add, and
        // CheckPoint treats null as empty.
        Points = null;
    }
    #endregion

    #region Guiding

    public CandidatePoint CheckPoint(NVector3 testPoint, double maxRadius)
    {
        // Base case where no points have been added to the helper.
        if ((Points?.Count ?? 0) < 1)
            return null;

        CandidatePoint bestCandidate = null;
        double bestDist = double.MaxValue;

        foreach (var v in Points)
        {
            // compute distance from v.point to testPoint.  
            double distance = testPoint.Distance(v.point);

            // Strict comparison means that when two candidates are equally near, the one added
            // first is kept.
            if (distance < bestDist)
            {
                bestDist = distance;
                bestCandidate = v;
            }
        }

        // Code will want to check if bestDist is reasonable.
        return bestCandidate;
    }
    #endregion

    #region Members

    /// <summary>
    /// Null until the first AddPoint, and null again after ClearPoints.
    /// </summary>
    List<CandidatePoint> Points { get; set; }
    #endregion
        
}
