/*
 * Point cloud container double in which every point, colour and visibility method has an empty
 * body. Points and colours handed to Add or the Set methods are therefore discarded, and
 * GetPointCount returns 0 even right after Add. Only the four display settings (marker, point
 * size, size units and performance mode) are stored, as auto-properties starting at their type
 * defaults. Code that sizes loops or buffers from GetPointCount will see an empty cloud here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using GARSALIA.Core;

namespace GARSALIA.Graphics;

internal class GraphicsPointCloudTestDouble : GraphicsEntityContainerTestDouble, IGraphicsPointCloud
{
    public void SetPointVisibilities(ulong startIndex, ulong totalCount, bool isVisible) { }
    public void SetPointVisibilities(ICollection<int> indices, bool visible) { }
    public void UnsetPointVisibilities(ulong startIndex, ulong totalCount) { }
    public CloudPointMarkerType PointMarker { get; set; }
    public double PointSize { get; set; }
    public CloudPointSizeUnits PointSizeUnits { get; set; }
    public CloudPerformanceMode PerfMode { get; set; }

    public void Clear() { }
    public void Add(IList<NVector3> pts) { }
    public void Add(Memory<NVector3> ptsMemory) { }
    public void SetPointsFromSortedIndices(IList<int> indices, IList<NVector3> pts) { }
    public void Add(IList<Color> colors) { }
    public void RemovePoints(ulong startIndex, ulong count) { }
    public void RemovePointsFromIndex(ulong idx) { }
    public void RemovePointColors(ulong startIndex, ulong count) { }
    public void RemovePointColors(ICollection<int> pointIndices) { }
    public void SetPointColors(IList<Color> colors) { }
    public void SetPointColorsWithByteMapper(int startIndex, Span<byte> values, Color lowColor, Color highColor, float amount) { }
    public void SetPointColors(int startIndex, IList<Color> colors) { }
    public void SetPointColors(int startIndex, int count, Color color) { }
    public void SetPointColors(ICollection<int> pointIndices, Color color) { }
    public void RemovePointColors() { }
    public void ShowDirections(int everyIth, PointCloudDisplayMode mode) { }
    public void UpdatePointColors(int count) { }
    public ulong GetPointCount() => 0;
}
