/*
 * Pairs a captured BitmapImage with the local time it was wrapped, in the current culture's long
 * time pattern, and takes its display size from the image.
 */
using System;
using System.Windows.Media.Imaging;

namespace JanusViewModels
{
    public class LiveViewScreenshot
    {
        public LiveViewScreenshot(BitmapImage image)
        {
            Image = image;
            Timestamp = DateTime.Now.ToLongTimeString();
        }

        public int Height 
        {
            // Reserves 50 extra pixels below the image, so a 480-pixel-high image reports 530.
            get { return Image.PixelHeight + 50; }
        }
        public BitmapImage Image { get; private set; }
        public string Timestamp { get; private set; }
        public int Width 
        {
            get { return Image.PixelWidth; }
        }
    }
}
