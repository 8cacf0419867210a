// Stand-in for the Windows Mobile device: the parts of Microsoft.WindowsCE.Forms (a .NET Compact
// Framework assembly) that the program uses, for a desktop host.
using System;
using System.ComponentModel;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// The device's soft keyboard. This host has none, so Enabled is only kept.
    /// </summary>
    public class InputPanel : Component
    {
        private bool _enabled;

        public InputPanel()
        {
        }

        public InputPanel(IContainer container)
        {
            container.Add(this);
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }
    }

    /// <summary>
    /// A window message.
    /// </summary>
    public struct Message
    {
        public int Msg;
        public IntPtr LParam;
        public IntPtr Result;
    }

    /// <summary>
    /// A hidden window that receives messages through WndProc.
    /// </summary>
    public class MessageWindow
    {
        private Receiver _receiver;

        public MessageWindow()
        {
            _receiver = new Receiver(this);
            System.Windows.Forms.CreateParams cp = new System.Windows.Forms.CreateParams();
            cp.Caption = ""; // Mono's window driver sets the caption of every window it makes
            _receiver.CreateHandle(cp);
        }

        public IntPtr Hwnd
        {
            get { return _receiver.Handle; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        private class Receiver : System.Windows.Forms.NativeWindow
        {
            private MessageWindow _owner;

            public Receiver(MessageWindow owner)
            {
                _owner = owner;
            }

            protected override void WndProc(ref System.Windows.Forms.Message m)
            {
                Message message = new Message();
                message.Msg = m.Msg;
                message.LParam = m.LParam;
                _owner.WndProc(ref message);
                m.Result = message.Result;
                base.WndProc(ref m);
            }
        }
    }
}
