// Stand-in for Unity's Animator: keeps its integer parameters; animates nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private Dictionary<string, int> m_Ints;

		public void SetInteger(string name, int value) { if (m_Ints == null) m_Ints = new Dictionary<string, int>(); m_Ints[name] = value; }
		public int GetInteger(string name) { int v; return m_Ints != null && m_Ints.TryGetValue(name, out v) ? v : 0; }
		public void CrossFade(string stateName, float transitionDuration) { }
	}
}
