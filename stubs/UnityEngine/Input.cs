// Stand-in for Unity's Input: the mouse and touches the host sets; button edges are worked out once a frame.
namespace UnityEngine
{
	public static class Input
	{
		static Vector3 mouse;
		static bool pressed, wasPressed, down, up;
		static Touch[] fingers = new Touch[0];

		public static Vector3 mousePosition { get { return mouse; } }
		public static Touch[] touches { get { return fingers; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		internal static void SetMouse(Vector2 position, bool isPressed)
		{
			mouse = new Vector3(position.x, position.y, 0f);
			pressed = isPressed;
		}

		internal static void SetTouches(Touch[] t) { fingers = t; }

		internal static void NextFrame()
		{
			down = pressed && !wasPressed;
			up = !pressed && wasPressed;
			wasPressed = pressed;
		}

		internal static void Reset()
		{
			mouse = Vector3.zero;
			pressed = wasPressed = down = up = false;
			fingers = new Touch[0];
		}
	}
}
