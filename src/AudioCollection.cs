using UnityEngine;

/// <summary>
/// The game's sound clips.
/// </summary>
public class AudioCollection : MonoBehaviour
{
    public AudioClip sfx_menu_clic;
    public AudioClip sfx_menu_back;
    public AudioClip sfx_game_move;
    public AudioClip sfx_game_toAs;

    private static AudioCollection instance = null;
    public static AudioCollection I
    {
        get
        {
            // Unity's == treats a destroyed instance as null, so a new lookup runs after a scene
            // change.
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<AudioCollection>();
            }
            return instance;
        }
    }
}
