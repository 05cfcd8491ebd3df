/*
 * Holds the description texts that converters attach to their properties, one public static string
 * per text. The fields are not readonly, so any code can replace a text at run time, and every
 * later read sees the new value.
 */
using System;
using System.Linq;

namespace Zaltenor.SmartFormats{
    /// <summary>
    /// Class to store common descriptions of properties
    /// </summary>
    public static class Localizer
    {
        public static string Desc_ZipFile  = "Zip file";
        public static string Desc_ZipLevel  = "Controls the level of compression used for archieving data. The files with higher levels of compression require more time to create.";
        public static string Desc_ZipPasswd = "Password for zip file";

        public static string Desc_OnExistingFile  = "Action for existing files";
        public static string Desc_StopOnError  = "Stop export on error";
        public static string Desc_CopyFailedTo  = "Copy failed messages to separate folder. Leave empty to skip copying.";
        public static string Desc_FileNaming  = "File name for exported file";
        public static string Desc_InvalidNameHandler  = "Action on zero length (or invalid) file name";
        public static string Desc_FillString  = "Fill by predefined with index";

        public static string Desc_RootFolder  = "Predefined root folder for exported items";
        public static string Desc_SingleFile = "File name for exported file";

        /// <summary>
        /// WordConverter.Initialize adds this text with each "\n" turned into Environment.NewLine,
        /// while CustomSaveHtml passes it unchanged.
        /// </summary>
        public static string Desc_ImagesOutPath = "For HTML format you have to specify path where images should be saved. \nFor example if images_out_path='C:\\Users\\User1\\My Documents\\Hello_files' then \nresult HTML will contain 'Hello_files/' prefix for images. \nIf ImagesOutPath is not set images will be saved in tmp dir which can will be saved to property ImagesOutPath, html will contain no prefix for images path";


        /// <summary>
        /// In HandleProperties, a Pagesize choice that is not a paper-size enum name, such as
        /// CUSTOM, makes it fall back to the Custom pagesize value.
        /// </summary>
        public static string Desc_Pagesize  = "For custom page size use Pagesize=CUSTOM and Custom pagesize property";
        /// <summary>
        /// The two parts are parsed with '.' as the decimal separator, so "595.3 841.9" works in
        /// any culture. "595,3 841,9" fails to parse, and a double space yields three parts; both
        /// are ignored.
        /// </summary>
        public static string Desc_CustomPagesize  = "Space separated string: width and height in points(1/72 inch), for example: \"612 792\" for LETTER size";
        /// <summary>
        /// The value is compared case-insensitively, so PORTRAIT and Portrait act alike. Any value
        /// other than landscape gives portrait.
        /// </summary>
        public static string Desc_Orientation   = "Use PORTRAIT for page with height greater than width, otherwise - LANDSCAPE";
        /// <summary>
        /// WordConverter treats only "true", in any case, as on.
        /// </summary>
        public static string Desc_SinglePage  = "Set to true for place all content on single page";
        /// <summary>
        /// Differs from Desc_Pagesize only in the capitalisation of its name and in pointing to the
        /// CustomPage* properties described next instead of Custom pagesize.
        /// </summary>
        public static string Desc_PageSize   = "For custom page size use Pagesize=CUSTOM and CustomPage* properties";
        public static string Desc_CustomPageWidth   = "Page width in points(1/72 inch), for example: 612 for 8 1/2 inch (LETTER page size width)";
        public static string Desc_CustomPageHeight   = "Page height in points(1/72 inch), for example: 792 for 11 inch (LETTER page size height)";

        public static string Desc_Quality  = "Jpeg quality in % [must be between 0 and 100]";
        public static string Desc_Scale  = "Scale image in % (integer value from 1 to 1000), default 100% (not scaled)";

        public static string Desc_LockAspectRatio  = "Lock the ratio of width to height of the image";

        public static string Desc_Height  = "Set height in pixels of the destination image, overrides Scale and LockAspectRatio, leave empty for default image size";
        public static string Desc_Width  = "Set width in pixels of the destination image, overrides Scale and LockAspectRatio, leave empty for default image size";

        public static string Desc_ImagesFileNamePattern  = "HTML images file name pattern, leave empty for default pattern";

        public static string Desc_ExtractedImages  = "[out] Extracted images list";
    }

}
