/*
 * Holds a disclaimer in English and Hindi, a table from exam body keys to official sites, and URL
 * checks built on that table. At type initialization, OwnDomains is built from the table's hosts
 * through HostOf, so static fields must keep their textual order. IsOfficialUrl accepts only https
 * URLs whose host is under .gov.in, under .nic.in, or equal to or a subdomain of an OwnDomains
 * entry. SiteOf looks up one exam's body, and Notices filters an exam's own sources through
 * IsOfficialUrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALBERIX.Core.Text;

namespace GALBERIX.Core.Models
{
    public static class OfficialSources
    {
        public const string NotGovernmentEn =
            "Government Typing is a private practice platform. It is not a government app or website, " +
            "and it does not represent or work for any government entity.";

        public const string NotGovernmentHi =
            "Government Typing एक निजी अभ्यास प्लेटफ़ॉर्म है। यह सरकारी ऐप या वेबसाइट नहीं है, " +
            "और किसी सरकारी संस्था का प्रतिनिधित्व या उसकी ओर से काम नहीं करता।";

        /// <summary>
        /// Each call creates a new OfficialSite, while the named fields below are single instances
        /// reused by reference.
        /// </summary>
        private static OfficialSite Site(string name, string url) => new OfficialSite { Name = name, Url = url };
        /// <summary>
        /// These shared sites must be declared before BodySites, because static initializers run in
        /// textual order; placed later, the dictionary would store null for them.
        /// </summary>
        private static readonly OfficialSite Ssc = Site("Staff Selection Commission", "https://ssc.gov.in");
        private static readonly OfficialSite PatnaHc = Site("High Court of Judicature at Patna", "https://patnahighcourt.gov.in");
        private static readonly OfficialSite Dsssb = Site("Delhi Subordinate Services Selection Board", "https://dsssb.delhi.gov.in");

        /// <summary>
        /// The indexer-style initializer assigns entries one by one, so a repeated key would
        /// overwrite the earlier entry instead of throwing. Keys use the default case-sensitive
        /// comparer, so "SSC" matches but "ssc" does not.
        /// </summary>
        public static readonly Dictionary<string, OfficialSite> BodySites = new Dictionary<string, OfficialSite>
        {
            ["AIIMS"] = Site("All India Institute of Medical Sciences", "https://www.aiimsexams.ac.in"),
            ["AHC"] = Site("High Court of Judicature at Allahabad", "https://www.allahabadhighcourt.in"),
            ["AP HC"] = Site("High Court of Andhra Pradesh", "https://aphc.gov.in"),
            ["BELTRON"] = Site("Bihar State Electronics Development Corporation", "https://bsedc.bihar.gov.in"),
            ["BHU"] = Site("Banaras Hindu University", "https://www.bhu.ac.in"),
            ["Bihar Vidhan Parishad"] = Site("Bihar Legislative Council", "https://vidhanparishad.bihar.gov.in"),
            ["Bihar Vidhan Sabha"] = Site("Bihar Legislative Assembly", "https://vidhansabha.bihar.gov.in"),
            ["Bombay HC"] = Site("High Court of Bombay", "https://bombayhighcourt.gov.in"),
            ["BPSSC"] = Site("Bihar Police Subordinate Services Commission", "https://bpssc.bihar.gov.in"),
            ["BRLPS"] = Site("Bihar Rural Livelihoods Promotion Society (Jeevika)", "https://brlps.in"),
            ["BSF"] = Site("Border Security Force recruitment", "https://rectt.bsf.gov.in"),
            ["BSSC"] = Site("Bihar Staff Selection Commission", "https://bssc.bihar.gov.in"),
            ["CBSE"] = Site("Central Board of Secondary Education", "https://www.cbse.gov.in"),
            ["CG HC"] = Site("High Court of Chhattisgarh", "https://highcourt.cg.gov.in"),
            ["CSIR"] = Site("Council of Scientific and Industrial Research", "https://www.csir.res.in"),
            ["DDA"] = Site("Delhi Development Authority", "https://dda.gov.in"),
            ["DHC"] = Site("High Court of Delhi", "https://delhihighcourt.nic.in"),
            ["Indian Air Force"] = Site("Indian Air Force", "https://indianairforce.nic.in"),
            ["Indian Army"] = Site("Indian Army recruitment", "https://joinindianarmy.nic.in"),
            ["JCI"] = Site("Jute Corporation of India", "https://www.jutecorp.in"),
            ["Jharkhand HC"] = Site("High Court of Jharkhand", "https://jharkhandhighcourt.nic.in"),
            ["JKSSB"] = Site("Jammu and Kashmir Services Selection Board", "https://jkssb.nic.in"),
            ["JNU"] = Site("Jawaharlal Nehru University", "https://www.jnu.ac.in"),
            ["KVS"] = Site("Kendriya Vidyalaya Sangathan", "https://kvsangathan.nic.in"),
            ["MAP_IT"] = Site("MP CPCT (MAP-IT)", "https://cpct.mp.gov.in"),
            ["MP HC"] = Site("High Court of Madhya Pradesh", "https://mphc.gov.in"),
            ["MPESB"] = Site("Madhya Pradesh Employees Selection Board", "https://esb.mp.gov.in"),
            ["MPSC"] = Site("Maharashtra Public Service Commission", "https://mpsc.gov.in"),
            ["NESTS"] = Site("National Education Society for Tribal Students", "https://nests.tribal.gov.in"),
            ["NVS"] = Site("Navodaya Vidyalaya Samiti", "https://navodaya.gov.in"),
            ["OSSC"] = Site("Odisha Staff Selection Commission", "https://www.ossc.gov.in"),
            ["Patna HC"] = PatnaHc,
            ["PHHC"] = Site("High Court of Punjab and Haryana", "https://highcourtchd.gov.in"),
            ["Rajasthan HC"] = Site("Rajasthan High Court", "https://hcraj.nic.in"),
            ["RRB"] = Site("Railway Recruitment Boards", "https://www.rrbapply.gov.in"),
            ["RSSB"] = Site("Rajasthan Staff Selection Board", "https://rssb.rajasthan.gov.in"),
            ["SCI"] = Site("Supreme Court of India", "https://www.sci.gov.in"),
            ["SPMCIL"] = Site("Security Printing and Minting Corporation of India", "https://www.spmcil.com"),
            ["SSB"] = Site("Sashastra Seema Bal", "https://ssb.gov.in"),
            ["TSHC"] = Site("High Court for the State of Telangana", "https://tshc.gov.in"),
            ["UK HC"] = Site("High Court of Uttarakhand", "https://highcourtofuttarakhand.gov.in"),
            ["UKPSC"] = Site("Uttarakhand Public Service Commission", "https://psc.uk.gov.in"),
            ["UKSSSC"] = Site("Uttarakhand Subordinate Service Selection Commission", "https://sssc.uk.gov.in"),
            ["UPPRPB"] = Site("UP Police Recruitment and Promotion Board", "https://uppbpb.gov.in"),
            ["UPPSC"] = Site("Uttar Pradesh Public Service Commission", "https://uppsc.up.nic.in"),
            ["UPSSSC"] = Site("UP Subordinate Services Selection Commission", "https://upsssc.gov.in"),
            ["WBPSC"] = Site("Public Service Commission, West Bengal", "https://psc.wb.gov.in"),
            ["DSSSB"] = Dsssb,
            ["SSC"] = Ssc,
        };

        private static readonly string[] OwnDomains = new[] { "allahabadhighcourt.in", "aiimsexams.ac.in" }
            .Concat(BodySites.Values.Select(s => HostOf(s.Url))).Distinct().ToArray();

        /// <summary>
        /// Matched as prefixes of the whole URL: a URL starting with one of these is rejected even
        /// when its host would otherwise pass.
        /// </summary>
        private static readonly string[] Dead = { "https://bombayhighcourt.nic.in/", "https://www.rrbchennai.gov.in/downloads/" };

        public static bool IsOfficialUrl(string url)
        {
            if (url == null || !url.StartsWith("https://") || Dead.Any(d => url.StartsWith(d))) return false;
            // A string that does not parse as an absolute URI is rejected rather than throwing.
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return false;
            var host = uri.Host;
            // The leading dot in each suffix means a host like "xgov.in" fails the .gov.in check.
            // For an own domain "a.in", the host "a.in" and "m.a.in" pass, but "ba.in" does not.
            return host.EndsWith(".gov.in") || host.EndsWith(".nic.in") ||
                   OwnDomains.Any(d => host == d || host.EndsWith("." + d));
        }

        /// <summary>
        /// Returns null for a null exam, a null Body or a key missing from the table. The returned
        /// object is the table's own instance, so changing its fields changes what later callers
        /// see.
        /// </summary>
        public static OfficialSite SiteOf(Exam exam)
            => exam?.Body != null && BodySites.TryGetValue(exam.Body, out var site) ? site : null;

        /// Only ExamSource entries with an official URL pass, each URL once.
        public static List<OfficialSite> Notices(Exam exam)
        {
            // Because && short-circuits, seen.Add runs only for URLs that already passed the
            // check, so the first official occurrence keeps its label. Comparison is exact: two
            // URLs differing only by a trailing slash both pass. A null Sources list gives an
            // empty result, but exam itself must be non-null, unlike in SiteOf.
            var seen = new HashSet<string>();
            return (exam.Sources ?? new List<ExamSource>())
                .Where(s => IsOfficialUrl(s.Url) && seen.Add(s.Url))
                .Select(s => Site(s.Label, s.Url)).ToList();
        }

        public static string HostOf(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return url;
            return uri.Host.StartsWith("www.") ? uri.Host.Substring(4) : uri.Host;
        }
    }
}
