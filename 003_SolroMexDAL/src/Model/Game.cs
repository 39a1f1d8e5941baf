/*
 * Plain property bag for one game row; Program prints its KindID, ComName and ComProcess.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// Game entity.
    /// </summary>
    public class Game
    {
        public int KindID { get; set; }
        public string ComName { get; set; }
        public string ComProcess { get; set; }
        public int IDSort { get; set; }
        public int NameID { get; set; }
        public short Enable { get; set; }
    }
}
