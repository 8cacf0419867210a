/*
 * Header shared by both message structs, which embed it as their first field.
 */
using System;
using System.Runtime.InteropServices;

namespace pelvovio.ui
{
    struct NmHdr
    {
        internal IntPtr hwndFrom;
        internal uint idFrom;
        internal uint code;

        /// <summary>
        /// The result is a copy read from the pointer.
        /// </summary>
        internal static NmHdr GetStruct(IntPtr p)
        {
            return (NmHdr)Marshal.PtrToStructure(p, typeof(NmHdr));
        }
    }
}
