/*
 * A table cell describing a team by name and star value, with WappenName and TrikotName strings
 * and a ForPlayer flag that defaults to false.
 */
namespace GALBERIX.Core
{
    public class TeamInfoCell : TableCell
    {
        #region Properties

        public string TeamName { get; set; }
        public decimal TeamStars { get; set; }
        public bool ForPlayer { get; set; }
        public string WappenName { get; set; }
        public string TrikotName { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Callers that omit the last three arguments get the default names shown and a false
        /// ForPlayer.
        /// </summary>
        public TeamInfoCell(string teamName, decimal teamStars, string wappenName = "wappen01_normal", string trikotName = "trikot0", bool forPlayer = false)
        {
            TeamName = teamName;
            TeamStars = teamStars;
            ForPlayer = forPlayer;
            WappenName = wappenName;
            TrikotName = trikotName;
        }

        #endregion
    }
}
