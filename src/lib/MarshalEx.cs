using System;
using System.Runtime.InteropServices;

namespace pelvovio.lib
{
    /// <summary>
    /// Unmanaged string memory for the HTML viewer's messages.
    /// </summary>
    public class MarshalEx
    {
        public static IntPtr StringToHGlobalUni(string s)
        {
            return Marshal.StringToHGlobalUni(s);
        }

        public static void FreeHGlobal(IntPtr hglobal)
        {
            Marshal.FreeHGlobal(hglobal);
        }
    }
}
