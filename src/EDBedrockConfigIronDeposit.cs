/// <summary>
/// Iron deposit setting, with a damageTaken factor of 0.75 by default.
/// </summary>
[System.Serializable]
public class EDBedrockConfigIronDeposit : EDBedrockConfig
{
	public float damageTaken = 0.75f;
}
