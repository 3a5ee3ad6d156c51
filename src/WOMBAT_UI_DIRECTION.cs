/// <summary>
/// Two directions, Up (0) and Down (1).
/// </summary>
public enum WOMBAT_UI_DIRECTION
{
	Up,
	Down
}
