// Stand-in for ExitGames.Client.Photon.Hashtable (the Photon client library): the key/value table
// Photon sends (room and player properties). Named by the game only in a using alias.
namespace ExitGames.Client.Photon
{
	public class Hashtable : System.Collections.Generic.Dictionary<object, object> { }
}
