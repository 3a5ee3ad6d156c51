/// <summary>
/// Ice cave settings, with slow 0.5 and duration 5 by default.
/// </summary>
[System.Serializable]
public class EDBedrockConfigIceCave : EDBedrockConfig
{
	public float slow = 0.5f;
	public float duration = 5f;
}
