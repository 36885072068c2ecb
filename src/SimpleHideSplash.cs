/*
 * Runs the splash screen. The overlay starts transparent and, after 2.5 s, fades in over 0.5 s. A
 * loading object then shows for 3 s before it is replaced by the start button. Pressing start asks
 * the ad manager for the splash interstitial and loads scene index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class SimpleHideSplash : MonoBehaviour
{


    public Image overlay;
    public GameObject loading;
    public GameObject startButton;
    

    void Start()
    {
        overlay.canvasRenderer.SetAlpha(0);
        StartCoroutine(HideMe());
    }

    public IEnumerator HideMe()
    {
        yield return new WaitForSeconds(2.5f);
        overlay.CrossFadeAlpha(1.0f, 0.5f, false);
        yield return new WaitForSeconds(0.5f);
        loading.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        loading.SetActive(false);
        startButton.SetActive(true);
    }

    public void OnStartButtonClicked()
    {
        AdvertisementsManager.instance.ShowSplashInterstitial();
        SceneManager.LoadScene(1);
    }

   
    
}
