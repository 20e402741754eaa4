/*
 * Builds a priority-sorted list of highlight colours from a pipe-separated configuration string of
 * hex colour and hex priority pairs, giving each pair a fixed bit mask by its position.
 * GetColorForRTFValue returns the colour of the first sorted entry whose mask matches a status
 * value. DeterminForeColorForVisibility swaps a text colour for white or black when it would blend
 * with its background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Globalization;

namespace JalleRio
{
	public class RTFColors
	{
        /// <summary>
        /// Position of the pair in the configuration string; it is kept after sorting.
        /// </summary>
        public int Index;
		public Color ItemColor;
		public int Priority;
		/// <summary>
		/// Mask from itemBits for Index. It is zero for index 0 and for any index above 11.
		/// </summary>
		public int RtfBits;

		public RTFColors(int index, Color color, int priority, int rtfBits)
		{
            Index = index;
			ItemColor = color;
			Priority = priority;
			RtfBits = rtfBits;
		}

		/// <summary>
		/// Pairs are read two at a time, so a trailing odd element is dropped. "FF0000|2|00FF00|1"
		/// gives index 0 red, priority 2, mask 0, and index 1 green, priority 1, mask 15; sorting
		/// puts green first. OrderBy is stable, so equal priorities keep configuration order.
		/// </summary>
		public static List<RTFColors> GetRTFColorList(HSICfg cfg)
		{
			string[] arrIn = cfg.GetStr(CfgItem.rtcolors).Split(new[] { '|' });
			List<RTFColors> rtfList = new List<RTFColors>();
			for (int i = 0; i < arrIn.Length / 2; i++)
			{
				rtfList.Add(new RTFColors(i, itemColor(arrIn[i * 2]), itemPriority(arrIn[(i * 2) + 1]), itemBits(i)));
			}
			return rtfList.OrderBy(x => x.Priority).ToList();
		}

        public static Color GetColorForRTFValue(int rtfValue, HSICfg cfg)
        {
            // Rereads and reparses the configuration on every call.
            List<RTFColors> rtfList = RTFColors.GetRTFColorList(cfg);
            return GetColorForRTFValue(rtfValue, rtfList);
        }

        /// <summary>
        /// A value of zero, or one matching no entry, gets the colour of the first entry
        /// after sorting. An empty list throws.
        /// </summary>
        public static Color GetColorForRTFValue(int rtfValue, List<RTFColors> rtfList)
        {
            if (rtfValue == 0)
            {
                return rtfList[0].ItemColor;
            }

            // Starts at 0 because sorting can put a bit-carrying slot first; the first match in priority order wins.
            for (int i = 0; i < rtfList.Count; i++)
            {
                if (HSIMath.AnyBitIsSet(rtfValue, rtfList[i].RtfBits))
                {
                    return rtfList[i].ItemColor;
                }
            }
            return rtfList[0].ItemColor; 

        }

		/// <summary>
		/// There is no try/catch here, so any error FromHtml raises on a malformed value reaches
		/// the caller of GetRTFColorList.
		/// </summary>
		private static Color itemColor(string hexColor)
		{
			return ColorTranslator.FromHtml("#" + hexColor);
		}

		private static int itemPriority(string hexPriority)
		{
			try
			{
				return Int32.Parse(hexPriority, NumberStyles.HexNumber);
			}
			catch (Exception)
			{
				return 1;
			}
		}

        private static int itemBits(int index)
        {
            // The masks do not overlap. Indexes 1 and 2 cover four bits each (bits 0-3 and 4-7),
            // and indexes 3 to 11 cover two bits each, up to bit 25.
            switch(index)
            {
                case 1:
                    return 15;

                case 2:
                    return 240;

                case 3:
                    return 768;

                case 4:
                    return 3072;

                case 5:
                    return 12288;

                case 6:
                    return 49152;

                case 7:
                    return 196608;

                case 8:
                    return 786432;

                case 9:
                    return 3145728;

                case 10:
                    return 12582912;

                case 11:
                    return 50331648;

                default:
                    return 0;
            }
        }

        /// <summary>
        /// Brightness 135 splits dark from light. If both colours are dark the result is white, and
        /// if both are light it is black. If one is dark and one light, the colour is kept unless
        /// the two are within 90; then a light fore colour becomes white and a dark one black. For
        /// example, fore 140 and back 100 differ by 40, so the result is white.
        /// </summary>
        public static Color DeterminForeColorForVisibility(Color backColor, Color foreColor)
        {
            int frBright = Brightness(foreColor);
            int baBright = Brightness(backColor);

            if (frBright < 135 && baBright < 135)
            {
                foreColor = Color.White;
            }
            else if (frBright >= 135 && baBright >= 135)
            {
                foreColor = Color.Black;
            }
            else if (Math.Abs(frBright - baBright) < 90)
            {
                if (frBright >= 135)
                    foreColor = Color.White;
                else
                    foreColor = Color.Black;
            }
            return foreColor;
        }

        /// <summary>
        /// The weights sum to 1, so white gives 255 and black gives 0. Pure red gives
        /// sqrt(255*255*0.241), which is truncated to 125.
        /// </summary>
        private static int Brightness(Color c)
        {
            return (int)Math.Sqrt(
               c.R * c.R * .241 +
               c.G * c.G * .691 +
               c.B * c.B * .068);
        }
	}
}
