/*
 * Wraps the RoleRequest on the same object. GetRole asks for the role and AddRole sends a new one,
 * and both response handlers set LogoManager.isGet to true.
 */
using UnityEngine.UI;
using Common.Model;

public class RolePanel : UnityEngine.MonoBehaviour
{
    RoleRequest roleRequest;

    public LogoManager logoManager;

    void Start ()
    {
        roleRequest = GetComponent<RoleRequest>();
    }

    public void OnRoleResponse()
    {
        logoManager.isGet = true;
    }

    public void OnGetRoleResponse()
    {
        logoManager.isGet = true;
    }

    /// <summary>
    /// A new role has 0 gold, 0 diamonds, 20 life and head 0, and is named after the username.
    /// </summary>
    public void AddRole(Common.Model.User user)
    {
        Common.Model.Role role = new Common.Model.Role();
        role.Gold = 0;
        role.Diamond = 0;
        role.Life = 20;
        role.User = user;
        role.Name = user.Username;
        role.Head = 0;

        roleRequest.AddRole(role);
    }

    public void GetRole()
    {
        roleRequest.GetRole();
    }
}
