// Part of the EvoPdf stand-in (an HTML renderer): the text a browser shows of a page, in page order.
// Comments, scripts, styles and the head are dropped; block elements start a new paragraph.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace EvoPdf
{
    static class VisibleText
    {
        static readonly Regex Hidden = new Regex(@"<!--.*?-->|<(script|style|head|title|noscript)\b.*?</\1\s*>",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);
        static readonly Regex Space = new Regex(@"\s+");
        static readonly Regex Block = new Regex(@"</?(p|div|br|hr|h[1-6]|ul|ol|li|dl|dt|dd|table|tr|pre|blockquote|section|article|header|footer|nav|main|form|body|html)\b[^>]*>",
            RegexOptions.IgnoreCase);
        static readonly Regex Cell = new Regex(@"<(td|th)\b[^>]*>", RegexOptions.IgnoreCase);
        static readonly Regex Tag = new Regex(@"<[^>]*>");

        public static List<string> Paragraphs(string html)
        {
            string text = Space.Replace(Hidden.Replace(html, " "), " ");
            text = Tag.Replace(Cell.Replace(Block.Replace(text, "\n"), " "), "");
            return text.Split('\n')
                .Select(paragraph => Space.Replace(WebUtility.HtmlDecode(paragraph), " ").Trim())
                .Where(paragraph => paragraph.Length > 0)
                .ToList();
        }
    }
}
