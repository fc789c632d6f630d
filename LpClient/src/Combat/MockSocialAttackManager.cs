/*
 * A SocialAttackManager that never sends damage to the server. It only runs the success callback
 * when one is given and never calls the error callback.
 */
using System;
using Common.NetworkCodes;
using CommonData.EntityCommons;

namespace Combat
{
    public class MockSocialAttackManager : SocialAttackManager
    {
        public MockSocialAttackManager()
            : base()
        {
        }

        protected override void SendDamagesToServer( BuildingDamageStateCommon[] attackStates, bool final, Action callBack = null, Action<ErrorCode, byte> errorCallBack = null )
        {
            if( callBack != null )
                callBack();
        }
    }
}
