// Stand-in for the typing website: its in-memory state — accounts (PBKDF2
// password hashes), sessions, reset codes, attempt tokens, results, game
// runs and support tickets. One lock (Gate) guards all of it.
using System.Security.Cryptography;
using GALBERIX.Core.Api;
using GALBERIX.Core.Games;
using GALBERIX.Core.Models;

namespace TypingSite;

public sealed class User { public string Id, Name, Email; public byte[] Salt, Hash; public DateTime CreatedAt; }

public sealed class Session { public string Id, Token, UserId, UserAgent, IpPrefix; public DateTime CreatedAt, LastSeenAt; }

public sealed class ResetCode { public string Code; public DateTime Expires; public int Tries; }

public sealed class AttemptStart { public string Exam, Variant, Passage; public DateTime Expires; }

public sealed class Result
{
    public string Id, UserId, ClientId, LocalId, Exam, Variant, Passage, Language, Keyboard;
    public double Net, Gross, Accuracy, Full, Half, Backspaces, DurationSec;
    public bool Qualified, Live, Custom;
    public DateTime At;
    public string Person => UserId ?? "c:" + ClientId;
}

/// <summary>A finished game run; GtApi posts none, so only the host adds them.</summary>
public sealed class GameRunRec
{
    public string Game, Mode, Keyboard, Track, UserId, ClientId, Skin;
    public double Score, Wpm, Accuracy, Seconds;
    public List<double> Trace = new();
    public DateTime At;
    public string Person => UserId ?? "c:" + ClientId;
}

public sealed class TicketRec { public string UserId, Lang; public List<ChatMsg> Chat; public Ticket T; }

public sealed class Store
{
    public const int Iterations = 100_000;
    public static readonly TimeSpan SessionLife = TimeSpan.FromDays(30), CodeLife = TimeSpan.FromMinutes(15);
    public const int MaxLoginFails = 5;

    public readonly object Gate = new();
    public readonly List<Exam> Exams = Seed.Exams();
    public readonly List<Passage> Passages = Seed.Passages();
    public readonly List<RealCar> Cars = Seed.Cars();
    public readonly Dictionary<string, User> Users = new();           // by e-mail
    public readonly Dictionary<string, Session> Sessions = new();     // by cookie token
    public readonly Dictionary<string, ResetCode> Codes = new();      // by e-mail
    public readonly Dictionary<string, (int Count, DateTime Since)> Fails = new();
    public readonly Dictionary<string, AttemptStart> Starts = new();  // by token
    public readonly List<Result> Results = new();
    public readonly List<GameRunRec> Runs = new();
    public readonly List<TicketRec> Tickets = new();
    public readonly Dictionary<string, byte[]> Images = new();

    public static string NewId(int bytes = 12) =>
        Convert.ToBase64String(RandomNumberGenerator.GetBytes(bytes)).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    public static byte[] Hash(string password, byte[] salt) =>
        Rfc2898DeriveBytes.Pbkdf2(password, salt, Iterations, HashAlgorithmName.SHA256, 32);

    public static bool Matches(User u, string password) =>
        CryptographicOperations.FixedTimeEquals(Hash(password, u.Salt), u.Hash);

    public static void SetPassword(User u, string password)
    {
        u.Salt = RandomNumberGenerator.GetBytes(16);
        u.Hash = Hash(password, u.Salt);
    }

    public User UserById(string id) => id == null ? null : Users.Values.FirstOrDefault(u => u.Id == id);

    public string NameOf(string userId) => UserById(userId)?.Name ?? "Guest";
}
