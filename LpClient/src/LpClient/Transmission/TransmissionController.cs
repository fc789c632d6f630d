using Combat.Network.Requests.NewsBox;
using CommonData.EntityCommons;
using LpClient.Network.PhotonEngine;

namespace LpClient.Transmission
{
    /// <summary>
    /// Holds the news of the global and the personal news box, fetched from the server after
    /// login. A failed fetch keeps the news held before.
    /// </summary>
    public class TransmissionController
    {
        public GlobalNewsItemCommon[] GlobalNews { get; private set; }
        public PersonalNewsItemCommon[] PersonalNews { get; private set; }

        public TransmissionController()
        {
            GlobalNews = new GlobalNewsItemCommon[0];
            PersonalNews = new PersonalNewsItemCommon[0];
        }

        public void FetchNews()
        {
            MessageHandler.Instance.SendOperation(new GetGlobalNewsBox((result, news) =>
            {
                if (result == (short)RequestResult.Success && news != null)
                {
                    GlobalNews = news;
                }
            }));
            MessageHandler.Instance.SendOperation(new GetPersonalNewsBox((result, news) =>
            {
                if (result == (short)RequestResult.Success && news != null)
                {
                    PersonalNews = news;
                }
            }));
        }
    }
}
