/*
 * Requests personal news and deserializes each byte array in the reply, in reply order, into a
 * PersonalNewsItemCommon, then passes the resulting array to the callback.
 */
using System;
using System.Linq;
using Common;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat.Network.Requests.NewsBox
{
	public class GetPersonalNewsBox : GameNetworkRequest<PersonalNewsItemCommon[]>
	{
		public GetPersonalNewsBox(Action<short, PersonalNewsItemCommon[]> callBack) : base(callBack)
		{
		}

		public override void CallTheCallBack(short errorCode, object o)
		{
			// A payload that is null or not byte[][] throws here rather than reaching the callback
			// as null.
			var data = (byte[][]) o;

			var news = data.Select(i => (PersonalNewsItemCommon) SerializationMethods.Deserialize(i, typeof(PersonalNewsItemCommon))).ToArray();

			CallBack(errorCode, news);
		}

		public override MessageSubCode MessageSubCode => MessageSubCode.GetPersonalNewsBox;
	}
}
