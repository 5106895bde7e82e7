/*
 * Gathers every input for generating a trainer EXE into one immutable record: required members
 * must be set when it is created, the optional lists default to empty, and the search limits
 * default to fixed values.
 */
namespace GameTrainer.Core;

/// <summary>
/// The fully-resolved request to generate a standalone trainer EXE. <c>Preferred</c> is the one
/// pre-resolved address.
/// </summary>
public sealed record TrainerBuildRequest
{
    public required IMemorySource Memory { get; init; }
    public required ScanSession Session { get; init; }
    public required WriteSpec Write { get; init; }
    public FoundValue? Preferred { get; init; }
    /// <summary>
    /// Defaults to an empty list, so it can be enumerated without a null check when no peers were
    /// kept.
    /// </summary>
    public IReadOnlyList<FoundValue> KeptPeers { get; init; } = [];

    public IReadOnlyList<CausalityResult> Causality { get; init; } = [];

    public GameConfig? PreviousConfig { get; init; }

    public bool PreviousConfigExplicit { get; init; }

    public required ConfigStore Store { get; init; }
    public required string GameName { get; init; }
    public required GameTarget Target { get; init; }
    public required string Hotkey { get; init; }

    /// <summary>Fallback-chain search bounds.</summary>
    public int MaxLevel { get; init; } = 5;
    /// <summary>
    /// Defaults apply when the caller sets none, and the record itself checks no ranges.
    /// </summary>
    public int MaxOffset { get; init; } = 9216;
    public int MaxPrimaryChains { get; init; } = 24;
    /// <summary>
    /// Left null when the caller gives no output path.
    /// </summary>
    public string? OutPath { get; init; }

    /// <summary>
    /// Progress callback: a short detail label and a 0..1 fraction.
    /// </summary>
    public Action<string, double>? OnProgress { get; init; }

    /// <summary>
    /// Tells whether the request is still current.
    /// </summary>
    public Func<bool>? StillCurrent { get; init; }
}
