/*
 * Runs each of the Training screen's four tabs for a new club through a text host, checking the
 * rendered screen text and the money and star labels. Every spend goes through Confirm, which
 * answers a question popup only when one is on screen, so each step works whether or not the app
 * asks. The camp test also clears a team's resources directly in the fixture's world, under its
 * Sync lock, to reach a club with nothing to spend. Name reads the current player's name, which
 * the individual training test compares before and after.
 */
using System;
using System.Linq;
using Android.Host;
using Xunit;

namespace GALBERIX.Tests
{
    /// <summary>The Training screen's four tabs through the text host, against the game backend stand-in.</summary>
    [Collection("Backend")]
    public class TrainingTests : IClassFixture<AppFixture>
    {
        readonly AppFixture _app;

        public TrainingTests(AppFixture app) => _app = app;

        /// <summary>A new club past the tour, on the Training screen's tab of that name.</summary>
        TextHost Open(string club, string tab)
        {
            var app = _app.StartOn(club, "Training");
            // The tab is tapped by its shown name, so the caller passes the tab's label text.
            app.Do("tap " + tab);
            return app;
        }

        /// <summary>Answers a spend's question, when the app asks one.</summary>
        static void Confirm(TextHost app)
        {
            // Question popups end their message key with Question, and the screen quotes it, so
            // this check matches only an open question.
            if (app.Screen().Contains("Question\""))
                app.Do("tap Yes");
        }

        [Fact]
        public void Team_training_saves_a_changed_main_and_sub_skill_and_keeps_them()
        {
            using var app = Open("Drill Dolphins", "TeamTraining");
            AppFixture.Shows(app, "#button_apply_training GTButton (disabled)");
            AppFixture.Sees(app, "tap combobox_button@1", "TextCellView \"Skills#Shots\"");
            AppFixture.Sees(app, "tap Skills#Shots", "#tvFieldTitle TextView \"Skills#Shots\"");
            AppFixture.Sees(app, "tap ivHelpOptionField@2", "#headerTitle TextView \"Skills\"");
            AppFixture.Sees(app, "tap Skills#Speed", "#ivHelpOptionField GTImageView <skill9>");
            // Once applied, the button turns disabled again until another change is made.
            AppFixture.Sees(app, "tap button_apply_training", "#button_apply_training GTButton (disabled)");

            AppFixture.Run(app, "tap menuButton", "tap Squad", "tap menuButton", "tap Training");
            AppFixture.Shows(app, "#tvFieldTitle TextView \"Skills#Shots\"");
            AppFixture.Shows(app, "#tvFieldTitle TextView \"Skills#Speed\"");
            // Leaving for Squad and coming back reloads the screen, so the two skills and the 120%
            // efficiency shown here are the saved ones.
            AppFixture.Shows(app, "#tvEfficiencyValue GTLabel \"120%\"");
        }

        [Fact]
        public void Tactic_training_saves_the_tactic_chosen_in_the_popup_and_not_the_active_one_again()
        {
            using var app = Open("Tactic Tigers", "Tactics");
            AppFixture.Sees(app, "tap tacticPicture", "#headerTitle TextView \"Tactics\"");
            AppFixture.Sees(app, "tap Defensive", "#tvTacticName TextView \"Defensive\"");
            AppFixture.Shows(app, "#tacticPicture GTImageView <tactic1>");
            AppFixture.Shows(app, "#tvLevelTactic TextView \"Long balls\"");
            app.Do("tap btApplyTactic");
            AppFixture.Run(app, "tap menuButton", "tap Squad", "tap menuButton", "tap Training", "tap Tactics");
            AppFixture.Shows(app, "#tvTacticName TextView \"Defensive\"");
            AppFixture.Run(app, "tap tacticPicture", "tap Offensive");
            AppFixture.Shows(app, "#btApplyTactic Button \"Apply\"\n");
            AppFixture.Run(app, "tap tacticPicture", "tap Defensive");
            // Choosing the tactic that is already active disables Apply, so it is not saved again.
            AppFixture.Shows(app, "#btApplyTactic Button \"Apply\" (disabled)");
        }

        [Fact]
        public void A_camp_is_booked_with_money_cancelled_and_a_booking_above_the_stars_is_refused()
        {
            using var app = Open("Camp Cobras", "TrainingCamp");
            int money = AppFixture.Count(app, "moneyLabel");
            AppFixture.Sees(app, "tap bt_book_camp_euro@1", "BookCampQuestion");
            AppFixture.Sees(app, "tap Yes", "#bt_done Button \"Cancel\"");
            // The camp's price is taken from the money label's change and must be one of the four
            // listed amounts.
            Assert.Contains(money - AppFixture.Count(app, "moneyLabel"), new[] { 20000, 25000, 30000, 40000 });
            Assert.DoesNotContain("#bt_book_camp_euro", app.Screen());
            AppFixture.Sees(app, "tap bt_done", "#bt_book_camp_euro");

            // Each booking with stars costs up to 20 of the 52; a cancelled camp gives none back.
            for (int i = 0; i < 6 && !app.Screen().Contains("NoGTStarsMessage"); i++)
            {
                AppFixture.Run(app, "tap bt_book_camp_stars@3");
                Confirm(app);
                if (app.Screen().Contains("#bt_done Button"))
                    app.Do("tap bt_done");
            }
            AppFixture.Shows(app, "NoGTStarsMessage");
            int stars = AppFixture.Count(app, "starsLabel");
            app.Do("tap Ok");
            // The refusal takes no stars, and no camp is booked, since no cancel button is left.
            Assert.Equal(stars, AppFixture.Count(app, "starsLabel"));
            Assert.DoesNotContain("#bt_done Button", app.Screen());

            // A club with no money, stars or medipacks at all is refused too.
            var team = _app.World.Teams.First(t => t.Name == "Camp Cobras");
            // The world's team is changed under World.Sync so the change does not interleave with
            // other code that takes that lock.
            lock (_app.World.Sync)
                team.Money = team.Stars = team.Medipacks = 0;
            AppFixture.Sees(app, "tap bt_book_camp_euro@1", "NoMoneyMessage");
        }

        [Fact]
        public void Individual_training_trains_players_up_to_three_renews_and_cancels()
        {
            using var app = Open("Solo Sharks", "IndividualTraining");
            string first = Name(app);
            AppFixture.Sees(app, "tap NextPlayerButton", "#CurrentPlayerNameLabel");
            string second = Name(app);
            Assert.NotEqual(first, second);
            int money = AppFixture.Count(app, "moneyLabel");
            AppFixture.Run(app, "tap TrainButton");
            Confirm(app);
            AppFixture.Shows(app, "#itemPlayer TextView \"" + second + "\"");
            // A training costs 20,000 in money, and the trained player moves to the list, so the
            // current name changes.
            Assert.Equal(money - 20000, AppFixture.Count(app, "moneyLabel"));
            Assert.NotEqual(second, Name(app));

            AppFixture.Run(app, "tap Renew @ " + second);
            Confirm(app);
            AppFixture.Shows(app, "TextCellView \"+3.0\"");
            // One renewal costs another 20,000 and shows +3.0 on the player.
            Assert.Equal(money - 40000, AppFixture.Count(app, "moneyLabel"));

            for (int i = 0; i < 2; i++)
            {
                AppFixture.Run(app, "tap TrainButton");
                Confirm(app);
            }
            AppFixture.Shows(app, "#TrainButton GTButton (disabled)");
            // Three players train at once: three list rows, and the train button is disabled.
            Assert.Equal(3, app.Screen().Split('\n').Count(x => x.Contains("#itemPlayer")));

            AppFixture.Run(app, "tap contextMenuButton", "tap RenewAll");
            Confirm(app);
            // Running total: four trainings and one single renewal (5 × 20,000) plus three
            // renewals with RenewAll (60,000) make 140,000.
            AppFixture.Shows(app, "#moneyLabel TextView \"" + (money - 140000).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"");

            // The row of the player renewed twice (+4.5).
            string screen = app.Screen();
            // Counts the list rows above the +4.5 value, which gives the 1-based row of that
            // player.
            int row = screen.Substring(0, screen.IndexOf("\"+4.5\"")).Split('\n').Count(x => x.Contains("#itemPlayer"));
            // Each row carries two cellButton_button views, so row n's second one is 2n; after it,
            // the train button is enabled again.
            AppFixture.Sees(app, "tap cellButton_button@" + 2 * row, "#TrainButton GTButton\n");
            // The renewed player (+4.5) is gone; names may repeat in a squad. The list redraws on the next pass.
            for (int i = 0; i < 100 && app.Screen().Contains("\"+4.5\""); i++)
                System.Threading.Thread.Sleep(50);
            Assert.DoesNotContain("TextCellView \"+4.5\"", app.Screen());
            Assert.Equal(2, app.Screen().Split('\n').Count(x => x.Contains("#itemPlayer")));
        }

        /// <summary>
        /// Returns group 1 of the label's quoted text, or an empty string when no label matches.
        /// </summary>
        static string Name(TextHost app) =>
            System.Text.RegularExpressions.Regex.Match(app.Screen(), "#CurrentPlayerNameLabel TextView \"([^\"]+)\"").Groups[1].Value;
    }
}
