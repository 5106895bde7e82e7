// Stand-in for the game's backend (not the real server): training (api/Training) and line-ups
// (api/Lineup). A team keeps its lineups (per match, and a default one), its team training, tactic,
// training camp and individual trainings; spends are checked against its balance.
using GALBERIX.Core;

namespace GALBERIX.GameServer
{
    internal static class TrainingRoutes
    {
        /// <summary>The match systems; system s uses the s-th field id of each of the 17 places.</summary>
        public static readonly string[] SystemNames = { "4-3-3", "3-5-2", "4-4-2", "3-4-3", "5-4-1" };

        /// <summary>Place 0 is the keeper, 1-10 the field, 11-16 the bench; one id per system.</summary>
        private static readonly string[,] FieldIds =
        {
            { "8de71034-69a4-4f1f-a5f5-4274dbfd120d", "f3bb683a-2098-4627-92a7-8bfeae14629e", "4ed2bc44-5a04-4b1f-bead-69c3772e01ba", "7bb07f2c-0929-4adf-830a-69484b6396df", "ba6aec93-5e61-4911-9c2b-f68ff6a424a6" },
            { "98c41169-d349-4bc1-bb2f-8e595a7c63d6", "22be4668-cc33-415c-8204-8296c5ba7e20", "00379f06-264b-4280-a499-bbfd0e7b782b", "648f35ab-ea1a-497d-88a6-814c738eafd5", "d9022f1d-245e-48ca-b4d0-2b38238678bd" },
            { "c56e6984-e395-42c1-bb8c-519ba57c2321", "a5cb9918-28ef-4ae7-a4fc-8b5faddbaaf3", "c010adb2-dfdf-413b-ac55-33a67a3ca78f", "9b6e83d9-d1c4-4732-a9b3-a327187a4e2e", "1859d7ab-f953-406c-a679-4ddbe20dfa28" },
            { "d60459d4-923e-4fc6-b5c8-edd25c6b914e", "804e6fdb-238a-45fb-917a-8d57307aed8b", "e322a971-4d65-4aa6-ab62-f8a2730af148", "c6830aba-6d67-4513-8eae-a92adcd6a5d7", "5ea2add2-69e2-47a6-97bd-a6b0493ab325" },
            { "d4e65be2-6e62-45a4-9444-077ded913231", "3172b541-a320-4913-8530-beaacd7f6288", "61e3c1d8-597d-4e16-88cc-cca6bf66b6c2", "3e24d922-229e-4c1b-a66d-21ccd328f566", "b5a54b1d-3930-484b-b61f-b1be61a2f8d2" },
            { "99dbab26-5265-4407-9cc8-aeeab1ddaad7", "d9dfe7b8-4a23-41aa-b71a-0ba378e5c75a", "babe1294-6b4a-49fd-bc58-c3d6152095e6", "0b7db683-e142-425e-8d7a-68c5452a5e50", "8a0b5f2c-e648-40cf-9cc1-168ffe41e286" },
            { "1fdc663f-4922-4514-b564-2d80d6025c1d", "efd61d32-7de4-48a5-bac2-1c54b733a8d9", "a1a5eb5b-c579-4ba9-8f91-36065f3fc21c", "166c7909-733e-4b83-af5a-704f2950e822", "3caef5fc-1777-426d-a1ef-ab6e50b53c37" },
            { "4e9d680f-a45d-4728-aa23-664299f6e645", "3b5a3e88-fc2b-4a72-a4bb-ed30e553d767", "0dbf97a9-2994-4804-af19-d79146763450", "b78d0b6b-0b5a-468a-b1de-e70d58612bf0", "d9f82a6c-e8bf-4414-b23f-7ee7976cfb85" },
            { "57b45d92-34b1-45d6-80cd-02ed9756cf2f", "6ff453c9-b859-407f-8089-1a5ddb08020e", "e6b7a868-eac2-4e32-a153-ed3a4fefb90c", "30bae146-8d76-4543-b43f-3d6dd1a3b492", "6098add9-b168-48f2-97bb-94655b8db931" },
            { "30cdc69a-ae5f-435c-9d5f-62a62b0a1d94", "75e94fb7-40bf-4e96-9dda-2611894997a6", "fc69c9fc-8ea4-4232-94b5-8965dcc1143c", "9bd1535f-7236-4f09-bbd0-7c2395dd998d", "fc3d07d2-97d3-43d6-b943-1c879205e892" },
            { "c41a599d-7ec9-408e-91dc-26f193d7d801", "8f886238-4f3a-438f-b447-77aac37122dd", "10822890-8ba1-47cf-8c27-f3f4edeeebfb", "daf51a98-2aa7-4dde-9665-bc874e1fdd14", "5b003a02-039f-4dc6-a2d3-cb80c3bd6078" },
            { "d16c6850-8539-49d4-802f-15db884dc3da", "1f4064ce-cf53-40a8-bf1d-730b6940e200", "4dec2146-a7de-4d18-bc94-ca0353548121", "aa74f80a-fd79-4e37-9fb7-bf8f86b2d204", "0413955f-aba4-4c23-a72e-7997790c0dcd" },
            { "a3851e3a-e5a9-4f44-8fd1-58b06911eac3", "f56dc7ee-8d5f-471c-b36e-ea8bcac33f46", "333da35b-d8a0-4eac-a477-63664bfdc47d", "01805f79-253f-4c43-adb0-814f75bafa05", "3e474d5a-b5e8-422b-83e8-206fdf561f05" },
            { "030dd8b8-c6ac-4c08-b54a-e3b2edb00078", "31f630be-f233-4f6d-a86e-92b3c85013d4", "7cf6be21-5c82-44b8-9473-b69d53365235", "e2753e2b-7939-458c-b8b6-38b183006050", "f05fe67f-71e0-4a09-9a40-4a34ed4c6134" },
            { "ab87c376-08ae-4db1-9935-08ace2c6cdb7", "ea3b222b-3b40-4f1c-8b81-bdb6b4ce6610", "7a5cb113-012d-429c-86fe-1086b0499e04", "af917eed-ffdf-410d-8a71-68e5b2cf71bb", "26fecf98-44d8-49dd-85fe-3b2c5f48ed88" },
            { "fb9d6b8a-20e6-4cca-badd-f55d8a321f5a", "fb83bf5f-c328-4126-b7c3-d6f76576ff5a", "50c1e326-b8a4-4a82-8211-7bed071de767", "b2646659-2425-4fa8-973d-45f3e1f89b0a", "820737f5-8008-495b-b137-4e833cfb69ce" },
            { "40676fbd-dd08-4fff-baa9-978fe54a37e3", "2ac4d94f-c729-482e-95f2-98891acd6801", "b27584c8-d4ec-4be3-ac20-9c3947547e6c", "81d16430-089d-4238-a573-9ff8dedab032", "b51ea971-ba1d-4356-b0ae-f0a1e5d60b1f" },        };

        private static List<MatchSystemData> _systems;

        public static List<MatchSystemData> Systems => _systems ??= Enumerable.Range(0, SystemNames.Length).Select(s => new MatchSystemData
        {
            Id = new Guid($"5e7a0000-0000-4000-8000-00000000000{s}"),
            Name = SystemNames[s],
            Fields = Enumerable.Range(0, 17).Select(i =>
            {
                var place = new MatchSystemFieldData { Id = new Guid(FieldIds[i, s]) };
                float x = place.DropInfo.CornerLocation.X;
                place.PositionId = i == 0 ? MatchPositions.Keeper : i > 10 ? MatchPositions.Bench : x < 0.3f ? MatchPositions.Defence : x < 0.5f ? MatchPositions.Midfield : MatchPositions.Attack;
                return place;
            }).ToList(),
        }).ToList();

        public static void Map(WebApplication app)
        {
            #region Line-ups

            app.Post<RequestObject>("Lineup/GetLineups", (c, r) =>
            {
                var coming = c.W.Matches.Where(m => !m.Played && (m.Home == c.Me.Id || m.Away == c.Me.Id)).OrderBy(m => m.Date).ToList();
                var lineups = coming.Where(m => m.Friendly).Concat(coming.Where(m => !m.Friendly).Take(5)).Select(m =>
                {
                    Team home = c.W.Team(m.Home), away = c.W.Team(m.Away);
                    return new NewLineupStatusData
                    {
                        Id = m.Id, Date = World.D(m.Date), HomeLogo = home?.Logo, AwayLogo = away?.Logo, HomeName = home?.Name, AwayName = away?.Name,
                        MyTeam = m.Home == c.Me.Id ? 1 : 2, IsLeagueMatch = !m.Friendly, LineupStatus = Status(c.Me, m.Id),
                    };
                }).ToList();
                return Api.Ok(new LineupsResponse { Lineups = lineups });
            });

            app.Post<LineupRequest>("Lineup/GetMatchLineup", (c, r) =>
            {
                var match = OwnMatch(c, r.Id);
                return Api.Ok(new MatchLineupResponse
                {
                    Players = c.Me.Players.Select(p => LineupPlayer(p)).ToList(), Systems = Systems, Tactics = c.W.Tactics.ToArray(),
                    FormationData = Formation(c.Me, r.Id), IsLocked = match?.Played ?? false, HomeShirt = c.Me.HomeShirt,
                });
            });

            app.Post<SaveLineupRequest>("Lineup/SaveLineup", (c, r) =>
            {
                var match = OwnMatch(c, r.Id);
                if (match?.Played == true)
                    throw new Refusal("The match has been played.");
                var f = r.FormationData ?? throw new Refusal("No lineup.", ResponseStatus.InvalidRequest);
                var system = Systems.FirstOrDefault(s => s.Id == f.SystemId) ?? throw new Refusal("No such system.", ResponseStatus.InvalidRequest);
                if (c.W.Tactics.All(t => t.ID != f.TacticId))
                    throw new Refusal("No such tactic.", ResponseStatus.InvalidRequest);
                f.Positions ??= new();
                if (f.Positions.Keys.Any(id => system.Fields.All(x => x.Id != id)))
                    throw new Refusal("A place is not of this system.", ResponseStatus.InvalidRequest);
                if (f.Positions.Values.Distinct().Count() != f.Positions.Count)
                    throw new Refusal("A player is placed twice.", ResponseStatus.InvalidRequest);
                foreach (var id in f.Positions.Values)
                    c.Player(id);
                var onField = f.Positions.Where(x => Place(x.Key) <= 10).Select(x => x.Value).ToList();
                foreach (var taker in new[] { f.CaptainId, f.CornerId, f.PenaltyId, f.FreekickId })
                    if (taker != Guid.Empty && !onField.Contains(taker))
                        throw new Refusal("Captain and set-piece takers must be on the field.", ResponseStatus.InvalidRequest);
                c.Me.Lineups[r.Default ? Guid.Empty : r.Id] = f;
                return Api.Ok();
            });

            #endregion

            #region Training

            app.Post<RequestObject>("Training/GetTraining", (c, r) => Api.Ok(new TrainingData
            {
                TeamTraining = TeamTraining(c), TacticTraining = Tactics(c), TrainingCamp = Camps(c), IndividualTraining = Individual(c),
            }));

            app.Post<TeamTrainingInfo>("Training/SaveTeamTraining", (c, r) =>
            {
                if (r.MainSkill < 0 || r.MainSkill > 3 || r.SubSkill < 0 || r.SubSkill > 9)
                    throw new Refusal("No such skill.", ResponseStatus.InvalidRequest);
                if (r.MainSkill != c.Me.TrainingMain || r.SubSkill != c.Me.TrainingSub)
                    c.Me.TrainingChanged = c.W.Now;
                c.Me.TrainingMain = r.MainSkill;
                c.Me.TrainingSub = r.SubSkill;
                return TeamTraining(c);
            });

            app.Post<IdRequest>("Training/SaveTacticTraining", (c, r) =>
            {
                if (c.W.Tactics.All(t => t.ID != r.Id))
                    throw new Refusal("No such tactic.", ResponseStatus.InvalidRequest);
                if (r.Id != c.Me.TacticId)
                {
                    c.Me.TacticLevels[c.Me.TacticId] = Level(c, c.Me.TacticId);
                    c.Me.TacticId = r.Id;
                    c.Me.TacticSince = c.W.Now;
                }
                return Tactics(c);
            });

            app.Post<TrainingCampBookInfo>("Training/BookCamp", (c, r) =>
            {
                Camps(c);
                if (c.Me.Camps.Any(x => x.IsBooked))
                    throw new Refusal("A camp is booked already.");
                var camp = c.Me.Camps.FirstOrDefault(x => x.Identifier == r.Identifier) ?? throw new Refusal("No such camp.", ResponseStatus.InvalidRequest);
                if (r.PremiumBooking)
                    c.PayStars(camp.PriceStars);
                else
                    c.PayMoney(camp.PriceEuro, "Training", camp.Name);
                camp.IsBooked = true;
                camp.EndDate = World.D(c.W.Now.AddDays(CampDays));
                return Camps(c);
            });

            app.Post<RequestObject>("Training/CancelCamp", (c, r) =>
            {
                var camp = c.Me.Camps.FirstOrDefault(x => x.IsBooked) ?? throw new Refusal("No camp is booked.");
                camp.IsBooked = false;
                camp.EndDate = null;
                return Camps(c);
            });

            app.Post<RequestObject>("Training/UpdateCamps", (c, r) =>
            {
                if (Camps(c).CampItems.Any(x => x.IsBooked))
                    throw new Refusal("A camp is booked.");
                c.PayStars(SquadRoutes.CampsUpdateCost);
                c.Me.Camps.Clear();
                return Camps(c);
            });

            app.Post<IndividualTrainingInfo>("Training/StartIndividualTraining", (c, r) =>
            {
                var p = c.Player(r.PlayerId);
                Individual(c);
                if (r.SkillIndex < 0 || r.SkillIndex >= p.Skills.Length)
                    throw new Refusal("No such skill.", ResponseStatus.InvalidRequest);
                if (c.Me.Trainings.ContainsKey(p.ID))
                    throw new Refusal($"{p.Name} is in training already.");
                if (c.Me.Trainings.Count >= MaxTrainings)
                    throw new Refusal($"No more than {MaxTrainings} players can train at once.");
                c.PayMoney(TrainingPrice, "Training", $"Individual training of {p.Name}");
                c.Me.Trainings[p.ID] = (r.SkillIndex, SkillGain, c.W.Now.AddDays(1));
                return Individual(c);
            });

            app.Post<IndividualTrainingInfo>("Training/CancelIndividualTraining", (c, r) =>
            {
                var p = c.Player(r.PlayerId);
                if (!c.Me.Trainings.Remove(p.ID))
                    throw new Refusal($"{p.Name} is not in training.");
                return Individual(c);
            });

            app.Post<IndividualTrainingInfo>("Training/RenewIndividualTraining", (c, r) =>
            {
                var p = c.Player(r.PlayerId);
                Individual(c);
                if (!c.Me.Trainings.TryGetValue(p.ID, out var t))
                    throw new Refusal($"{p.Name} is not in training.");
                c.PayMoney(TrainingPrice, "Training", $"Individual training of {p.Name}");
                c.Me.Trainings[p.ID] = (t.Skill, t.Change + SkillGain, t.End.AddDays(1));
                return Individual(c);
            });

            app.Post<RequestObject>("Training/RenewAllIndividualTrainings", (c, r) =>
            {
                Individual(c);
                if (c.Me.Trainings.Count == 0)
                    throw new Refusal("No player is in training.");
                c.PayMoney(TrainingPrice * c.Me.Trainings.Count, "Training", "Individual trainings renewed");
                foreach (var (id, t) in c.Me.Trainings.ToList())
                    c.Me.Trainings[id] = (t.Skill, t.Change + SkillGain, t.End.AddDays(1));
                return Individual(c);
            });

            #endregion
        }

        public const int TrainingPrice = 20000, MaxTrainings = 3, CampDays = 2, MaxTacticBonus = 10;
        public const decimal SkillGain = 1.5m;

        #region Line-up helpers

        private static Match OwnMatch(Call c, Guid id)
        {
            if (id == Guid.Empty)
                return null;
            var match = c.W.Matches.FirstOrDefault(m => m.Id == id) ?? throw new Refusal("No such match.", ResponseStatus.InvalidRequest);
            if (match.Home != c.Me.Id && match.Away != c.Me.Id)
                throw new Refusal("Not a match of your team.", ResponseStatus.InvalidRequest);
            return match;
        }

        public static int Place(Guid fieldId) => new MatchSystemFieldData { Id = fieldId }.DropInfo.FormationIndex;

        private static int Group(int position) => position == 0 ? 0 : position <= 2 ? 1 : position <= 4 ? 2 : 3;

        /// <summary>Full strength on the own position, less on a neighbouring one, least in or out of goal.</summary>
        public static decimal Strength(SquadPlayerData p, Guid positionId)
        {
            if (positionId == MatchPositions.Bench)
                return p.Strength;
            int field = positionId == MatchPositions.Keeper ? 0 : positionId == MatchPositions.Defence ? 1 : positionId == MatchPositions.Midfield ? 2 : 3;
            int own = Group(p.Position);
            decimal factor = own == field ? 1 : own == 0 || field == 0 ? 0.3m : Math.Abs(own - field) == 1 ? 0.8m : 0.6m;
            return Math.Round(p.Strength * factor, 1);
        }

        private static LineupPlayerData LineupPlayer(SquadPlayerData p)
        {
            var lp = new LineupPlayerData();
            p.CopyPropertiesTo(lp);
            lp.PositionStrengths = new[] { MatchPositions.Keeper, MatchPositions.Defence, MatchPositions.Midfield, MatchPositions.Attack, MatchPositions.Bench }.ToDictionary(x => x, x => Strength(p, x));
            return lp;
        }

        /// <summary>The match's own lineup, else the default one, else the best one for 4-4-2.</summary>
        private static MatchFormationData Formation(Team t, Guid matchId)
        {
            var saved = t.Lineups.GetValueOrDefault(matchId) ?? t.Lineups.GetValueOrDefault(Guid.Empty);
            if (saved != null)
                return saved;
            var system = Systems[2];
            var free = t.Players.Where(p => p.Injured <= 0).ToList();
            var f = new MatchFormationData { SystemId = system.Id, TacticId = t.TacticId, Positions = new() };
            foreach (var field in system.Fields.OrderBy(x => Place(x.Id)))
            {
                var best = free.OrderByDescending(p => Strength(p, field.PositionId)).FirstOrDefault();
                if (best == null)
                    break;
                f.Positions[field.Id] = best.ID;
                free.Remove(best);
            }
            var onField = f.Positions.Where(x => Place(x.Key) <= 10).Select(x => t.Players.First(p => p.ID == x.Value)).ToList();
            f.CaptainId = onField.OrderByDescending(p => p.Strength).First().ID;
            f.PenaltyId = onField.OrderByDescending(p => Group(p.Position) * 100 + p.Strength).First().ID;
            f.CornerId = f.FreekickId = onField.OrderByDescending(p => (Group(p.Position) == 2 ? 100 : 0) + p.Strength).First().ID;
            return f;
        }

        /// <summary>No lineup saved; incomplete when a place of the field is empty or its player gone or injured.</summary>
        private static LineupStatus Status(Team t, Guid matchId)
        {
            var f = t.Lineups.GetValueOrDefault(matchId) ?? t.Lineups.GetValueOrDefault(Guid.Empty);
            if (f == null)
                return LineupStatus.NoLineup;
            var onField = f.Positions.Where(x => Place(x.Key) <= 10).Select(x => t.Players.FirstOrDefault(p => p.ID == x.Value)).ToList();
            return onField.Count == 11 && onField.All(p => p != null && p.Injured <= 0) ? LineupStatus.OK : LineupStatus.Incomplete;
        }

        #endregion

        #region Training helpers

        /// <summary>120 % on the first day of a new training, then 10 points less a day down to 30 %.</summary>
        private static TeamTrainingData TeamTraining(Call c)
        {
            var t = c.Me;
            if (t.TrainingChanged == default)
                t.TrainingChanged = t.Created;
            int days = (int)(c.W.Now - t.TrainingChanged).TotalDays;
            decimal efficiency = days == 0 ? 120 : Math.Max(30, 100 - 10 * (days - 1));
            return Api.Ok(new TeamTrainingData
            {
                MainSkill = t.TrainingMain, SubSkill = t.TrainingSub, Efficiency = efficiency,
                TrainingStatus = efficiency > 100 ? TeamTrainingStatus.Boost : efficiency < 60 ? TeamTrainingStatus.Warning : TeamTrainingStatus.Normal,
                DecreaseDate = efficiency > 30 ? World.D(t.TrainingChanged.AddDays(days + 1)) : null,
            });
        }

        /// <summary>The trained tactic gains 2 points an hour up to 100; a tactic counters the next three.</summary>
        private static int Level(Call c, Guid tactic)
        {
            if (c.Me.TacticSince == default)
                c.Me.TacticSince = c.Me.Created;
            int level = c.Me.TacticLevels.GetValueOrDefault(tactic);
            return Math.Min(100, tactic == c.Me.TacticId ? level + 2 * (int)(c.W.Now - c.Me.TacticSince).TotalHours : level);
        }

        private static TacticTrainingData Tactics(Call c)
        {
            var list = c.W.Tactics.Select(t => new TacticData { ID = t.ID, Name = t.Name, Value = Level(c, t.ID) }).ToList();
            return Api.Ok(new TacticTrainingData
            {
                SelectedTacticId = c.Me.TacticId,
                TacticBonusList = list.Select((t, i) => new TacticBonus
                {
                    Tactic = t,
                    CounterTactics = Enumerable.Range(1, 3).Select(k => list[(i + k) % list.Count])
                        .Select(x => new CounterTactic { TacticId = x.ID, TacticName = x.Name, Bonus = t.Value * MaxTacticBonus / 100m, MaxBonus = MaxTacticBonus }).ToArray(),
                }).ToArray(),
            });
        }

        private static readonly (string Name, string Image, string Effect, int Power, int Euro, int Stars)[] CampOffers =
        {
            ("Mountain camp", "training_camp_mountain", "CampEffect_Stamina", 10, 40000, 20),
            ("Beach camp", "training_camp_beach", "CampEffect_Speed", 8, 30000, 15),
            ("Forest camp", "training_camp_forest", "CampEffect_Strength", 5, 20000, 10),
            ("City camp", "training_camp_city", "CampEffect_Passing", 6, 25000, 12),
        };

        /// <summary>Three camps on offer; a booked camp that has ended strengthens the squad and new offers come.</summary>
        private static TrainingCampData Camps(Call c)
        {
            var t = c.Me;
            var ended = t.Camps.FirstOrDefault(x => x.IsBooked && x.EndDate.ParseToDate() <= c.W.Now);
            if (ended != null)
            {
                foreach (var p in t.Players)
                {
                    p.Strength = Math.Min(100, p.Strength + ended.Power / 10m);
                    World.Value(p);
                }
                t.Camps.Clear();
            }
            if (t.Camps.Count == 0)
            {
                foreach (var o in CampOffers.OrderBy(_ => c.W.Rng.Next()).Take(3))
                    t.Camps.Add(new TrainingCampItem { Identifier = c.W.NewId().ToString(), Name = o.Name, Image = o.Image, EffectKey = o.Effect, Power = o.Power, PriceEuro = o.Euro, PriceStars = o.Stars });
            }
            bool booked = t.Camps.Any(x => x.IsBooked);
            return Api.Ok(new TrainingCampData { CampItems = t.Camps.ToArray(), UpdateCampsCost = SquadRoutes.CampsUpdateCost, IsUpdateEnabled = !booked });
        }

        /// <summary>Ended trainings add their change to the skill (and to the strength when it is the main skill).</summary>
        private static IndividualTrainingData Individual(Call c)
        {
            var t = c.Me;
            foreach (var (id, tr) in t.Trainings.Where(x => x.Value.End <= c.W.Now).ToList())
            {
                t.Trainings.Remove(id);
                var p = t.Players.FirstOrDefault(x => x.ID == id);
                if (p == null)
                    continue;
                p.Skills[tr.Skill] = Math.Min(100, p.Skills[tr.Skill] + tr.Change);
                if (tr.Skill == p.GetMainSkillIndex())
                {
                    p.Strength = Math.Min(100, p.Strength + tr.Change);
                    World.Value(p);
                }
            }
            foreach (var id in t.Trainings.Keys.Where(id => t.Players.All(p => p.ID != id)).ToList())
                t.Trainings.Remove(id);
            var players = t.Players.Select(p =>
            {
                var tp = new TrainingPlayerData
                {
                    ID = p.ID, Name = p.Name, Country = p.Country, Head = p.Head, Strength = p.Strength, Talent = p.Talent, Age = p.Age, Position = p.Position,
                    Skills = p.Skills.ToArray(), HasContract = p.HasContract, SkillIndex = p.GetMainSkillIndex(),
                };
                if (t.Trainings.TryGetValue(p.ID, out var tr))
                {
                    tp.SkillIndex = tr.Skill;
                    tp.SkillChange = tr.Change;
                    tp.EndDate = World.D(tr.End);
                }
                return tp;
            }).ToList();
            return Api.Ok(new IndividualTrainingData { Players = players, Price = TrainingPrice, MaxPlayers = MaxTrainings });
        }

        #endregion
    }
}
