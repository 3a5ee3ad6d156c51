/// <summary>
/// Overgrown cavern settings, with heal 0.1 and interval 5 by default.
/// </summary>
[System.Serializable]
public class EDBedrockConfigOvergrownCavern : EDBedrockConfig
{
	public float heal = 0.1f;
	public float interval = 5f;
}
