// Stand-in for QRCoder.Xaml: draws QRCoder's module matrix into a WPF DrawingImage.
using System.Windows;
using System.Windows.Media;

namespace QRCoder.Xaml
{
    /// <summary>
    /// Renders QR code data as a WPF image: dark modules as black squares on a white ground.
    /// </summary>
    public class XamlQRCode
    {
        private readonly QRCodeData m_Data;

        public XamlQRCode(QRCodeData data)
        {
            m_Data = data;
        }

        /// <summary>
        /// Each module becomes a square of pixelsPerModule device-independent pixels.
        /// </summary>
        public DrawingImage GetGraphic(int pixelsPerModule)
        {
            var matrix = m_Data.ModuleMatrix;
            var size = matrix.Count * pixelsPerModule;
            var modules = new GeometryGroup();
            for (var y = 0; y < matrix.Count; y++)
            {
                for (var x = 0; x < matrix[y].Count; x++)
                {
                    if (matrix[y][x])
                    {
                        modules.Children.Add(new RectangleGeometry(new Rect(x * pixelsPerModule, y * pixelsPerModule, pixelsPerModule, pixelsPerModule)));
                    }
                }
            }

            var drawing = new DrawingGroup();
            drawing.Children.Add(new GeometryDrawing(Brushes.White, null, new RectangleGeometry(new Rect(0, 0, size, size))));
            drawing.Children.Add(new GeometryDrawing(Brushes.Black, null, modules));
            var image = new DrawingImage(drawing);
            image.Freeze();
            return image;
        }
    }
}
