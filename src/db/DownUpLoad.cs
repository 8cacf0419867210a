namespace pelvovio.db
{
    /// <summary>
    /// Texts of the upload menu and the upload manager; PrefDialog fills them from UILang.xml
    /// (dl1 to dl26).
    /// </summary>
    public class DownUpLoad
    {
        //菜单的文本
        public static string DLB_TEXT = "UpLoad";
        //上传界面的文本
        public static string[] DLP_TEXT = new string[] { "", "UpLoad", "", "", "", "", "", "Type", "Notes", "HighLight", "", "Start To UpLoad", "", "", "" };
        //上传的提示信息
        public static string[] DLJ_TEXT = new string[] { "", "", "", "", "", "", "", "", "", "" };
    }
}
