// Stand-in for Unity's AsyncOperation: a level load, done once the level is loaded at the end of its frame.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}
