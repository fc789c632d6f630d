/*
 * Build states load data in Initialize, which signals onDone, then apply it in
 * FinalizeInitialization.
 */
using System;

namespace LpClient.BuildState
{
	public abstract class BuildStateBase
	{
		public abstract void Initialize(Action onDone);
		public abstract void FinalizeInitialization();
	}
}
