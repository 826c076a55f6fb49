/*
 * Signals malformed PLY content with a fixed message and no inner detail.
 */
using System;

namespace GARSALIA.Importers.Ply
{
    public class PlyParseException : Exception
    {
        public PlyParseException() : base("Failed to parse Ply file.")
        {
        }
    }
}
