/*
 * Plain property bag for one TUsers row. Disabled and IsRobot are ints rather than bools, and
 * AgentID is text, though other classes keep agent ids as ints.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// TUsers entity.
    /// </summary>
    public class TUsers
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string BankPassword { get; set; }
        public int Disabled { get; set; }
        public int IsRobot { get; set; }
        public string AgentID { get; set; }
    }
}
