/*
 * Orders league table rows in ascending rank order: first by points, then by goal difference, then
 * by team name.
 */
using System;
using System.Collections.Generic;

namespace GALBERIX.Core
{
    public class LeagueComparer : IComparer<League>
    {
        /// <summary>
        /// For example, two teams on 30 points with goal differences 5 and 3 return 1, so an
        /// ascending sort puts the stronger team later.
        /// </summary>
        public int Compare(League x, League y)
        {
            if (x.Points > y.Points)
            {
                return 1;
            }
            if (x.Points < y.Points)
            {
                return -1;
            }
            if (x.GoalsDifference > y.GoalsDifference)
            {
                return 1;
            }
            if (x.GoalsDifference < y.GoalsDifference)
            {
                return -1;
            }
            return String.Compare(x.TeamName, y.TeamName);
        }
    }
}
