/*
 * Finds chains of pointers that start at a module-relative static slot and lead to a target
 * address. It walks backwards from the target through a reverse pointer map, adding one
 * dereference per level. Scan builds the map and then calls FindChains. In FindChains, a
 * breadth-first frontier holds heap addresses together with the offsets from each one to the leaf.
 * A parent slot that lies inside a loaded module ends a chain, and any other parent joins the next
 * level. Each level's finds are capped per module priority, sorted for diversity and trimmed
 * before RankChains orders the whole result.
 */
namespace GameTrainer.Core;

public sealed class PointerScanner
{
    private readonly IMemorySource _mem;
    /// <summary>
    /// Receives a message and a fraction from 0 to 1: FindChains reports level/MaxLevel at the
    /// start of each pass and 1 at the end.
    /// </summary>
    public Action<string, double>? OnProgress { get; init; }

    /// <summary>
    /// Number of backward passes: level L yields chains with L+1 offsets, so the longest chain has
    /// MaxLevel offsets.
    /// </summary>
    public int MaxLevel { get; init; } = 5;
    /// <summary>
    /// A slot is treated as pointing at an address when its value lies at most MaxOffset bytes
    /// below that address. Every offset is therefore between 0 and MaxOffset.
    /// </summary>
    public int MaxOffset { get; init; } = 2048;
    public int MaxChains { get; init; } = 512;
    public int MaxChainsPerLevel { get; init; } = 96;  // diversité : plafond par niveau
    /// <summary>
    /// Once next reaches this size, further parents are dropped. They are not marked visited,
    /// because visited.Add is only evaluated while there is room.
    /// </summary>
    public int MaxNodesPerLevel { get; init; } = 100_000;   // plafond de la frontière BFS
    public long MaxMapEntries { get; init; } = 400_000_000;

    // Les pages sont scannées par morceaux plutôt qu'en un seul ReadMemory par région.
    public long MapChunkBytes { get; init; } = 16L * 1024 * 1024;

    public PointerScanner(IMemorySource mem) => _mem = mem;

    /// <summary>
    /// Builds a fresh map on every call; to search several leaves against one snapshot, call
    /// BuildMap once and FindChains repeatedly.
    /// </summary>
    public List<PointerChain> Scan(long leaf, CancellationToken ct = default)
    {
        var map = BuildMap(ct);
        return FindChains(map, leaf, ct);
    }

    // Carte inverse precalculee : tous les mots de la memoire et leur valeur pointeur.
    // Deux tableaux paralleles charges depuis un instantane de memoire (sous-systeme PointerMapBuilder).
    public sealed record PointerMap(long[] Values, long[] Slots, long MinAddr, long MaxAddr);

    public PointerMap BuildMap(CancellationToken ct = default) =>
        PointerMapBuilder.Build(_mem, MapChunkBytes, MaxMapEntries, OnProgress, ct);

    // Trace les chaînes de pointeurs menant à `leaf` en remontant via la carte donnée.
    // Les résultats sont triés par qualité (statics d'abord, offsets modérés).
    public List<PointerChain> FindChains(PointerMap map, long leaf, CancellationToken ct = default)
    {
        ct.ThrowIfCancellationRequested();
        // Only the module whose name equals the main module name plus ".exe" gets priority 0; when
        // the name is blank, no module does.
        string? mainExe = !string.IsNullOrWhiteSpace(_mem.MainModuleName) ? _mem.MainModuleName + ".exe" : null;
        // Classement des modules par adresse de base croissante : une recherche binaire
        // remplace le balayage linéaire à chaque adresse (parent) examinée.
        var sortedModules = _mem.EnumerateModules().OrderBy(m => m.Base).ToArray();
        // Priorities are computed once per module index so the inner loop avoids repeated string
        // comparisons.
        var modPri = new int[sortedModules.Length];
        for (int i = 0; i < sortedModules.Length; i++)
            modPri[i] = ModulePriority(sortedModules[i].Name, mainExe);
        // Bounding span from the lowest Base to the highest End, used as a cheap test before the
        // binary search. With no modules it is empty (MaxValue to MinValue), so every parent goes
        // to the frontier.
        long rangeLo = sortedModules.Length > 0 ? sortedModules[0].Base : long.MaxValue;
        long rangeHi = sortedModules.Length > 0
            ? sortedModules.Max(m => m.End) : long.MinValue;

        var ranked = new List<PointerChain>();
        // Seeded with the leaf so that a cycle back to it is not expanded again; only parents
        // outside modules are recorded.
        var visited = new HashSet<long> { leaf };
        // Signatures look like "module+HEXOFF:offsets" and span all levels, so the same chain
        // found twice is kept once.
        var seenChains = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var frontier = new List<Node> { new(leaf, Array.Empty<int>()) };

        // A leaf that is itself inside a module gets a zero-offset chain first. It bypasses the
        // per-level cap, and its "Name:" signature cannot collide with the level signatures, which
        // contain "+".
        if (leaf >= rangeLo && leaf < rangeHi)
        {
            int mi = FindModuleIndex(sortedModules, leaf);
            if (mi >= 0)
            {
                var mod = sortedModules[mi];
                seenChains.Add(mod.Name + ":");
                ranked.Add(new PointerChain(mod.Name, leaf - mod.Base, Array.Empty<int>()));
            }
        }

        // Stops after MaxLevel passes, when the frontier empties, or once MaxChains chains are
        // ranked.
        for (int level = 0; level < MaxLevel && frontier.Count > 0 && ranked.Count < MaxChains; level++)
        {
            ct.ThrowIfCancellationRequested();
            // For example, level 2 with MaxLevel 5 shows "3/5" and reports 0.4.
            OnProgress?.Invoke(Loc.Pick($"Chaînes de pointeurs (niveau {level + 1}/{MaxLevel})…", $"Pointer chains (level {level + 1}/{MaxLevel})…"), (double)level / MaxLevel);
            var next = new List<Node>();
            var levelFound = new List<(PointerChain Chain, int Priority, long SumAbs)>();
            // Diversité : chaque module peut contribuer plusieurs points d'entrée utiles.
            var moduleCounts = new Dictionary<(string Module, long Offset), int>();
            // Module offsets shifted right by 16 group chains by 64 KiB region of the module.
            var bucketCounts = new Dictionary<(string Module, long Bucket), int>();
            // Indexed by the priority 0..3 that ModulePriority returns; counts how many chains
            // each priority has collected in this level.
            var perModuleFound = new int[4];
            // Each priority may collect up to eight times the per-level cap before sorting (96 * 8
            // = 768 with the defaults). Later module parents of that priority are ignored for this
            // level.
            int collectCap = MaxChainsPerLevel * 8;

            for (int fi = 0; fi < frontier.Count; fi++)
            {
                // Checks for cancellation once every 256 frontier nodes.
                if ((fi & 255) == 0)
                    ct.ThrowIfCancellationRequested();

                var cur = frontier[fi];
                // Itère uniquement les slots du segment [addr - MaxOffset, addr].
                // Le PtrOffset est la différence entre ces deux valeurs.
                foreach (var (parent, off) in SlotsPointingAt(map, cur.Address))
                {
                    int mi = parent >= rangeLo && parent < rangeHi
                        ? FindModuleIndex(sortedModules, parent) : -1;
                    if (mi >= 0)
                    {
                        var mod = sortedModules[mi];
                        // Storing the offset relative to the module base lets the chain be
                        // resolved after the module loads at another base.
                        long relOff = parent - mod.Base;
                        int priority = modPri[mi];
                        if (perModuleFound[priority] < collectCap)
                        {
                            // The new offset goes in front, so offsets run from the module slot
                            // toward the leaf. If slot P1 holds leaf-0x10 and module slot P2 holds
                            // P1-0x8, the chain becomes P2 with [0x8, 0x10].
                            var offsets = PrependOffset(off, cur.OffsetsToLeaf);
                            string sig = mod.Name + "+" + relOff.ToString("X") + ":" + string.Join(',', offsets);
                            if (seenChains.Add(sig))
                            {
                                levelFound.Add((new PointerChain(mod.Name, relOff, offsets), priority, SumOffsets(offsets)));
                                perModuleFound[priority]++;
                            }
                        }
                    }
                    else if (level + 1 < MaxLevel && next.Count < MaxNodesPerLevel && visited.Add(parent))
                    {
                        // Nodes are only queued before the final level, because a node found on
                        // the last pass could never be expanded.
                        next.Add(new Node(parent, PrependOffset(off, cur.OffsetsToLeaf)));
                    }
                }
            }

            // Pré-tri : favorise le .exe, puis les "offsets bas", puis les offsets doux.
            levelFound.Sort((a, b) =>
            {
                // Priority first, then the offset sum; the offsets here are never negative, so the
                // plain sum equals the absolute sum.
                int c = a.Priority.CompareTo(b.Priority);
                return c != 0 ? c : a.SumAbs.CompareTo(b.SumAbs);
            });

            // Empêche un level (potentiellement massif) de monopoliser le set global,
            // donc garde MaxChains assez large pour laisser toutes les familles exister.
            var levelChains = new List<(PointerChain Chain, int Priority, int BucketCount, int ExactCount, long SumAbs)>(levelFound.Count);
            foreach (var (chain, priority, sumAbs) in levelFound)
            {
                // Because levelFound is already sorted, the best chain of each module slot gets
                // exactCount 0, its next one 1, and so on.
                var moduleKey = (chain.Module, chain.ModuleOffset);
                int exactCount = moduleCounts.GetValueOrDefault(moduleKey);
                moduleCounts[moduleKey] = exactCount + 1;

                var bucketKey = (chain.Module, chain.ModuleOffset >> 16);
                int bucketCount = bucketCounts.GetValueOrDefault(bucketKey);
                bucketCounts[bucketKey] = bucketCount + 1;

                levelChains.Add((chain, priority, bucketCount, exactCount, sumAbs));
            }

            // Within a priority, every slot's first chain ranks ahead of any slot's second. This
            // spreads the kept chains across distinct slots and 64 KiB regions before the offset
            // sum decides.
            levelChains.Sort((a, b) =>
            {
                int c = a.Priority.CompareTo(b.Priority);
                if (c != 0) return c;
                c = a.ExactCount.CompareTo(b.ExactCount);
                if (c != 0) return c;
                c = a.BucketCount.CompareTo(b.BucketCount);
                if (c != 0) return c;
                return a.SumAbs.CompareTo(b.SumAbs);
            });

            // The share is the smaller of MaxChainsPerLevel and MaxChains/MaxLevel rounded up,
            // clipped to the room left. With the defaults, ceil(512/5) = 103, so the share is 96.
            // The Max(1, …) terms keep a MaxLevel of 0 from dividing by zero.
            int take = Math.Min(
                Math.Min(MaxChainsPerLevel, Math.Max(1, (MaxChains + Math.Max(1, MaxLevel) - 1) / Math.Max(1, MaxLevel))),
                MaxChains - ranked.Count);
            take = Math.Min(take, levelChains.Count);
            for (int i = 0; i < take; i++)
                ranked.Add(levelChains[i].Chain);

            frontier = next;
        }

        // The final ranking sorts all levels together, including the zero-offset chain.
        RankChains(ranked, mainExe);
        OnProgress?.Invoke(Loc.Pick("Chaînes trouvées", "Chains found"), 1);
        return ranked;
    }

    // Garde les chaînes existantes qui résolvent encore vers `targetAddress`.
    public static List<PointerSpec> FilterSurvivingChains(IMemorySource mem,
        IEnumerable<PointerSpec> existing, long targetAddress)
    {
        // Stores null for a module whose base could not be found, so each module is looked up once
        // whether it succeeds or fails.
        var baseCache = new Dictionary<string, long?>(StringComparer.OrdinalIgnoreCase);
        // Déduplication : plusieurs états d'un même onglet partagent souvent la
        // même base de pointeur (hexadécimale) mais portent des dernières
        // décalages différents. Il suffit de résoudre une chaîne par couple
        // distinct (base, offsets).
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var surviving = new List<PointerSpec>();
        foreach (var e in existing)
        {
            // Uses the same signature format as FindChains; only the first of several identical
            // specs can appear in the result.
            string sig = e.Module + "+" + e.ModuleOffset.ToString("X") + ":" + string.Join(',', e.Offsets);
            if (!seen.Add(sig))
                continue;
            // An ExternalMemoryException raised while following one chain discards only that spec.
            try
            {
                // Mémorise l'échec aussi bien que le succès : une base introuvable
                // le resterait pour toutes les chaînes du même module.
                if (!baseCache.TryGetValue(e.Module, out long? b))
                {
                    try { b = PointerResolver.ModuleBase(mem, e.Module); }
                    catch (ExternalMemoryException) { b = null; }
                    baseCache[e.Module] = b;
                }
                if (b is null)
                    continue;
                var ch = new PointerChain(e.Module, e.ModuleOffset, e.Offsets);
                // A spec survives only if its chain lands exactly on the target address.
                if (ch.Resolve(mem, b.Value) == targetAddress)
                    surviving.Add(e);
            }
            catch (ExternalMemoryException) { }
        }
        return surviving;
    }

    private sealed record Node(long Address, int[] OffsetsToLeaf);

    /// <summary>
    /// Always returns a new array and leaves tail unchanged, so nodes can safely share the tail
    /// they were built from.
    /// </summary>
    private static int[] PrependOffset(int off, int[] tail)
    {
        var r = new int[tail.Length + 1];
        r[0] = off;
        tail.CopyTo(r, 1);
        return r;
    }

    private static long SumOffsets(int[] offsets)
    {
        long s = 0;
        for (int i = 0; i < offsets.Length; i++) s += offsets[i];
        return s;
    }

    // Module contenant l'adresse, ou -1. Le tableau doit être trié par Base croissant
    // (intervalles disjoints) : recherche binaire au lieu d'un balayage linéaire.
    internal static int FindModuleIndex(ModuleRange[] sortedModules, long addr)
    {
        // With modules [0x1000,0x2000) and [0x5000,0x6000), address 0x3000 first moves lo past
        // index 0 and then hi below index 1, so the search returns -1.
        int lo = 0, hi = sortedModules.Length - 1;
        while (lo <= hi)
        {
            // The unsigned shift gives the midpoint without the overflow that lo + hi could cause.
            int mid = (lo + hi) >>> 1;
            var m = sortedModules[mid];
            if (addr < m.Base) hi = mid - 1;
            else if (addr >= m.End) lo = mid + 1;
            else return mid;
        }
        return -1;
    }

    // Itère les slots contenant une valeur dans [target - MaxOffset, target].
    // Les cibles sont obtenues par recherche binaire dans le tableau trié des valeurs.
    private IEnumerable<(long Slot, int PtrOffset)> SlotsPointingAt(PointerMap map, long target)
    {
        // Precondition: Values is sorted ascending, and Slots[i] is the address that holds
        // Values[i].
        long targetLo = target - MaxOffset;
        var vals = map.Values;
        if (vals.Length == 0) yield break;

        // The BinarySearch result for duplicate values can be any matching index, so the loop
        // walks back to the first value that is at least targetLo.
        int loIdx = Array.BinarySearch(vals, targetLo);
        if (loIdx < 0) loIdx = ~loIdx;
        while (loIdx > 0 && vals[loIdx - 1] >= targetLo) loIdx--;

        // The complement of a miss is the first greater index, and minus one gives the last
        // smaller one. The forward walk then reaches the last duplicate equal to target.
        int hiIdx = Array.BinarySearch(vals, target);
        if (hiIdx < 0) hiIdx = ~hiIdx - 1;
        while (hiIdx + 1 < vals.Length && vals[hiIdx + 1] <= target) hiIdx++;

        // Iterating downward yields the closest values first, so the smallest offsets come out
        // first. With values [0x900,0x1000,0x1000,0x1200], target 0x1010 and MaxOffset 0x800,
        // indexes 2 and 1 are yielded, each with offset 0x10.
        for (int i = hiIdx; i >= loIdx; i--)
            yield return (map.Slots[i], (int)(target - vals[i]));
    }

    internal static void RankChains(List<PointerChain> chains, string? mainExe)
    {
        if (chains.Count <= 1)
            return;
        // Sorting intrinsically first makes ExactCount number each slot's chains from best to
        // worst.
        chains.Sort((a, b) => CompareIntrinsic(a, b, mainExe));

        // Première pondération intrinsèque : favorise la stabilité de la chaîne.
        var moduleCounts = new Dictionary<(string Module, long Offset), int>();
        var scored = new List<(PointerChain Chain, int ExactCount)>(chains.Count);
        foreach (var c in chains)
        {
            // The module name is upper-cased so that names differing only in case count as the
            // same slot.
            var key = (c.Module.ToUpperInvariant(), c.ModuleOffset);
            int cnt = moduleCounts.GetValueOrDefault(key);
            moduleCounts[key] = cnt + 1;
            scored.Add((c, cnt));
        }

        // Order: module priority, then whether any offset exceeds 1024, then dereference tier,
        // then the repeat count of the slot. Remaining ties fall back to the intrinsic order.
        scored.Sort((a, b) =>
        {
            int p = ModulePriority(a.Chain.Module, mainExe)
                  .CompareTo(ModulePriority(b.Chain.Module, mainExe));
            if (p != 0) return p;
            p = (MaxAbsOffset(a.Chain.Offsets) > 1024 ? 1 : 0).CompareTo(
                MaxAbsOffset(b.Chain.Offsets) > 1024 ? 1 : 0);
            if (p != 0) return p;
            p = DirectTier(a.Chain.Offsets).CompareTo(DirectTier(b.Chain.Offsets));
            if (p != 0) return p;
            p = a.ExactCount.CompareTo(b.ExactCount);
            return p != 0 ? p : CompareIntrinsic(a.Chain, b.Chain, mainExe);
        });

        // Writes the result back into the caller's list in place.
        for (int i = 0; i < scored.Count; i++)
            chains[i] = scored[i].Chain;
    }

    // 0 = adresse directe vers l'objet, 1 = un déréférencement, 2 = deux ou plus.
    private static int DirectTier(IReadOnlyList<int> offsets) =>
        offsets.Count switch
        {
            0 => 0,
            1 => 1,
            _ => 2,
        };

    /// <summary>
    /// Compares by module priority, large-offset flag and tier, then the 64-byte band of the last
    /// offset, then chain length, then the sum of absolute offsets. The module offset is the last
    /// tie-break.
    /// </summary>
    private static int CompareIntrinsic(PointerChain a, PointerChain b, string? mainExe)
    {
        int p = ModulePriority(a.Module, mainExe).CompareTo(ModulePriority(b.Module, mainExe));
        if (p != 0)
            return p;

        p = (MaxAbsOffset(a.Offsets) > 1024 ? 1 : 0).CompareTo(MaxAbsOffset(b.Offsets) > 1024 ? 1 : 0);
        if (p != 0)
            return p;

        p = DirectTier(a.Offsets).CompareTo(DirectTier(b.Offsets));
        if (p != 0)
            return p;

        // A shift by 6 puts the last offset into 64-byte bands: 0x10 and 0x30 both fall in band 0,
        // while 0x48 falls in band 1.
        int la = a.Offsets.Count == 0 ? 0 : a.Offsets[^1] >> 6;
        int lb = b.Offsets.Count == 0 ? 0 : b.Offsets[^1] >> 6;
        p = la.CompareTo(lb);
        if (p != 0)
            return p;

        p = a.Offsets.Count.CompareTo(b.Offsets.Count);
        if (p != 0)
            return p;

        long sumA = SumAbsOffsets(a.Offsets);
        long sumB = SumAbsOffsets(b.Offsets);
        p = sumA.CompareTo(sumB);
        if (p != 0)
            return p;

        return a.ModuleOffset.CompareTo(b.ModuleOffset);
    }

    /// <summary>
    /// Groups chains by module priority and large-offset flag and takes the groups in that order.
    /// Within each group it round-robins across chain lengths. For a group with lengths 1:[a,b],
    /// 2:[c], 3:[d,e] and maxCount 4, the result is a, c, d, b.
    /// </summary>
    internal static List<PointerChain> SelectDiversifiedChains(IReadOnlyList<PointerChain> ranked, int maxCount, string? mainExe = null)
    {
        if (maxCount <= 0)
            return new List<PointerChain>();

        var selected = new List<PointerChain>(Math.Min(maxCount, ranked.Count));
        // GroupBy keeps the order in which elements first appear, so each queue preserves the
        // ranked order of its chains.
        var groups = ranked
            .GroupBy(c => (Priority: ModulePriority(c.Module, mainExe), Direct: MaxAbsOffset(c.Offsets) > 1024 ? 1 : 0))
            .OrderBy(g => g.Key.Priority)
            .ThenBy(g => g.Key.Direct);

        foreach (var group in groups)
        {
            if (selected.Count >= maxCount)
                break;

            // Par longueur de chaîne (1, 2, 3…) puis round-robin pour garantir
            // la visibilité des niveaux profonds.
            var queues = group
                .GroupBy(c => c.Offsets.Count)
                .OrderBy(g => g.Key)
                .Select(g => new Queue<PointerChain>(g))
                .ToList();

            while (selected.Count < maxCount && queues.Count > 0)
            {
                int i = 0;
                while (i < queues.Count && selected.Count < maxCount)
                {
                    selected.Add(queues[i].Dequeue());

                    // Removing an emptied queue leaves i pointing at the queue that followed it,
                    // so no queue is skipped.
                    if (queues[i].Count == 0)
                        queues.RemoveAt(i);
                    else
                        i++;
                }
            }
        }

        return selected;
    }

    /// <summary>
    /// Returns 0 for an empty list, so a zero-offset chain never counts as having an offset above
    /// 1024.
    /// </summary>
    private static int MaxAbsOffset(IReadOnlyList<int> offsets)
    {
        int s = 0;
        for (int i = 0; i < offsets.Count; i++)
            if (Math.Abs(offsets[i]) > s)
                s = Math.Abs(offsets[i]);
        return s;
    }

    private static long SumAbsOffsets(IReadOnlyList<int> offsets)
    {
        long s = 0;
        for (int i = 0; i < offsets.Count; i++)
            s += Math.Abs((long)offsets[i]);
        return s;
    }

    // Priorité de module, quel que soit le nom du jeu :
    //   0 = l'exe principal du jeu  1 = un autre .exe
    //   2 = DLL de jeu/moteur       3 = lib système ou pilote (adresse instable)
    internal static int ModulePriority(string module, string? mainExe)
    {
        // A module with the main name but a different case still gets priority 0, because the
        // comparison ignores case.
        if (mainExe != null && string.Equals(module, mainExe, StringComparison.OrdinalIgnoreCase))
            return 0;
        if (module.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
            return 1;
        return IsSystemOrDriverDll(module) ? 3 : 2;
    }

    /// <summary>
    /// Matching is by case-insensitive prefix, so any module whose name begins with one of these
    /// strings gets priority 3.
    /// </summary>
    private static bool IsSystemOrDriverDll(string module) =>
        module.StartsWith("ntdll", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("kernel", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("user32", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("gdi32", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("combase", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("rpcrt4", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("setupapi", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("dbghelp", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("msctf", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("coreui", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("coremessaging", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("textinput", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("textshaping", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("uxtheme", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("dwmapi", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("imm32", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("shell32", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("shlwapi", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("ole32", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("advapi32", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("sechost", StringComparison.OrdinalIgnoreCase) ||
        // Pilotes / backends de rendu
        module.StartsWith("d3d", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("dxgi", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("opengl", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("nvoglv", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("nvgpu", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("nvd3d", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("amd", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("openal", StringComparison.OrdinalIgnoreCase) ||
        // Composants WinRT / runtimes
        module.StartsWith("windows.", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("wintypes", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("ucrtbase", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("msvc", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("vcruntime", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("libgcc", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("libstdc++", StringComparison.OrdinalIgnoreCase) ||
        module.StartsWith("libwinpthread", StringComparison.OrdinalIgnoreCase);
}
