using System.Text.RegularExpressions;

namespace GALBERIX.Core.Services.Analysis;

/// <summary>
/// Centralized source-generated regex definitions.
/// </summary>
public static partial class AnalysisRegexes
{
    /// <summary>Three-part Major.Week.Build version pattern.</summary>
    [GeneratedRegex(@"^\d{1,4}\.\d{1,4}\.\d{1,6}$")]
    public static partial Regex BuildVersion();

    /// <summary>Hexadecimal SHA256 digest pattern.</summary>
    [GeneratedRegex(@"^[0-9a-fA-F]{64}$")]
    public static partial Regex Sha256();

    /// <summary>Strictly recognized ResourceOrigin pattern.</summary>
    [GeneratedRegex(
        @"^(?:(?:steam|gog|ubisoft):[1-9][0-9]{0,11}|" +
        @"(?:epic|ea|xbox|battlenet|amazon|itch):[A-Za-z0-9._-]{1,96}|file:[0-9a-f]{32})\z",
        RegexOptions.CultureInvariant)]
    public static partial Regex ResourceOrigin();

    /// <summary>Profile name pattern.</summary>
    [GeneratedRegex(@"^[0-9A-Za-z.,+_ ()-]{1,64}\z", RegexOptions.CultureInvariant)]
    public static partial Regex ProfileName();

    /// <summary>Managed executable filename with extension <c>.exe</c>.</summary>
    [GeneratedRegex(
        @"^(?!.*\.\.)[0-9A-Za-z_()+,'&!-](?:[0-9A-Za-z._ ()+,'&!-]{0,58}[0-9A-Za-z_()+,'&!-])?\.[eE][xX][eE]\z",
        RegexOptions.CultureInvariant)]
    public static partial Regex ExecutableFileName();

    /// <summary>Managed module filename with extension <c>.exe</c> or <c>.dll</c>.</summary>
    [GeneratedRegex(
        @"^(?!.*\.\.)[0-9A-Za-z_()+'&!-](?:[0-9A-Za-z._ ()+'&!-]{0,122}[0-9A-Za-z_()+'&!-])?\.(?:[eE][xX][eE]|[dD][lL][lL])\z",
        RegexOptions.CultureInvariant)]
    public static partial Regex ManagedDllFileName();

    /// <summary>Space-separated uppercase hexadecimal byte pattern with <c>??</c> wildcard byte tokens.</summary>
    [GeneratedRegex(
        @"^(?:[0-9A-F]{2}|\?\?)(?: (?:[0-9A-F]{2}|\?\?))*\z",
        RegexOptions.CultureInvariant)]
    public static partial Regex HexPattern();
}
