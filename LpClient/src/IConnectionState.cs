/// <summary>
/// Connection state contract: a periodic update, plus sending Photon operation requests with
/// reliability, channel and encryption options.
/// </summary>
public interface IConnectionState
{
	void OnUpdate();
	void SendOperationRequest(ExitGames.Client.Photon.OperationRequest request, bool sendReliable, byte channelId, bool encrypt);
}
