/*
 * Checks Core's club services (sponsors, renaming, mail, tutorial) against the backend run by
 * GameServerFixture, plus one binding rule. Each backend test first registers a new guest club
 * through Guest and logs in. It then reads the star balance with Stars before and after each
 * action to check what was charged. The "Backend" collection keeps these tests from running in
 * parallel with the other tests in that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GALBERIX.Core;
using GALBERIX.GameServer;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The rules the Club screen, the tutorial and the daily reward rest on, through Core's services against the backend stand-in.</summary>
    [Collection("Backend")]
    public class ClubRulesTests : IClassFixture<GameServerFixture>
    {
        readonly GameServerFixture _f;

        public ClubRulesTests(GameServerFixture fixture) => _f = fixture;

        /// <summary>
        /// Resolves a Core service through ComponentFactory on each call.
        /// </summary>
        static T Get<T>() where T : class => ComponentFactory.Resolve<T>();

        /// <summary>
        /// Registers a guest club and logs in as it. Login takes no arguments, so the credentials
        /// must be saved first. The OK assertion makes setup fail loudly.
        /// </summary>
        static async Task Guest(string club)
        {
            var registered = await Get<IRegisterService>().Register(new RegisterRequest { IsGuest = true, TeamName = club });
            await Get<ICredentialService>().SaveCredentials(new AuthRequest { Login = registered.Login, Password = registered.Password });
            Assert.Equal(ResponseStatus.OK, (await Get<IAuthService>().Login()).Status);
        }

        /// <summary>
        /// The club's current star balance, read fresh from the backend.
        /// </summary>
        static async Task<int> Stars() => (await Get<INewTeamService>().GetMyResources()).GTStars;

        [Fact]
        public async Task Negotiating_costs_stars_changes_the_offer_and_ends_with_the_contract()
        {
            await Guest("Negotiators FC");
            var sponsors = Get<ISponsorService>();
            var offer = (await sponsors.GetSponsors()).Main;
            int stars = await Stars();

            // A negotiation charges NegotiateCost stars. The new offer's Previous values are the
            // old offer's Current values, and every amount has risen.
            var better = (await sponsors.Negotiate(offer.OfferId, ClubRoutes.NegotiateCost)).Sponsor;
            Assert.Equal(stars - ClubRoutes.NegotiateCost, await Stars());
            Assert.Equal(offer.Amounts.Select(a => a.Current), better.Amounts.Select(a => a.Previous));
            Assert.All(better.Amounts, a => Assert.True(a.Change > 0));

            // Accepting twice keeps the contract signed and leaves Money unchanged the second
            // time.
            var signed = (await sponsors.Accept(offer.OfferId)).Sponsor;
            Assert.True(signed.Accepted);
            long money = (await Get<INewTeamService>().GetMyResources()).Money;
            Assert.True((await sponsors.Accept(offer.OfferId)).Sponsor.Accepted);
            Assert.Equal(money, (await Get<INewTeamService>().GetMyResources()).Money);

            // Once the contract is signed, negotiating on it is forbidden, and the main offer
            // stays accepted.
            var refused = await sponsors.Negotiate(offer.OfferId, ClubRoutes.NegotiateCost);
            Assert.Equal(ResponseStatus.OperationForbidden, refused.Status);
            Assert.True((await sponsors.GetSponsors()).Main.Accepted);
        }

        [Fact]
        public async Task A_negotiation_or_rename_above_the_balance_is_refused_with_a_message()
        {
            await Guest("Penniless Rovers");
            var team = Get<INewTeamService>();
            // Spends stars until neither action is affordable. Each rename includes the current
            // balance, so every new name differs from the one before.
            while (await Stars() >= ClubRoutes.RenameTeamCost)
                Assert.Equal(ResponseStatus.OK, (await team.ChangeTeamName("Penniless " + await Stars())).Status);
            while (await Stars() >= ClubRoutes.NegotiateCost)
                await Get<ISponsorService>().Negotiate((await Get<ISponsorService>().GetSponsors()).Secondary.OfferId, ClubRoutes.NegotiateCost);
            // The balance after spending. The refused calls below must leave it unchanged.
            int stars = await Stars();

            var rename = await team.ChangeTeamName("Rich Rovers");
            var negotiate = await Get<ISponsorService>().Negotiate((await Get<ISponsorService>().GetSponsors()).Main.OfferId, ClubRoutes.NegotiateCost);

            Assert.Equal(ResponseStatus.OperationForbidden, rename.Status);
            Assert.Equal(ResponseStatus.OperationForbidden, negotiate.Status);
            // The refused rename's message reaches the fixture's error popups. The negotiation's
            // message begins with "Not enough stars".
            Assert.Contains(rename.ErrorMessage, _f.Popups.Errors);
            Assert.StartsWith("Not enough stars", negotiate.ErrorMessage);
            Assert.Equal(stars, await Stars());
            Assert.NotEqual("Rich Rovers", (await team.GetMyTeamInfo()).TeamData.Name);
        }

        [Fact]
        public async Task Mails_read_as_text_and_only_read_ones_are_deleted()
        {
            await Guest("Mailbox United");
            var team = Get<INewTeamService>();
            var mails = (await team.GetMyMail()).Mails;
            // Mail bodies arrive compressed. The decompressed welcome mail names the club.
            Assert.Contains("Mailbox United", mails.Select(m => m.Message.Decompress()).First(m => m.StartsWith("Welcome")));
            // A new club starts with exactly one mail already read.
            Assert.Single(mails, m => !m.IsNew);

            // Marking one new mail read leaves two read mails, so DeleteAllRead removes two.
            await team.MarkAsRead(mails.First(m => m.IsNew).Id);
            await team.DeleteAllRead();
            Assert.Equal(mails.Count - 2, (await team.GetMyMail()).Mails.Count);
            // Deleting a mail with an unknown id does not return OK.
            Assert.NotEqual(ResponseStatus.OK, (await team.DeleteMail(Guid.NewGuid())).Status);

            await team.MarkAllAsRead();
            await team.DeleteAllRead();
            Assert.Empty((await team.GetMyMail()).Mails);
        }

        [Fact]
        public async Task The_tutorial_goes_step_by_step_pays_its_reward_once_and_a_skip_ends_it()
        {
            await Guest("Tutored Athletic");
            var tutorial = Get<ITutorialService>();
            var step = (await tutorial.GetTutorial()).CurrentStep;
            Assert.Equal("General#1", step.TopicID);
            var topics = new List<string>();
            int stars = await Stars();
            // Finishes steps until CurrentStep is null. Each entry records the topic, the control
            // id when it is non-empty, and the reward stars when the step has a reward.
            for (; step != null; step = (await tutorial.FinishTutorialStep()).CurrentStep)
                topics.Add(step.TopicID + (step.ControlID is { Length: > 0 } ? " " + step.ControlID : "") + (step.HasReward ? " +" + step.RewardStars : ""));
            Assert.Equal(new[] { "General#1", "General#2 tab_sponsors", "General#3", "Reward#1 +10" }, topics);
            // The reward step pays its 10 stars once. Another finish after the end returns no step
            // and pays nothing.
            Assert.Equal(stars + 10, await Stars());
            Assert.Null((await tutorial.FinishTutorialStep()).CurrentStep);
            Assert.Equal(stars + 10, await Stars());

            // A reset restarts the tutorial at the given topic. A skip ends it, and it stays ended
            // on the next read.
            Assert.Equal("General#1", (await tutorial.ResetTutorial("General#1")).CurrentStep.TopicID);
            Assert.Null((await tutorial.SkipTutorial()).CurrentStep);
            Assert.Null((await tutorial.GetTutorial()).CurrentStep);
        }

        [Fact]
        public void A_list_bound_again_after_an_in_place_change_reaches_the_view_and_an_equal_text_does_not()
        {
            var view = new Holder();
            var list = new List<string> { "a" };
            // Binds the list, then updates it again with the same list after an in-place Add. The
            // view receives it both times, while the equal string is set only once.
            new BindingInfo(view, nameof(Holder.Items)).Update(list);
            new BindingInfo(view, nameof(Holder.Text)).Update("same");
            list.Add("b");
            new BindingInfo(view, nameof(Holder.Items)).Update(list);
            new BindingInfo(view, nameof(Holder.Text)).Update("same");
            Assert.Equal(2, view.ItemsSet);
            Assert.Equal(1, view.TextSet);
        }

        /// <summary>
        /// A view whose setters count how often the binding writes to them.
        /// </summary>
        class Holder
        {
            List<string> _items;
            string _text;
            public int ItemsSet, TextSet;
            public List<string> Items { get => _items; set { _items = value; ItemsSet++; } }
            public string Text { get => _text; set { _text = value; TextSet++; } }
        }
    }
}
