// Stand-in for the LormeVik.Visuals package: the game only imports its namespace and uses nothing from it.
namespace LormeVik.Visuals
{
	internal static class Package { }
}
