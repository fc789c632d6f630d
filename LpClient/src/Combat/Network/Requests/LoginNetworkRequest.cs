/*
 * Base classes for login-phase requests, and each of their constructors sets the Login operation
 * code. These requests therefore share one operation code and are told apart by the sub-operation
 * code that NetworkRequestBase places in Parameters. The non-generic form reports a status code
 * only, and the generic form also delivers a payload cast to T.
 */
using System;
using Common.NetworkCodes;

namespace Combat.Network.Requests
{
	public abstract class LoginNetworkRequest : NetworkRequest
	{
		protected LoginNetworkRequest(Action<short> callBack) : base(callBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Login;
		}

		protected LoginNetworkRequest(Action<short> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Login;
		}
	}

	public abstract class LoginNetworkRequest<T> : NetworkRequest<T>
	{
		protected LoginNetworkRequest(Action<short, T> callBack) : base(callBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Login;
		}

		protected LoginNetworkRequest(Action<short, T> callBack, Action<ErrorCode, byte> reverseCallBack)
			: base(callBack, reverseCallBack)
		{
			OperationCode = (byte)Common.NetworkCodes.OperationCode.Login;
		}
	}
}
