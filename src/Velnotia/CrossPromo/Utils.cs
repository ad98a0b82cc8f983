/*
 * Cross-promotion helpers: one parses a hex colour, and the others load the promo image from the
 * persistent data folder into a sprite.
 */
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Velnotia.CrossPromo
{
    public static class Utils
    {
        /// <summary>
        /// "RRGGBB" or "#RRGGBB" to an opaque colour.
        /// </summary>
        public static Color HexStrToColor(string hex)
        {
            // All leading '#' are trimmed, since HexNumber accepts no prefix. "#FF8000" gives r 1,
            // g 128/255 ≈ 0.502 and b 0. Only the low six digits count, and more than eight digits
            // overflow.
            int rgb = int.Parse(hex.TrimStart('#'), NumberStyles.HexNumber);
            return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
        }

        public static string GetImagePath()
        {
            return Path.Combine(Application.persistentDataPath, "CrossPromoImage.png");
        }

        public static Sprite GetPromoSprite(string path = null)
        {
            Texture2D texture = new Texture2D(2, 2);
            // A missing file throws here; the sprite covers the whole texture with a centred
            // pivot.
            texture.LoadImage(File.ReadAllBytes(path ?? GetImagePath()));
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
    }
}
