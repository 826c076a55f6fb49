/*
 * A developer check of ProbeOffsetHelper.CompensateForProbe that draws its inputs and results as
 * colored points in the building. ShowResults holds one hard-coded probe case and runs it with
 * uniform surface offsets of -2.5 in blue, 0 in green and 1 in red.
 * TestProjectionOffsetCompensationResults computes each result, adds an output node with the
 * projected, probe-surface and offset-surface points, and adds an input node with the probe center
 * and the projection point. PointToySketcher does the drawing: it adds a point toy under a parent,
 * marks the parent dirty, requests a sweep, and then colors the toy.
 */
using GARSALIA.Data.Metrology;
using GARSALIA.Geometry;
using GARSALIA.Core;
using System;
using System.Collections.Generic;
using UI.Interfaces.Data;
using DryIoc;
using UI.BusinessLogic;
using GARSALIA.Data.Framework;
using System.Threading;
using System.Drawing;

namespace UI.WpfCore.ViewModels.FindBugsDeveloperWindow
{
    public class DisplayProjectionOffsetCompensationResults
    {
        private readonly IFacade _facade;
        private readonly MetrologyBuilding _building;

        public DisplayProjectionOffsetCompensationResults(IFacade facade)
        {
            _facade = facade;
            _building = _facade.Building;
        }

        public void ShowResults()
        {
            var inputs = new List<ProbeOffsetCompensationInput>
            {
                new ProbeOffsetCompensationInput
                {
                    // Probe offset is zero and the input is the same for all three runs, so the
                    // results differ only by the uniform surface offset. The literal normal has a
                    // squared length of about 0.9991, so Normalize is needed to make it exactly
                    // unit length.
                    probeCenter = new NVector3(104.51373458396, -5.06958692007003, -1.36640292518353),
                    probeOffset = 0.0,
                    projectionResults = new PointAndNormal
                    {
                        point = new NVector3(104.501212215488, -4.34413351871094, -1.1708718759422),
                        normal = new NVector3(0.017, -0.965, -0.26).Normalize(),
                        edgeProjection = false
                    }
                },
            };

            // Each loop covers every input for one offset, so nodes are created grouped by offset;
            // with the single input, each offset yields one output node and one input node.
            inputs.ForEach(input =>
            {
                TestProjectionOffsetCompensationResults(input, -2.5, Color.Blue, "Negative Offset");
            });

            inputs.ForEach(input =>
            {
                TestProjectionOffsetCompensationResults(input, 0.0, Color.Green, "No Offset");
            });

            inputs.ForEach(input =>
            {
                TestProjectionOffsetCompensationResults(input, 1.0, Color.Red, "Positive Offset");
            });
        }

        public void TestProjectionOffsetCompensationResults(ProbeOffsetCompensationInput input, double uniformSurfaceOffset, Color color, string nodeName)
        {
            var result = ProbeOffsetHelper.CompensateForProbe(input, uniformSurfaceOffset);

            // The node names join the caller's label with a suffix, for example "Negative
            // OffsetOutput" here and "Negative OffsetInput" for the input node below, which is
            // added explicitly under the building's DataNode.
            Toy outputToy = _building.AddNode(nodeName + "Output").Data!;
            PointToySketcher outputSketcher = new PointToySketcher(_facade);
            outputSketcher.CreatePointToyAndColor(result.projectedPoint, $"Projected Pt", color, outputToy);
            outputSketcher.CreatePointToyAndColor(result.probeSufacePoint, $"Probe Surface Pt", color, outputToy);
            outputSketcher.CreatePointToyAndColor(result.offsetSurfacePoint, $"Offset Surface Pt", color, outputToy);

            Toy inputToy = _building.AddNode(_building.DataNode, nodeName + "Input")!.Data!;
            PointToySketcher inputSketcher = new PointToySketcher(_facade);
            inputSketcher.CreatePointToyAndColor(input.probeCenter, $"Probe Center", color, inputToy);
            inputSketcher.CreatePointToyAndColor(input.projectionResults.point, $"Projection Result", color, inputToy);
        }
    }

    /// <summary>
    /// Each point is added and processed first, and only then colored through its view model.
    /// </summary>
    public class PointToySketcher
    {
        readonly IFacade _facade;

        public PointToySketcher(IFacade facade)
        {
            _facade = facade;
        }

        public MetrologyBuilding Building
        {
            get
            {
                return _facade.Building;
            }
        }

        public void CreatePointToyAndColor(NVector3 pt, string name, Color color, Toy parentIn)
        {
            var pointToyCubby = AddPointToyToBuilding(pt, name, parentIn);
            ColorPointToy(pointToyCubby, color);
        }

        PointToy AddPointToyToBuilding(NVector3 pt, string name, Toy parentIn)
        {
            // The parent is marked dirty in the compute engine and a sweep is requested, so the
            // new point is processed. The cast throws if the cubby's Data is not a PointToy.
            var cubby = Building.AddPoint(parentIn, name, pt);

            Building.ComputeEngine.MarkDirty(parentIn, false);
            _facade.RequestSweep(CancellationToken.None);
            return (PointToy)cubby.Data;
        }

        void ColorPointToy(PointToy pointToy, Color color)
        {
            // The view model returned by the manager must implement IColorableToyViewModel, or
            // this cast throws.
            var pointToyVm = (IColorableToyViewModel)_facade.ViewModelManager.WaitForToyToBeWrapped(pointToy);
            pointToyVm.UsingSpecialColor = false;
            pointToy.ObjectColor = color;
        }
    }
}
