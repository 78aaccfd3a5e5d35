/*
 * Caches BitmapImage objects by filename in a static dictionary, so repeated calls with the same
 * string return the instance built first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace MinnesotaWhist
{
    public class ImageLoader
    {
        private static Dictionary<string, BitmapImage> g_dictImages;

        static ImageLoader()
        {
            g_dictImages = new Dictionary<string, BitmapImage>();
        }

        public static BitmapImage LoadImage(string sFilename)
        {
            if(g_dictImages.ContainsKey(sFilename))
            {
                return g_dictImages[sFilename];
            }

            // The key is the raw string, so two different spellings of one path build two images.
            var oImage = new BitmapImage(new Uri(sFilename, UriKind.RelativeOrAbsolute));
            g_dictImages[sFilename] = oImage;
            return oImage;
        }
    }
}
