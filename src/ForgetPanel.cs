/*
 * Drives the forgotten-password form. The confirm button copies the three input fields into the
 * ForgetRequest on the same GameObject and sends it. ForgetRequest then passes the server's return
 * code back to OnLoginResponse. On success the panel hands control back to the login panel and
 * saves the credentials through LogoManager. On any other code it shows the failure message.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;

public class ForgetPanel : MonoBehaviour
{
    public GameObject loginPanel;
    public InputField usernameIF;
    public InputField passwordIF;
    public InputField forgetIF;

    public GameObject forgetMessage;
    public GameObject success;
    public GameObject failed;
    public LogoManager logoManager;
    private ForgetRequest forgetRequest;

    private void Start()
    {
        forgetRequest = GetComponent<ForgetRequest>();
    }

    #region Forget
    public void OnTrueButton()
    {
        // The message objects are hidden before each send so that an earlier failure is not left
        // on screen while the new reply is pending.
        forgetMessage.SetActive(false);
        success.SetActive(false);
        failed.SetActive(false);
        forgetRequest.Username = usernameIF.text;
        forgetRequest.Password = passwordIF.text;
        forgetRequest.Forget = forgetIF.text;
        forgetRequest.DefaultRequest(); 
    }
    /// <summary>
    /// ForgetRequest calls this with the server's return code.
    /// </summary>
    public void OnLoginResponse(ReturnCode returnCode)
    {
        switch (returnCode)
        {
            case ReturnCode.Success:
                this.OnBackButton();
                // Saves the username and password values that were sent, as stored on the request,
                // not what the input fields hold at this moment.
                logoManager.SaveJson(forgetRequest.Username, forgetRequest.Password);
                break;
            // Every code other than Success, including unknown ones, is treated as a failure.
            default:
                forgetMessage.SetActive(true);
                failed.SetActive(true);
                break;
        }
    }
    #endregion
    public void OnBackButton()
    {
        gameObject.SetActive(false);
        loginPanel.SetActive(true);
    }
}
