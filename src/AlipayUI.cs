/*
 * Starts payments through an Android activity and credits gold and diamonds when the result comes
 * back. Start binds each button to its PayInfo. AliPay stores the amount in num and calls the
 * activity's Pay method. UnityMethod, given the result string, maps num to a gold and diamond
 * bonus and sends the updated role through RoleRequest.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

[System.Serializable]
public class PayInfo
{
    public float money;
    public string title;
}

public class AlipayUI : MonoBehaviour
{
    public List<Button> buttons;
    public List<PayInfo> payInfos;



    AndroidJavaObject currentActivity;

    RoleRequest roleRequest;

    void Start()
    {
        roleRequest = GetComponent<RoleRequest>();
        AndroidJavaClass AJ = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentActivity = AJ.GetStatic<AndroidJavaObject>("currentActivity");
        // Buttons and payInfos are paired by index, so payInfos needs at least as many entries as
        // buttons.
        for (int i = 0; i < buttons.Count; i++)
        {
            // Copied into a local so each listener captures its own PayInfo instead of the shared
            // loop variable.
            PayInfo payInfo = payInfos[i];

            buttons[i].onClick.AddListener(() => AliPay(payInfo));
        }
    }

    /// <summary>
    /// Whole-number part of the last amount passed to AliPay; UnityMethod reads it when the result
    /// arrives.
    /// </summary>
    int num;
    void UpdateRole(Common.Model.User user, int num,int num1)
    {
        Common.Model.Role role = new Common.Model.Role();
        role.Id = API.role.Id;
        role.Life = API.role.Life;
        role.Gold = API.role.Gold + num;
        role.Diamond = API.role.Diamond+num1;
        role.User = user;
        role.Name = API.role.Name;
        role.Head = API.role.Head;

        roleRequest.UpdateRole(role);
    }

    public void UnityMethod(string str)
    {
        switch (str)
        {
            case "支付成功":
                int a = 0;
                int b = 0;
                // Example: an amount of 6 credits 3000 gold and 60 diamonds; an amount not listed
                // leaves both at 0.
                switch (num)
                {
                    case 1:
                        a = 1000;
                        b = 10;
                        break;
                    case 6:
                        a = 3000;
                        b = 60;
                        break;
                    case 15:
                        a = 8000;
                        b = 160;
                        break;
                    case 30:
                        a = 15000;
                        b = 300;
                        break;
                    case 50:
                        a = 30000;
                        b = 600;
                        break;
                    case 100:
                        a = 50000;
                        b = 1200;
                        break;
                    default:
                        break;
                }

                UpdateRole(API.user, a,b);
                break;
            case "支付失败":
                break;
        }
    }

    public void AliPay(PayInfo payInfo)
    {
        //调用Android方法
        num = (int)payInfo.money;
        currentActivity.Call("Pay", payInfo.money.ToString(), payInfo.title.ToString());
    }

}
