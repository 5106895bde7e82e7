namespace GALBERIX.Core
{
    public static class MatchSystemFieldDataExtension
    {
        /// <summary>
        /// The short name of the field's position, as a drop place of the lineup shows it.
        /// </summary>
        public static string GetPositionName(this MatchSystemFieldData field)
        {
            if (field.PositionId == MatchPositions.Keeper)
                return "Keeper".Translate();
            if (field.PositionId == MatchPositions.Defence)
                return "Defender".Translate();
            if (field.PositionId == MatchPositions.Midfield)
                return "Midfielder".Translate();
            if (field.PositionId == MatchPositions.Attack)
                return "Striker".Translate();
            return "Substitute".Translate();
        }
    }
}
