// Stand-in for Unity's Coroutine: a running IEnumerator of a MonoBehaviour, stepped once a frame after Update.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal int yieldFrame;
		internal bool done;
	}
}
