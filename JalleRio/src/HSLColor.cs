/*
 * Produces colors for cycling through a palette or shifting a color in HSL space, while steering
 * away from results that match a background color. The palette is built lazily into a static list
 * from a pipe-separated config value of hex codes, with an 18-color fallback. It stays cached
 * until Reset or CurrentList clears it. The palette overload of NextColor steps past the given
 * color, and the HSL overload shifts the color's components and repeats the shift while the result
 * stays near the background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace JalleRio
{
    public class HSLColor
    {
        /// <summary>
        /// Palette shared by all callers and threads; when it is null, the next palette NextColor
        /// call rebuilds it.
        /// </summary>
        private static List<Color> colorList = null;

        /// <summary>
        /// Colors produced so far in one chain of recursive HSL shifts on this thread; only the
        /// outermost call creates and clears it.
        /// </summary>
        [ThreadStatic]
        private static HashSet<int> shiftSeen;

        public static string CurrentList(DRANERELCfg cfg)
        {
            // Clearing colorList and then calling NextColor forces a rebuild from cfg, so the
            // pipe-joined codes reflect the current config or the fallback colors.
            colorList = null;
            Color tmpNext = NextColor(Color.Red, Color.White, cfg);
            string tmp = string.Empty;
            for (int i = 0; i < colorList.Count; i++)
            {
                if (tmp.Length > 0) tmp += "|";
                // Rebuilding from R, G and B gives an unnamed color, so ToHtml yields #RRGGBB
                // rather than a name such as Red; Substring(1) then drops the #.
                tmp += ColorTranslator.ToHtml(Color.FromArgb(colorList[i].R, colorList[i].G, colorList[i].B)).Substring(1);
            }
            return tmp;
        }

        public static void Reset() { colorList = null; }

        public static Color NextColor(Color color, Color backColor, DRANERELCfg cfg)
        {
            int matchIndex = -1;
            if (colorList == null)
            {
                colorList = new List<Color>();
                if (cfg != null && cfg.GetStr(CfgItem.cyclecolors).Length > 0)
                {
                    string[] tmpColors = DRANERELStrings.SplitPipes(cfg.GetStr(CfgItem.cyclecolors));
                    // Entries are hex codes without #; any entry ColorTranslator cannot parse
                    // throws and is skipped.
                    foreach (string newColor in tmpColors)
                    {
                        try
                        {
                            Color newTmpColor = ColorTranslator.FromHtml("#" + newColor);
                            colorList.Add(newTmpColor);
                        }
                        catch (Exception) { }
                    }                    
                }
                // Used when cfg is null, when the config value is empty, or when no entry parsed.
                if (colorList.Count == 0)
                {
                    colorList.Add(Color.Blue);
                    colorList.Add(Color.Red);
                    colorList.Add(Color.Green);
                    colorList.Add(Color.Orange);
                    colorList.Add(Color.DarkMagenta);
                    colorList.Add(Color.Gold);
                    colorList.Add(Color.Navy);
                    colorList.Add(Color.OrangeRed);
                    colorList.Add(Color.DarkGreen);
                    colorList.Add(Color.Tomato);
                    colorList.Add(Color.MediumSlateBlue);
                    colorList.Add(Color.Yellow);
                    colorList.Add(Color.DarkTurquoise);
                    colorList.Add(Color.DarkRed);
                    colorList.Add(Color.Lime);
                    colorList.Add(Color.Chocolate);
                    colorList.Add(Color.Fuchsia);
                    colorList.Add(Color.Olive);
                }
            }

            if (colorList.Count == 0) return color;

            for (int i = 0; i < colorList.Count; i++)
            {
                if (color == colorList[i])
                {
                    matchIndex = i;
                    break;
                }
            }

            if (matchIndex == -1)
            {
                // Picks the entry with the smallest sum of absolute R, G and B differences, and
                // ties go to the earlier entry. For example, 250,10,10 scores 25 against Red and
                // 505 against Blue.
                int closestVal = Int32.MaxValue;
                for (int i = 0; i < colorList.Count; i++)
                {
                    int tmpVal = Math.Abs(color.R - colorList[i].R) + Math.Abs(color.G - colorList[i].G) + Math.Abs(color.B - colorList[i].B);
                    if (tmpVal < closestVal)
                    {
                        closestVal = tmpVal;
                        matchIndex = i;
                    }
                }
            }
            // Steps to the following entry and wraps from the last back to index 0. With the
            // fallback list, Color.Red at index 1 yields Green, and Olive at index 17 yields Blue.
            matchIndex++;
            if (matchIndex >= colorList.Count) matchIndex = 0;

            // If that entry is within 10 of the background on every channel, it is skipped once;
            // the entry after it is returned without being checked against the background.
            if (Math.Abs(colorList[matchIndex].R - backColor.R) < 10 && Math.Abs(colorList[matchIndex].G - backColor.G) < 10 && Math.Abs(colorList[matchIndex].B - backColor.B) < 10)
            {
                matchIndex++;
                if (matchIndex >= colorList.Count) matchIndex = 0;
            }
            return colorList[matchIndex];
        }

        public static Color NextColor(Color color, double hueChange, double saturationChange, double luminosityChange, Color backColor)
        {
            HSL newHSL = RGB2HSL(color);
            double newHue = newHSL.H;
            double newSat = newHSL.S;
            double newLum = newHSL.L;

            // Each change applies only when it is non-zero and strictly between -1 and 1. Sums
            // outside 0–1 wrap by one, so a hue of 0.9 shifted by 0.2 becomes 0.1. The switch
            // exists only so break can skip the step.
            switch (true)
            {
                case true:
                    {
                        if (hueChange == 0 || hueChange <= -1 || hueChange >= 1) break;
                        newHue += hueChange;
                        if (newHue > 1) newHue--;
                        if (newHue < 0) newHue++;
                        newHSL.H = newHue;
                        break;
                    }
            }

            switch (true)
            {
                case true:
                    {
                        if (saturationChange == 0 || saturationChange <= -1 || saturationChange >= 1) break;
                        newSat += saturationChange;
                        if (newSat > 1) newSat--;
                        if (newSat < 0) newSat++;
                        newHSL.S = newSat;
                        break;
                    }
            }

            switch (true)
            {
                case true:
                    {
                        if (luminosityChange == 0 || luminosityChange <= -1 || luminosityChange >= 1) break;
                        newLum += luminosityChange;
                        if (newLum > 1) newLum--;
                        if (newLum < 0) newLum++;
                        newHSL.L = newLum;
                        break;
                    }
            }

            Color newColor = HSL2RGB(newHSL);
            // Applies the same shift again while the result has every channel within 5 of the
            // background and has not been produced before in this chain.
            if (Math.Abs(newColor.R - backColor.R) < 5 && Math.Abs(newColor.G - backColor.G) < 5 && Math.Abs(newColor.B - backColor.B) < 5)
            {
                // The outermost call owns the set and nulls it in finally, even on an exception.
                // Add returns false for a repeated color, which ends the recursion when the shifts
                // cycle.
                bool outer = shiftSeen == null;
                if (outer) shiftSeen = new HashSet<int>();
                try
                {
                    if (shiftSeen.Add(newColor.ToArgb())) newColor = NextColor(newColor, hueChange, saturationChange, luminosityChange, backColor);
                }
                finally
                {
                    if (outer) shiftSeen = null;
                }
            }

            return newColor;
        }

        /// <summary>
        /// Hue is scaled from degrees to 0–1 to match HSL2RGB, while brightness and saturation are
        /// already 0–1; alpha is dropped.
        /// </summary>
        public static HSL RGB2HSL(Color color)
        {
            HSL hsl = new HSL();
            hsl.H = color.GetHue() / 360.0;
            hsl.L = color.GetBrightness();
            hsl.S = color.GetSaturation();
            return hsl;
        }

        public static Color HSL2RGB(HSL hsl)
        {
            double r = 0, g = 0, b = 0;
            double temp1, temp2;
            double[] temp = new double[3];

            // Luminosity of 0 or less gives black, and zero saturation gives a gray of L.
            // Otherwise hue is offset by a third for red and lowered by a third for blue, wrapped
            // into 0–1, and each channel is read from four hue segments. For H=0, S=1, L=0.5:
            // temp2=1 and temp1=0, red gets temp2, and green and blue get temp1, giving 255,0,0.
            if (hsl.L > 0)
            {
                if (hsl.S == 0)
                    r = g = b = hsl.L;
                else
                {
                    temp2 = ((hsl.L <= 0.5) ? hsl.L * (1.0 + hsl.S) : hsl.L + hsl.S - (hsl.L * hsl.S));
                    temp1 = 2.0 * hsl.L - temp2;
                    temp[0] = hsl.H + (1.0 / 3.0);
                    temp[1] = hsl.H;
                    temp[2] = hsl.H - (1.0 / 3.0);
                    double[] rgb = new double[3];

                    for (int i = 0; i < 3; i++)
                    {
                        if (temp[i] < 0)
                            temp[i]++;
                        if (temp[i] > 1)
                            temp[i]--;

                        if (6.0 * temp[i] < 1)
                            rgb[i] = temp1 + (temp2 - temp1) * temp[i] * 6.0;
                        else if (2.0 * temp[i] < 1)
                            rgb[i] = temp2;
                        else if (3.0 * temp[i] < 2)
                            rgb[i] = (temp1 + (temp2 - temp1) * ((2.0 / 3.0) - temp[i]) * 6.0);
                        else
                            rgb[i] = temp1;
                    }
                    r = rgb[0];
                    g = rgb[1];
                    b = rgb[2];
                }
            }
            // Channels are truncated rather than rounded, and the result is opaque.
            return Color.FromArgb((int)(255 * r), (int)(255 * g), (int)(255 * b));
        }
    }
}
