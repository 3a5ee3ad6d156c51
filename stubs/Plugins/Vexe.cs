// Stand-in for the Vexe editor framework: scripts import its namespace and use nothing from it. The type is there
// only so that "using Vexe;" resolves.
namespace Vexe
{
	internal class VexePlaceholder
	{
	}
}
