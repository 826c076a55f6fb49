using System;
using System.Composition;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using UI.Interfaces.UI;
using BDMBitmapImage=System.Windows.Media.Imaging.BitmapImage;
using Size = UI.Interfaces.UI.Size;

namespace UI.WpfCore.Services;

/// <summary>
/// Service for creating and processing BitmapImage objects and bitmap arrays.
/// </summary>
[Export(typeof(IBitmapImageService))]
[Shared]
public class BitmapImageService : IBitmapImageService {
    /// <summary>
    /// Returns a new BitmapImage from the specified Image object and a boolean indicating success or failure.
    /// </summary>
    /// <param name="image">The Image object to be converted to a BitmapImage.</param>
    /// <returns>A tuple indicating success and the new BitmapImage.</returns>
    public (bool, object) ToBitmapImage(Image image) {
        // Every overload returns (false, null) or (false, partial image) on failure instead of
        // throwing. The image is frozen so it can be used from other threads.
        BDMBitmapImage bitmapImage = null;
        var success = true;
        using (var ms = new MemoryStream()) {
            try {
                // The image is saved as PNG so that a format WPF can decode is written into the
                // stream, which is then rewound for reading.
                image.Save(ms, ImageFormat.Png);
                ms.Seek(0, SeekOrigin.Begin);
                bitmapImage = new BDMBitmapImage();
                bitmapImage.BeginInit();
                // OnLoad decodes the whole stream during EndInit, so the image stays valid after
                // the using block disposes the stream.
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            } catch (Exception) {
                success = false;
            }
        }
        return (success, bitmapImage);
    }

    /// <summary>
    /// Returns a new BitmapImage from a byte array and a boolean indicating success or failure.
    /// </summary>
    /// <param name="bytes">The byte array to be converted to a BitmapImage.</param>
    /// <returns>A tuple indicating success and the new image.</returns>
    public (bool, object) ToBitmapImage(byte[] bytes) {
        BDMBitmapImage bitmapImage = null;
        var success = true;
        using (var ms = new MemoryStream(bytes)) {
            try {
                bitmapImage = new BDMBitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
            } catch (Exception) {
                success = false;
            }
        }
        return (success, bitmapImage);
    }

    /// <summary>
    /// Returns a new BitmapImage from the specified file path and a boolean indicating success or failure.
    /// </summary>
    /// <param name="filePath">The path to the resource from which to create the BitmapImage.</param>
    /// <returns>A tuple indicating success and the new BitmapImage.</returns>
    public (bool, object) ToBitmapImage(string filePath) {
        BDMBitmapImage bitmapImage = null;
        var success = true;
        try {
            bitmapImage = new BDMBitmapImage();
            bitmapImage.BeginInit();
            bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
            // The path must be absolute, because new Uri throws on a relative path, and that
            // counts as a failure.
            bitmapImage.UriSource = new Uri(filePath);
            bitmapImage.EndInit();
            bitmapImage.Freeze();
        } catch (Exception) {
            success = false;
        }
        return (success, bitmapImage);
    }

    /// <summary>
    /// Converts a bitmap image to a byte array
    /// </summary>
    /// <param name="bitmapImage">BitmapImage to convert to a byte array.</param>
    /// <returns>A byte array.</returns>
    public byte[] ToBytes(object bitmapImage) {
        byte[] bytes;
        var bitmapEncoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
        bitmapEncoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create((BDMBitmapImage) bitmapImage));
        using (var stream = new MemoryStream()) {
            bitmapEncoder.Save(stream);
            bytes = stream.ToArray();
        }
        return bytes;
    }

    /// <inheritdoc />
    public Size GetSize(object bitmapImage) {
        if (bitmapImage is BDMBitmapImage img) {
            return new Size(img.Width, img.Height);
        }

        return default;
    }
}
