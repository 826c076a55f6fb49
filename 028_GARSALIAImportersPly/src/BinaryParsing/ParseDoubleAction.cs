/*
 * Maps a property name to a setter that writes a double into the matching field of a
 * PlyVertexPrimitive, so binary parsers can fill vertices without knowing the field names.
 */
using System;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class ParseDoubleAction
    {
        private readonly Action<PlyVertexPrimitive, double> _setValue;

        private ParseDoubleAction(Action<PlyVertexPrimitive, double> setValue)
        {
            _setValue = setValue;
        }

        public void SetValue(PlyVertexPrimitive p, double newValue)
        {
            _setValue(p, newValue);
        }

        public static ParseDoubleAction Create(string propName)
        {
            // Lower-casing makes "X" and "Normal_X" match the same fields as "x" and "normal_x".
            propName = propName.ToLower();
            return propName switch
            {
                "x" => new ParseDoubleAction((p, value) => p.x = value),
                "y" => new ParseDoubleAction((p, value) => p.y = value),
                "z" => new ParseDoubleAction((p, value) => p.z = value),
                "normal_x" => new ParseDoubleAction((p, value) => p.normal_x = value),
                "normal_y" => new ParseDoubleAction((p, value) => p.normal_y = value),
                "normal_z" => new ParseDoubleAction((p, value) => p.normal_z = value),
                _ => ParseUnknownProperty()
            };
        }

        /// <summary>
        /// An unrecognised property still gets a setter, which ignores the value, so its bytes are
        /// read and skipped instead of failing the parse.
        /// </summary>
        private static ParseDoubleAction ParseUnknownProperty() => new((_, _) => { });
    }
}
