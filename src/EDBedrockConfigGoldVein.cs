/// <summary>
/// Gold vein settings, with gold 10 and interval 30 by default.
/// </summary>
[System.Serializable]
public class EDBedrockConfigGoldVein : EDBedrockConfig
{
	public int gold = 10;
	public float interval = 30f;
}
