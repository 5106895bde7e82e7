using System.Collections.Generic;

namespace GALBERIX.Core.Scoring;

/// <summary>Keys of a text by kind.</summary>
public sealed class KeyCounts
{
    public int Letters { get; set; }
    public int Digits { get; set; }
    public int Punctuation { get; set; }
    public int Spaces { get; set; }
}

/// <summary>One attempt aligned with its passage: the word operations and the counts the formulas score.</summary>
public sealed class Analysis
{
    public List<DiffOp> Ops { get; set; } = new();
    /// <summary>Key position (code points, counting the space) just past each passage word.</summary>
    public List<int> WordEnds { get; set; } = new();
    public string? PassageText { get; set; }
    public string? TypedText { get; set; }
    public int PassageKeystrokes { get; set; }
    public int PassageWords { get; set; }
    public int AttemptedKeys { get; set; }
    public int Keystrokes { get; set; }
    public int Full { get; set; }
    public int Half { get; set; }
    public int Omitted { get; set; }
    public int Extra { get; set; }
    public int ExtraSpaces { get; set; }
    public int Correct { get; set; }
    public int Compared { get; set; }
    public int TypedWords { get; set; }
    public int TypedAlnumWords { get; set; }
    public int FullKeys { get; set; }
    public int HalfKeys { get; set; }
    public int UntypedKeys { get; set; }
    public int? FullLetters { get; set; }
    public int? HalfLetters { get; set; }
    public KeyCounts OriginalKeys { get; set; } = new();
    public KeyCounts TypedKeys { get; set; } = new();
    public double DurationSec { get; set; }
    public double ElapsedSec { get; set; }
}
