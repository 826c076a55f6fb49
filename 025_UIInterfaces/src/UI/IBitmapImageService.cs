/*
 * Converts between images, bytes, file paths and a platform bitmap passed as object. Each
 * ToBitmapImage returns a bool paired with the resulting object.
 */
namespace UI.Interfaces.UI;

public interface IBitmapImageService
{
    (bool, object) ToBitmapImage(System.Drawing.Image image);
    byte[] ToBytes(object bitmapImage);
    (bool, object) ToBitmapImage(byte[] bytes);
    (bool, object) ToBitmapImage(string filePath);
    Size GetSize(object bitmapImage);
}
