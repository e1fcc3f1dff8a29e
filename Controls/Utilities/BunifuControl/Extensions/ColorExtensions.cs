using System.Drawing;


namespace Utilities.BunifuControl.Extensions
{
    public static class ColorExtensions
    {
        /// <summary>
        /// Lightens a color by X%.
        /// </summary>
        public static Color LightenBy(this Color color, int percent) => ChangeColorBrightness(color, (float)(percent / 100.0));

        /// <summary>
        /// Darkens a color by X%.
        /// </summary>
        public static Color DarkenBy(this Color color, int percent) => ChangeColorBrightness(color, (float)(-1 * percent / 100.0));
       
        /// <summary>
        /// Changes the brightness of a color by a correction factor, making it lighter or darker.
        /// </summary>
        public static Color ChangeColorBrightness(Color color, float correctionFactor)
        {
            float red = color.R, green = color.G, blue = color.B;
            var isNegative = correctionFactor < 0;

            if (isNegative)
            {
                // A negative factor becomes a scale toward black, so -0.2 gives 0.8 and a channel
                // of 200 becomes 160.
                correctionFactor = 1 + correctionFactor;
                red *= correctionFactor;
                green *= correctionFactor;
                blue *= correctionFactor;
            }
            else
            {
                // Each channel moves the given fraction of its distance to 255, so 100 with factor
                // 0.5 becomes 177.5.
                red = (255 - red) * correctionFactor + red;
                green = (255 - green) * correctionFactor + green;
                blue = (255 - blue) * correctionFactor + blue;
            }

            // The int cast truncates, so 177.5 becomes 177. Factors outside -1 to 1 push channels
            // past 0 to 255, and Color.FromArgb rejects those.
            return Color.FromArgb(color.A, (int)red, (int)green, (int)blue);
        }
    }
}
