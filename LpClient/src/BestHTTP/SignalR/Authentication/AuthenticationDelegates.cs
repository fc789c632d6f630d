/*
 * Callback signatures for SignalR authentication success or failure, with a failure reason string.
 */
namespace BestHTTP.SignalR.Authentication
{
	public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);

	public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}
