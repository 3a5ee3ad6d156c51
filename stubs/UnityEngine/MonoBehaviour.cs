// Stand-in for Unity's MonoBehaviour: the base of the scripts; messages, Invoke and coroutines.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override void EnabledChanged()
		{
			if (awoken && !destroyed && owner.activeInHierarchy) Messages.Send(this, isEnabled ? "OnEnable" : "OnDisable");
		}

		public static void print(object message) { Debug.Log(message); }

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }
		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
	}
}
