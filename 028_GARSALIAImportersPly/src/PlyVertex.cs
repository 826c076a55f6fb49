/*
 * An immutable vertex holding a position, a colour and a normal; the Add methods and Convert
 * return new copies instead of changing this one. Construction rejects a position with any
 * infinite or NaN component.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using GARSALIA.Core;

namespace GARSALIA.Importers.Ply
{
    [DebuggerDisplay("Vector: {Vector}, Color: {Color}, Normal: {Normal}")]
    public readonly struct PlyVertex
    {
        public NVector3 Vector { get; init; }

        public Color Color { get; init; }

        public NVector3 Normal { get; init; }

        public PlyVertex()
        {
            Normal = NVector3.Invalid;
            Vector = new NVector3();
            Color = new Color();
            Normal = NVector3.Invalid;
        }

        public PlyVertex(NVector3 vector)
        {
            // An empty Color and NVector3.Invalid serve as the unset colour and the unset normal.
            Color = new Color();
            Normal = NVector3.Invalid;
            if (vector.ComponentIsInfinityOrNaN())
            {
                throw new ArgumentException();
            }

            Vector = vector;
        }

        /// <summary>
        /// Chaining to the public constructor keeps the position check for every copy, including
        /// the results of Convert.
        /// </summary>
        private PlyVertex(NVector3 vector, Color color, NVector3 normal) : this(vector)
        {
            Color = color;
            Normal = normal;
        }

        public PlyVertex AddNormal(NVector3 normal)
        {
            if (normal.ComponentIsInfinityOrNaN())
            {
                throw new ArgumentException();
            }

            return new PlyVertex(Vector, Color, normal);
        }

        public PlyVertex AddColor(Color color)
        {
            // An empty Color is rejected because it stands for no colour; Color.FromArgb never
            // returns an empty Color.
            if (color.IsEmpty)
            {
                throw new ArgumentException();
            }

            return new PlyVertex(Vector, color, Normal);
        }

        public PlyVertex Convert(UnitOfLength.UnitType fileUnits, UnitOfLength.UnitType desiredUnits) => 
            new PlyVertex(Vector.Convert(fileUnits, desiredUnits), Color, Normal);
    }
}
