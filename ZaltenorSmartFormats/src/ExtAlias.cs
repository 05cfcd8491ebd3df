/*
 * Maps a file extension alias to its canonical extension, using the EAPairs table parsed from an
 * XML resource on every call; an unmatched value is returned unchanged.
 */
using System;
using System.Data;
using System.IO;
using Zaltenor.SmartFormats.Properties;

namespace Zaltenor.SmartFormats
{
    public class ExtAlias
    {
        public static string GetExt(string ext)
        {
            var sr = new StringReader(Resources.ExtAlias);
            var dsExtAlias = new DataSet();
            dsExtAlias.ReadXml(sr);
            DataTable tblExtAlias = dsExtAlias.Tables["EAPairs"];
            if (tblExtAlias != null)
            {
                // Single quotes are doubled so the filter stays valid, for example o'x becomes
                // 'o''x'.
                var rows = tblExtAlias.Select(string.Format("alias='{0}'", (ext ?? string.Empty).Replace("'", "''")));
                if (rows.Length > 0)
                    ext = rows[0]["ext"].ToString();
            }

            return ext;
        }
    }
}
