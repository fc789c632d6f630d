/*
 * Requests global news, which arrives as an array of byte arrays, and deserializes each one, in
 * order, into a GlobalNewsItemCommon before calling the callback.
 */
using System;
using System.Linq;
using Common;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.NewsBox
{
	public class GetGlobalNewsBox : GameNetworkRequest<GlobalNewsItemCommon[]>
	{
		public GetGlobalNewsBox(Action<short, GlobalNewsItemCommon[]> callBack) : base(callBack)
		{
		}

		public override void CallTheCallBack(short errorCode, object o)
		{
			// Unlike the base class, a null or differently typed payload throws here instead of
			// becoming null.
			var data = (byte[][]) o;

			var news = data.Select(i => (GlobalNewsItemCommon) SerializationMethods.Deserialize(i, typeof(GlobalNewsItemCommon))).ToArray();

			CallBack(errorCode, news);
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetGlobalNewsBox;
	}
}
