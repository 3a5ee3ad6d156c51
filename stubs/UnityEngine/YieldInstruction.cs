// Stand-in for Unity's YieldInstruction: what a coroutine can wait for.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
