using UnityEngine;

// Only the type of EndGame's inspector field playeronplaying, which the game never reads: no members are used.
public class PlayerOnPlaying : MonoBehaviour
{
}
