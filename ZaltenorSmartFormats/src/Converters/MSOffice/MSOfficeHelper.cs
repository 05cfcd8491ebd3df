/*
 * Chooses the Office helper whose input formats include the source format. Word is checked before
 * Excel, so a format listed by both goes to Word. An unknown format returns null.
 */
using System;
using System.IO;
using System.Runtime;
using System.Collections.Generic;

using log4net;
using log4net.Core;

namespace Zaltenor.SmartFormats.Converters.MSOffice
{
    class MSOfficeHelper
    {
        public static IConverter Create(string from, string to)
        {
            List<string> wordTypes = new List<string>(HelperWord.GetInFormats());
            if (wordTypes.Contains(from))
            {
                return HelperWord.Create(from, to);
            }

            List<string> excelTypes = new List<string>(HelperExcel.GetInFormats());
            if (excelTypes.Contains(from))
            {
                return HelperExcel.Create(from, to);
            }

            return null;
        }
    }
}
