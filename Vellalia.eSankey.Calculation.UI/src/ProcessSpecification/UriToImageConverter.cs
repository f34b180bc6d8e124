/*
 * Turns a path relative to the assembly's Resources/Images folder into a BitmapImage loaded from a
 * fixed pack URI, frozen so that it is immutable and can be shared across threads.
 */
using System;
using System.Windows.Media.Imaging;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification
{
    public static class UriToImageConverter
    {
        private const string BaseUri = "pack://application:,,,/Vellalia.eSankey.Calculation.UI;component/Resources/Images/";

        public static BitmapImage Convert(string imageUri)
        {
            var resultImage = new BitmapImage(new Uri($"{BaseUri}{imageUri}", UriKind.Absolute));
            resultImage.Freeze();
            return resultImage;
        }
    }
}
