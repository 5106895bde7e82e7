using System;

namespace GALBERIX.Core
{
    /// <summary>
    /// The position ids of the fields of a match system (MatchSystemFieldData.PositionId).
    /// </summary>
    public static class MatchPositions
    {
        public static readonly Guid Keeper = new Guid("6a0f3c1e-2b8d-4f57-9c11-0d3e5a7b9c01");
        public static readonly Guid Defence = new Guid("6a0f3c1e-2b8d-4f57-9c11-0d3e5a7b9c02");
        public static readonly Guid Midfield = new Guid("6a0f3c1e-2b8d-4f57-9c11-0d3e5a7b9c03");
        public static readonly Guid Attack = new Guid("6a0f3c1e-2b8d-4f57-9c11-0d3e5a7b9c04");
        public static readonly Guid Bench = new Guid("6a0f3c1e-2b8d-4f57-9c11-0d3e5a7b9c05");
    }
}
