// Stand-in for Unity's RuntimePlatform.
namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
}
