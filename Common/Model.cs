/*
 * Plain data records for a user and for what is stored for each user: a role's stats, per-level
 * values, per-level times and adventurer values. Requests turn them into JSON strings with LitJson
 * and read them back through GetParameter, so the property names are the JSON keys. Every record
 * other than User refers back to its User.
 */
namespace Common.Model
{
    public class User
    {
        public int Id { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Forget { get; set; }
    }

    /// <summary>
    /// RoleRequest's AddRole and UpdateRole send it whole as JSON, and the reply parsed from JSON
    /// replaces API.role.
    /// </summary>
    public class Role
    {
        public int Id { get; set; }
        public User User { get; set; }
        public string Name { get; set; }
        public int Life { get; set; }
        public int Gold { get; set; }
        public int Diamond { get; set; }
        public int Head { get; set; }
    }

    public class Level
    {
        public int Id { get; set; }
        public User User { get; set; }
        public int level1_1 { get; set; }
        public int level1_2 { get; set; }
        public int level1_3 { get; set; }
        public int level1_4 { get; set; }
        public int level1_5 { get; set; }
        public int level1_6 { get; set; }
        public int level1_7 { get; set; }
        public int level1_8 { get; set; }
        public int level1_9 { get; set; }
        public int level1_10 { get; set; }
    }

    /// <summary>
    /// Unlike Level, its fields are doubles numbered from level1_0, so it has six of them against
    /// Level's ten ints from level1_1.
    /// </summary>
    public class LevelTime
    {
        public int Id { get; set; }
        public User User { get; set; }
        public string UserName { get; set; }
        public double level1_0 { get; set; }
        public double level1_1 { get; set; }
        public double level1_2 { get; set; }
        public double level1_3 { get; set; }
        public double level1_4 { get; set; }
        public double level1_5 { get; set; }
    }

    public class Adventurer
    {
        public int Id { get; set; }
        public User User { get; set; }
        public int Happy { get; set; }
        public int Taoyuan { get; set; }
        public int ColdFront { get; set; }
        public int YanFemale { get; set; }
    }
}
