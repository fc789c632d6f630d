/*
 * Base classes that set the Game operation code on every request built from them. All game
 * requests therefore share one operation code and differ only by the sub-operation code that
 * NetworkRequestBase has already put into Parameters. The non-generic form reports only a status
 * code, and the generic form also passes a payload cast to T.
 */
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests
{
	public abstract class GameNetworkRequest : NetworkRequest
	{
		protected GameNetworkRequest(Action<short> callBack) : base(callBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Game;
		}

		protected GameNetworkRequest(Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Game;
		}
	}

	public abstract class GameNetworkRequest<T> : NetworkRequest<T>
	{
		protected GameNetworkRequest(Action<short, T> callBack) : base(callBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Game;
		}

		protected GameNetworkRequest(Action<short, T> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Game;
		}
	}
}
