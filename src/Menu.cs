using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu canvas ("Canvas_Menu"). The local player's character registers itself here, reads its
/// mouse sensibility from the main slider, and takes no input while the quit window is open.
/// </summary>
public class Menu : MonoBehaviour
{
    public GameObject localPlayerCharacter;
    public Slider mainSlider;
    public GameObject quitWindow;
}
