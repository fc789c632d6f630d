/*
 * Declares RemoteFetcher, a class with no members of its own.
 */
using Common.Localization.KeyValue;
using UnityEngine;

namespace LpClient.Localization.StringProcessor
{
	public class RemoteFetcher
	{
	}
}
