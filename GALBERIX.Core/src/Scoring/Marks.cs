namespace GALBERIX.Core.Scoring;

/// <summary>Marks obtained out of a total.</summary>
public sealed class Marks
{
    public double Value { get; set; }
    public double Total { get; set; }
}
