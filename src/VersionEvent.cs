/*
 * Gives the version notice panel's child "Button" a click handler that opens a fixed download
 * address in the system browser.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionEvent : MonoBehaviour
{

    private Button btnButton;
    void Start()
    {
        btnButton = transform.Find("Button").GetComponent<Button>();
        btnButton.onClick.AddListener(() =>
        {
            Application.OpenURL("https://203.0.113.10/FKMXJ.apk");
        });
    }

}
