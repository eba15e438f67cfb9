/*
 * Maps each category GUID to a list of upper-case "*.EXT" wildcard patterns, built once by the
 * private constructor of a single shared instance. Lookups hand back fresh copies, so callers can
 * change the results without touching the stored lists.
 */
using System;
using System.Collections;

namespace Tanagra.DataClad.DataAccess
{
    /// <summary>
    /// The file extensions ("*.JPG", upper case) of each file category, by category id.
    /// </summary>
    public class KnownApplicationsHelper
    {
        #region Members

        private static readonly Guid PICTURES = new Guid("4510D4AF-2510-402C-80B5-BAE99A74DDEE");

        /// <summary>
        /// Declared after PICTURES because static initializers run in textual order and the
        /// constructor reads PICTURES; the other way round, that category would be stored under an
        /// empty Guid.
        /// </summary>
        private static readonly KnownApplicationsHelper mInstance = new KnownApplicationsHelper();

        private Hashtable mFileTypes = new Hashtable();

        #endregion

        private KnownApplicationsHelper()
        {
            Add(PICTURES, "JPG JPEG PNG GIF BMP TIF TIFF RAW CR2 NEF ORF DNG PSD HEIC");
            Add(new Guid("951B8A15-B83B-4AD3-B0D6-0F0D594F6B12"), "AVI MPG MPEG MP4 M4V MOV WMV MKV FLV 3GP VOB");
            Add(new Guid("9C7D0D25-8943-45E9-A484-951A8F6A2315"), "DOC DOCX XLS XLSX PPT PPTX PDF TXT RTF ODT ODS ODP CSV");
            Add(new Guid("49475A5B-129F-4AC9-A528-8412B453B561"), "MP3 WMA WAV AAC M4A OGG FLAC AIF AIFF MID");
            Add(new Guid("D339F6A9-9BAF-4DD5-934E-8DF22F3096F9"), "ZIP RAR 7Z TAR GZ");
            Add(new Guid("051DD89F-C233-4E82-BC45-E106357157EA"), "PST EML MSG VCF ICS");
            Add(new Guid("720C5881-0387-4C1E-A572-C70E93680CD1"), "URL HTM HTML MHT");
        }

        /// <summary>
        /// Splits on single spaces, so "JPG JPEG" becomes "*.JPG" and "*.JPEG"; a second call for
        /// the same category replaces its list.
        /// </summary>
        private void Add(Guid category, string extensions)
        {
            ArrayList list = new ArrayList();
            foreach (string ext in extensions.Split(' '))
            {
                list.Add("*." + ext);
            }
            mFileTypes[category] = list;
        }

        public static KnownApplicationsHelper Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The extensions of the category, or none for an unknown one.
        /// </summary>
        public string[] GetFileTypes(Guid category)
        {
            ArrayList list = (ArrayList)mFileTypes[category];
            // ToArray copies the list, so the stored patterns stay unchanged.
            return list == null ? new string[0] : (string[])list.ToArray(typeof(string));
        }

        public ArrayList ImageFileExtensions
        {
            // Builds a new list on each call.
            get { return new ArrayList(GetFileTypes(PICTURES)); }
        }
    }
}
