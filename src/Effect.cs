using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the spinner's Image out while it spins fast and back in when it stops, as SimpleHideSplash fades
/// its overlay.
/// </summary>
public class Effect : MonoBehaviour
{
    public void FadeOut()
    {
        GetComponent<Image>().CrossFadeAlpha(0f, 0.5f, false);
    }

    /// <summary>
    /// The argument is the fade's time; 0 shows the Image at once.
    /// </summary>
    public void FadeIn(float time)
    {
        GetComponent<Image>().CrossFadeAlpha(1f, time, false);
    }
}
