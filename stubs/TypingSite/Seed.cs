// Stand-in for the typing website: the content it starts with — a few exams,
// passages (English and Hindi, written for this stand-in) and race cars.
using GALBERIX.Core.Games;
using GALBERIX.Core.Models;
using GALBERIX.Core.Text;
using Newtonsoft.Json.Linq;

namespace TypingSite;

public static class Seed
{
    static readonly List<string> Hindi = new() { "mangal-inscript", "krutidev", "mangal-remington" };

    static ExamVariant V(string id, string label, string lang, int minutes, double wpm, double size, string unit, string formula) => new()
    {
        Id = id, Label = label, Language = lang, DurationSec = minutes * 60, TargetWpm = wpm,
        Keyboards = lang == "hindi" ? new List<string>(Hindi) : new List<string> { "qwerty" },
        Passage = new PassageSize { Size = size, Unit = unit },
        Profiles = new List<ScoringProfile> { new() { Id = "default", Label = "Exam rules", Formula = formula, Params = new JObject() } },
    };

    public static List<Exam> Exams() => new()
    {
        new Exam
        {
            Slug = "ssc-chsl", Name = "SSC CHSL Typing Test", ShortName = "SSC CHSL", Body = "Staff Selection Commission",
            Category = "central", Tags = new() { "ldc", "typing" }, Status = "published",
            Summary = "English 35 wpm or Hindi 30 wpm in 10 minutes.",
            Variants = new() { V("english", "English", "english", 10, 35, 400, "chars", "ssc-keystroke-error"),
                               V("hindi", "Hindi", "hindi", 10, 30, 60, "words", "ssc-keystroke-error") },
        },
        new Exam
        {
            Slug = "upsssc-junior-assistant", Name = "UPSSSC Junior Assistant Typing Test", ShortName = "UPSSSC JA",
            Body = "UP Subordinate Services Selection Commission", Category = "state", Status = "published",
            Summary = "Hindi 25 wpm and English 30 wpm, 10 minutes each.",
            Variants = new() { V("hindi", "Hindi", "hindi", 10, 25, 50, "words", "upsssc-keystroke"),
                               V("english", "English", "english", 10, 30, 300, "chars", "upsssc-keystroke") },
        },
        new Exam
        {
            Slug = "court-clerk", Name = "District Court Clerk Typing Test", ShortName = "Court Clerk", Body = "District Court",
            Category = "court", Status = "published", Summary = "English 40 wpm in 10 minutes, marks out of 25.",
            Variants = new() { V("english", "English", "english", 10, 40, 300, "words", "court-marks") },
        },
        new Exam
        {
            Slug = "steno-draft", Name = "Stenographer Typing Test (draft)", Category = "central", Status = "draft",
            Variants = new() { V("english", "English", "english", 10, 40, 300, "chars", "simple-net") },
        },
    };

    static Passage P(string id, string title, string lang, string category, string text, params string[] exams) => new()
    {
        Id = id, Slug = id, Title = title, Language = lang, Category = category, Text = text, Difficulty = "medium",
        Topics = new List<string> { category }, WordCount = Js.SplitWords(text).Count, CharCount = Js.CodePointCount(text),
        ExamSlugs = exams.ToList(),
    };

    public static List<Passage> Passages() => new()
    {
        P("en-rivers", "Rivers and Towns", "english", "general",
            "Most old towns in the country grew up beside a river. The river gave water for fields and homes, a road for boats, " +
            "and fish for the market. When the rains failed, the town waited; when the river rose too high, the town paid for it. " +
            "Today pipes and roads have taken over much of that work, but the river is still the reason the town stands where it does, " +
            "and the people who live there still measure a good year by the height of the water in August.", "ssc-chsl", "court-clerk"),
        P("en-office", "A Day at the District Office", "english", "administration",
            "The district office opens at ten, but the queue starts long before. A farmer wants a copy of his land record, a student " +
            "needs a caste certificate, and a retired teacher asks why her pension has not arrived. The clerk at the first desk listens, " +
            "checks each paper, and writes the next date in a thick register. Work that takes five minutes on a computer can take a week " +
            "on paper, which is why every office now wants staff who can type quickly and without mistakes.", "ssc-chsl", "upsssc-junior-assistant"),
        P("en-train", "The Morning Train", "english", "general",
            "The morning train to the city is always full. Office workers read the news, students revise their notes, and vendors walk " +
            "through the coaches selling tea and peanuts. Nobody talks much before eight.", "ssc-chsl"),
        P("en-savings", "Small Savings", "english", "economy",
            "A small amount saved every month grows into a useful sum. Post office schemes and bank deposits pay a fixed interest, " +
            "and the money is safe. The habit matters more than the amount: a family that saves even a little each month is ready " +
            "when a child needs fees for college or when someone falls ill. Young earners are often told to save first and spend what " +
            "is left, not the other way round.", "upsssc-junior-assistant"),
        P("hi-mela", "गाँव का मेला", "hindi", "general",
            "हर साल फसल कटने के बाद हमारे गाँव में मेला लगता है। दूर दूर से लोग बैलगाड़ी और बसों में बैठकर आते हैं। बच्चे झूले और खिलौनों " +
            "की दुकानों के आसपास घूमते हैं, जबकि बड़े लोग खेती के नए औज़ार और बीज देखते हैं। शाम को मैदान में नाटक होता है और पूरा गाँव " +
            "एक साथ बैठकर उसे देखता है। मेला केवल खरीदारी की जगह नहीं है, यह लोगों के मिलने और पुरानी बातें याद करने का अवसर भी है।",
            "ssc-chsl", "upsssc-junior-assistant"),
        P("hi-paani", "पानी की बचत", "hindi", "environment",
            "गर्मी के दिनों में कई शहरों में पानी की कमी हो जाती है। नल में पानी कम समय के लिए आता है और लोगों को टैंकर का इंतज़ार करना पड़ता है। " +
            "अगर हर घर थोड़ी सावधानी रखे तो बहुत पानी बचाया जा सकता है। ब्रश करते समय नल बंद रखना, टपकते नल को ठीक कराना और बारिश का पानी " +
            "जमा करना ऐसे छोटे कदम हैं जिनसे बड़ा फ़र्क पड़ता है।", "upsssc-junior-assistant"),
        P("hi-daftar", "दफ़्तर में एक दिन", "hindi", "administration",
            "सरकारी दफ़्तर में सुबह से ही लोगों की भीड़ रहती है। कोई प्रमाण पत्र लेने आया है तो कोई अपनी अर्ज़ी की जानकारी चाहता है। " +
            "बाबू हर कागज़ ध्यान से देखते हैं और रजिस्टर में अगली तारीख लिख देते हैं।", "ssc-chsl"),
    };

    public static List<RealCar> Cars() => new()
    {
        new() { Id = "hatch", Name = "City Hatch", Brand = "Stand-in Motors", Year = 2019, Order = 1, Color = "#d64545", Price = 0 },
        new() { Id = "sedan", Name = "Long Sedan", Brand = "Stand-in Motors", Year = 2021, Order = 2, Color = "#3a6ea5", Price = 500 },
        new() { Id = "jeep", Name = "Hill Jeep", Brand = "Stand-in Motors", Year = 2016, Order = 3, Color = "#4c8c4a", Price = 1000 },
        new() { Id = "coupe", Name = "Track Coupe", Brand = "Stand-in Motors", Year = 2023, Order = 4, Color = "#e0a526", Price = 2500 },
    };
}
