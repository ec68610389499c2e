using UnityEngine;

/// <summary>
/// The word scene's background behind a game; its circle shows with the game-over view.
/// </summary>
public class EkBackground : MonoBehaviour
{
    public GameObject circle;
}
