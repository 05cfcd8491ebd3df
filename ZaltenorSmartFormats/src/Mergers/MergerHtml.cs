/*
 * Merges two HTML documents into one UTF-8 page. Each input is loaded into an MSHTML document
 * after conditional comments and OBJECT blocks are removed, and each body is copied into its own
 * div inside a fresh shell document, with a BR between the two. Each source's style sheets are
 * carried into a new sheet of the shell: plain tag rules are limited to their own page through a
 * generated class, and selectors that clash with rules already present are renamed along with the
 * matching elements. The shell's outer HTML is written as the result.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using mshtml;

namespace Zaltenor.SmartFormats.Mergers
{
    public class MergerHtml : MergerBase
    {
        /// <summary>
        /// Win32 call that writes the short form of a path into the buffer; GetValidURLForFile uses
        /// it to build file URLs.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern int GetShortPathName([MarshalAs(UnmanagedType.LPTStr)] string path, [MarshalAs(UnmanagedType.LPTStr)] StringBuilder shortPath, int shortPathLength);

        /// <summary>
        /// Pairs used by RestoreMarkup: each key found in the HTML is replaced by its value.
        /// </summary>
        private Dictionary<string, string> saved_preprocessor = new Dictionary<string, string>();

        /// <summary>
        /// DoWork reads the "Title" property from these defaults for the merged page's title.
        /// </summary>
        public MergerHtml()
        {
            this.Properties = Factory.DefaultProperties("html");
        }

        public override IConvData Merge(IConvData doc1, IConvData doc2)
        {
            IConvData convData = null;
            // Both inputs are fully read and parsed before any output is written.
            IHTMLDocument2 htmlDoc1 = MergerHtml.Load(doc1);
            IHTMLDocument2 htmlDoc2 = MergerHtml.Load(doc2);
            MemoryStream memoryStream = new MemoryStream();
            StreamWriter writer = new StreamWriter(memoryStream, Encoding.UTF8);
            this.DoWork(htmlDoc1, htmlDoc2, writer);
            // The source documents are closed only after DoWork has copied their content and
            // styles.
            htmlDoc2.close();
            htmlDoc1.close();
            htmlDoc2 = null;
            htmlDoc1 = null;
            return ConvData.CreateFromStream(memoryStream);
        }

        public static string LoadToString(string fileName)
        {
            string result = string.Empty;
            StreamReader streamReader = null;
            string validURLForFile = MergerHtml.GetValidURLForFile(fileName);
            using (WebClient webClient = new WebClient())
            {
                // The file URL from GetValidURLForFile is read through WebClient.
                streamReader = new StreamReader(webClient.OpenRead(validURLForFile));
                using (streamReader)
                {
                    result = streamReader.ReadToEnd();
                }
            }
            return result;
        }

        public static string LoadToString(IConvData data)
        {
            StreamReader streamReader = null;
            if ((data.Status & ConvDataState.Stream) != 0)
            {
                // The reader detects the encoding from a byte order mark. Disposing it below also
                // closes the document's stream.
                streamReader = new StreamReader(data.Stream, true);
            }
            else
            {
                // Documents held as files go through the URL-based overload.
                return MergerHtml.LoadToString(data.FileName);
            }
            string result = string.Empty;
            using (streamReader)
            {
                result = streamReader.ReadToEnd();
            }
            return result;
        }

        public static IHTMLDocument2 Load(IConvData data)
        {
            IHTMLDocument2 iHTMLDocument = null;
            string html = MergerHtml.LoadToString(data);
            iHTMLDocument = MergerHtml.HtmlFromString(html);
            return iHTMLDocument;
        }

        public static string GetValidURLForFile(string htmlFile)
        {
            StringBuilder stringBuilder = new StringBuilder(htmlFile.Length * 2);
            MergerHtml.GetShortPathName(htmlFile, stringBuilder, stringBuilder.Capacity);
            return "file://" + stringBuilder.ToString();
        }

        /// <summary>
        /// Writes the HTML into a temporary MSHTML document and maps the charset it reports to an
        /// Encoding. It returns null when that name is not a known encoding, and the document is
        /// closed either way.
        /// </summary>
        public static Encoding DetectHtmlStringEncoding(string html)
        {
            Encoding result = null;
            IHTMLDocument2 ihtmldocument = new HTMLDocumentClass();
            ihtmldocument.write(new object[]
            {
                html
            });
            if (ihtmldocument != null)
            {
                try
                {
                    result = Encoding.GetEncoding(ihtmldocument.charset);
                }
                catch
                {
                }
                finally
                {
                    ihtmldocument.close();
                    ihtmldocument = null;
                }
            }
            return result;
        }

        /// <summary>
        /// The first chunk decides the encoding: an FF FE mark means UTF-16, EF BB BF means UTF-8,
        /// and anything else uses the system code page. The mark bytes are skipped. One decoder
        /// reads all chunks, so a character split between two chunks stays whole. Any error
        /// returns null.
        /// </summary>
        public static string HtmlStringFromFile(string filename)
        {
            WebResponse response = null;
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                byte[] buffer = new byte[8192];
                string validURLForFile = MergerHtml.GetValidURLForFile(filename);
                // The file is read through a WebRequest on its file URL, in 8192-byte chunks.
                WebRequest webRequest = WebRequest.Create(validURLForFile);
                response = webRequest.GetResponse();
                Stream responseStream = response.GetResponseStream();
                int count = 0;
                Encoding encoding = null;
                Decoder decoder = null;
                do
                {
                    count = responseStream.Read(buffer, 0, buffer.Length);
                    int bomLength = 0;
                    if (count != 0)
                    {
                        // Only the first chunk sets the encoding and bomLength; later chunks start
                        // at offset 0. A first chunk of 8192 bytes that begins EF BB BF is decoded
                        // from offset 3, which is 8189 bytes.
                        if (encoding == null)
                        {
                            if (count >= 2 && buffer[0] == 255 && buffer[1] == 254)
                            {
                                encoding = Encoding.Unicode;
                                bomLength = 2;
                            }
                            else if (count >= 3 && buffer[0] == 239 && buffer[1] == 187 && buffer[2] == 191)
                            {
                                encoding = Encoding.UTF8;
                                bomLength = 3;
                            }
                            else
                            {
                                encoding = Encoding.Default;
                            }
                            decoder = encoding.GetDecoder();
                        }
                        char[] chars = new char[decoder.GetCharCount(buffer, bomLength, count - bomLength)];
                        stringBuilder.Append(chars, 0, decoder.GetChars(buffer, bomLength, count - bomLength, chars, 0));
                    }
                }
                while (count > 0);
                return stringBuilder.ToString();
            }
            catch
            {
            }
            finally
            {
                // The response is closed on both the success and the error path.
                if (response != null)
                {
                    response.Close();
                }
            }
            return null;
        }

        /// <summary>
        /// Two passes: comments of the form &lt;!--[ ... ]--&gt; first, then &lt;![ ... ]&gt;
        /// blocks.
        /// </summary>
        public static string HtmlStripVml(string html)
        {
            html = MergerHtml.RemoveMarkup(html, "<!--[", "]-->");
            html = MergerHtml.RemoveMarkup(html, "<![", "]>");
            return html;
        }

        internal static IHTMLDocument2 HtmlFromString(string html)
        {
            // Conditional markup and OBJECT blocks are removed before MSHTML parses the text, so
            // they never reach the document the merge reads.
            string stripped = MergerHtml.HtmlStripVml(html);
            stripped = MergerHtml.RemoveMarkup(stripped, "<OBJECT", "</OBJECT>");
            IHTMLDocument2 ihtmldocument = new HTMLDocumentClass();
            ihtmldocument.write(new object[]
            {
                stripped
            });
            return ihtmldocument;
        }

        /// <summary>
        /// Removes every case-insensitive span from begin through end, searching again from the
        /// same index after each removal. When no full end marker follows, the end marker minus its
        /// last character is tried; for "]--&gt;" that is "]--". After the 4-second budget, the
        /// text is returned as far as it has been processed.
        /// </summary>
        private static string RemoveMarkup(string html, string begin, string end)
        {
            HangGuardTime hangGuardTime = new HangGuardTime(4f);
            try
            {
                int beginIndex = 0;
                do
                {
                    beginIndex = html.IndexOf(begin, beginIndex, StringComparison.InvariantCultureIgnoreCase);
                    if (beginIndex != -1)
                    {
                        int endIndex = beginIndex;
                        // The end marker is searched from the start of the match, so text between
                        // two begin markers is removed together.
                        endIndex = html.IndexOf(end, endIndex, StringComparison.InvariantCultureIgnoreCase);
                        if (endIndex != -1)
                        {
                            html = html.Remove(beginIndex, endIndex - beginIndex + end.Length);
                        }
                        else
                        {
                            endIndex = beginIndex;
                            string shortEnd = end.Remove(end.Length - 1);
                            endIndex = html.IndexOf(shortEnd, endIndex, StringComparison.InvariantCultureIgnoreCase);
                            if (endIndex != -1)
                            {
                                html = html.Remove(beginIndex, endIndex - beginIndex + shortEnd.Length);
                            }
                            // Moving past a match that was not removed keeps the loop from finding
                            // the same begin again.
                            else
                            {
                                beginIndex++;
                            }
                        }
                    }
                    // Checked once per pass, so the time limit applies whether or not anything was
                    // removed.
                    hangGuardTime.HangAssert();
                }
                while (beginIndex != -1);
            }
            catch (HangGuardException)
            {
            }
            return html;
        }

        /// <summary>
        /// Applies every pair in saved_preprocessor as a plain text replacement, in the
        /// dictionary's enumeration order.
        /// </summary>
        private string RestoreMarkup(string html)
        {
            foreach (KeyValuePair<string, string> keyValuePair in this.saved_preprocessor)
            {
                html = html.Replace(keyValuePair.Key, keyValuePair.Value);
            }
            return html;
        }

        protected void DoWork(IHTMLDocument2 doc1, IHTMLDocument2 doc2, StreamWriter writer)
        {
            IHTMLDocument2 ihtmldocument = new HTMLDocumentClass();
            // The shell declares UTF-8 to match the writer Merge passes in.
            string shell = string.Format("<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><meta name=\"Generator\" content=\"Zaltenor SmartFormats Lib\"><title>{0}</title></head><body></body></html>", this.Properties.GetPropertyValue("Title"));
            ihtmldocument.write(new object[]
            {
                shell
            });
            // Each page goes into its own div, in input order; the BR keeps the second page below
            // the first.
            this.ProcessPage(ihtmldocument, doc1);
            ((IHTMLDOMNode)ihtmldocument.body).appendChild((IHTMLDOMNode)ihtmldocument.createElement("BR"));
            this.ProcessPage(ihtmldocument, doc2);
            // The whole document element is serialized, so the head with the copied styles is part
            // of the output.
            string merged = ((HTMLDocumentClass)ihtmldocument).documentElement.outerHTML;
            writer.Write(merged);
            writer.Flush();
            ihtmldocument.close();
            ihtmldocument = null;
        }

        /// <summary>
        /// Each call returns "HtmlMerger_" followed by 32 hex digits from a new GUID. It is used
        /// both as a div id and as a class name.
        /// </summary>
        private string GenNewClassName()
        {
            Guid guid = Guid.NewGuid();
            return "HtmlMerger_" + guid.ToString("N");
        }

        /// <summary>
        /// Only sheets without an href, meaning embedded ones, are searched. The selector text must
        /// match exactly, with case counted.
        /// </summary>
        private bool IsSelectorExists(string selector, IHTMLDocument2 doc)
        {
            bool result = false;
            foreach (IHTMLStyleSheet ihtmlstyleSheet in doc.styleSheets)
            {
                if (ihtmlstyleSheet.href == null)
                {
                    int i = 0;
                    for (i = 0; i < ihtmlstyleSheet.rules.length; i++)
                    {
                        HTMLStyleSheetRule htmlstyleSheetRule = ihtmlstyleSheet.rules.item(i);
                        if (htmlstyleSheetRule.selectorText.Equals(selector))
                        {
                            result = true;
                            return result;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the whole subtree and adds the class to every element with the given tag, after
        /// any class it already has.
        /// </summary>
        private void AddClassToTree(IHTMLElement target, string tag, string className)
        {
            if (target == null)
            {
                return;
            }
            if (target.tagName.Equals(tag, StringComparison.InvariantCultureIgnoreCase))
            {
                target.className = string.IsNullOrEmpty(target.className) ? className : target.className + " " + className;
            }
            IHTMLDOMNode node = target as IHTMLDOMNode;
            // Child nodes that are not elements, such as text nodes, become null and are ignored
            // by the null check on entry.
            for (IHTMLDOMNode child = node.firstChild; child != null; child = child.nextSibling)
            {
                IHTMLElement childElement = child as IHTMLElement;
                this.AddClassToTree(childElement, tag, className);
            }
        }

        /// <summary>
        /// Renames the class only where the element's whole class attribute equals the old name,
        /// ignoring case. An element with several classes is left unchanged.
        /// </summary>
        private void RenameClassInTree(IHTMLElement target, string tag, string className, string newClassName)
        {
            if (target == null)
            {
                return;
            }
            if (target.tagName.Equals(tag, StringComparison.InvariantCultureIgnoreCase) && target.className != null && target.className.Equals(className, StringComparison.InvariantCultureIgnoreCase))
            {
                target.className = newClassName;
            }
            IHTMLDOMNode node = target as IHTMLDOMNode;
            for (IHTMLDOMNode child = node.firstChild; child != null; child = child.nextSibling)
            {
                IHTMLElement childElement = child as IHTMLElement;
                this.RenameClassInTree(childElement, tag, className, newClassName);
            }
        }

        private void ProcessCSS(IHTMLDocument2 doc0, IHTMLDocument2 doc1, IHTMLElement target)
        {
            // All copied rules and imports go into this one new sheet, appended after the sheets
            // the shell already has.
            IHTMLStyleSheet newSheet = doc0.createStyleSheet(string.Empty, -1);
            foreach (IHTMLStyleSheet sheet in doc1.styleSheets)
            {
                // Linked sheets are linked again from the shell by the same href, not copied.
                if (sheet.href != null)
                {
                    doc0.createStyleSheet(sheet.href, -1);
                }
                int j = 0;
                for (j = 0; j < sheet.imports.length; j++)
                {
                    object index = j;
                    newSheet.addImport(sheet.imports.item(ref index).ToString(), -1);
                }
                int i = 0;
                for (i = 0; i < sheet.rules.length; i++)
                {
                    HTMLStyleSheetRule htmlstyleSheetRule = sheet.rules.item(i);
                    string selectorText = htmlstyleSheetRule.selectorText;
                    IHTMLRuleStyle style = htmlstyleSheetRule.style;
                    string tag = null;
                    string selectorClass = null;
                    // The first part is taken as the tag and the second as the class: "p.note"
                    // gives tag "p" and class "note", and "h1" gives only the tag.
                    string[] parts = selectorText.Split(new char[]
                    {
                        '.',
                        '#',
                        ':'
                    });
                    if (parts.Length > 1)
                    {
                        tag = parts[0];
                        selectorClass = parts[1];
                    }
                    else
                    {
                        tag = parts[0];
                    }
                    if (parts.Length == 1 && !selectorText.StartsWith(".") && style != null && !string.IsNullOrEmpty(style.cssText))
                    {
                        // A rule on a plain tag such as "p" is rewritten as "p." plus a fresh
                        // class, and only elements of this page get that class. The rule then
                        // cannot style the other page.
                        string newClass = this.GenNewClassName();
                        this.AddClassToTree(target, tag, newClass);
                        string selector = tag + "." + newClass;
                        newSheet.addRule(selector, style.cssText, -1);
                    }
                    // When doc0 already has this selector, the rule is copied under a renamed
                    // selector and the matching elements get the renamed class. A plain tag rule
                    // scoped above is not copied again.
                    else if (this.IsSelectorExists(selectorText, doc0))
                    {
                        if (!string.IsNullOrEmpty(selectorClass) && !string.IsNullOrEmpty(style.cssText) && selectorClass != "*")
                        {
                            string newClassName = this.GenNewClassName();
                            // For "p.note" the new selector is "p.note_HtmlMerger_…", and p
                            // elements of this page whose class is exactly "note" are given
                            // "note_HtmlMerger_…" with the same suffix.
                            string newSelector = selectorText + "_" + newClassName;
                            newClassName = selectorClass + "_" + newClassName;
                            newSheet.addRule(newSelector, style.cssText, -1);
                            this.RenameClassInTree(target, tag, selectorClass, newClassName);
                        }
                    }
                    else if (!string.IsNullOrEmpty(style.cssText))
                    {
                        // A selector not present yet is copied unchanged, provided the rule has
                        // style text.
                        newSheet.addRule(selectorText, style.cssText, -1);
                    }
                }
            }
        }

        private void ProcessPage(IHTMLDocument2 doc0, IHTMLDocument2 doc1)
        {
            // A source with no body, or with no body style, adds nothing to the merged page.
            if (doc1 == null || doc1.body == null || doc1.body.style == null)
            {
                return;
            }
            IHTMLElement div = (IHTMLElement)doc0.createElement("div");
            div.id = this.GenNewClassName();
            object value = doc1.body.style.cssText;
            // The body's class and bgcolor move to the wrapping div, since the source body element
            // itself is not copied.
            value = doc1.body.getAttribute("className", 0);
            if (value != null)
            {
                div.setAttribute("className", value, 0);
            }
            value = doc1.body.getAttribute("bgcolor", 0);
            if (value != null)
            {
                div.style.backgroundColor = value;
            }
            ((IHTMLDOMNode)doc0.body).appendChild((IHTMLDOMNode)div);
            div.innerHTML = doc1.body.innerHTML;
            this.ProcessCSS(doc0, doc1, div);
            // Every element of the merged document is scanned, including the pages added earlier.
            // An error on one element is ignored, so the scan goes on.
            for (int i = 0; i < doc0.all.length; i++)
            {
                try
                {
                    IHTMLElement element = doc0.all.item(i, i) as IHTMLElement;
                    if (element.tagName.ToUpper() == "IMG")
                    {
                        object attribute = element.getAttribute("src", 0);
                        if (attribute is string)
                        {
                            string src = attribute as string;
                            if (src != null)
                            {
                                // The "about:blank" prefix is tested before the shorter "about:",
                                // so "about:blankimg/a.png" becomes "img/a.png" and
                                // "about:img/a.png" becomes "img/a.png".
                                if (src.StartsWith("about:blank"))
                                {
                                    src = src.Replace("about:blank", string.Empty);
                                    element.setAttribute("src", src, 0);
                                }
                                else if (src.StartsWith("about:"))
                                {
                                    src = src.Replace("about:", string.Empty);
                                    element.setAttribute("src", src, 0);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Group 1 captures a charset name with up to two hyphenated number parts:
        /// "charset=iso-8859-1" gives "iso-8859-1" and "charset=utf-8" gives "utf-8".
        /// </summary>
        private static Regex charsetRegex = new Regex("charset=((\\w+)-?([0-9]+)?(-[0-9])?)(.*?)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
    }
}
