using System;
using System.Collections.Generic;
using System.Drawing;
using GARSALIA.Core;

namespace GARSALIA.Graphics;

/// <summary>
/// Builds the tessellated shapes translators hand to entities as their extracted geometry.
/// </summary>
public static class GraphicsHelper
{
    /// <summary>
    /// A tube of the given radius from start to end: rings of <paramref name="slicesAcrossMajorDim"/>
    /// vertices (at least three) at <paramref name="slicesAlongMajorDim"/> + 1 stations along the
    /// axis, joined by triangles, in one colour. A tip closes an end with a rounded cap of
    /// <paramref name="tipResolution"/> rings between the tube's end ring and the cap's pole; open
    /// ends stay open.
    /// </summary>
    public static BasicShapeData CreateCylinderMesh(NVector3 start, NVector3 end, double radius, int tipResolution,
        int slicesAlongMajorDim, int slicesAcrossMajorDim, Color color, bool tipAtStart, bool tipAtEnd)
    {
        var axis = end - start;
        var length = axis.Length();
        // A zero-length edge has no direction of its own; its tube collapses onto the start.
        var frame = new NTransform(start, length > 0 ? axis / length : NVector3.ZAxis);
        var along = Math.Max(1, slicesAlongMajorDim);
        var across = Math.Max(3, slicesAcrossMajorDim);

        var vertices = new List<NVector3>();
        var faces = new List<int>();
        var firstRing = -1;
        var previousRing = -1;
        for (var k = 0; k <= along; k++)
        {
            var ring = AddRing(vertices, frame, length * k / along, radius, across);
            if (previousRing >= 0)
                JoinRings(faces, previousRing, ring, across);
            else
                firstRing = ring;
            previousRing = ring;
        }

        if (tipAtStart)
            AddTip(vertices, faces, frame, 0, -1, radius, across, tipResolution, firstRing);
        if (tipAtEnd)
            AddTip(vertices, faces, frame, length, 1, radius, across, tipResolution, previousRing);

        var mesh = NMesh.NewMeshFromData(vertices, new List<Color> { color }, null, faces);
        return new BasicShapeData(mesh, frame);
    }

    /// <summary>Adds a ring around the frame's Z axis at the given height; returns its first index.</summary>
    private static int AddRing(List<NVector3> vertices, NTransform frame, double height, double ringRadius, int count)
    {
        var first = vertices.Count;
        var centre = frame.GetTranslation() + frame.GetZAxis() * height;
        for (var j = 0; j < count; j++)
        {
            var angle = 2 * Math.PI * j / count;
            vertices.Add(centre + (frame.GetXAxis() * Math.Cos(angle) + frame.GetYAxis() * Math.Sin(angle)) * ringRadius);
        }
        return first;
    }

    /// <summary>Two triangles for each pair of neighbouring vertices of two rings of equal count.</summary>
    private static void JoinRings(List<int> faces, int ringA, int ringB, int count)
    {
        for (var j = 0; j < count; j++)
        {
            var next = (j + 1) % count;
            faces.AddRange(new[] { 3, ringA + j, ringA + next, ringB + next });
            faces.AddRange(new[] { 3, ringA + j, ringB + next, ringB + j });
        }
    }

    /// <summary>
    /// A rounded cap on the end ring at the given height, bulging by the radius in the given
    /// direction (-1 before the start, +1 past the end): rings shrinking on a quarter circle, then a
    /// fan to the pole.
    /// </summary>
    private static void AddTip(List<NVector3> vertices, List<int> faces, NTransform frame, double height, int direction,
        double radius, int count, int tipResolution, int endRing)
    {
        var rings = Math.Max(0, tipResolution);
        var previous = endRing;
        for (var i = 1; i <= rings; i++)
        {
            var theta = Math.PI / 2 * i / (rings + 1);
            var ring = AddRing(vertices, frame, height + direction * radius * Math.Sin(theta), radius * Math.Cos(theta), count);
            if (direction > 0)
                JoinRings(faces, previous, ring, count);
            else
                JoinRings(faces, ring, previous, count);
            previous = ring;
        }

        var pole = vertices.Count;
        vertices.Add(frame.GetTranslation() + frame.GetZAxis() * (height + direction * radius));
        for (var j = 0; j < count; j++)
        {
            var next = (j + 1) % count;
            if (direction > 0)
                faces.AddRange(new[] { 3, previous + j, previous + next, pole });
            else
                faces.AddRange(new[] { 3, previous + next, previous + j, pole });
        }
    }
}
