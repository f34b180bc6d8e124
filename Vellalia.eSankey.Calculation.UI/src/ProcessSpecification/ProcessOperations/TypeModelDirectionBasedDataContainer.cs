/*
 * Holds a description and a bitmap that is loaded once, at construction, from an image URI through
 * UriToImageConverter; both are read-only afterwards.
 */
using System;
using System.Windows.Media.Imaging;

namespace Vellalia.eSankey.Calculation.UI.ProcessSpecification.ProcessOperations
{
    public class TypeModelDirectionBasedDataContainer
    {
        public TypeModelDirectionBasedDataContainer(String description, String imageUri)
        {
            Description = description;
            Image = UriToImageConverter.Convert(imageUri);
        }

        public String Description { get; }
        public BitmapImage Image { get; }
    }
}
