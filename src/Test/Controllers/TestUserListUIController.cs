using System.Web.UI.WebControls;
using VALRELIO.Runtime.WebUI.Controllers;

namespace VALRELIO.Report.Test.Controllers
{
	/// <summary>
	/// 用户列表的页面控制器.
	/// </summary>
	[VALRELIO.Runtime.Core.Loaders.Generated]
	[VALRELIO.Runtime.Core.Loaders.Version("1.0.0.0")]
	[VALRELIO.Runtime.Core.Loaders.Business("VALRELIO.Report.Test.TestUserList", VALRELIO.Runtime.Core.Loaders.MetadataRuntimeType.UpgradeableGenerated)]
	public class TestUserListUIController : PageUIController
	{
	}
}
