// Only so that "using wom.animated;" resolves: nothing is used from this namespace.
namespace wom.animated
{
	internal class WombatAnimatedPlaceholder
	{
	}
}
