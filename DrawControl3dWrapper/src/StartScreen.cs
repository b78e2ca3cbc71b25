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
            // Pixels are read straight from locked memory, locked as 32-bit ARGB whatever the
            // bitmap's own format, which lies in memory as BGRA. BitmapSource.Create copies the
            // buffer, so unlocking afterwards leaves the result intact.
            System.Drawing.Imaging.BitmapData bitmapData = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            System.Windows.Media.Imaging.BitmapSource bitmapSource;
            try
            {
                // The buffer size is Stride times Height. For example, a stride of 1200 over 300 rows
                // gives 360000 bytes.
                bitmapSource = System.Windows.Media.Imaging.BitmapSource.Create(
                bitmapData.Width,
                bitmapData.Height,
                bitmap.HorizontalResolution,
                bitmap.VerticalResolution,
                System.Windows.Media.PixelFormats.Bgra32,
                null,
                bitmapData.Scan0,
                bitmapData.Stride * bitmapData.Height,
                bitmapData.Stride);
            }
            finally
            {
                bitmap.UnlockBits(bitmapData);
            }

            return bitmapSource;
        }
    }
}
