namespace GALBERIX.Droid
{
    /// <summary>
    /// Sides of a view for ConstraintSet, with the values of ConstraintSet's side constants.
    /// </summary>
    public enum ConstraintAlignment
    {
        Left = 1,
        Right = 2,
        Top = 3,
        Bottom = 4
    }
}
