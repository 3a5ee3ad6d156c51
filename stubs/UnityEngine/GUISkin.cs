// Stand-in for Unity's GUISkin: a skin asset the GUI can be set to.
namespace UnityEngine
{
	public class GUISkin : Object
	{
	}
}
