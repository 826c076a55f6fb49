/*
 * Sketches one or more perimeters from points the user places. For each perimeter it keeps a
 * Perimeter model plus parallel lists of temporary point and line view models drawn on a target
 * graphics pane. AddPoint starts a new perimeter when none is in progress and otherwise extends
 * the last one. FinishPerimeter ends it, while EditPerimeter and RemovePoint reopen the last one.
 * The three per-perimeter lists share the same index, so entries are always added and removed
 * together.
 */
using System.Collections.Generic;
using GARSALIA.Core;
using GARSALIA.Data.Framework;
using GARSALIA.Data.Metrology;
using GARSALIA.GraphicsPanes;
using System;
using System.Drawing;
using System.Linq;
using UI.BusinessLogic.ViewModels.Toys;
using UI.BusinessLogic.ViewModels.Toys.PhysicalToys;
using UI.Interfaces.Data;

namespace UI.BusinessLogic.Prompting.Steps;

public class PerimeterBoundarySketcher
{
    private readonly List<Perimeter> _perimeters;
    /// <summary>
    /// One inner list per perimeter, indexed like _perimeters, holding the point view models in
    /// click order.
    /// </summary>
    private readonly List<List<PointToyViewModel>> _tempPts = [];
    /// <summary>
    /// One inner list per perimeter, indexed like _perimeters; for a closed perimeter with three or
    /// more points, the last entry is the closing line back to the first point.
    /// </summary>
    private readonly List<List<LineToyViewModel>> _tempLines = [];
    private readonly IFacade _facade;
    private readonly bool _closePerimeter;
    private readonly int _minimumPtsNeeded;
    /// <summary>
    /// True while the last perimeter accepts new points; AddPoint starts a fresh perimeter whenever
    /// it is false.
    /// </summary>
    private bool _inPerimeter;
    private readonly IGraphicsPane _targetGraphicsPane;

    public PerimeterBoundarySketcher(IFacade facade, IGraphicsPane targetGraphicsPane, bool closePerimeter, int minimumPtsNeeded)
    {
        _perimeters = [];
        _facade = facade;
        _closePerimeter = closePerimeter;
        _minimumPtsNeeded = minimumPtsNeeded;
        _targetGraphicsPane = targetGraphicsPane;
    }

    /// <summary>
    /// Only DetectRoundSlots gives an open perimeter needing two points; DetectCircles and
    /// DetectCurves give closed ones needing three, and any other action type throws from
    /// MinimumPtsNeeded.
    /// </summary>
    public static PerimeterBoundarySketcher Create(IFacade facade, IGraphicsPane targetGraphicsPane, AcType actionType)
    {
        var minimumPtsNeeded = MinimumPtsNeeded(actionType);
        var closePerimeter = actionType != AcType.DetectRoundSlots;
        return new PerimeterBoundarySketcher(facade, targetGraphicsPane, closePerimeter, minimumPtsNeeded);
    }

    private static int MinimumPtsNeeded(AcType type)
    {
        switch (type)
        {
            case AcType.DetectRoundSlots:
            {
                return 2;
            }
            case AcType.DetectCircles:
            case AcType.DetectCurves:
            {
                return 3;
            }
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }
    }

    public bool HasValidPerimeters => _perimeters.Any();
    public bool InPerimeter => _inPerimeter;

    public bool CurrentPerimeterCanBeFinished
    {
        get
        {
            // Requires at least one perimeter, since Last throws on an empty list. While a closed
            // perimeter is in progress, one is added to the count, so with a minimum of 3, two
            // placed points give 2 + 1 = 3 and it can already be finished.
            var ptCount = _perimeters.Last().Points.Count;
            if (_inPerimeter && _closePerimeter)
            {
                ptCount++;
            }

            return ptCount >= _minimumPtsNeeded;
        }
    }

    /// <summary>
    /// Returns the internal list itself, so callers see later additions and removals.
    /// </summary>
    public List<Perimeter> GetPerimeters()
    {
        return _perimeters;
    }

    public void AddPoint(NVector3 point, GarsaliaThreadSafeList<Toy> toysToExcludeFromGhosting)
    {
        // Opening a perimeter adds an entry to all three lists so their indices stay aligned.
        if (!_inPerimeter)
        {
            _tempPts.Add([]);
            _tempLines.Add([]);
            _perimeters.Add(new Perimeter(_closePerimeter));
            _inPerimeter = true;
        }

        _perimeters.Last().AddPoint(new(point.x, point.y, point.z));

        var newPointToy = new PointToy
        {
            Point = point
        };
        toysToExcludeFromGhosting.Add(newPointToy);

        var newPointVm = (PointToyViewModel) ToyViewModelFactory.CreateNewToyVm(newPointToy, _facade);
        newPointVm.IsSelectable = false;
        newPointVm.UsingSpecialColor = false;
        newPointVm.AlwaysOnTop = true;

        var tempPtsSubList = _tempPts.Last();
        tempPtsSubList.Add(newPointVm);

        // The first point of a perimeter is drawn green-yellow and gets no line.
        if (tempPtsSubList.Count == 1)
        {
            newPointToy.ObjectColor = Color.GreenYellow;
            _targetGraphicsPane.AddToObjectFilter(newPointVm.Yield());
            return;
        }

        newPointToy.ObjectColor = Color.Red;
        _targetGraphicsPane.AddToObjectFilter(newPointVm.Yield());
        var tempLinesSubList = _tempLines.Last();
        var prevPtVm = tempPtsSubList[^2];
        var newLineToy = new LineToy();
        toysToExcludeFromGhosting.Add(newLineToy);

        newLineToy.LineGeom.SetFromEndpoints(prevPtVm.Toy.Point, point);
        newLineToy.ObjectColor = Color.Red;

        var newLineVm = (LineToyViewModel) ToyViewModelFactory.CreateNewToyVm(newLineToy, _facade);
        newLineVm.IsSelectable = false;
        newLineVm.UsingSpecialColor = false;
        newLineVm.AlwaysOnTop = true;
        _targetGraphicsPane.AddToObjectFilter(newLineVm.Yield());

        // Open perimeters, and the second point of a closed one, only append the new segment; no
        // closing line exists yet.
        if (tempPtsSubList.Count == 2 || !_closePerimeter)
        {
            tempLinesSubList.Add(newLineVm);
            return;
        }

        var firstPtVm = tempPtsSubList[0];

        //we end up here when we've already gone past the first point!
        if (tempPtsSubList.Count == 3)
        {
            // On the third point the segment is appended, and then a green-yellow closing line
            // from this point back to the first is appended after it, becoming the last entry.
            tempLinesSubList.Add(newLineVm);

            var temporaryClosingLine = new LineToy();
            toysToExcludeFromGhosting.Add(temporaryClosingLine);

            temporaryClosingLine.LineGeom.SetFromEndpoints(point, firstPtVm.Toy.Point);
            temporaryClosingLine.ObjectColor = Color.GreenYellow;
            var temporaryClosingLineVm = (LineToyViewModel) ToyViewModelFactory.CreateNewToyVm(temporaryClosingLine, _facade);
            temporaryClosingLineVm.IsSelectable = false;
            temporaryClosingLineVm.UsingSpecialColor = false;
            temporaryClosingLineVm.AlwaysOnTop = true;
            _targetGraphicsPane.AddToObjectFilter(temporaryClosingLineVm.Yield());

            tempLinesSubList.Add(temporaryClosingLineVm);
        }
        else
        {
            // From the fourth point on, the segment goes just before the closing line, which is
            // moved to run from this point to the first: lines [s01, s12, c20] plus p3 give [s01,
            // s12, s23, c30].
            tempLinesSubList.Insert(tempLinesSubList.Count - 1, newLineVm);
            var closingLine = tempLinesSubList[^1];
            closingLine.Toy.LineGeom.SetFromEndpoints(point, firstPtVm.Toy.Point);
            _targetGraphicsPane.UpdateGraphicsForObjects(closingLine.Yield());
        }
    }

    /// <summary>
    /// Acts on the last perimeter and throws if none exists. It hides the points and recolors the
    /// lines indian red, leaving them drawn, then stops accepting points so the next AddPoint
    /// starts a new perimeter.
    /// </summary>
    public void FinishPerimeter()
    {
        var tempPts = _tempPts.Last();
        var tempLines = _tempLines.Last();

        var toys = new List<IToyViewModel>();
        toys.AddRange(tempPts);
        toys.AddRange(tempLines);

        foreach (var tempPt in tempPts)
        {
            tempPt.VisibilityState = VisibilityState.Hidden;
        }

        foreach (var line in tempLines)
        {
            (line.Toy).ObjectColor = Color.IndianRed;
        }

        _targetGraphicsPane.UpdateGraphicsForObjects(toys);
        _inPerimeter = false;
    }

    /// <summary>
    /// Does nothing while a perimeter is open or none exists. Otherwise it shows the last
    /// perimeter's points again and restores the in-progress colors: red segments, with a
    /// green-yellow last line when closed.
    /// </summary>
    public void EditPerimeter()
    {
        if (_inPerimeter || !HasValidPerimeters)
        {
            return;
        }

        var tempPts = _tempPts.Last();
        var tempLines = _tempLines.Last();

        var toys = new List<IToyViewModel>();
        toys.AddRange(tempPts);
        toys.AddRange(tempLines);

        foreach (var tempPt in tempPts)
        {
            tempPt.VisibilityState = VisibilityState.Normal;
        }

        var lineCount = _closePerimeter ? tempLines.Count - 1 : tempLines.Count;
        for (var i = 0; i < lineCount; i++)
        {
            (tempLines[i].Toy).ObjectColor = Color.Red;
        }

        if (_closePerimeter)
        {
            (tempLines.Last().Toy).ObjectColor = Color.GreenYellow;
        }

        _targetGraphicsPane.UpdateGraphicsForObjects(toys);
        _inPerimeter = true;
    }

    public void RemovePoint()
    {
        // Throws when there is no perimeter at all.
        var tempPts = _tempPts.LastOrDefault();
        if (tempPts == null)
        {
            throw new InvalidOperationException("Attempted to remove points from a perimeter but there are none!");
        }

        var tempLines = _tempLines.Last();
        // A finished last perimeter is reopened first, so removing a point also resumes editing
        // it.
        if (!_inPerimeter)
        {
            var toys = new List<IToyViewModel>();
            toys.AddRange(tempPts);
            toys.AddRange(tempLines);

            foreach (var tempPt in tempPts)
            {
                tempPt.VisibilityState = VisibilityState.Normal;
            }

            for (var i = 0; i < tempLines.Count - 1; i++)
            {
                (tempLines[i].Toy).ObjectColor = Color.Red;
            }

            _targetGraphicsPane.UpdateGraphicsForObjects(toys);
            _inPerimeter = true;
        }

        var lastPt = tempPts.Last();
        var indexToRemove = tempPts.Count - 1;
        _perimeters.Last().RemovePointAtIndex(indexToRemove);
        _targetGraphicsPane.RemoveGraphicsForObjects(lastPt.Yield());
        tempPts.RemoveAt(indexToRemove);

        // The line ending at the removed point is the last entry; when the removed point was the
        // only one, there is no line to drop.
        if (tempPts.Any())
        {
            var lastLine = tempLines.Last();
            _targetGraphicsPane.RemoveGraphicsForObjects(lastLine.Yield());
            tempLines.RemoveAt(tempLines.Count - 1);
        }

        if (_closePerimeter)
        {
            // With three or more points left, the former last segment becomes the closing line:
            // [s01, s12, s23, c30] minus p3 drops c30, then s23 is moved to run from p2 to p0.
            if (tempPts.Count >= 3)
            {
                var firstVm = tempPts.First();
                var lastVm = tempPts.Last();
                var closingLine = tempLines.Last();

                closingLine.Toy.LineGeom.SetFromEndpoints(lastVm.Toy.Point, firstVm.Toy.Point);
                closingLine.Toy.ObjectColor = Color.GreenYellow;
                _targetGraphicsPane.UpdateGraphicsForObjects(closingLine.Yield());
            }
            else if (tempPts.Count == 2)
            {
                // With two points left, no closing line remains: [s01, s12, c20] minus p2 drops
                // c20 above, and here s12, whose end point is gone, is removed too, leaving [s01].
                var closingLine = tempLines[1];
                tempLines.RemoveAt(1);

                _targetGraphicsPane.RemoveGraphicsForObjects(closingLine.Yield());
            }
        }

        // Removing the only remaining point discards the perimeter's entry from all three lists
        // and leaves no perimeter in progress.
        if (!tempPts.Any())
        {
            var indexToClear = _perimeters.Count - 1;
            _perimeters.RemoveAt(indexToClear);
            _tempPts.RemoveAt(indexToClear);
            _tempLines.RemoveAt(indexToClear);
            _inPerimeter = false;
        }
    }

    /// <summary>
    /// Removes every temporary point and line of all perimeters from the pane; the lists and
    /// perimeters themselves are kept.
    /// </summary>
    public void Cleanup()
    {
        var idsToClear = new List<IToyViewModel>();
        foreach (var tempPtsSubList in _tempPts)
        {
            idsToClear.AddRange(tempPtsSubList);
        }

        foreach (var tempLinesSubList in _tempLines)
        {
            idsToClear.AddRange(tempLinesSubList);
        }

        _targetGraphicsPane.RemoveGraphicsForObjects(idsToClear);
    }
}
