using System.Windows.Forms;
using pelvovio.lib;

namespace pelvovio.db
{
	/// <summary>
	/// Summary description for UserInfo.
	/// </summary>
	public class UserInfo
	{
		//用户登录界面的文本
		public static string[] DLP_TEXT=new string[]{"","","","","","","","","","","","","","","","","","",};
	}
}
