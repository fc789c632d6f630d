/*
 * Builds a parameterless request for personal alliance boosts; the base request is typed as a
 * PersonalAllianceBoostCommon array, which is the callback's second argument.
 */
using System;

using CommonData.TypeEnums;
using CommonData.EntityCommons;

using Combat.Network.Requests;

using Common.NetworkCodes;

public class GetPersonalAllianceBoostsRequest : GameNetworkRequest<PersonalAllianceBoostCommon[]>
{
	public GetPersonalAllianceBoostsRequest(Action<short, PersonalAllianceBoostCommon[]> callBack)
		: base(callBack)
	{
	}
	
	public override MessageSubCode MessageSubCode { 
		get {
			return MessageSubCode.GetPersonalAllianceBoosts;
		}
	}
}
