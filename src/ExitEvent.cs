/*
 * Wires the two buttons of the exit panel, which is a child of the spawned object. Determine quits
 * the application. Cancel closes the panel through the Exit component on the GameManager object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitEvent : MonoBehaviour
{
    private Exit exit;

    private Button btnDetermine;
    private Button btnCancel;
    void Start()
    {
        // Needs a scene object named exactly "GameManager" that carries an Exit component.
        exit = GameObject.Find("GameManager").GetComponent<Exit>();
        btnDetermine = transform.Find("Determine").GetComponent<Button>();
        btnCancel = transform.Find("Cancel").GetComponent<Button>();

        btnDetermine.onClick.AddListener(() =>
        {
            Application.Quit();
        });

        btnCancel.onClick.AddListener(() =>
        {
            Destroy(exit.obj);
            // Resetting the flag makes the next Escape open a new panel instead of trying to
            // destroy the one just removed.
            exit.flag = false;
        });
    }
}
