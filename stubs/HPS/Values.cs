// Stand-in for the HOOPS Visualize core (hps_cs): enums, plain value types and the exception family.
using System.Runtime.InteropServices;

namespace HPS
{
    /// <summary>Type tags of the wrapped objects.</summary>
    public enum Type
    {
        None,
        Object,
        Kit,
        Key,
        SegmentKey,
        WindowKey,
        ShellKey,
        Sprocket,
        Canvas,
        View,
        Model,
        Component,
        CADModel,
        Event,
        IONotifier,
    }

    /// <summary>Result of a load, save or import.</summary>
    public enum IOResult
    {
        Success,
        Failure,
        FileNotFound,
        UnableToOpenFile,
        InvalidOptions,
        InvalidSegment,
        InProgress,
        Canceled,
        UnableToLoadLibraries,
        VersionIncompatibility,
        InitializationFailed,
        UnsupportedFormat,
        TargetNotFound,
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Point
    {
        public float x, y, z;
        public Point(float in_x, float in_y, float in_z) { x = in_x; y = in_y; z = in_z; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WorldPoint
    {
        public double x, y, z;
        public WorldPoint(double in_x, double in_y, double in_z) { x = in_x; y = in_y; z = in_z; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Plane
    {
        public float a, b, c, d;
        public Plane(float in_a, float in_b, float in_c, float in_d) { a = in_a; b = in_b; c = in_c; d = in_d; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct SimpleCuboid
    {
        public Point min, max;
        public SimpleCuboid(Point in_min, Point in_max) { min = in_min; max = in_max; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct Rectangle
    {
        public float left, right, bottom, top;
        public Rectangle(float in_left, float in_right, float in_bottom, float in_top)
        {
            left = in_left; right = in_right; bottom = in_bottom; top = in_top;
        }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RGBColor
    {
        public float red, green, blue;
        public RGBColor(float in_red, float in_green, float in_blue) { red = in_red; green = in_green; blue = in_blue; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct RGBAColor
    {
        public float red, green, blue, alpha;
        public RGBAColor(float in_red, float in_green, float in_blue, float in_alpha = 1.0f)
        {
            red = in_red; green = in_green; blue = in_blue; alpha = in_alpha;
        }
    }

    /// <summary>Base of the errors the native library reports.</summary>
    public class Exception : System.Exception
    {
        public Exception(string message, System.Exception inner = null) : base(message, inner) { }
    }

    public class AbstractMethodException : Exception
    {
        public AbstractMethodException(string message, System.Exception inner = null) : base(message, inner) { }
    }

    public class InvalidObjectException : Exception
    {
        public InvalidObjectException(string message, System.Exception inner = null) : base(message, inner) { }
    }

    public class IndexOutOfRangeException : Exception
    {
        public IndexOutOfRangeException(string message, System.Exception inner = null) : base(message, inner) { }
    }

    public class InvalidSpecificationException : Exception
    {
        public InvalidSpecificationException(string message, System.Exception inner = null) : base(message, inner) { }
    }

    public class InvalidLicenseException : Exception
    {
        public InvalidLicenseException(string message, System.Exception inner = null) : base(message, inner) { }
    }

    public class InvalidOperationException : Exception
    {
        public InvalidOperationException(string message, System.Exception inner = null) : base(message, inner) { }
    }

    /// <summary>A failed load or save, with its result code.</summary>
    public class IOException : Exception
    {
        public IOException(string message, IOResult result, System.Exception inner = null) : base(message, inner) { result_ = result; }
        private readonly IOResult result_;
        public IOResult result => result_;
    }
}
