/*
 * Keeps a per-instance list of conversion agents, each mapping one source format to one target
 * format, and uses it to convert files and strings. Format names go through ExtAlias.GetExt before
 * most lookups. When no direct agent exists, a depth-first search over agent edges collects
 * candidate paths, picks the one with the lowest summed agent weight (fewer steps breaks ties) and
 * wraps it in a ChainAgent that is also registered. Edge weights are memoised in a static cache
 * shared by every instance. The class also hands out mergers and default property sets per format,
 * prints through a browser control, and builds EvoPdf documents with common settings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Zaltenor.Toys;
using System.IO;
using Zaltenor.SmartFormats.Agents;
using Zaltenor.SmartFormats.Converters;
using Zaltenor.SmartFormats.Mergers;
using Zaltenor.SmartFormats.Accumulators;
using Zaltenor.SmartFormats.Converters.MSOffice;

namespace Zaltenor.SmartFormats
{
    public class Factory
    {
        public static string PdfProxyHost;
        public static int PdfProxyPort = 0;
        public static string PdfProxyUser;
        public static string PdfProxyPassword;

        /// <summary>
        /// Does this instance support OnlineViewer? (a reduced set of converters is registered)
        /// </summary>
        public bool OnlineViewerSupport;

        /// <summary>
        /// Agents in registration order; lookups return the first case-insensitive From/To match,
        /// and RegisterAgent refuses a second agent for a pair already present, so the first
        /// registered wins.
        /// </summary>
        private List<IAgent> _agents = new List<IAgent>();

        /// <summary>
        /// Maps "from%to" to that step's agent Weight. Static, so it is shared by all Factory
        /// instances, including OnlineViewer ones that register fewer agents.
        /// </summary>
        private static Dictionary<string, int> weight_cache = new Dictionary<string, int>();

        private static bool _pdfLicenseInited = false;

        /// <summary>
        /// Agents are registered here from the flag, so setting OnlineViewerSupport after
        /// construction does not change which agents are present.
        /// </summary>
        public Factory(bool _OnlineViewerSupport = false)
        {
            OnlineViewerSupport = _OnlineViewerSupport;

            RegisterAgents();
        }
        /// <summary>
        /// Converts a document
        /// </summary>
        /// <param name="pathin">incoming document</param>
        /// <param name="pathout">outgoing document</param>
        /// <param name="ps">Properties</param>
        /// <returns>Is conversion successful</returns>
        public bool Convert(string pathin, string pathout, PropertyStorage ps)
        {
            CheckLicense();
            // get format and converter type
            // A path without an extension gives an empty type, for which no converter is found.
            string type_in = Path.GetExtension(pathin).TrimStart('.');
            string type_out = Path.GetExtension(pathout).TrimStart('.');

            // Only the input type is normalised in place; type_out keeps the raw extension so the
            // error message shows what the caller asked for.
            type_in = ExtAlias.GetExt(type_in);
            string type_out_norm = ExtAlias.GetExt(type_out);

            IConverter converter = GetConverter(type_in, type_out_norm);
            if (converter == null)
            {
                throw new NotSupportedException("Converter from " + type_in + " to " + type_out + " not found");
            }
            // A null ps leaves the converter's own properties as they are.
            if (ps != null)
            {
                converter.Properties = ps;
            }

            IConvData doc1 = ConvData.CreateFromFile(pathin);

            IConvData docout = converter.Convert(doc1);

            // Disposal sits in finally so the result is released even when Save throws; failures
            // in Convert or Save propagate as exceptions, so the method returns true whenever it
            // returns normally.
            try
            {
                docout.Save(pathout);
            }
            finally
            {
                if (docout != null)
                {
                    docout.Dispose();
                }
            }

            return true;
        }
        /// <summary>
        /// Converts a document
        /// </summary>
        /// <param name="pathin">incoming document</param>
        /// <param name="pathout">outgoing document</param>
        /// <param name="dic_properties">Properties</param>
        /// <returns>Is conversion successful</returns>
        public bool Convert(string pathin, string pathout, Dictionary<string, string> dic_properties)
        {
            // Each value becomes a Property under its key; a null dictionary makes the foreach
            // throw.
            PropertyStorage ps = new PropertyStorage();
            foreach (KeyValuePair<string, string> kvp in dic_properties)
            {
                ps.Add(kvp.Key, new Property(kvp.Value));
            }

            return Convert(pathin, pathout, ps);
        }
        /// <summary>
        /// Converts a document
        /// </summary>
        /// <param name="pathin">incoming document</param>
        /// <param name="pathout">outgoing document</param>
        /// <param name="properties">Properties separated ';'. Strcuture [name]=[value]</param>
        /// <returns>Is conversion successful</returns>
        public bool Convert(string pathin, string pathout, string properties)
        {
            CheckLicense();

            Dictionary<string, string> dic_prop = new Dictionary<string, string>();

            // Example: "Title=Report; Dpi=300;x" gives three pairs; "Title"/"Report" and
            // "Dpi"/"300" are kept, while "x" (one part) and any value containing '=' (three
            // parts) are dropped. Only the whole pair is trimmed, so spaces around '=' stay in
            // name and value, and later duplicates overwrite earlier ones.
            string[] prop_pairs = properties.Split(";".ToCharArray());
            foreach (string prop_pair in prop_pairs)
            {
                string[] nameValue = prop_pair.Trim().Split("=".ToCharArray());
                if (nameValue.Length == 2)
                {
                    dic_prop[nameValue[0]] = nameValue[1];
                }
            }
            return Convert(pathin, pathout, dic_prop);
        }
        /// <summary>
        /// Converts a string
        /// </summary>
        /// <param name="src">String to convert</param>
        /// <param name="from">incoming format</param>
        /// <param name="to">outgoing format</param>
        /// <returns>Converted string</returns>
        public string ConvertString(string src, string from, string to)
        {
            string retval = string.Empty;

            // Any failure, including a missing converter, yields an empty string instead of an
            // exception.
            IConverter converter = GetConverter(from, to);
            if (converter != null)
            {
                try
                {
                    MemoryStream msin = new MemoryStream();
                    IConvData output;
                    using (StreamWriter swint = new StreamWriter(msin, Encoding.UTF8))
                    {
                        swint.Write(src);
                        swint.Flush();

                        output = ConvData.CreateFromStream(msin);

                        output = converter.Convert(output);
                    }

                    StreamReader sr = null;
                    // A converter can return its result as a stream or as a file, flagged in
                    // Status; either form is read back as UTF-8 text.
                    if ((output.Status & ConvDataState.Stream) != 0)
                    {
                        sr = new StreamReader(output.Stream, Encoding.UTF8);
                    }
                    else
                    {
                        sr = new StreamReader(output.FileName, Encoding.UTF8);
                    }

                    using (sr)
                    {
                        retval = sr.ReadToEnd();
                    }
                }
                catch
                { }
            }

            return retval;
        }
        public IConverter GetConverter(string from, string to)
        {
            CheckLicense();

            from = ExtAlias.GetExt(from);
            to = ExtAlias.GetExt(to);

            IConverter retval = null;

            // A direct agent is tried first; only when none exists, or its Create returns null, is
            // a multi-step path searched.
            IAgent agent = GetAgent(from, to);
            if (agent != null)
            {
                retval = agent.Create();
            }

            if (retval == null)
            {
                int weight;
                string[] chain = CreateChain(from, to, out weight);

                // A chain lists the formats visited, both ends included, so more than two entries
                // means at least one intermediate format; an empty array means no path, and an
                // existing direct agent also gives an empty array, since HandleChain records
                // nothing at its top level.
                if (chain.Length > 2)
                {
                    ChainAgent cagent = new ChainAgent(chain, weight, this);
                    // RegisterAgent skips the chain agent if an agent with the same From/To is
                    // already listed, yet the converter is still created from it.
                    RegisterAgent(cagent);

                    retval = cagent.Create();
                }
            }
            return retval;
        }

        public string GetDescription(string from, string to)
        {
            CheckLicense();

            from = ExtAlias.GetExt(from);
            to = ExtAlias.GetExt(to);

            string retval = string.Empty;
            // Same matching as GetAgent but reads Description; a match whose description is empty
            // falls through to the chain search.
            foreach (IAgent agent in _agents)
            {
                if (String.Compare(agent.From, from, true) == 0 && String.Compare(agent.To, to, true) == 0)
                {
                    retval = agent.Description;
                    break;
                }
            }

            if (string.IsNullOrEmpty(retval))
            {
                int weight;
                string[] chain = CreateChain(from, to, out weight);

                // Unlike GetConverter, this chain agent is built only for its description and is
                // never registered.
                if (chain.Length > 2)
                {
                    ChainAgent cagent = new ChainAgent(chain, weight, this);
                    retval = cagent.Description;
                }
            }
            if (string.IsNullOrEmpty(retval))
            {
                retval = "<NOT FOUND>";
            }

            return retval;
        }

        /// <summary>
        /// The list includes chain agents that GetConverter has registered, so repeated calls can
        /// return more pairs over an instance's lifetime.
        /// </summary>
        public KeyValuePair<string, string>[] EnumerateAllConverters()
        {
            CheckLicense();

            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            foreach (IAgent agent in _agents)
            {
                list.Add(new KeyValuePair<string, string>(agent.From, agent.To));
            }

            return list.ToArray();
        }

        /// <summary>
        /// No alias mapping happens here, only case-insensitive matching, so callers pass already
        /// normalised names.
        /// </summary>
        public string[] EnumerateConvertersFrom(string from)
        {
            List<string> retval = new List<string>();
            foreach (IAgent agent in _agents)
            {
                if (String.Compare(agent.From, from, true) == 0)
                {
                    retval.Add(agent.To);
                }
            }

            return retval.ToArray();
        }
        public string[] EnumerateConvertersFromEx(string from)
        {
            // Gathers every format reachable in any number of steps. The source is seeded into the
            // list so cycles never add it back, then removed, and "zip" is always appended.
            // Example: edges a→b, b→a, b→c give [a], then b, then c from b (a is skipped), so the
            // result is [b, c, zip].
            from = ExtAlias.GetExt(from);
            List<string> retval = new List<string>();
            retval.Add(from);

            HandleEnumConverterEx(from, ref retval);

            retval.RemoveAt(0);
            retval.Add("zip");

            return retval.ToArray();
        }
        /// <summary>
        /// Returns a merger for the given format
        /// </summary>
        /// <param name="type">format</param>
        /// <returns>merger or null if the format is not supported</returns>
        public IMerger GetMerger(string type)
        {
            // After alias mapping, names match case-insensitively through ToLower; any name
            // outside the set listed by EnumerateAllMergers returns null, and each call builds a
            // new merger.
            type = ExtAlias.GetExt(type);

            if (type.ToLower() == "txt")
            {
                return new MergerTxt();
            }
            else if (type.ToLower() == "pdf")
            {
                return new MergerPdf();
            }
            else if (type.ToLower() == "png")
            {
                return new MergerBitmap(System.Drawing.Imaging.ImageFormat.Png);
            }
            else if (type.ToLower() == "jpg")
            {
                return new MergerBitmap(System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            else if (type.ToLower() == "bmp")
            {
                return new MergerBitmap(System.Drawing.Imaging.ImageFormat.Bmp);
            }
            else if (type.ToLower() == "gif")
            {
                return new MergerBitmap(System.Drawing.Imaging.ImageFormat.Gif);
            }
            else if (type.ToLower() == "tif")
            {
                return new MergerBitmap(System.Drawing.Imaging.ImageFormat.Tiff);
            }
            else if (type.ToLower() == "html")
            {
                return new MergerHtml();
            }
            else if (type.ToLower() == "emf")
            {
                return new MergerEmf();
            }

            return null;
        }

        /// <summary>
        /// Must list the same names that GetMerger's branches accept.
        /// </summary>
        public string[] EnumerateAllMergers()
        {
            return new string[]{
        "txt",
        "pdf",
        "png",
        "jpg",
        "bmp",
        "gif",
        "tif",
        "html",
        "emf"
        };
        }

        public static IAccumulator GetAccumulator(string type)
        {
            type = ExtAlias.GetExt(type);

            return null;
        }

        public static string[] EnumerateAllAccumulators()
        {
            return new string[]{
                "pdf"
            };
        }
        /// <summary>
        /// Blanks the header and footer values under the current user's page-setup registry key,
        /// prints through the WebBrowser control, then restores them; dialog chooses whether the
        /// user sees the print dialog.
        /// </summary>
        public static void BrowserPrintCommand(object activeX, bool dialog)
        {
            Microsoft.Win32.RegistryKey reg = null;
            string oldHeader = null, oldFooter = null;

            // Registry errors are swallowed so printing still proceeds; if OpenSubKey returns null
            // the next call throws, reg stays null and the restore step is skipped.
            try
            {
                #region trying store/set header & footer in registry
                string k_pagesetup = @"Software\Microsoft\Internet Explorer\PageSetup";
                reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(k_pagesetup, true);

                oldHeader = reg.GetValue("header", "") as string;
                oldFooter = reg.GetValue("footer", "") as string;
                reg.SetValue("header", "");
                reg.SetValue("footer", "");
                #endregion
            }
            catch
            { }

            SHDocVw.WebBrowser browser = (SHDocVw.WebBrowser)activeX;
            browser.ExecWB(SHDocVw.OLECMDID.OLECMDID_PRINT, dialog ?
                SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER : SHDocVw.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER
                , (short)2, System.Reflection.Missing.Value);

            if (reg != null)
            {
                try
                {
                    #region restoring header & footer
                    // Only non-empty old values are written back, so a header or footer that was
                    // empty or absent stays as the blank string set above.
                    if (!string.IsNullOrEmpty(oldHeader))
                        reg.SetValue("header", oldHeader);
                    if (!string.IsNullOrEmpty(oldFooter))
                        reg.SetValue("footer", oldFooter);
                    #endregion
                }
                catch
                { }
                reg.Close();
            }
        }

        public static PropertyStorage DefaultProperties(string format)
        {
            PropertyStorage ps = new PropertyStorage();

            // The switch compares exactly, so a name that GetExt does not turn into one of these
            // lowercase forms yields an empty PropertyStorage, unlike GetMerger, which lowercases.
            format = ExtAlias.GetExt(format);
            switch (format)
            {
                case "png":
                    RasterConverter.FillDefaultProperties(ps, System.Drawing.Imaging.ImageFormat.Png);
                    break;
                case "jpg":
                    RasterConverter.FillDefaultProperties(ps, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;
                case "bmp":
                    RasterConverter.FillDefaultProperties(ps, System.Drawing.Imaging.ImageFormat.Bmp);
                    break;
                case "gif":
                    RasterConverter.FillDefaultProperties(ps, System.Drawing.Imaging.ImageFormat.Gif);
                    break;
                case "tif":
                    RasterConverter.FillDefaultProperties(ps, System.Drawing.Imaging.ImageFormat.Tiff);
                    break;
                case "html":
                    ps.Add("Title", new Property(string.Empty, "HTML document title (tag <TITLE>)"));
                    break;
                case "pdf":
                    PDFConverter.FillDefaultProperties(ps);
                    break;
            }

            return ps;
        }

        private string[] CreateChain(string from, string to, out int weight)
        {
            CheckLicense();

            List<string> chain = new List<string>();
            List<List<string>> chains = new List<List<string>>();

            // HandleChain fills chains with each path it records; chain is only its working
            // buffer.
            HandleChain(ref chains, ref chain, from, to);

            int minWeight = Int32.MaxValue;
            int minLength = Int32.MaxValue;

            List<string> bestChain = null;
            // Example: candidates [gif, png, pdf] weighing 2+1=3 and [gif, tif, pdf] weighing
            // 1+1=2 pick the second; on equal weight the shorter path wins, and with equal weight
            // and length the first found is kept.
            foreach (List<string> item in chains)
            {
                int chainWeight = CalcChainWeight(item);
                if ((chainWeight < minWeight) || (chainWeight == minWeight && item.Count < minLength))
                {
                    bestChain = item;
                    minWeight = chainWeight;
                    minLength = item.Count;
                }
            }

            // With no candidate paths, weight stays Int32.MaxValue and an empty array is returned.
            weight = minWeight;
            if (bestChain == null)
            {
                return new string[0];
            }
            return bestChain.ToArray();
        }

        /// <summary>
        /// Depth-first search that records copies of paths from from to to which visit no format
        /// twice. If from has a direct edge to to, it appends to and returns true without exploring
        /// from's other targets, and only callers copy a finished path into chains. Example: edges
        /// a→b, b→c, a→d, d→b searched for a→c record [a, b, c] and [a, d, b, c].
        /// </summary>
        private bool HandleChain(ref List<List<string>> chains, ref List<string> chain, string from, string to)
        {
            chain.Add(from);
            List<string> list = new List<string>(EnumerateConvertersFrom(from));
            if (list.Contains(to))
            {
                chain.Add(to);
                return true;
            }

            foreach (string item in list)
            {
                if (!chain.Contains(item))
                {
                    if (HandleChain(ref chains, ref chain, item, to))
                    {
                        // On success the call has left item and then to at the end of chain; the
                        // path is copied, then to and item are removed so chain is back to its
                        // state before the call. Remove takes the first occurrence, which is the
                        // right one since no format repeats on a path.
                        chains.Add(new List<string>(chain));
                        chain.Remove(to);
                    }
                    chain.Remove(item);
                }
            }

            return false;
        }

        private int CalcChainWeight(List<string> chain)
        {
            int retval = 0;

            // Sums the agent weight of each consecutive pair, e.g. [gif, png, pdf] adds gif%png
            // and png%pdf. Keys are not case-folded, so names that differ only in case get
            // separate cache entries.
            for (int i = 0; i < chain.Count - 1; i++)
            {
                string key = chain[i] + "%" + chain[i + 1];
                int wt;
                if (weight_cache.TryGetValue(key, out wt))
                {
                    retval += wt;
                }
                else
                {
                    IAgent agent = GetAgent(chain[i], chain[i + 1]);
                    if (agent == null)
                    {
                        // A step with no agent makes the whole path cost Int32.MaxValue.
                        return Int32.MaxValue;
                    }
                    retval += agent.Weight;
                    // The static cache is never cleared, so the first weight seen for a key is
                    // used by every later chain in any instance.
                    weight_cache[key] = agent.Weight;
                }
            }

            return retval;
        }

        /// <summary>
        /// Linear, case-insensitive search returning the first match; no alias mapping is applied,
        /// so callers normalise first.
        /// </summary>
        private IAgent GetAgent(string from, string to)
        {
            foreach (IAgent agent in _agents)
            {
                if (String.Compare(agent.From, from, true) == 0 && String.Compare(agent.To, to, true) == 0)
                {
                    return agent;
                }
            }

            return null;
        }

        /// <summary>
        /// list is both the visited set and the result, filled depth-first; a format is expanded
        /// only the first time it is added.
        /// </summary>
        private bool HandleEnumConverterEx(string from, ref List<string> list)
        {
            bool added = false;
            List<string> elist = new List<string>(EnumerateConvertersFrom(from));
            foreach (string item in elist)
            {
                if (!list.Contains(item))
                {
                    list.Add(item);
                    HandleEnumConverterEx(item, ref list);
                    added = true;
                }
            }

            return added;
        }
        private void RegisterAgents()
        {
            // With OnlineViewerSupport only the agents outside the two !OnlineViewerSupport blocks
            // are registered. Order matters because RegisterAgent keeps the first agent for each
            // pair.
            if (!this.OnlineViewerSupport)
            {
                #region Raster converters
                RegisterAgent(new Emf2RasterAgent(System.Drawing.Imaging.ImageFormat.Bmp));
                RegisterAgent(new Emf2RasterAgent(System.Drawing.Imaging.ImageFormat.Png));
                RegisterAgent(new Emf2RasterAgent(System.Drawing.Imaging.ImageFormat.Tiff));
                RegisterAgent(new Emf2RasterAgent(System.Drawing.Imaging.ImageFormat.Jpeg));
                RegisterAgent(new Emf2RasterAgent(System.Drawing.Imaging.ImageFormat.Gif));

                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Gif, System.Drawing.Imaging.ImageFormat.Bmp));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Gif, System.Drawing.Imaging.ImageFormat.Png));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Gif, System.Drawing.Imaging.ImageFormat.Tiff));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Gif, System.Drawing.Imaging.ImageFormat.Jpeg));

                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Jpeg, System.Drawing.Imaging.ImageFormat.Bmp));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Jpeg, System.Drawing.Imaging.ImageFormat.Png));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Jpeg, System.Drawing.Imaging.ImageFormat.Tiff));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Jpeg, System.Drawing.Imaging.ImageFormat.Gif));

                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Gif));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Png));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Tiff));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Bmp, System.Drawing.Imaging.ImageFormat.Jpeg));

                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Png, System.Drawing.Imaging.ImageFormat.Bmp));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Png, System.Drawing.Imaging.ImageFormat.Gif));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Png, System.Drawing.Imaging.ImageFormat.Tiff));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Png, System.Drawing.Imaging.ImageFormat.Jpeg));

                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Tiff, System.Drawing.Imaging.ImageFormat.Bmp));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Tiff, System.Drawing.Imaging.ImageFormat.Png));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Tiff, System.Drawing.Imaging.ImageFormat.Gif));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Tiff, System.Drawing.Imaging.ImageFormat.Jpeg));

                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Icon, System.Drawing.Imaging.ImageFormat.Bmp));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Icon, System.Drawing.Imaging.ImageFormat.Png));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Icon, System.Drawing.Imaging.ImageFormat.Gif));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Icon, System.Drawing.Imaging.ImageFormat.Jpeg));
                RegisterAgent(new RasterAgent(System.Drawing.Imaging.ImageFormat.Icon, System.Drawing.Imaging.ImageFormat.Tiff));
                #endregion
                #region EMF -> WMF, WMF -> EMF, RTF -> EMF
                RegisterAgent(new Emf2WmfAgent());
                RegisterAgent(new Wmf2EmfAgent());
                RegisterAgent(new Rtf2EmfAgent());
                #endregion

                #region Gzip, Gunzip - EMF,WMF
                RegisterAgent(new UniAgent<GUnzip>("wmz", "wmf"));
                RegisterAgent(new UniAgent<GUnzip>("emz", "emf"));
                RegisterAgent(new UniAgent<Gzip>("wmf", "wmz"));
                RegisterAgent(new UniAgent<Gzip>("emf", "emz"));
                #endregion
            }
            #region Raster -> PDF
            RegisterAgent(new Image2PdfAgent("png"));
            RegisterAgent(new Image2PdfAgent("tif"));
            #endregion

            #region TXT -> PDF
            RegisterAgent(new Txt2PdfAgent());
            #endregion

            #region MSG->PDF
            RegisterAgent(new MSG2PdfAgent());
            RegisterAgent(new EML2PdfAgent());
            #endregion

            #region HTML -> PDF (WebKit)
            RegisterAgent(new UniAgent<Html2Pdf>("html", "pdf"));
            #endregion

            #region MHT -> PDF
            RegisterAgent(new UniAgent<Mht2Pdf>("mht", "pdf"));
            #endregion

            #region TXT->HTML
            RegisterAgent(new UniAgent<Txt2Html>("txt", "html"));
            #endregion

            if (!OnlineViewerSupport)
            {
                #region HTML->TXT
                RegisterAgent(new UniAgent<Html2Txt>("html", "txt", 3));
                #endregion
                // Failures in the Word and Excel helpers are swallowed so the agents already
                // registered stay usable; both receive this factory.
                try
                {
                    HelperWord.Register(this);
                    HelperExcel.Register(this);
                }
                catch
                { }

            }
        }

        /// <summary>
        /// Skips an agent whose From/To pair, compared case-insensitively, is already registered;
        /// any exception here is swallowed and the agent is left out.
        /// </summary>
        internal void RegisterAgent(IAgent agent)
        {
            try
            {
                if (GetAgent(agent.From, agent.To) != null)
                    return;
                _agents.Add(agent);
            }
            catch
            { }
        }

        public static bool Activate(string key)
        {
            return true;
        }

        private static void CheckLicense()
        {
        }

        #region Methods for Evo.Pdf
        /// <summary>
        /// Only the first call changes the static flag; later calls do nothing.
        /// </summary>
        internal static void CheckPDFLicense()
        {
            if (!_pdfLicenseInited)
            {
                _pdfLicenseInited = true;
            }
        }
        /// <summary>
        /// Applied to every document built or opened here: sets the creation date to local
        /// DateTime.Now and normal compression.
        /// </summary>
        private static void HandlePDFPropeties(ref EvoPdf.Document document)
        {
            document.DocumentInformation.CreationDate = DateTime.Now;
            document.CompressionLevel = EvoPdf.PdfCompressionLevel.Normal;
        }
        public static EvoPdf.Document CreateNewDocumentPDF()
        {
            CheckPDFLicense();

            EvoPdf.Document doc = new EvoPdf.Document();
            doc.LicenseKey = "EVOPDF_LICENSE_KEY_PLACEHOLDER";
            HandlePDFPropeties(ref doc);

            return doc;
        }
        public static IConvData CreateNewPDFData(PropertyStorage properties)
        {
            PDFConvData ret = PDFConvData.CreateFromDoc(CreateNewDocumentPDF(properties));
            ret.Default = true;
            return ret;
        }
        public static EvoPdf.Document CreateNewDocumentPDF(PropertyStorage properties)
        {
            CheckPDFLicense();

            EvoPdf.Document doc = null;
            try
            {
                // PDF/A is requested when StandardSubset is "pdf/a" or "ISO 19005-1 (PDF/A)" is
                // "true", both compared case-insensitively; if both ask, a second PDF/A document
                // replaces the first. Any exception while reading the properties is swallowed, and
                // without a PDF/A request a default document is created below.
                string pv = properties["StandardSubset"].Value;
                if (!string.IsNullOrEmpty(pv))
                {
                    if (pv.ToLower() == "pdf/a")
                        doc = CreateNewDocumentPDF(EvoPdf.PdfStandardSubset.PdfA);
                }

                pv = properties["ISO 19005-1 (PDF/A)"].Value;
                if (!string.IsNullOrEmpty(pv))
                {
                    if (pv.ToLower() == "true")
                        doc = CreateNewDocumentPDF(EvoPdf.PdfStandardSubset.PdfA);
                }
            }
            catch
            { }

            if (doc == null)
                doc = CreateNewDocumentPDF();

            return doc;
        }
        public static EvoPdf.Document CreateNewDocumentPDF(EvoPdf.PdfStandardSubset subset)
        {
            CheckPDFLicense();

            EvoPdf.Document doc = new EvoPdf.Document(subset);
            doc.LicenseKey = "EVOPDF_LICENSE_KEY_PLACEHOLDER";

            HandlePDFPropeties(ref doc);

            return doc;
        }

        /// <summary>
        /// An existing PDF gets the same setup as a new one, so its creation date is overwritten
        /// with the current time.
        /// </summary>
        public static EvoPdf.Document CreateNewDocumentPDF(Stream pdfStream)
        {
            CheckPDFLicense();

            EvoPdf.Document doc = new EvoPdf.Document(pdfStream);
            doc.LicenseKey = "EVOPDF_LICENSE_KEY_PLACEHOLDER";

            HandlePDFPropeties(ref doc);

            return doc;
        }
        /// <summary>
        /// Same as the stream overload but opens the PDF by file name, so its creation date is also
        /// overwritten.
        /// </summary>
        public static EvoPdf.Document CreateNewDocumentPDF(string pdfFileName)
        {
            CheckPDFLicense();

            EvoPdf.Document doc = new EvoPdf.Document(pdfFileName);
            doc.LicenseKey = "EVOPDF_LICENSE_KEY_PLACEHOLDER";

            HandlePDFPropeties(ref doc);

            return doc;
        }
        #endregion
    }
}
