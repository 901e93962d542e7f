using System.IO;
using System.Windows.Media.Imaging;
using QRCoder;

namespace PCOptimizer.Utils
{
    public static class QrCodeGenerator
    {
        /// <summary>把文本生成为指定大小的二维码图片</summary>
        public static BitmapImage GenerateQrCode(string text, int width, int height)
        {
            using QRCodeGenerator generator = new();
            using QRCodeData data = generator.CreateQrCode(text, QRCodeGenerator.ECCLevel.Q);
            BitmapImage image = new();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.DecodePixelWidth = width;
            image.DecodePixelHeight = height;
            image.StreamSource = new MemoryStream(new PngByteQRCode(data).GetGraphic(10));
            image.EndInit();
            image.Freeze();
            return image;
        }
    }
}
