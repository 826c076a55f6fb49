using GARSALIA.Core;

namespace GARSALIA.Catching
{
    /// <summary>State handed through the conversions of a file being loaded: the serializer reading it.</summary>
    public struct dk
    {
        public BlurSerializer s;
    }
}
