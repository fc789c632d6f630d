/*
 * Forces the resource display to refresh once, each time the module is enabled.
 */
using LpClient.UIRevamped;

namespace LpClient.Tutorial.TutorialModules
{
	public class ForceResourceBarRefresh : TutorialModule
	{
		public override void EnableModule()
		{
			base.EnableModule();

			UserInfoDisplayer.Instance.ForceResourceInfoDisplayerRefresh();
		}
	}
}
