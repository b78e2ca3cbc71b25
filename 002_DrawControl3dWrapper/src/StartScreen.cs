using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Imaging;

namespace DrawControl3dWrapper
{
    public class StartScreen : UserControl
    {
        public StartScreen() 
        { 
            // This is a fixed 300 by 300 panel with a flat light slate gray background.
            this.Width=300;
            this.Height=300;
            SolidColorBrush brush = new SolidColorBrush();
            brush.Color = System.Windows.Media.Colors.LightSlateGray;
            this.Background = brush;
        }

        public static System.Windows.Media.Imaging.BitmapSource Convert(System.Drawing.Bitmap bitmap)
        {
            // Pixels are read straight from locked memory. BitmapSource.Create copies the buffer,
            // so unlocking afterwards leaves the result intact.
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, bitmap.PixelFormat);

            // The buffer size is Stride times Height. For example, a stride of 900 over 300 rows
            // gives 270000 bytes.
            System.Windows.Media.Imaging.BitmapSource bitmapSource = System.Windows.Media.Imaging.BitmapSource.Create(
            bitmapData.Width,
            bitmapData.Height,
            bitmap.HorizontalResolution,
            bitmap.VerticalResolution,
            System.Windows.Media.PixelFormats.Rgb24,
            null,
            bitmapData.Scan0,
            bitmapData.Stride * bitmapData.Height,
            bitmapData.Stride);

            bitmap.UnlockBits(bitmapData);

            return bitmapSource;
        }
    }
}
