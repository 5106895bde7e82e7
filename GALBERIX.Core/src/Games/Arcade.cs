using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GALBERIX.Core.Learn;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Games;

/// <summary>The two arcade games. In Bubbles you press the key of a bubble before it reaches the pit; in
/// WordTris you type each falling word before the stack fills the pit. Pure rules: time and randomness are
/// passed in.</summary>
public static class Arcade
{
    // ------- Bubbles: find the right key before it floats away --------

    public static readonly BubblesMode[] BubblesModes = {
        new() { Id = "home", Language = "english", En = "Home row", Hi = "होम रो", Keys = "asdfghjkl",
            NoteEn = "A S D F G H J K L: the keys your fingers rest on.", NoteHi = "A S D F G H J K L: जिन बटनों पर उंगलियाँ टिकती हैं।" },
        new() { Id = "letters", Language = "english", En = "All letters", Hi = "सभी अक्षर", Keys = "abcdefghijklmnopqrstuvwxyz",
            NoteEn = "Every letter, a to z.", NoteHi = "a से z तक हर अक्षर।" },
        new() { Id = "mixed", Language = "english", En = "Letters + numbers", Hi = "अक्षर + अंक", Keys = "abcdefghijklmnopqrstuvwxyz0123456789.,;-/",
            NoteEn = "Letters, numbers and . , ; - /", NoteHi = "अक्षर, अंक और . , ; - /" },
        new() { Id = "tap", Language = "english", En = "Tap to pop", Hi = "टैप करके फोड़ें", Keys = "abcdefghijklmnopqrstuvwxyz",
            NoteEn = "For touch screens: tap the bubbles. Has its own leaderboard.", NoteHi = "टच स्क्रीन के लिए: बुलबुलों को टैप करें। इसका अलग लीडरबोर्ड है।" },
        // The Hindi alphabet. hi-tap shows no key, so it needs no keyboard.
        new() { Id = "hi-swar", Language = "hindi", En = "स्वर (vowels)", Hi = "स्वर", Keys = "",
            NoteEn = "Hindi vowels: press the key that types the letter on your keyboard.",
            NoteHi = "हिंदी स्वर: अपने कीबोर्ड पर वह बटन दबाएं जो यह अक्षर लिखता है।" },
        new() { Id = "hi-vyanjan", Language = "hindi", En = "व्यंजन (consonants)", Hi = "व्यंजन", Keys = "",
            NoteEn = "Hindi consonants, one key each.", NoteHi = "हिंदी व्यंजन, हर अक्षर एक बटन से।" },
        new() { Id = "hi-mixed", Language = "hindi", En = "स्वर + व्यंजन", Hi = "स्वर + व्यंजन", Keys = "",
            NoteEn = "Vowels and consonants together.", NoteHi = "स्वर और व्यंजन साथ-साथ।" },
        new() { Id = "hi-tap", Language = "hindi", En = "Tap to pop (Hindi)", Hi = "टैप करके फोड़ें (हिंदी)", Keys = "",
            NoteEn = "For touch screens: tap the Hindi letters. No keyboard needed. Has its own leaderboard.",
            NoteHi = "टच स्क्रीन के लिए: हिंदी अक्षरों को टैप करें। कीबोर्ड नहीं चाहिए। इसका अलग लीडरबोर्ड है।" },
    };

    /// The modes a learner's language offers, in menu order.
    public static IEnumerable<BubblesMode> BubblesModesFor(string language) =>
        BubblesModes.Where(m => m.Language == language);

    public const int BubblesStartLives = 3;
    public const int PopsPerLevel = 6;
    public const int MaxPopPoints = 20;
    public const int ComboCap = 10;
    public const int PitRows = 10;
    /// <summary>Words cleared per WordTris level.</summary>
    public const int WordsPerLevel = 3;
    public const int LetterPoints = 10;
    /// <summary>The streak bonus grows up to here.</summary>
    public const int StreakCap = 10;

    /// <summary>Limits of the starting speed boost earned from earlier rounds.</summary>
    public const int BoostKeep = 5;
    public const int MaxBoost = 10;

    /// <summary>True for the modes that are played by tapping the bubble rather than typing its letter.</summary>
    public static bool IsTapMode(string mode) => mode == "tap" || mode == "hi-tap";

    /// <summary>The keys a mode's bubbles are drawn from; all letters for an unknown mode.</summary>
    public static string ModeKeys(string mode) =>
        BubblesModes.FirstOrDefault(m => m.Id == mode)?.Keys ?? "abcdefghijklmnopqrstuvwxyz";

    /// <summary>The letters a mode's bubbles show, each with the key that types it. English modes use their
    /// keys; Hindi modes keep the letters the keyboard types with a single key.</summary>
    public static List<Letter> BubblePool(string mode, string keyboard = "qwerty")
    {
        var md = BubblesModes.FirstOrDefault(m => m.Id == mode);
        if (md is null || md.Language == "english")
            return ModeKeys(mode).Select(k => new Letter { Ch = k.ToString(), Key = k.ToString() }).ToList();
        var letters = mode == "hi-swar" ? AtoZ.Swar
                    : mode == "hi-vyanjan" ? AtoZ.Vyanjan
                    : AtoZ.Swar.Concat(AtoZ.Vyanjan).ToArray();
        var pool = new List<Letter>();
        foreach (var ch in letters)
        {
            if (Js.CodePointCount(ch) != 1) continue; // only letters of a single code point
            // hi-tap has no key to press, so each letter is its own key.
            if (mode == "hi-tap") { pool.Add(new Letter { Ch = ch, Key = ch }); continue; }
            var keys = GALBERIX.Core.Learn.LearnKeys.LineUnits(keyboard, Vocab.TypedText(ch, keyboard)) is { } strokes
                ? strokes.SelectMany(u => u.Keys).ToList() : new();
            if (keys.Count == 1) pool.Add(new Letter { Ch = ch, Key = keys[0].Id });
        }
        return pool;
    }

    /// <summary>A level every PopsPerLevel pops.</summary>
    public static int BubblesLevelOf(int popped) => 1 + popped / PopsPerLevel;
    /// <summary>The rise speed grows with the level, up to 1.15.</summary>
    public static double RiseSpeed(int level) => Math.Min(1.15, 0.2 + 0.035 * (level - 1));
    public static double SpawnGap(int level) => Math.Max(0.2, 0.75 * Math.Pow(0.93, level - 1));
    public static int MaxBubbles(int level) => Math.Min(18, 5 + (int)Math.Floor(level / 1.5));
    /// <summary>10, plus one for each pop in the current streak, up to MaxPopPoints at ComboCap.</summary>
    public static int PointsFor(int combo) => 10 + Math.Min(combo, ComboCap);
    /// <summary>Percent of presses that popped a bubble, to two decimals.</summary>
    public static double AccuracyOf(BubblesState s) => s.Popped + s.Wrong > 0 ? Js.Round((double)s.Popped * 10_000 / (s.Popped + s.Wrong)) / 100 : 0;

    public static BubblesState NewBubbles(string mode, int boost = 0, List<Letter>? pool = null) => new() { Mode = mode, Boost = boost, Pool = pool };

    /// <summary>The letter a new bubble shows: one not already on screen, when there is one.</summary>
    static Letter PickLetter(BubblesState s, Func<double> rng)
    {
        var pool = s.Pool ?? BubblePool(s.Mode);
        var free = pool.Where(l => !s.Bubbles.Any(b => (b.Key ?? b.Ch) == l.Key)).ToList();
        var options = free.Count > 0 ? free : pool;
        return options[(int)Math.Floor(rng() * options.Count)];
    }

    /// <summary>A column that is not one of the last few used, so the bubbles do not stack in one lane.</summary>
    static double PickColumn(List<double> recent, Func<double> rng)
    {
        double x = 0.5;
        for (int attempt = 0; attempt < 6; attempt++)
        {
            x = 0.07 + rng() * 0.86;
            if (recent.All(r => Math.Abs(r - x) > 0.1)) break;
        }
        return x;
    }

    /// <summary>Advance the bubbles by <paramref name="dt"/> seconds: rise, spawn, and bubbles that reach the
    /// pit cost a life. Capped at 0.1 s so a long pause cannot move everything at once.</summary>
    public static List<BubblesEvent> Tick(BubblesState s, double dt, Func<double> rng)
    {
        var events = new List<BubblesEvent>();
        if (s.Over) return events;
        dt = Math.Min(dt, 0.1);
        s.T += dt;
        var speed = RiseSpeed(s.Level + s.Boost); // the boost plays as extra levels

        // Rise, each bubble at its own pace.
        foreach (var b in s.Bubbles) b.Y += speed * b.V * dt;
        // At the pit: each costs a life and breaks the combo.
        var missed = s.Bubbles.Where(b => b.Y >= 1).ToList();
        if (missed.Count > 0)
        {
            s.Bubbles = s.Bubbles.Where(b => b.Y < 1).ToList();
            foreach (var b in missed)
            {
                s.Lives--; s.Combo = 0;
                events.Add(new BubblesEvent { Kind = "miss", Id = b.Id, Ch = b.Ch, X = b.X, Hue = b.Hue });
            }
            if (s.Lives <= 0) { s.Lives = 0; s.Over = true; events.Add(new BubblesEvent { Kind = "over" }); return events; }
        }

        // Spawn
        s.SpawnIn -= dt;
        if (s.SpawnIn <= 0 && s.Bubbles.Count < MaxBubbles(s.Level + s.Boost))
        {
            double x = PickColumn(s.RecentX, rng);
            s.RecentX = s.RecentX.Skip(Math.Max(0, s.RecentX.Count - 3)).Concat(new[] { x }).ToList();
            var l = PickLetter(s, rng);
            s.Bubbles.Add(new Bubble
            {
                Id = s.NextId++, Ch = l.Ch, Key = l.Key, X = x, Y = -0.04, V = 0.85 + rng() * 0.3,
                Hue = (int)Math.Floor(rng() * 7), Wob = rng() * Math.PI * 2,
            });
            s.SpawnIn = SpawnGap(s.Level + s.Boost);
        }
        else if (s.SpawnIn <= 0) s.SpawnIn = 0.1; // a full pit: look again shortly
        return events;
    }

    /// <summary>Pop a bubble for a correct press.</summary>
    static List<BubblesEvent> Pop(BubblesState s, Bubble b)
    {
        int pts = PointsFor(s.Combo);
        s.Bubbles = s.Bubbles.Where(x => x.Id != b.Id).ToList();
        s.Points += pts; s.Combo++; s.BestCombo = Math.Max(s.BestCombo, s.Combo); s.Popped++;
        var ev = new BubblesEvent { Kind = "pop", Id = b.Id, Ch = b.Ch, X = b.X, Y = b.Y, Hue = b.Hue, Points = pts, Combo = s.Combo };
        int lvl = BubblesLevelOf(s.Popped);
        if (lvl > s.Level) { s.Level = lvl; return new() { ev, new BubblesEvent { Kind = "level", Level = lvl } }; }
        return new() { ev };
    }

    /// <summary>A press that matches no bubble.</summary>
    public static List<BubblesEvent> Stray(BubblesState s, string ch = "")
    {
        if (s.Over) return new();
        s.Wrong++; s.Combo = 0;
        return new() { new BubblesEvent { Kind = "wrong", Ch = ch } };
    }

    /// <summary>Any character from the keyboard.</summary>
    public static List<BubblesEvent> Press(BubblesState s, string ch)
    {
        if (s.Over) return new();
        string letter = ch.Length == 1 ? ch.ToLowerInvariant() : ch;
        var target = s.Bubbles.Where(b => (b.Key ?? b.Ch) == letter).OrderByDescending(b => b.Y).FirstOrDefault();
        return target is null ? Stray(s, letter) : Pop(s, target);
    }

    /// <summary>A tap on a specific bubble.</summary>
    public static List<BubblesEvent> Tap(BubblesState s, int id)
    {
        if (s.Over) return new();
        var b = s.Bubbles.FirstOrDefault(x => x.Id == id);
        return b is null ? new() : Pop(s, b);
    }

    // ------- WordTris: type each falling word before the stack fills the pit --------

    /// <summary>(id, language, label, label in Hindi, note, note in Hindi). Hindi modes are typed with the
    /// learner's keyboard.</summary>
    public static readonly (string Id, string Language, string En, string Hi, string NoteEn, string NoteHi)[] WordTrisModes = {
        ("common", "english", "Everyday words", "रोज़मर्रा के शब्द", "Common English words, short ones first.", "आम अंग्रेज़ी शब्द, छोटे पहले।"),
        ("exam", "english", "Exam words", "परीक्षा के शब्द", "Words from SSC and Railway vocabulary: learn them while you type.", "SSC और रेलवे शब्दावली के शब्द: टाइप करते-करते सीखें।"),
        ("hi-common", "hindi", "रोज़मर्रा के शब्द (everyday)", "रोज़मर्रा के शब्द", "Common Hindi words, short ones first.", "आम हिंदी शब्द, छोटे पहले।"),
        ("hi-exam", "hindi", "परीक्षा के शब्द (exam)", "परीक्षा के शब्द", "Hindi exam words: synonyms, antonyms, tatsam and one-word answers.", "हिंदी परीक्षा के शब्द: पर्यायवाची, विलोम, तत्सम और एक शब्द।"),
    };

    /// <summary>The modes a learner's language offers, in menu order.</summary>
    public static IEnumerable<(string, string, string, string, string, string)> WordTrisModesFor(string language) =>
        WordTrisModes.Where(m => m.Language == language);

    static readonly Regex Clean = new("^[a-z]{3,14}$");

    /// <summary>The word list, shortest first. The explicit ordinal comparer reproduces JS comparing by
    /// UTF-16 code units.</summary>
    public static readonly List<string> CommonWords = Unique(
            (Js.WsRun.Split(Common))
            .Where(w => Clean.IsMatch(w)))
        .OrderBy(w => w.Length).ThenBy(w => w, StringComparer.Ordinal).ToList();

    public static List<Card> CommonHindiCards(string keyboard) => HindiCards(CommonHindi, keyboard);

    /// <summary>The keys a block is typed with: its own, or one per character of the word.</summary>
    public static List<string> KeysOf(Block b) => b.Keys ?? b.Word.Select(c => c.ToString()).ToList();

    /// <summary>The word split into the part already typed and the rest, on whole parts where the block has them.</summary>
    public static (string, string) SplitTyped(Block b, int typed)
    {
        if (b.Parts is null)
            return (b.Word.Substring(0, Math.Min(typed, b.Word.Length)), b.Word.Substring(Math.Min(typed, b.Word.Length)));
        int keys = 0;
        string done = "";
        foreach (var (text, count) in b.Parts)
        {
            if (keys + count > typed) break;
            keys += count;
            done += text;
        }
        return (done, b.Word.Substring(done.Length));
    }

    public static int WordTrisLevelOf(int cleared) => 1 + cleared / WordsPerLevel;
    public static double FallSpeed(int level) => Math.Min(3, 0.9 + 0.1 * (level - 1));
    public static double SpawnGapRows(int level) => Math.Max(1.4, 2.6 - 0.08 * (level - 1));
    public static int MaxFalling(int level) => Math.Min(7, 2 + level / 2);

    /// <summary>The word lengths, in keys, a level draws from; exam words run longer.</summary>
    public static (int, int) LengthRange(int level, string mode)
    {
        int lo = Math.Min(7, 3 + (int)Math.Floor((level - 1) / 3.0));
        int hi = mode.EndsWith("exam")
            ? Math.Min(13, 6 + (int)Math.Floor((level - 1) / 2.0))
            : Math.Min(12, 4 + (int)Math.Floor((level - 1) / 2.0));
        return (lo, Math.Max(hi, lo + 1));
    }

    public static int WordBonus(int len, int streak) => len * (5 + Math.Min(streak, StreakCap));

    public static WordTrisState NewWordTris(string mode, int boost = 0) => new() { Mode = mode, Boost = boost };

    /// <summary>Every block on the board: the stack, then the falling ones.</summary>
    public static List<Block> Blocks(WordTrisState s) => s.Stack.Concat(s.Falling).ToList();

    // ---- The starting boost, shared by both games: from the best three levels reached, up to MaxBoost.

    public static int BoostFrom(IList<int> levels)
    {
        if (levels is null || levels.Count == 0) return 0;
        var best = levels.OrderByDescending(x => x).Take(3).ToList();
        var top = (double)best.Sum() / best.Count;
        return Math.Max(0, Math.Min(MaxBoost, (int)Math.Floor((top - 1) * 0.5)));
    }

    public static int LandingRow(WordTrisState s) => PitRows - 1 - s.Stack.Count;

    /// <summary>Advance the fall by dt seconds: blocks land on the stack, and a new word drops when there is room.</summary>
    public static List<WordTrisEvent> Tick(WordTrisState s, double dt, IList<Card> deck, Func<double> rng)
    {
        var events = new List<WordTrisEvent>();
        if (s.Over) return events;
        dt = Math.Min(dt, 0.1);
        s.T += dt;
        var speed = FallSpeed(s.Level + s.Boost) * dt;

        s.Falling = s.Falling.OrderByDescending(b => b.Y).ToList(); // lowest first, so they land in order this tick
        var keep = new List<Block>();
        foreach (var b in s.Falling)
        {
            b.Y += speed;
            var rowZero = LandingRow(s);
            if (b.Y >= rowZero)
            {
                if (rowZero < 0) { s.Over = true; events.Add(new WordTrisEvent { Kind = "over" }); return events; }
                b.Y = rowZero;
                s.Stack.Add(b);
                events.Add(new WordTrisEvent { Kind = "land", Id = b.Id });
                if (s.Stack.Count >= PitRows)
                {
                    s.Falling = s.Falling.Where(x => !s.Stack.Contains(x)).ToList();
                    s.Over = true; events.Add(new WordTrisEvent { Kind = "over" });
                    return events;
                }
            }
            else keep.Add(b);
        }
        s.Falling = keep;

        var topY = s.Falling.Count > 0 ? s.Falling.Min(b => b.Y) : double.PositiveInfinity;
        if (s.Falling.Count < MaxFalling(s.Level + s.Boost) && topY >= SpawnGapRows(s.Level + s.Boost) - 1)
        {
            var pick = PickWord(s, deck, rng);
            if (pick is not null)
            {
                s.Used.Add(pick.Word);
                s.Falling.Add(new Block
                {
                    Id = s.NextId++, Word = pick.Word, Keys = pick.Keys, Parts = pick.Parts,
                    X = 0.5, Y = -1.0, Hue = (int)Math.Floor(rng() * 7),
                });
            }
        }
        return events;
    }

    static Block? Find(WordTrisState s, int? id) => id is null ? null : Blocks(s).FirstOrDefault(b => b.Id == id);

    /// <summary>Type a character from the keyboard. `span` is how many of the word's keys this press stands
    /// for (1 for a plain key).</summary>
    public static List<WordTrisEvent> Press(WordTrisState s, string ch, int span = 1)
    {
        var events = new List<WordTrisEvent>();
        if (s.Over) return events;
        string letter = ch.Length == 1 ? ch.ToLowerInvariant() : ch;
        var locked = Find(s, s.Lock);
        Block target;
        if (locked is null)
        {
            var starting = Blocks(s).FirstOrDefault(b => KeysOf(b)[0] == letter);
            if (starting is null) { s.Wrong++; s.Streak = 0; return new() { new WordTrisEvent { Kind = "wrong", Ch = letter } }; }
            s.Lock = starting.Id; s.Typed = 0; target = starting; events.Add(new WordTrisEvent { Kind = "lock", Id = starting.Id });
        }
        else target = locked;

        var keys = KeysOf(target);
        if (span <= 1 && keys[s.Typed] != letter)
        {
            s.Wrong++; s.Streak = 0;
            events.Add(new WordTrisEvent { Kind = "wrong", Id = target.Id, Ch = letter });
            return events; // a word stays locked until it is typed; a mistake does not drop it
        }
        span = Math.Max(1, Math.Min(span, keys.Count - s.Typed)); // never past the end: the last key does not overshoot
        s.Typed += span; s.Keys += span;
        if (s.Typed > target.Paid) { s.Points += (s.Typed - target.Paid) * LetterPoints; target.Paid = s.Typed; } // not twice if it is undone
        events.Add(new WordTrisEvent { Kind = "letter", Id = target.Id, Typed = s.Typed });

        if (s.Typed >= keys.Count)
        {
            int bonus = WordBonus(keys.Count, s.Streak);
            s.Points += bonus;
            s.Streak++; s.BestStreak = Math.Max(s.BestStreak, s.Streak);
            s.Cleared++;
            int id = target.Id;
            s.Stack = s.Stack.Where(b => b.Id != id).ToList();
            s.Falling = s.Falling.Where(b => b.Id != id).ToList();
            s.Lock = null; s.Typed = 0;
            events.Add(new WordTrisEvent { Kind = "clear", Id = id, Word = target.Word, Points = keys.Count * LetterPoints + bonus, Streak = s.Streak });
            int lvl = WordTrisLevelOf(s.Cleared);
            if (lvl > s.Level) { s.Level = lvl; events.Add(new WordTrisEvent { Kind = "level", Level = lvl }); }
        }
        return events;
    }

    /// <summary>Let go of the locked word.</summary>
    public static List<WordTrisEvent> Release(WordTrisState s)
    {
        if (s.Lock is null) return new();
        int id = s.Lock.Value;
        s.Lock = null; s.Typed = 0;
        return new() { new WordTrisEvent { Kind = "release", Id = id } };
    }

    /// <summary>Percent of keys typed right out of all keys pressed, to two decimals.</summary>
    public static double AccuracyOf(WordTrisState s) => s.Keys + s.Wrong > 0 ? Js.Round((double)s.Keys * 10_000 / (s.Keys + s.Wrong)) / 100 : 0;

    static List<string> Unique(IEnumerable<string> xs) { var seen = new HashSet<string>(); return xs.Where(seen.Add).ToList(); }

    /// <summary>Vocab items to words: a synonym or antonym gives the part before the first ':', a one-word
    /// answer the part after the last ':'.</summary>
    public static List<string> ExamWords(IEnumerable<VocabItem> items)
    {
        var words = new List<string>();
        foreach (var it in items)
        {
            string? w = null;
            if (it.C == "syn" || it.C == "ant") w = it.L.Split(':')[0];
            else if (it.C == "ows") w = it.L.Substring(it.L.LastIndexOf(':') + 1);
            w = w is null ? null : Js.Trim(w).ToLowerInvariant();
            if (w is not null && Clean.IsMatch(w) && w.Length <= 13) words.Add(w);
        }
        return Unique(words);
    }

    /// <summary>Words to cards, shortest first: a word the keyboard cannot type is skipped, and each typed
    /// word is a card once.</summary>
    public static List<Card> HindiCards(IEnumerable<string> words, string keyboard)
    {
        var cards = new List<Card>();
        var seen = new HashSet<string>();
        foreach (var word in words)
        {
            var typed = Vocab.TypedText(word, keyboard);
            var units = GALBERIX.Core.Learn.LearnKeys.LineUnits(keyboard, typed);
            if (units is null || units.Count == 0 || !seen.Add(typed)) continue;
            cards.Add(new Card
            {
                Word = typed,
                Keys = units.SelectMany(u => u.Keys).Select(k => k.Id).ToList(),
                Parts = units.Select(u => (u.Text, u.Keys.Count)).ToList(),
            });
        }
        return cards.OrderBy(c => c.Keys.Count).ToList();
    }

    public static List<Card> WordTrisDeck(string mode, string keyboard) => mode switch
    {
        "exam" => ExamWords(Vocab.Load("english")).Select(Card.Of).ToList(),
        "hi-common" => CommonHindiCards(keyboard),
        "hi-exam" => HindiCards(ExamWordsHindi(Vocab.Load("hindi")), keyboard),
        _ => CommonWords.Select(Card.Of).ToList(),
    };

    /// <summary>Hindi exam words: words only.</summary>
    public static List<string> ExamWordsHindi(IEnumerable<VocabItem> items)
    {
        var words = new List<string>();
        foreach (var it in items)
        {
            var p = it.L.Split(new[] { " - " }, StringSplitOptions.None);
            string? w = it.C is "paryay" or "vilom" or "tatsam" ? p[0]
                      : it.C == "ekshabd" ? p[p.Length - 1] : null;
            w = w is null ? null : Js.Trim(w);
            if (!string.IsNullOrEmpty(w) && !NotOneWord.IsMatch(w) && Js.CodePointCount(w) <= 13) words.Add(w);
        }
        return Unique(words);
    }

    /// <summary>The next word to drop: one whose length fits the level and that starts with a key no word on
    /// the board starts with, preferably one not used yet; failing a fit, the nearest length.</summary>
    public static Card? PickWord(WordTrisState s, IList<Card> deck, Func<double> rng)
    {
        var (lo, hi) = LengthRange(s.Level + s.Boost, s.Mode);
        var firsts = new HashSet<string>(Blocks(s).Select(b => KeysOf(b)[0]));
        var fits = (Card c) => c.Keys.Count >= lo && c.Keys.Count <= hi && !firsts.Contains(c.Keys[0]);
        var pool = deck.Where(c => fits(c) && !s.Used.Contains(c.Word)).ToList();
        if (pool.Count == 0) pool = deck.Where(fits).ToList();
        if (pool.Count == 0)
        {
            var nearest = deck.Where(c => !firsts.Contains(c.Keys[0])).ToList();
            if (nearest.Count > 0)
            {
                int best = nearest.Min(c => Math.Max(Math.Max(lo - c.Keys.Count, c.Keys.Count - hi), 0));
                pool = nearest.Where(c => Math.Max(Math.Max(lo - c.Keys.Count, c.Keys.Count - hi), 0) == best).ToList();
            }
        }
        return pool.Count > 0 ? pool[(int)Math.Floor(rng() * pool.Count)] : null;
    }

    const string Common =
"cat dog sun sky run map pen cup bag key box car bus day way man boy law tax net fun red big new old low pay job act age air arm art ask bed bit buy cut eat end eye far few fit fly gas get gun hot ice joy kid leg lot mix oil own pet put raw row sea sit six ten tip top toy try use van war web win yes zoo\n" +
"book desk fish farm gate hand home jump kind lamp milk moon nest park rain road ship tree wind work year zero bird cake door dress east fire game gift hill idea king lake mark name news open page rice sand song star team time unit vote wall west yard bank rule rank file mail form post seat date fact line list note plan rate role\n" +
"apple bread chair clean clock crowd dance earth field grass heart house light money mouth music night paper plant radio river shoes smile table train water world write youth court state power green black white stone storm train truck voice wheel horse cloud brain coast\n" +
"bridge camera doctor engine garden market orange people planet school silver street summer window winter office public budget policy ticket county travel family friend mother father number letter simple strong modern anchor basket button circle double energy forest golden island jungle kitten ladder master nature\n" +
"balance chapter climate country culture economy factory justice kitchen library machine message network officer passage railway science station teacher traffic village weather husband holiday natural problem program quality respect section service student version without\n" +
"absolute aircraft calendar computer congress district election engineer festival hospital industry language magazine national platform schedule teaching treasury airplane birthday bathroom business champion children complete creative daughter distance document exercise favorite internet mountain practice\n" +
"agreement authority beginning candidate community education financial important knowledge secretary telephone treatment adventure apartment attention chocolate direction equipment excellent framework furniture generally including newspaper operation political president\n" +
"accomplish government management parliament republican technology university information development environment experience opportunity performance transportation\n";

    /// Common Hindi words: home, family, school and everyday things.
    static readonly string[] CommonHindi = Js.WsRun.Split(
"घर जल दिन रात काम नाम गाँव शहर पानी रोटी दूध चाय फल फूल पेड़ नदी सड़क गाड़ी बस रेल पुल मकान दुकान बाज़ार\n" +
"स्कूल किताब कलम कागज़ मेज़ कुर्सी दरवाज़ा खिड़की रसोई कमरा आँगन छत दीवार ताला चाबी घड़ी पंखा बिजली रोशनी\n" +
"माता पिता भाई बहन दादा दादी नाना नानी चाचा चाची बेटा बेटी पति पत्नी मित्र दोस्त बच्चा बूढ़ा जवान किसान\n" +
"मज़दूर अध्यापक विद्यार्थी डॉक्टर सिपाही नेता मंत्री राजा रानी देश राज्य जिला तहसील पंचायत संसद सरकार कानून\n" +
"न्याय अदालत वकील पुलिस थाना जेल चुनाव मतदान वोट नागरिक अधिकार कर्तव्य संविधान भारत हिंदी भाषा शब्द वाक्य\n" +
"अक्षर पढ़ाई लिखाई परीक्षा प्रश्न उत्तर सवाल जवाब नंबर अंक गणित विज्ञान इतिहास भूगोल खेल मैदान गेंद दौड़\n" +
"कूद तैरना गाना नाच संगीत चित्र रंग लाल हरा नीला पीला काला सफेद गुलाबी नारंगी सूरज चाँद तारा आकाश धरती\n" +
"हवा आग बादल बारिश बिजली तूफ़ान सर्दी गर्मी बरसात मौसम सुबह दोपहर शाम सोमवार मंगलवार बुधवार गुरुवार\n" +
"शुक्रवार शनिवार रविवार जनवरी फरवरी अप्रैल जुलाई अगस्त सितंबर अक्टूबर नवंबर दिसंबर साल महीना हफ़्ता\n" +
"घंटा मिनट सेकंड आज कल परसों अभी जल्दी देर सुंदर अच्छा बुरा बड़ा छोटा लंबा चौड़ा मोटा पतला भारी हल्का\n" +
"गरम ठंडा मीठा नमकीन खट्टा कड़वा ताज़ा पुराना नया साफ़ गंदा तेज़ धीमा मज़बूत कमज़ोर सच झूठ सीधा उल्टा\n" +
"खाना पीना सोना जागना चलना बोलना सुनना देखना समझना सीखना सिखाना खेलना हँसना रोना मिलना बैठना उठना\n" +
"आना जाना लाना देना लेना रखना खोलना बंद करना खरीदना बेचना बनाना धोना पहनना सोचना पूछना बताना\n" +
"सेब केला आम अंगूर संतरा नींबू टमाटर आलू प्याज़ गाजर मटर चावल दाल आटा नमक चीनी मसाला सब्ज़ी दही मक्खन घी\n" +
"शरीर सिर बाल आँख कान नाक मुँह दाँत जीभ हाथ पैर उँगली पेट पीठ दिल दिमाग खून हड्डी बुखार दवा अस्पताल\n" +
"कपड़ा कमीज़ पैंट साड़ी जूता चप्पल टोपी चश्मा थैला बटुआ पैसा रुपया सिक्का नोट बैंक खाता ऋण ब्याज\n" +
"मंदिर मस्जिद गुरुद्वारा चर्च त्योहार दिवाली होली ईद मेला उत्सव यात्रा सफ़र टिकट स्टेशन हवाई जहाज़ नाव\n" +
"पहाड़ जंगल समुद्र झील झरना रेगिस्तान मैदान खेत बाग़ बगीचा कुआँ तालाब गाय भैंस बकरी घोड़ा हाथी शेर बंदर\n" +
"कुत्ता बिल्ली चूहा मछली चिड़िया तोता मोर कौआ कबूतर साँप\n")
        .Where(w => w.Length > 0).ToArray();

    static readonly Regex NotOneWord = new(@"[\t\n\v\f\r \u00A0\u1680\u2000-\u200A\u2028\u2029\u202F\u205F\u3000\uFEFF,;()/]");

    /// <summary>A Bubbles mode: its id, language, labels, keys and notes.</summary>
    public class BubblesMode
    {
        public string Id;
        public string Language;
        public string En;
        public string Hi;
        public string Keys;
        public string NoteEn;
        public string NoteHi;
    }
}
