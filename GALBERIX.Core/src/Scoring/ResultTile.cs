namespace GALBERIX.Core.Scoring;

/// <summary>One metric tile of a result: its label, value, hint, tone ("good"/"bad") and key.</summary>
public sealed class ResultTile
{
    public string Label { get; set; }
    public string Value { get; set; }
    public string? Hint { get; set; }
    public string? Tone { get; set; }
    public string? Key { get; set; }
}
