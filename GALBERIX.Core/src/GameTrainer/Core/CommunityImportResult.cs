/*
 * Holds an import result (config, path, skipped and added strings); the two-value Deconstruct
 * yields only config and path.
 */
using System.Collections.Generic;

namespace GameTrainer.Core
{
    public sealed record CommunityImportResult(GameConfig Config, string Path,
        IReadOnlyList<string> Skipped, IReadOnlyList<string> Added)
    {
        public void Deconstruct(out GameConfig config, out string path)
        {
            config = Config;
            path = Path;
        }
    }
}
