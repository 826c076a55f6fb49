/*
 * Converts between GDI+ System.Drawing.Bitmap and WPF BitmapSource for localized images.
 * ConvertFrom copies a Bitmap through a GDI handle into a frozen BitmapSource. ConvertTo copies
 * the pixels of a BitmapSource into a new 32-bit premultiplied ARGB Bitmap.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BMS=System.Drawing;
using BMSIO=System.Drawing.Imaging;

namespace UI.WpfCore.Localization.TypeConverters;

public class BitmapSourceTypeConverter : TypeConverter
{
    /// <summary>
    /// Frees the GDI bitmap handle that GetHbitmap creates.
    /// </summary>
    [DllImport("gdi32.dll")]
    private static extern int DeleteObject(IntPtr o);

    public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
    {
        return sourceType != null && sourceType.Equals(typeof(BMS.Bitmap));
    }

    public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
    {
        return destinationType != null && destinationType.Equals(typeof(BMS.Bitmap));
    }

    public override object ConvertFrom(
        ITypeDescriptorContext context,
        CultureInfo culture,
        object value)
    {
        if (!(value is BMS.Bitmap bitmap))
        {
            return null;
        }

        // GetHbitmap makes a new GDI object that the caller must free, which happens right after
        // the pixels have been copied out.
        var hbitmap = bitmap.GetHbitmap();
        var bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
            hbitmap,
            nint.Zero,
            Int32Rect.Empty,
            BitmapSizeOptions.FromEmptyOptions());
        // Freezing makes the result read-only and usable from threads other than the one that made
        // it.
        bitmapSource.Freeze();
        DeleteObject(hbitmap);
        return bitmapSource;
    }

    public override object ConvertTo(
        ITypeDescriptorContext context,
        CultureInfo culture,
        object value,
        Type destinationType)
    {
        if (!(value is BitmapSource source))
        {
            return null;
        }

        // Pbgra32 has the same byte layout as GDI+ Format32bppPArgb, so after this step the raw
        // pixel copy below needs no conversion.
        if (source.Format != PixelFormats.Pbgra32)
        {
            source = new FormatConvertedBitmap(source, PixelFormats.Pbgra32, null, 0);
        }

        var bitmap = new BMS.Bitmap(
            source.PixelWidth,
            source.PixelHeight,
            BMSIO.PixelFormat.Format32bppPArgb);
        var data = bitmap.LockBits(
            new(BMS.Point.Empty, bitmap.Size),
            BMSIO.ImageLockMode.WriteOnly,
            BMSIO.PixelFormat.Format32bppPArgb);
        // Int32Rect.Empty copies the whole image. The buffer size is rows times stride, so a
        // 100×50 image with a 400-byte stride needs 20000 bytes.
        source.CopyPixels(Int32Rect.Empty, data.Scan0, data.Height * data.Stride, data.Stride);
        bitmap.UnlockBits(data);
        return bitmap;
    }
}
