/*
 * Copies a native record from a pointer and turns its three string pointers into managed strings.
 */
using System;
using System.Runtime.InteropServices;

namespace pelvovio.ui
{
    struct HtmlViewMessage
    {
        internal NmHdr hdr;
        internal IntPtr szTarget;
        internal IntPtr szData;
        internal int dwCookieFlags;
        internal IntPtr szExInfo;

        /// <summary>
        /// The result is a managed copy, so later changes to the native memory are not seen through
        /// it.
        /// </summary>
        internal static HtmlViewMessage GetStruct(IntPtr p)
        {
            return (HtmlViewMessage)Marshal.PtrToStructure(p, typeof(HtmlViewMessage));
        }

        internal string target
        {
            get
            {
                // A zero pointer gives null, not an empty string; otherwise UTF-16 text is read up
                // to its terminating null.
                return szTarget != IntPtr.Zero ? Marshal.PtrToStringUni(szTarget) : null;
            }
        }

        internal string data
        {
            get
            {
                return szData != IntPtr.Zero ? Marshal.PtrToStringUni(szData) : null;
            }
        }

        internal string exInfo
        {
            get
            {
                return szExInfo != IntPtr.Zero ? Marshal.PtrToStringUni(szExInfo) : null;
            }
        }
    }
}
