/*
 * Builds HTML fragments: default table attributes, &nbsp; fillers for blank cells, merged
 * attributes for table and body tags, and font markup taken from a Font. TableTag and BodyTag
 * split a tag into its fixed start, its attribute text and the rest from '>'. They then either
 * insert the given attributes whole or feed them through nextAttr one name=value pair at a time.
 * Unknown names are appended, and names already present are overwritten by replaceAttr.
 */
using System.Drawing;
using System;

namespace JalleRio
{
    public class HTML
    {
        public static string DefaultTableAttr()
        {
            return " border=1 cellpadding=2 cellspacing=0";
        }

        public static string CheckBlank(string tmp)
        {
            if (tmp.Trim().Length == 0) return "&nbsp;";
            return tmp;
        }

        public static string CheckBlankTabs(string tmp)
        {
            if (tmp.Length == 0) return "&nbsp;";

            // Fills empty fields in tab-separated text. Two passes are needed because Replace does
            // not rescan its own output: a run of three tabs gets &nbsp; only in its first gap
            // after one pass, and in both gaps after the second.
            tmp = tmp.Replace("\t\t", "\t&nbsp;\t").Replace("\t\t", "\t&nbsp;\t");
            if (tmp.Substring(tmp.Length - 1) == "\t") tmp += "&nbsp;";
            if (tmp.Substring(0, 1) == "\t") tmp = "&nbsp;" + tmp;

            return tmp;
        }

        /// <summary>
        /// Expects tag to begin with the six characters of an opening table tag, and an empty
        /// tableAttr returns tag unchanged. Without a '&gt;', everything after the first six
        /// characters is treated as attributes and nothing follows them.
        /// </summary>
        public static string TableTag(string tag, string tableAttr)
        {
            if (tableAttr.Length == 0) return tag;
            string startTag = tag.Substring(0, 6);
            int end = tag.IndexOf('>');
            string endTag = string.Empty;
            if (end > -1) endTag = tag.Substring(end);
            string attr = string.Empty;
            if (end > 6) attr = tag.Substring(6, end - 6);
            else if (end == -1 && tag.Length > 7) attr = tag.Substring(6);

            if (attr.Trim().Length == 0)
            {
                attr = tableAttr;
                if (attr[0] != ' ') attr = " " + attr;
            }
            else
            {
                string tmpAttr = tableAttr;
                string name, value;
                // A name counts as present when it occurs anywhere in attr, compared
                // case-insensitively; otherwise it is appended. For tag <table width=100%> and
                // tableAttr border=1, the result is <table width=100% border=1>.
                while (nextAttr(ref tmpAttr, out name, out value))
                {
                    end = attr.ToUpper().IndexOf(name.ToUpper());
                    if (end == -1)
                        attr += " " + name + "=" + value;
                    else
                        attr = replaceAttr(attr, name, value, end);
                }
            }
            return startTag + attr + endTag;
        }

        /// <summary>
        /// pos is where name starts in attr and '=' must follow it directly, so begin is the first
        /// character of the old value. A quoted value ends after its closing quote, and an unquoted
        /// one ends at the next space. When the value runs to the end of attr, everything from
        /// begin on is replaced. For example, in ' border=0 width=5' with name border at 1, begin
        /// is 8, and value 1 gives ' border=1 width=5'.
        /// </summary>
        private static string replaceAttr(string attr, string name, string value, int pos)
        {
            int begin = pos + name.Length + 1;
            int end = -1;
            char tmp = attr[begin];
            switch (tmp)
            {
                case '"':
                case '\'':
                    end = attr.IndexOf(tmp, begin + 2);
                    if (end > -1)
                    {
                        if (end == attr.Length - 1)
                            end = -1;
                        else
                            end++;
                    }
                    break;
                default:
                    end = attr.IndexOf(" ", begin + 1);
                    break;
            }

            if (end == -1)
            {
                return attr.Substring(0, begin) + value;
            }
            else
                return attr.Substring(0, begin) + value + attr.Substring(end);
        }

        /// <summary>
        /// Takes the first name=value pair off the front of str and leaves the rest for the next
        /// call; it returns false when '=' is missing, first or last. Quoted values keep their
        /// quotes. From border=1 cellpadding=2 it returns border and 1, then cellpadding and 2 with
        /// str empty, then false.
        /// </summary>
        private static bool nextAttr(ref string str, out string name, out string value)
        {
            int begin = str.IndexOf('=');
            if (begin > 0 && begin < str.Length - 1)
            {
                name = str.Substring(0, begin);
                char tmp = str[begin + 1];
                int end = -1;
                switch (tmp)
                {
                    case '"':
                    case '\'':
                        end = str.IndexOf(tmp, begin + 2);
                        if (end > -1)
                            if (end == str.Length - 1)
                                end = -1;
                            else
                                end++;
                        break;
                    default:
                        end = str.IndexOf(' ', begin + 1);
                        break;
                }
                if (end > -1)
                {
                    value = str.Substring(begin + 1, end - begin - 1);
                    str = str.Substring(end + 1);
                }
                else
                {
                    value = str.Substring(begin + 1);
                    str = string.Empty;
                }
                return true;
            }
            else
            {
                name = string.Empty;
                value = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Same merge as TableTag, but the body tag starts at begin in tag. startTag keeps
        /// everything before it plus the five characters &lt;body.
        /// </summary>
        public static string BodyTag(string tag, int begin, string bodyAttr)
        {
            if (bodyAttr.Length == 0) return tag;
            string startTag = tag.Substring(0, begin + 5);
            int end = tag.IndexOf(">", begin);
            string endTag = string.Empty;
            if (end > 0) endTag = tag.Substring(end);
            string attr = string.Empty;
            if (end > begin + 5) attr = tag.Substring(begin + 5, end - begin - 5);
            else if (end == -1 && tag.Length > begin + 6) attr = tag.Substring(begin + 5);

            if (attr.Trim().Length == 0)
            {
                attr = bodyAttr;
                if (attr[0] != ' ') attr = " " + attr;
            }
            else
            {
                string tmpAttr = bodyAttr;
                string name = string.Empty;
                string value = string.Empty;
                while (nextAttr(ref tmpAttr, out name, out value))
                {
                    end = attr.ToUpper().IndexOf(name.ToUpper());
                    if (end == -1)
                        attr += " " + name + "=" + value;
                    else
                        attr = replaceAttr(attr, name, value, end);
                }
            }
            return startTag + attr + endTag;
        }

        public static void BuildFontString(ref string beginTag, ref string endTag, Font font, Color? fontColor = null)
        {
            if (fontColor == null)
                beginTag = string.Format("<font face=\"{0}\"", font.Name);
            else
                beginTag = string.Format("<font face=\"{0}\" color=\"{1}\"", font.Name, ColorTranslator.ToHtml(fontColor.Value));

            // Maps point size to HTML font sizes: under 9 gives 2, 9 to under 14 keeps the default
            // with no size, and from 14, 20, 48 and 72 it gives 4, 5, 6 and 7.
            if (font.Size < 9)
                beginTag += " size=2>";
            else if (font.Size < 14)
                beginTag += ">";
            else if (font.Size < 20)
                beginTag += " size=4>";
            else if (font.Size < 48)
                beginTag += " size=5>";
            else if (font.Size < 72)
                beginTag += " size=6>";
            else
                beginTag += " size=7>";


            // Each style tag opens after the previous one and its closer is prepended to endTag,
            // so the tags nest. A 12 point bold italic font with an empty endTag gives <font
            // face=...><b><i> and </i></b></font>. Text already in endTag lands just before
            // </font>.
            if (font.Bold)
            {
                beginTag += "<b>";
                endTag = "</b>" + endTag;
            }
            if (font.Italic)
            {
                beginTag += "<i>";
                endTag = "</i>" + endTag;
            }
            if (font.Underline)
            {
                beginTag += "<u>";
                endTag = "</u>" + endTag;
            }
            if (font.Strikeout)
            {
                beginTag += "<strike>";
                endTag = "</strike>" + endTag;
            }
            endTag = endTag + "</font>";

        }
    }
}
