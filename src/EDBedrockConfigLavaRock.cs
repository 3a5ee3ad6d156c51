/// <summary>
/// Lava rock setting, with a burnDuration of 3 by default.
/// </summary>
[System.Serializable]
public class EDBedrockConfigLavaRock : EDBedrockConfig
{
	public float burnDuration = 3f;
}
