/*
 * Hosts a native HTML view window of class DISPLAYCLASS inside a Windows CE Forms control and
 * turns its notifications into managed calls. The static constructor initializes the view library
 * once. Each instance finds its own native handle, places a MsgAdapter message window under it,
 * and creates the DISPLAYCLASS window under that adapter. The public members send DTM_ messages to
 * the DISPLAYCLASS window. WM_NOTIFY messages reach the adapter, which forwards them to
 * OnNotifyMessage, and that method raises LinkEvent or calls the virtual hooks. A resize moves the
 * adapter, and the adapter's WM_SIZE then resizes the HTML window.
 */
using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Reflection;

namespace pelvovio.ui
{
    /// <summary>
    /// HtmlCtrl를 표현합니다.
    /// </summary>
    public class HtmlCtrl : System.Windows.Forms.Control
    {
        /// <summary>
        /// Style bits for the HTML child window: it is created as a visible child of the adapter.
        /// </summary>
        const int WS_CHILD = 0x40000000;
        const int WS_VISIBLE = 0x10000000;
        const int WM_USER = 0x0400;
        /// <summary>
        /// Message numbers sent to the DISPLAYCLASS window, as offsets from WM_USER; the class
        /// sends only some of them.
        /// </summary>
        const int DTM_ADDTEXT = (WM_USER + 101);
        const int DTM_ADDTEXTW = (WM_USER + 102);
        const int DTM_SETIMAGE = (WM_USER + 103);
        const int DTM_ENDOFSOURCE = (WM_USER + 104);
        const int DTM_ANCHOR = (WM_USER + 105);
        const int DTM_ANCHORW = (WM_USER + 106);
        const int DTM_ENABLESHRINK = (WM_USER + 107);
        /// <summary>
        /// DTM_ENABLESHRINK and DTM_FITTOWINDOW both equal WM_USER + 107, so either name sends the
        /// same message.
        /// </summary>
        const int DTM_FITTOWINDOW = (WM_USER + 107);
        const int DTM_SCROLLINTOVIEW = (WM_USER + 108);
        const int DTM_IMAGEFAIL = (WM_USER + 109);
        const int DTM_ENABLECONTEXTMENU = (WM_USER + 110);
        const int DTM_SELECTALL = (WM_USER + 111);
        const int DTM_ISSELECTION = (WM_USER + 112);
        const int DTM_CLEAR = (WM_USER + 113);
        const int DTM_ENABLECLEARTYPE = (WM_USER + 114);
        const int DTM_ENABLESCRIPTING = (WM_USER + 115);
        const int DTM_ZOOMLEVEL = (WM_USER + 116);
        const int DTM_LAYOUTWIDTH = (WM_USER + 117);
        const int DTM_LAYOUTHEIGHT = (WM_USER + 118);
        const int DTM_COPYSELECTIONTONEWISTREAM = (WM_USER + 119);
        const int DTM_NAVIGATE = (WM_USER + 120);
        const int DTM_INTEGRALPAGING = (WM_USER + 121);
        const int DTM_SCRIPTDISPATCH = (WM_USER + 122);
        const int DTM_DOCUMENTDISPATCH = (WM_USER + 123);
        const int DTM_BROWSERDISPATCH = (WM_USER + 124);
        const int DTM_STOP = (WM_USER + 125);
        const int DTM_ADDSTYLE = (WM_USER + 126);

        // these are the messages/notifications sent by the HTML view.
        // you can choose to do things when some of them arrive.
        protected const int NM_HOTSPOT = (DTM_ADDTEXT);
        /// <summary>
        /// Notification codes count up from NM_HOTSPOT, which equals DTM_ADDTEXT (WM_USER + 101).
        /// They arrive in the code field of the NMHDR header, and OnNotifyMessage switches on that
        /// field.
        /// </summary>
        protected const int NM_INLINE_IMAGE = (NM_HOTSPOT + 1);
        protected const int NM_INLINE_SOUND = (NM_HOTSPOT + 2);
        protected const int NM_TITLE = (NM_HOTSPOT + 3);
        protected const int NM_META = (NM_HOTSPOT + 4);
        protected const int NM_BASE = (NM_HOTSPOT + 5);
        protected const int NM_CONTEXTMENU = (NM_HOTSPOT + 6);
        protected const int NM_INLINE_XML = (NM_HOTSPOT + 7);
        protected const int NM_BEFORENAVIGATE = (NM_HOTSPOT + 8);
        protected const int NM_DOCUMENTCOMPLETE = (NM_HOTSPOT + 9);
        protected const int NM_NAVIGATECOMPLETE = (NM_HOTSPOT + 10);
        protected const int NM_TITLECHANGE = (NM_HOTSPOT + 11);
        protected const int NM_INLINE_STYLE = (NM_HOTSPOT + 12);

         /// <summary>
         /// Called once from the static constructor with 0 as the instance argument; its result is
         /// ignored.
         /// </summary>
         [DllImport("htmlview.dll")] 
         private static extern bool InitHTMLControl(int hInst);

        [DllImport("coredll.dll")]
        public static extern IntPtr CreateWindowEx(uint exStyle, string className, string windowName,
            uint style, int x, int y, int w, int h, IntPtr hWndParent, IntPtr hInstance,  int param);

        [DllImport("coredll.dll")]
        public static extern IntPtr GetCapture();

        [DllImport("coredll.dll")]
        public static extern bool DestroyWindow(IntPtr hwnd);

        [DllImport("coredll.dll")]
        public static extern bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter,
         int X, int Y, int cx, int cy, uint uFlags);

        [DllImport("coredll.dll")]
        public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("coredll.dll")]
        static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, uint lParam);

        [DllImport("coredll.dll")]
        static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, IntPtr lParam);

        [DllImport("coredll.dll")]
        static extern int SendMessage(IntPtr hWnd, uint Msg, uint wParam, string lParam);

        [DllImport("coredll.dll")]
        static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("coredll.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("coredll.dll")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        /// <summary>
        /// Html Control 에 Path를 제공합니다.
        /// </summary>
        static string path;

        /// <summary>
        /// LinkWord 클릭시 시 발생하는 Delegate 입니다.
        /// </summary>
        /// <param name="linkValue"></param>
        public delegate void LinkDelegate(string linkValue);


        /// <summary>
        /// LinkWod 클릭시 발생하는 이벤트입니다. 
        /// </summary>
        public event LinkDelegate LinkEvent
        {
            // Synchronized accessors lock on the instance, so concurrent subscribe and unsubscribe
            // calls do not lose updates to linkHandler.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                linkHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                linkHandler -= value;
            }
        }

        /// <summary>
        /// C# runs this before any instance constructor, so InitHTMLControl has always been called
        /// before CreateWindowEx asks for a DISPLAYCLASS window.
        /// </summary>
        static HtmlCtrl()
        {
            // The directory of the executing assembly's Location is stored once for all instances.
            path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            InitHTMLControl(0);            
        }

        private IntPtr _myHwnd = IntPtr.Zero;           // the HWND for this Control
        private IntPtr _hwnd = IntPtr.Zero;             // the HWND for the DISPLAYCLASS handle

        // The default constructor.
        public HtmlCtrl()
        {
            // Taking mouse capture and reading GetCapture gives this control's native window
            // handle. The capture is released straight away, and the handle becomes the adapter's
            // parent.
            this.Capture = true;
            _myHwnd = GetCapture();
            this.Capture = false;

            // The adapter must exist first because its Hwnd is the parent of the HTML window. The
            // same handle is stored in _hwnd for DTM_ messages and in Child for WM_SIZE resizing.
            // The window starts at 0 by 0 and gets its size later from WM_SIZE.
            _msgWnd = new MsgAdapter(this);
            _msgWnd.Child = _hwnd = CreateWindowEx(0, "DISPLAYCLASS", "", WS_VISIBLE | WS_CHILD, 0, 0, 0, 0, _msgWnd.Hwnd, IntPtr.Zero, 0);
            // Starts empty, not null, so LastLinkValue can be read before any hotspot arrives.
            lastLinkValue = "";
        }

        /// <summary>
        /// Read only by the MsgAdapter constructor, to parent the adapter to this control.
        /// </summary>
        private IntPtr Hwnd
        {
            get { return _myHwnd; }
        }

        ~HtmlCtrl()
        {
            if (_hwnd != IntPtr.Zero) DestroyWindow(_hwnd);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Taking the capture in the constructor makes the handle on this host, whose first
            // resize comes before the adapter exists; the Bounds set afterwards size it.
            if (_msgWnd == null) return;
            // this is the width of both the control and the DISPLAYCLASS window
            MoveWindow(_msgWnd.Hwnd, 0, 0, Width, Height, true);
        }

        public int LayoutWidth
        {
            // Returns the view's answer to the layout query, sent with both parameters 0; the same
            // holds for LayoutHeight.
            get { return SendMessage(_hwnd, DTM_LAYOUTWIDTH, 0, 0); }
        }

        public int LayoutHeight
        {
            get { return SendMessage(_hwnd, DTM_LAYOUTHEIGHT, 0, 0); }
        }

        public bool EnableContextMenu
        {
            // The bool travels in lParam as 1 or 0. Both this setter and EnableShrink are
            // write-only.
            set { SendMessage(_hwnd, DTM_ENABLECONTEXTMENU, 0, value == true ? (uint)1 : (uint)0); }
        }

        public bool EnableShrink
        {
            set { SendMessage(_hwnd, DTM_ENABLESHRINK, 0, value == true ? (uint)1 : (uint)0); }
        }

        public int ZoomLevel
        {
            set
            {
                // Clamped to the range 0 to 4 before sending: 7 becomes 4, -2 becomes 0, and 3
                // passes unchanged.
                int level = value;
                if (level < 0)
                {
                    level = 0;
                }
                else if (level > 4)
                {
                    level = 4;
                }
                SendMessage(_hwnd, DTM_ZOOMLEVEL, 0, (uint)level);
            }
        }

        public void AddText(string txt)
        {
            // Sends the string with the wide-character message DTM_ADDTEXTW, not DTM_ADDTEXT.
            SendMessage(_hwnd, DTM_ADDTEXTW, 0, txt);
        }

        public void Clear()
        {
            // Clear and EndOfSource send their messages with both parameters 0 and ignore the
            // result.
            SendMessage(_hwnd, DTM_CLEAR, 0, 0);
        }

        public void EndOfSource()
        {
            SendMessage(_hwnd, DTM_ENDOFSOURCE, 0, 0);
        }

        public void Navigate(string url)
        {
            // The URL goes as a string lParam with wParam 0.
            SendMessage(_hwnd, DTM_NAVIGATE, 0, url);
        }

        /// <summary>
        /// Reads the NMHDR header at LParam and dispatches on its code. Every path returns 0, which
        /// the adapter stores in m.Result.
        /// </summary>
        protected virtual int OnNotifyMessage(ref Microsoft.WindowsCE.Forms.Message m)
        {
            NmHdr nmhdr = NmHdr.GetStruct(m.LParam);
            switch (nmhdr.code)
            {
                case NM_HOTSPOT:
                    // The hotspot target is read as a UTF-16 string, encoded back to UTF-16 bytes,
                    // and those bytes are decoded as UTF-8. For "a", the bytes 0x61 0x00 decode to
                    // "a" followed by a NUL character, so the length is 2.
                    UnicodeEncoding unicode = new UnicodeEncoding();
                    UTF8Encoding utf8 = new UTF8Encoding();
                    HtmlViewMessage dispMsg = HtmlViewMessage.GetStruct(m.LParam);
                    byte[] strbytes = unicode.GetBytes(Marshal.PtrToStringUni(dispMsg.szTarget));
                    string val = utf8.GetString(strbytes, 0, strbytes.Length);
                    // The handler runs only when one is attached and the value is non-empty.
                    // Otherwise the value goes to lastLinkValue, so a value delivered to a handler
                    // never updates LastLinkValue.
                    if (linkHandler != null && val.Length > 0)
                    {
                        linkHandler(val);
                    }
                    else
                    {
                        lastLinkValue = val;
                    }
                    break;
                case NM_INLINE_IMAGE:
                    break;
                case NM_INLINE_SOUND:
                    break;
                case NM_TITLE:
                    // NM_TITLE and NM_BEFORENAVIGATE read the same HtmlViewMessage layout and pass
                    // its fields to virtual hooks that do nothing here. A subclass overrides the
                    // hooks to react.
                    dispMsg = HtmlViewMessage.GetStruct(m.LParam);
                    OnTitle(dispMsg.target);
                    break;
                case NM_META:
                    break;
                case NM_BASE:
                    break;
                case NM_CONTEXTMENU:
                    HtmlContextMessage msg = HtmlContextMessage.GetStruct(m.LParam);
                    string linkHREF = msg.linkHREF;
                    string linkName = msg.linkName;
                    Point pt = msg.pt;
                    break;
                case NM_INLINE_XML:
                    break;
                case NM_BEFORENAVIGATE:
                    dispMsg = HtmlViewMessage.GetStruct(m.LParam);
                    OnBeforeNavigate(dispMsg.target, dispMsg.data, dispMsg.exInfo, dispMsg.dwCookieFlags);
                    break;
                case NM_DOCUMENTCOMPLETE:
                    break;
                case NM_NAVIGATECOMPLETE:
                    break;
                case NM_TITLECHANGE:
                    break;
                case NM_INLINE_STYLE:
                    break;
            }
            return 0;
        }

        protected virtual void OnTitle(string title)
        {
        }

        protected virtual void OnBeforeNavigate(string url, string postdata, string headers, int flags)
        {
        }

        private LinkDelegate linkHandler;
        private MsgAdapter _msgWnd;

        /// <summary>
        /// A message window whose style is changed so it becomes a visible child of the control. It
        /// sits between the control and the HTML window, so the HTML window's WM_NOTIFY messages
        /// reach managed code.
        /// </summary>
        private class MsgAdapter : Microsoft.WindowsCE.Forms.MessageWindow
        {
            // these messages are handled here and passed along to the
            // child HTML window
            const int WM_NOTIFY = 0x4e;
            const int WM_MOVE = 3;
            const int WM_SIZE = 5;
            const int WM_PAINT = 0xf;
            const int WM_ERASEBKGND = 0x14;
            const int WM_WINDOWPOSCHANGED = 0x47;
            const int WS_CAPTION = 0xC00000;
            const int WS_POPUP = -2147483648;
            const int GWL_STYLE = -16;
            const int SWP_NOSIZE = 0x0001;
            const int SWP_NOMOVE = 0x0002;
            const int SWP_NOZORDER = 0x0004;
            const int SWP_SHOWWINDOW = 0x0040;

            private HtmlCtrl _ctrl;
            private IntPtr _child;

            internal IntPtr Child
            {
                get { return _child; }
                set { _child = value; }
            }

            internal MsgAdapter(HtmlCtrl ctrl)
            {
                _ctrl = ctrl;
                int style = GetWindowLong(base.Hwnd, GWL_STYLE);
                // Clears the popup and caption bits and sets child and visible. WS_POPUP is
                // 0x80000000, which as an int is the sign bit, hence the negative constant.
                SetWindowLong(base.Hwnd, GWL_STYLE, (style & ~(WS_POPUP | WS_CAPTION)) | WS_CHILD | WS_VISIBLE);
                SetParent(base.Hwnd, ctrl.Hwnd);
                // With no size, move or z-order change, this call applies the new style and shows
                // the window.
                SetWindowPos(base.Hwnd, IntPtr.Zero, 0, 0, 0, 0, SWP_NOSIZE | SWP_NOMOVE | SWP_NOZORDER | SWP_SHOWWINDOW);
            }

            protected override void WndProc(ref Microsoft.WindowsCE.Forms.Message m)
            {
                switch (m.Msg)
                {
                    // The notification result goes back to the sender through m.Result.
                    case WM_NOTIFY:
                        int ret = _ctrl.OnNotifyMessage(ref m);
                        m.Result = new IntPtr(ret);
                        break;
                    case WM_SIZE:
                        // WM_SIZE packs width in the low 16 bits and height in the high 16 bits.
                        // For 0x00F000A0 the child becomes 160 wide and 240 high.
                        int size = m.LParam.ToInt32();
                        SetWindowPos(_child, IntPtr.Zero, 0, 0, size & 0xffff, (size >> 16) & 0xffff, SWP_NOZORDER);
                        break;
                }
                // Runs for every message, handled or not, so the base class still sees WM_NOTIFY
                // and WM_SIZE.
                base.WndProc(ref m);
            }
        }

        private string lastLinkValue;

        /// <summary>
        /// Holds the last hotspot target that was not passed to a LinkEvent handler.
        /// </summary>
        public string LastLinkValue
        {
            get { return lastLinkValue; }
        }

        /// <summary>
        /// Sends DTM_NAVIGATE with caller-supplied numeric wParam and lParam, not a URL string like
        /// Navigate.
        /// </summary>
        public void SendMessageEX(uint wParam, uint lParam)
        {
            SendMessage(_hwnd, DTM_NAVIGATE, wParam, lParam);
        }
    }
}
