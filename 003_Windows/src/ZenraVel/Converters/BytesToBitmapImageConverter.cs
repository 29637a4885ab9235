/*
 * Turns a byte array from a binding into a WinUI BitmapImage. Convert returns an empty image at
 * once and fills it in the background, so the bound control shows the picture when decoding
 * finishes.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Runtime.InteropServices.WindowsRuntime;
using Windows.Storage.Streams;
using WinRT;

namespace ZenraVel.Converters
{
    public class BytesToBitmapImageConverter : Microsoft.UI.Xaml.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, string language)
        {
            // Null, non-byte-array values and empty arrays all yield null, so no image is shown.
            if (value is byte[] bytes && bytes.Length > 0)
            {
                var target = new BitmapImage();
                // Not awaited, because a converter must return synchronously.
                LoadAsync(target, bytes);
                return target;
            }
            return null;
        }

        private async void LoadAsync(BitmapImage target, byte[] bytes)
        {
            try
            {
                using var ms = new InMemoryRandomAccessStream();
                await ms.WriteAsync(bytes.AsBuffer());
                // Writing leaves the stream position at the end, so it must be rewound before the
                // image reads it.
                ms.Seek(0);
                await target.SetSourceAsync(ms);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The conversion is one-way only.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, string language)
        {
            throw new NotSupportedException();
        }
    }
}
