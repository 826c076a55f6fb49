/*
 * Pairs indices of point set A with indices of point set B when it is not known which points
 * correspond. MatchByProximity pairs each A point with its nearest B point, lets each B point be
 * claimed only once, and drops pairs beyond the tolerance. The other strategies first bring B onto
 * A: by frames built from each set's three farthest points, by a given transform, or by a best fit
 * seeded from inter-point distance matches. They then rerun the proximity match on a new instance
 * that copies these settings. Because pairwise distances within a set do not change when the set
 * is moved and rotated, MatchByInterPointDistance can pair points before any alignment exists.
 * TestMatchupByBestFitting scores a finished matchup by fitting B onto A.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GARSALIA.Core;
using GARSALIA.Logging;

namespace GARSALIA.Fitting
{
  /// <summary>
  /// The index pairs returned by every matching method are positions in setA (Item1) and setB
  /// (Item2).
  /// </summary>
  public class AutoCorrespondPointSets
  {
    private static readonly ILogIt logger = LogItFactory.Instance.GetLogger("AutoCorrespondPointSets");

    /// <summary>
    /// Largest nearest-neighbour distance a proximity pair may have and still be kept; a pair at
    /// exactly this distance is kept, because the test is &lt;=.
    /// </summary>
    public double tolerance = 0.25;

    /// <summary>
    /// Copied into BestFitPointsToPoints.varyScale, so the fits also solve for scale.
    /// </summary>
    public bool varyScale = false;

    /// <summary>
    /// Relative window for treating an A distance and a B distance as equal; a B distance of 100
    /// gives a window of 0.1.
    /// </summary>
    private double isItDistanceMatchRatio = 0.001;

    /// <summary>
    /// Floor on that window; a B distance of 10 gives 10 × 0.001 = 0.01, so the window becomes
    /// 0.05.
    /// </summary>
    private double isItDistanceMatchMinimum = 0.05;

    /// <summary>
    /// Two distances inside set A that differ by less than distance × 0.003 are treated as
    /// ambiguous; for 50 that is 0.15.
    /// </summary>
    private double similarPointDistanceRatio = 0.003;

    private readonly List<NVector3> setA;

    private readonly List<NVector3> setB;

    /// <summary>
    /// Both inputs are copied into lists owned by this instance. settingsSource supplies only the
    /// tunable settings, never points.
    /// </summary>
    public AutoCorrespondPointSets(IEnumerable<NVector3> ptsA, IEnumerable<NVector3> ptsB, AutoCorrespondPointSets settingsSource = null)
    {
      setA = ptsA.ToList();
      setB = ptsB.ToList();
      if (settingsSource != null)
        SetSettings(settingsSource);
    }

    private void SetSettings(AutoCorrespondPointSets source)
    {
      tolerance = source.tolerance;
      isItDistanceMatchRatio = source.isItDistanceMatchRatio;
      isItDistanceMatchMinimum = source.isItDistanceMatchMinimum;
      similarPointDistanceRatio = source.similarPointDistanceRatio;
      varyScale = source.varyScale;
    }

    /// <summary>
    /// Item3 of a candidate holds its nearest-neighbour distance.
    /// </summary>
    private bool IsWithinTolerance(Tuple<int, int, double> match) => match.Item3 <= tolerance;

    /// <summary>
    /// Greedy: A points are visited in order, and each picks its nearest B point. A tie keeps the
    /// lower B index, because the test is a strict &lt;. If that B point is already claimed, the
    /// claim passes to this A point only if it is strictly closer. The losing A point is not
    /// retried against its second-nearest B point. Example: A0 reaches B2 at 0.1 and A1 reaches B2
    /// at 0.05, so A1 takes B2 and A0 ends unpaired. Tolerance is checked only at the end.
    /// </summary>
    public List<Tuple<int, int>> MatchByProximity()
    {
      var candidates = new List<Tuple<int, int, double>>();
      if (setA.Count < 1 || setB.Count < 1)
        return new List<Tuple<int, int>>();
      for (var indexA = 0; indexA < setA.Count; ++indexA)
      {
        // The starting best distance is 1000000. If every B point is farther than that, bestIndexB
        // stays -1 and that A point gets no candidate.
        var bestDistance = 1000000.0;
        var bestIndexB = -1;
        for (var indexB = 0; indexB < setB.Count; ++indexB)
        {
          var pointA = setA[indexA];
          var pointB = setB[indexB];
          var candidateDistance = pointA.Distance(ref pointB);
          if (candidateDistance < bestDistance)
          {
            bestIndexB = indexB;
            bestDistance = candidateDistance;
          }
        }
        if (bestIndexB >= 0)
        {
          var bIndexTaken = false;
          // Each B index appears at most once in candidates, so at most one entry can match here.
          for (var matchIndex = 0; matchIndex < candidates.Count; ++matchIndex)
          {
            var tuple = candidates[matchIndex];
            if (tuple.Item2 == bestIndexB)
            {
              bIndexTaken = true;
              if (bestDistance < tuple.Item3)
                candidates[matchIndex] = new Tuple<int, int, double>(indexA, bestIndexB, bestDistance);
            }
          }
          if (!bIndexTaken)
            candidates.Add(new Tuple<int, int, double>(indexA, bestIndexB, bestDistance));
        }
      }
      return candidates.Where(match => IsWithinTolerance(match)).Select(match => new Tuple<int, int>(match.Item1, match.Item2)).ToList();
    }

    /// <summary>
    /// The frames use the three points in order as origin, x-axis point and plane point. The result
    /// is meaningful only when both triples come out in corresponding order. Returns an empty list
    /// if either set yields fewer than three points.
    /// </summary>
    public List<Tuple<int, int>> MatchByFarthest3PointsThenProximity()
    {
      var matchup = new List<Tuple<int, int>>();
      var farthestA = setA.Find3FarthestPoints();
      var farthestB = setB.Find3FarthestPoints();
      if (farthestA.Count < 3 || farthestB.Count < 3)
        return matchup;
      var frameA = new NTransform();
      var frameB = new NTransform();
      frameA.SetOrigPtXAxisPtXYPlanePt(farthestA.ToArray());
      frameB.SetOrigPtXAxisPtXYPlanePt(farthestB.ToArray());
      // Same frame-composition pattern that Guess uses for its actual-to-nominal transform; here
      // it gives the transform taking B onto A.
      var scalingTransform = (frameA * !frameB).ToScalingTransform();
      return MatchByTransformingThenProximity(scalingTransform);
    }

    /// <summary>
    /// Select keeps the order of setB, so the B indices returned still refer to setB.
    /// </summary>
    public List<Tuple<int, int>> MatchByTransformingThenProximity(NScalingTransform bringBtoA)
    {
      var transformedB = setB.Select(nVector => bringBtoA * nVector).ToList();
      return new AutoCorrespondPointSets(setA, transformedB, this).MatchByProximity();
    }

    /// <summary>
    /// Needs at least three distance-based pairs. The fit maps B (actual) onto A (nominal), and the
    /// proximity match is then redone on the fitted B. Guess's return value is ignored. An empty
    /// list is returned if the fit fails.
    /// </summary>
    public List<Tuple<int, int>> MatchByInterPointDistanceThenProximity()
    {
      var matchup = new List<Tuple<int, int>>();
      var pairs = MatchByInterPointDistance();
      if (pairs.Count < 3)
        return matchup;
      var bft = new BestFitPointsToPoints();
      PushMatchupIntoBestFit(pairs, bft);
      bft.Guess();
      bft.varyScale = varyScale;
      if (!bft.RunFit())
        return matchup;
      var fittedB = setB.Select(nVector => bft.trans * nVector).ToList();
      var autoCorrespondPointSets = new AutoCorrespondPointSets(setA, fittedB, this);
      matchup = autoCorrespondPointSets.MatchByProximity();
      logger.Trace("IPD prox match:");
      foreach (var tuple in matchup)
        logger.Trace(tuple.ToString());
      return matchup;
    }

    /// <summary>
    /// Step 1 keeps A point pairs whose distance is unlike any other distance in A. Step 2 matches
    /// each kept distance to exactly one B distance. Step 3 votes for each A point's partner. Each
    /// set must hold 3 to 100 points; 100 points already give 4950 pairs.
    /// </summary>
    public List<Tuple<int, int>> MatchByInterPointDistance()
    {
      List<Tuple<int, int>> tupleList = new List<Tuple<int, int>>();
      if (setA.Count < 3 || setA.Count > 100 || setB.Count < 3 || setB.Count > 100)
        return tupleList;
      var distancesA = new List<InterPointDistanceSet>();
      for (var a1 = 0; a1 < setA.Count - 1; ++a1)
      {
        for (var a2 = a1 + 1; a2 < setA.Count; ++a2)
        {
          var pointA1 = setA[a1];
          var pointA2 = setA[a2];
          var distance = pointA1.Distance(ref pointA2);
          var similarWindow = distance * similarPointDistanceRatio;
          var similarFound = false;
          // The window is based on the new distance. For 10.00 against a stored 10.02, the window
          // is 0.03 and the difference 0.02, so the stored entry is invalidated and the new one is
          // not added. Invalidated entries stay in the list and keep blocking later similar
          // distances.
          foreach (var ipd in distancesA)
          {
            if (Math.Abs(ipd.distance - distance) < similarWindow)
            {
              similarFound = true;
              ipd.valid = false;
            }
          }
          if (!similarFound)
            distancesA.Add(new InterPointDistanceSet {a1 = a1, a2 = a2, distance = distance});
        }
      }
      var uniqueDistancesA = distancesA.Where(m => m.valid).ToList();
      logger.Trace($"after step 1 ipd count = {uniqueDistancesA.Count}");
      foreach (var intarray in uniqueDistancesA)
        logger.Trace(intarray.ToString());
      for (var indexB1 = 0; indexB1 < setB.Count - 1; ++indexB1)
      {
        for (var indexB2 = indexB1 + 1; indexB2 < setB.Count; ++indexB2)
        {
          var pointB1 = setB[indexB1];
          var pointB2 = setB[indexB2];
          var distance = pointB1.Distance(ref pointB2);
          var matchWindow = Math.Max(distance * isItDistanceMatchRatio, isItDistanceMatchMinimum);
          // The first A entry in list order within the window takes this B distance, and the break
          // stops it matching anything else. An A entry hit a second time is marked ambiguous.
          // Entries invalidated in step 1 are gone from this list, but entries invalidated here
          // remain and still absorb B distances.
          foreach (var ipd in uniqueDistancesA)
          {
            var distanceDelta = Math.Abs(ipd.distance - distance);
            if (distanceDelta < matchWindow)
            {
              if(ipd.hasMatch)
                ipd.valid = false;
              else
              {
                ipd.hasMatch = true;
                ipd.b1 = indexB1;
                ipd.b2 = indexB2;
                ipd.delta = distanceDelta;
              }
              break;
            }
          }
        }
      }
      var matchedDistances = uniqueDistancesA.Where(m => m.valid && m.hasMatch).ToList();
      logger.Trace("after step 2:");
      foreach (var intarray in matchedDistances)
        logger.Trace(intarray.ToString());
      // The first matched distance that involves this A point offers two candidate B points. The
      // candidate present in every other distance involving the point wins. Example:
      // (A0,A1)→(B3,B5) and (A0,A2)→(B5,B7) give countB1 = 0 and countB2 = 1 = 2 − 1, so A0 pairs
      // with B5. Equal counts yield no pair.
      for (var index = 0; index < setA.Count; ++index)
      {
        var matchesWithPoint = new List<int>();
        for (var matchIndex = 0; matchIndex < matchedDistances.Count; ++matchIndex)
        {
          if (matchedDistances[matchIndex].a1 == index || matchedDistances[matchIndex].a2 == index)
            matchesWithPoint.Add(matchIndex);
        }
        if (matchesWithPoint.Count >= 2)
        {
          var ipd1 = matchedDistances[matchesWithPoint[0]];
          var candidateB1 = ipd1.b1;
          var candidateB2 = ipd1.b2;
          var countB1 = 0;
          var countB2 = 0;
          for (var otherIndex = 1; otherIndex < matchesWithPoint.Count; ++otherIndex)
          {
            var ipd2 = matchedDistances[matchesWithPoint[otherIndex]];
            if (candidateB1 == ipd2.b1 || candidateB1 == ipd2.b2)
              ++countB1;
            if (candidateB2 == ipd2.b1 || candidateB2 == ipd2.b2)
              ++countB2;
          }
          if (countB1 != countB2)
          {
            if (countB1 == matchesWithPoint.Count - 1)
              tupleList.Add(new Tuple<int, int>(index, candidateB1));
            else if (countB2 == matchesWithPoint.Count - 1)
              tupleList.Add(new Tuple<int, int>(index, candidateB2));
          }
        }
      }
      // Any A or B index used twice makes its pairs unreliable, so all conflicting pairs are
      // discarded.
      var removedCount = RemoveConflictingMatches(tupleList);
      logger.Trace($"IPD match:  (after cleaning {removedCount} duplicates)");
      foreach (var tuple in tupleList)
        logger.Trace(tuple.ToString());
      return tupleList;
    }

    /// <summary>
    /// Returns null for fewer than three pairs or a failed fit. The robustness factor becomes 0 if
    /// the fitter reports none.
    /// </summary>
    public FitResultsWithTransformAndRobustness TestMatchupByBestFitting(
      List<Tuple<int, int>> matchup)
    {
      if (matchup.Count < 3)
        return null;
      var bft = new BestFitPointsToPoints();
      PushMatchupIntoBestFit(matchup, bft);
      bft.Guess();
      bft.varyScale = varyScale;
      return bft.RunFit() ? new FitResultsWithTransformAndRobustness(bft.GetStatistics()) {
              fitTransform = bft.trans, robustnessFactor = bft.GetRobustness() ?? 0.0 } : null;
    }

    /// <summary>
    /// A supplies the nominal side and B the actual side, so the fitted transform maps B onto A.
    /// </summary>
    public void PushMatchupIntoBestFit(List<Tuple<int, int>> matchup, BestFitPointsToPoints bft)
    {
      foreach (var tuple in matchup)
        bft.points.Add(new BestFitPoint(setA[tuple.Item1], setB[tuple.Item2]));
    }

    /// <summary>
    /// Whenever two pairs share an A index or a B index, both are removed and the scan restarts
    /// from the start. Example: (0,4), (1,4), (2,5) loses the first two, leaving (2,5) and a count
    /// of 2.
    /// </summary>
    private static int RemoveConflictingMatches(List<Tuple<int, int>> matches)
    {
      var removedCount = 0;
      bool removedPair;
      do
      {
        if (matches.Count < 2)
          return removedCount;
        removedPair = false;
        for (var firstIndex = 0; firstIndex < matches.Count - 1; ++firstIndex)
        {
          var match = matches[firstIndex];
          for (var secondIndex = firstIndex + 1; secondIndex < matches.Count; ++secondIndex)
          {
            var match2 = matches[secondIndex];
            if (match.Item1 == match2.Item1 || match.Item2 == match2.Item2)
            {
              matches.Remove(match);
              matches.Remove(match2);
              removedCount += 2;
              removedPair = true;
              break;
            }
          }
          if (removedPair)
            break;
        }
      }
      while (removedPair);
      return removedCount;
    }

    /// <summary>
    /// One distance between A points a1 and a2, the B point pair matched to it and the size of that
    /// mismatch. valid is cleared once the distance proves ambiguous.
    /// </summary>
    private class InterPointDistanceSet
    {
      public int a1;
      public int a2;
      public double distance;
      public bool hasMatch;
      public int b1;
      public int b2;
      public double delta;
      public bool valid = true;

      public override string ToString()
      {
        return $"a {a1},{a2}  b {b1},{b2}  dist {distance} delta {delta}";
      }
    }
  }

  /// <summary>
  /// Fit statistics plus the fitted transform and the solver's robustness factor.
  /// </summary>
  public class FitResultsWithTransformAndRobustness : FitResults
  {
    public NScalingTransform fitTransform;

    public double robustnessFactor;

    public FitResultsWithTransformAndRobustness()
    {
    }

    public FitResultsWithTransformAndRobustness(FitResults results)
      : base(results)
    {
    }
  }
}
