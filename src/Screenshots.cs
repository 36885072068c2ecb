using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Saves numbered screenshots, 1.png, 2.png and so on, when S is pressed.
/// </summary>
public class Screenshots : MonoBehaviour {


    /// <summary>
    /// The counter restarts at 1 each run, so files from earlier runs get overwritten.
    /// </summary>
    int counter = 1;

    // Use this for initialization
    void Start () 
    {

       
    }
    
    // Update is called once per frame
    void Update () 
    {

        if (Input.GetKeyDown(KeyCode.S))
        {
            Application.CaptureScreenshot(counter + ".png");
            counter++;
             
        }
    }
}
