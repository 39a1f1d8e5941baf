/*
 * Plain property bag holding the three text fields of a SystemPlacard row.
 */
namespace SolroMex.Model
{
    /// <summary>
    /// SystemPlacard entity.
    /// </summary>
    public class SystemPlacard
    {
        public string platformPlacard { get; set; }
        public string backstage1 { get; set; }
        public string backstage2 { get; set; }
    }
}
