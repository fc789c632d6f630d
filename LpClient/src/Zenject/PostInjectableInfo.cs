/*
 * Pairs a reflected method with a list of InjectableInfo entries. The list is kept as passed in,
 * not copied, and is exposed only as an IEnumerable through get-only properties.
 */
namespace Zenject
{
	public class PostInjectableInfo
	{
		readonly System.Reflection.MethodInfo _methodInfo;
		readonly System.Collections.Generic.List<Zenject.InjectableInfo> _injectableInfo;

		public PostInjectableInfo(System.Reflection.MethodInfo methodInfo, System.Collections.Generic.List<Zenject.InjectableInfo> injectableInfo)
		{
			_methodInfo = methodInfo;
			_injectableInfo = injectableInfo;
		}

		public System.Reflection.MethodInfo MethodInfo
		{
			get
			{
				return _methodInfo;
			}
		}

		public System.Collections.Generic.IEnumerable<Zenject.InjectableInfo> InjectableInfo
		{
			get
			{
				return _injectableInfo;
			}
		}
	}
}
