// Only so that "using Wombat.Geom;" and "using Wombat;" resolve: nothing is used from these namespaces.
namespace Wombat.Geom
{
	internal class WombatGeomPlaceholder
	{
	}
}
