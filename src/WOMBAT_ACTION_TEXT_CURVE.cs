/// <summary>
/// Three text-motion choices, Up, UpRight and Down, valued 0 to 2.
/// </summary>
public enum WOMBAT_ACTION_TEXT_CURVE
{
	Up,
	UpRight,
	Down
}
