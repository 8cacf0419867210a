/*
 * Copies a native notification record from a pointer into this struct, whose fields follow native
 * memory order, and turns its two string pointers into managed strings.
 */
using System;
using System.Runtime.InteropServices;

namespace pelvovio.ui
{
    struct HtmlContextMessage
    {
        /// <summary>
        /// Values for uTypeFlags; 0 means no bits set, while 1, 2 and 4 are separate bits that can
        /// combine.
        /// </summary>
        internal const int HTMLCONTEXT_BACKGROUND = 0;
        internal const int HTMLCONTEXT_LINK = 1;
        internal const int HTMLCONTEXT_IMAGE = 2;
        internal const int HTMLCONTEXT_IMAGENOTLOADED = 4;

        internal NmHdr hdr;
        internal System.Drawing.Point pt;
        internal uint uTypeFlags;
        internal IntPtr szLinkHREF;
        internal IntPtr szLinkName;
        internal int dwUnused1;
        internal int dwImageCookie;
        internal int dwUnused2;

        /// <summary>
        /// The pointer must address memory laid out like this struct; the result is a copy.
        /// </summary>
        internal static HtmlContextMessage GetStruct(IntPtr p)
        {
            return (HtmlContextMessage)Marshal.PtrToStructure(p, typeof(HtmlContextMessage));
        }

        internal string linkHREF
        {
            get
            {
                // A zero pointer gives null; otherwise UTF-16 text is read up to its first null
                // character.
                return szLinkHREF != IntPtr.Zero ? Marshal.PtrToStringUni(szLinkHREF) : null;
            }
        }

        internal string linkName
        {
            get
            {
                return szLinkName != IntPtr.Zero ? Marshal.PtrToStringUni(szLinkName) : null;
            }
        }
    }
}
