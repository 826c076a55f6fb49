/*
 * Maps the colour property names red, green and blue to setters for the integer channels of a
 * PlyVertexPrimitive; any other name gets a setter that discards the value.
 */
using System;

namespace GARSALIA.Importers.Ply.BinaryParsing
{
    public class ParseIntAction
    {
        private readonly Action<PlyVertexPrimitive, int> _setValue;

        private ParseIntAction(Action<PlyVertexPrimitive, int> setValue)
        {
            _setValue = setValue;
        }

        public void SetValue(PlyVertexPrimitive p, int newValue)
        {
            _setValue(p, newValue);
        }

        public static ParseIntAction Create(string propName)
        {
            // Unlike ParseDoubleAction, the match here is case-sensitive, so "Red" falls through
            // to the setter that ignores the value.
            return propName switch
            {
                "red" => new ParseIntAction((p, value) => p.r = value),
                "green" => new ParseIntAction((p, value) => p.g = value),
                "blue" => new ParseIntAction((p, value) => p.b = value),
                _ => ParseUnknownProperty()
            };
        }

        private static ParseIntAction ParseUnknownProperty() => new ((_, _) => { });

        /// <summary>
        /// Returns true only for the three exact channel names and also hands back their setter;
        /// for any other name it returns false with a null setter.
        /// </summary>
        public static bool RepresentsColor(string propName, out ParseIntAction parseIntAction)
        {
            parseIntAction = null;
            try
            {
                return (propName == "red" || propName == "green" || propName == "blue") &&
                       (parseIntAction = Create(propName)) != null;
            }
            catch
            {
                return false;
            }
        }
    }
}
