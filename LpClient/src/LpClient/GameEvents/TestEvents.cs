/*
 * Registers a listener for a private TestEvent in Awake and fires one with a fixed message in
 * Start; the listener does nothing.
 */
using UnityEngine;

namespace LpClient.GameEvents
{
	public class TestEvents : MonoBehaviour {

		private class TestEvent : GameEvent
		{
			public string msg;
			public TestEvent(string s) : base()
			{
				this.msg = s;
			}
		}

		void Awake()
		{
			Events.AddListener<TestEvent>(TestEventListener);
		}

		void TestEventListener(TestEvent e)
		{
		}

		// Use this for initialization
		void Start () {

			Events.Fire(new TestEvent("hello world"));
		}
	}

}
