/*
 * Three private fields: a post time, a PersonalNewsItemType value and a message string.
 */
using System;
using CommonData.TypeEnums;
using ProtoBuf;


namespace CommonData.EntityCommons
{
	[ProtoContract]
	[Serializable]
	public class PersonalNewsItemCommon
	{
		private DateTime PostTime;
		
		private PersonalNewsItemType TypeFake;

		private string Message;
	}
}
