/*
 * Photon OperationRequest subclasses that carry a sub-operation code, transport flags and response
 * callbacks. A concrete request picks the status-only or the typed subclass. It adds its
 * parameters after this base constructor has created Parameters, and overrides MessageSubCode and
 * any flags. A reply is handed back through CallTheCallBack, and error details through
 * CallTheReverseCallBack.
 */
using System.Collections.Generic;
using Common.NetworkCodes;
using ExitGames.Client.Photon;

namespace Combat.Network.Requests
{
	public abstract class NetworkRequestBase : OperationRequest, INetworkRequest
	{
		public float TimeSinceSending { get; set; }
		public int RequestId { get; set; }

		public abstract MessageSubCode MessageSubCode { get; }


		protected NetworkRequestBase()
		{
			// MessageSubCode is read here, before derived constructors run, so an override must
			// not depend on derived state; each override shown returns a constant. Later Add calls
			// throw on any key already present.
			Parameters = new Dictionary<byte, object>
			{
				{(byte) ClientParameterCode.SubOperationCode, (byte) MessageSubCode}
			};
		}

		public abstract void CallTheCallBack(short errorCode, object o);
		public abstract void CallTheReverseCallBack(ErrorCode errorCode, byte subErrorCode);

		public virtual byte ChannelId => 0;
		public virtual bool Encrypt => false;
		public virtual bool Reliable => true;
		public virtual bool Batched => false;
	}

	public abstract class NetworkRequest<T> : NetworkRequestBase
	{
		protected NetworkRequest(System.Action<short, T> callBack)
		{
			CallBack = callBack;
		}

		protected NetworkRequest(System.Action<short, T> callBack, System.Action<ErrorCode, byte> reverseCallBack)
		{
			CallBack = callBack;
			ReverseCallBack = reverseCallBack;
		}

		protected System.Action<short, T> CallBack { get; set; }

		protected System.Action<ErrorCode, byte> ReverseCallBack { get; set; }

		public override void CallTheCallBack(short errorCode, object o)
		{
			// A null payload, or one of another type, becomes default(T), for example null for
			// arrays or false for bool; CallBack itself must be non-null.
			var t = o is T ? (T) o : default(T);
			CallBack(errorCode, t);
		}

		public override void CallTheReverseCallBack(ErrorCode errorCode, byte subErrorCode)
		{
			if (ReverseCallBack != null)
			{
				ReverseCallBack(errorCode, subErrorCode);
			}
		}
	}

	public abstract class NetworkRequest : NetworkRequestBase
	{
		protected NetworkRequest(System.Action<short> callBack)
		{
			CallBack = callBack;
		}

		protected NetworkRequest(System.Action<short> callBack, System.Action<ErrorCode, byte> reverseCallBack)
		{
			CallBack = callBack;
			ReverseCallBack = reverseCallBack;
		}

		private System.Action<short> CallBack { get; set; }


		protected System.Action<ErrorCode, byte> ReverseCallBack { get; set; }

		public override void CallTheCallBack(short errorCode, object o)
		{
			CallBack(errorCode);
		}

		public override void CallTheReverseCallBack(ErrorCode errorCode, byte subErrorCode)
		{
			if (ReverseCallBack != null)
			{
				ReverseCallBack(errorCode, subErrorCode);
			}
		}
	}
}
