// Stand-in for Unity's Animator: takes its parameters and animates nothing.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void SetInteger(string name, int value) { }
		public void CrossFade(string stateName, float transitionDuration) { }
	}
}
