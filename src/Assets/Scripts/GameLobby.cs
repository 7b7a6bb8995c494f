using UnityEngine;

// Only the type of ChatClient's inspector field gameLobby, which the game never reads: no members are used.
public class GameLobby : MonoBehaviour
{
}
