/*
 * Wraps an attached process's GameTarget with an optional verified store game id, and can project
 * that pair onto the target that per-game files are tagged with. Capture builds the target from
 * the process and hands off to Of. Of reads the process's main-module path once and feeds it to
 * both the store-id lookup and the content-id resolution. LibraryTarget copies Target with
 * StoreGameId set only when the process name is a generic host and the id passes
 * CatalogKeys.IsStoreGameId; otherwise it returns Target unchanged. Record equality compares both
 * members, so adding or dropping the id counts as a change.
 */
using System;
using System.Diagnostics;

namespace GameTrainer.Core;

/// <summary>
/// The identity reduction of one attached process, paired with its verified store game id
/// when one could be derived: content-verified steam_appid.txt, or the raw Steam app id of a
/// launcher manifest the process's folder is strongly bound to (the EA desktop ships a content-
/// matching manifest inside every game folder). Neither the kernel's spawn parent nor bare
/// folder containment is used: a reused PID makes the former unverifiable, and a game launched
/// from inside a launcher tree is not owned by it. Identity is the target plus the optional id,
/// so re-capturing the same attached process compares equal (feeding the diff-before-publish
/// judges) while a re-capture that gained or lost the verified mark reads as changed. The
/// primitive non-ref identity LibraryTarget is the tag of every per-game JSON file and caller:
/// one projection, no caller sequencing to get right.
/// </summary>
public sealed record LiveGame(GameTarget Target, string VerifiedStoreGameId)
{
	/// <summary>The generic-host classification, inherited from the identity reduction.</summary>
	public bool IsGenericHost => CatalogKeys.IsGenericHost(Target.ProcessName);

	/// <summary>Capture an attached process's identity, deriving the verified store game id once.</summary>
	public static LiveGame Capture(Process p) => Of(GameTarget.FromProcess(p), p);

	/// <summary>
	///Pair a target with the verified store game id of an already-derived process path — the one
	///constructor, so no caller can pair inconsistently. Stale tray victims reconstruct by this
	///too: disk evidence only, because "the process is gone" says nothing about whether the
	///folder still proves the identity (a shipping change since the attach must not retarget).
	///Catalog matching never reaches this: the library reduction constructs the target identity
	///only, because co-resident installs make one folder the evidence of many ids.
	/// </summary>
	public static LiveGame Of(GameTarget target, Process p)
	{
		// Captured once and passed along: the store-id lookup and the content-id resolution would
		// otherwise each re-query MainModule for the same InvalidOperationException-swallowing answer.
		string? pathHint = null;
		// MainModule may be null, and the null-conditional then leaves pathHint null without
		// throwing. Only the three filtered exception types are swallowed; any other exception
		// escapes to the caller.
		try { pathHint = p.MainModule?.FileName; }
		catch (Exception ex) when (ex is InvalidOperationException or System.ComponentModel.Win32Exception
			or NotSupportedException) { } // exited / not examinable -> caller's fallback path
		// The lookup runs first and its result becomes Resolve's second argument, so Resolve's
		// return value is what ends up in VerifiedStoreGameId. pathHint may still be null when
		// both calls receive it.
		return new(target, GameContentId.Resolve(pathHint, GameDiscovery.VerifiedStoreGameId(pathHint)));
	}

	/// <summary>
	///The catalog identity this game re-files under when it leaves the process table. A
	///launcher-hosted game's per-game JSON files are tagged STEAM_<appid>, and the catalog
	///lists launchers as generic hosts — so the departure path must re-file under the same
	///store tag the JSON files wear: the cold-resolve store bonus would score every store game
	///under the launcher's ProcessName but not under a tag whose id matches
	///appid-keyed caches. Eligibility is one rule, CatalogKeys.IsStoreGameId — a pattern, not
	///an roster of stores: any launcher whose tag follows the scheme re-files findably.
	///Non-launcher games never take this path (their tag IS their identity); launchers
	///whose catalog entry is genuine (Slay the Spire) never take it either, because capture
	///ran MatchCatalog, whose unverified-generic resolution returned null and left no id.
	/// </summary>
	public GameTarget LibraryTarget =>
		IsGenericHost && CatalogKeys.IsStoreGameId(VerifiedStoreGameId)
			? new GameTarget
			{
				ProcessName = Target.ProcessName,
				FileVersion = Target.FileVersion,
				ProductVersion = Target.ProductVersion,
				ExeSize = Target.ExeSize,
				StoreGameId = VerifiedStoreGameId
			}
			: Target;
}
