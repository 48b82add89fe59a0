/*
 * Sets up landscape-only auto-rotation, loads the Logo scene, and then toggles an exit
 * confirmation panel each time Escape is pressed. The flag and obj fields are shared with
 * ExitEvent, whose Cancel button closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Exit : MonoBehaviour
{
    public GameObject exitPanel;
    /// <summary>
    /// True while a panel instance from exitPanel exists; it decides whether the next Escape opens
    /// or closes the panel.
    /// </summary>
    [HideInInspector]
    public bool flag = false;
    [HideInInspector]
    public GameObject obj;
    void Start()
    {
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        // The scene is loaded by its build index, taken from the Scene enum value.
        SceneManager.LoadScene((int)Scene.Logo);
    }
    void Update()
    {
        // On Android the back button reports as KeyCode.Escape, so the back button toggles the
        // panel too.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!flag)
            {
                obj = Instantiate(exitPanel);
                flag = true;
            }
            else
            {
                if(exitPanel != null)
                {
                    Destroy(obj);
                }
                flag = false;
            }
        }
    }

}
