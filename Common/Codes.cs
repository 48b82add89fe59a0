/*
 * Codes for operations, parameter keys, sub-operations, replies and events. Requests cast them to
 * bytes before sending.
 */
namespace Common
{
    public enum ReturnCode
    {
        Success,
        Failed
    }

    public enum OperationCode
    {
        defaut,
        Login,
        Register,
        Forget,
        Version,
        Role,
        Level,
        LevelTime,
        Adventurer
    }

    public enum ParameterCode
    {
        /// <summary>
        /// Forget follows on at 2, so adventurers is 8. These values are the byte keys of request
        /// parameters.
        /// </summary>
        Username = 0,
        Password = 1,
        Forget,
        VersionCode,
        SubCode,
        role,
        level,
        levelTime,
        adventurers
    }

    public enum SubCode
    {
        Add,
        Select,
        SelectAll,
        Update
    }

    public enum EventCode
    {
        defaut
    }
}
