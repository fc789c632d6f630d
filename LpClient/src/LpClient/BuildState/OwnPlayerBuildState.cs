/*
 * The own player build state loads nothing, so it signals completion at once and finalizes
 * nothing.
 */
using System;

namespace LpClient.BuildState
{
	public class OwnPlayerBuildState : BuildStateBase
	{
		public override void Initialize(Action onDone)
		{
			onDone();
		}

		public override void FinalizeInitialization()
		{
		}
	}
}
