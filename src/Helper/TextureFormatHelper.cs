/*
 * Returns the one texture format this helper supplies: RGBAHalf.
 */
namespace Helper
{
    using UnityEngine;

    public class TextureFormatHelper
    {

        public static TextureFormat TextureFormat()
        {
            return UnityEngine.TextureFormat.RGBAHalf;
        }
    }
}
