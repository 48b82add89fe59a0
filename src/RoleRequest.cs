/*
 * Sends role operations and reads their replies. AddRole and GetRole build a parameter dictionary
 * carrying SubCode Add or Select and send it under this request's OpCode; UpdateRole lets
 * PhotonEngine add SubCode Update. OnOperationResponse reads the SubCode of Role replies and
 * parses the JSON role into API.role. For Add and Select it then tells the RolePanel found on the
 * same object in Start.
 */
using ExitGames.Client.Photon;
using System.Collections.Generic;
using Common.Tools;
using Common.Model;
using LitJson;
using Common;

public class RoleRequest : Request
{
    private RolePanel rolePanel;

    public override void Start()
    {
        base.Start();
        // Null when the object has no RolePanel, and replies then only set API.role.
        rolePanel = GetComponent<RolePanel>();
    }

    public override void DefaultRequest()
    {
    }

    public override void OnOperationResponse(OperationResponse operationResponse)
    {
        switch ((OperationCode)operationResponse.OperationCode)
        {
            case OperationCode.Role:
                // A reply with no SubCode reads as Add, because GetParameter returns default(T)
                // for a missing key and Add is the enum's first value.
                switch (operationResponse.Parameters.GetParameter<SubCode>(ParameterCode.SubCode, false))
                {
                    case SubCode.Add:
                        API.role = operationResponse.Parameters.GetParameter<Role>(ParameterCode.role, true);
                        if (rolePanel != null)
                        {
                            rolePanel.OnRoleResponse();
                        }
                        break;
                    case SubCode.Select:
                        API.role = operationResponse.Parameters.GetParameter<Role>(ParameterCode.role, true);
                        if (rolePanel != null)
                        {
                            rolePanel.OnGetRoleResponse();
                        }
                        break;
                    case SubCode.Update:
                        API.role = operationResponse.Parameters.GetParameter<Role>(ParameterCode.role, true);
                        break;
                }
                break;
        }
    }

    public void AddRole(Role role)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Add);
        d.Add((byte)ParameterCode.role, JsonMapper.ToJson(role));
        // Sent under OpCode, so only a request whose OpCode is Role gets its reply back through
        // the Role case above.
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }

    public void GetRole()
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.SubCode, SubCode.Select);
        PhotonEngine.Instance.SendRequest(OpCode, d);
    }

    public void UpdateRole(Role role)
    {
        Dictionary<byte, object> d = new Dictionary<byte, object>();
        d.Add((byte)ParameterCode.role, JsonMapper.ToJson(role));
        // PhotonEngine adds the SubCode here, while AddRole and GetRole set it themselves.
        PhotonEngine.Instance.SendRequest(OpCode, SubCode.Update, d);
    }
}
