using System.Collections.Generic;

namespace GALBERIX.Core.Scoring;

/// <summary>A computed score: speeds, accuracy, the qualification verdict, and the result tiles (each optionally carrying a key for
/// net-qualified highlighting).</summary>
public sealed class FormulaResult
{
    public double GrossWpm { get; set; }
    public double NetWpm { get; set; }
    public double Accuracy { get; set; }
    public bool Qualified { get; set; }
    public string? Reason { get; set; }
    public bool Disqualified { get; set; }
    public bool Estimated { get; set; }
    public double? TypedWpm { get; set; }
    public double? MistakeKeys { get; set; }
    public Marks? Marks { get; set; }
    public List<ResultTile> Tiles { get; set; } = new();
    public List<string> Calc { get; set; } = new();

    public FormulaResult Copy() => (FormulaResult)MemberwiseClone();
}
