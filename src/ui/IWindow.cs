using System.Windows.Forms;

namespace pelvovio.ui
{
    /// <summary>
    /// A pane of the main window: BibleOne hands it settings, keys and the key focus.
    /// </summary>
    public interface IWindow
    {
        void updateUISetting(bool isDefault, bool isLoading);
        void enableDict(bool isEnable);
        void keyPressEvent(Keys key);
        void keySelected(bool isSelected);
    }
}
