/*
 * Checks the game's rules one test at a time. Each test starts a fresh seeded scene, drives the
 * managers' Instance singletons either directly or through clicks, and compares the numbers and UI
 * text they produce with worked values. Income, NewRecruit and MissionNeeding build the inputs.
 * The mission queue test reaches the controller's private queue, its nested QueuedMission type and
 * its minutesPassed field by reflection, so renaming any of them breaks that test.
 */
using System.Collections;
using System.Linq;
using System.Reflection;
using Heist.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Heist.Tests
{
    /// <summary>The rules the features rest on, each through the game's own managers in the started scene.</summary>
    public class RuleTests : Play
    {
        /// <summary>
        /// Books the amount as Robbings income in the current period; the accounting and rep tests
        /// show that this also raises money and drives the rep level.
        /// </summary>
        static void Income(int amount) => PlayerAccountant.Instance.AddIncome(PlayerAccountant.IncomeTypes.Robbings, amount);

        Recruit NewRecruit(float brawl, float stealth, float tech)
        {
            Recruit recruit = RecruitGenerator.Instance.GenerateCharacter();
            recruit.Stats.Brawl = brawl;
            recruit.Stats.Stealth = stealth;
            recruit.Stats.Tech = tech;
            return recruit;
        }

        static Mission MissionNeeding(float brawl, float stealth, float tech, params Recruit[] crew)
        {
            // The required stats go in the order brawl, stealth, tech, with a fourth entry left at
            // 0; the other constructor arguments are the same for every test mission.
            Mission mission = new Mission(1, "Test", "", MissionTypes.Pickpocket, new RecruitStats(new float[] { brawl, stealth, tech, 0 }), null, null, 60, 100);
            // Each recruit goes through AddRecruitToMission, so busy, repeated or surplus recruits
            // can be turned away instead of added.
            foreach (Recruit recruit in crew) mission.AddRecruitToMission(recruit);
            return mission;
        }

        [Fact]
        public void Boss_cut_is_250_then_a_growing_share_of_each_past_weeks_income_capped_at_65_percent()
        {
            Start();
            Assert.Equal(250, WeeklyExpenses.Instance.CalculateBossCut());
            Income(1000);
            PrepLogic.Instance.MoveWeekForward();
            Income(2000);
            PrepLogic.Instance.MoveWeekForward();
            // Worked: 250 plus the first week's 1000 at 10% plus the second week's 2000 at 20%
            // gives 250 + 100 + 400 = 750, which the next line states as a literal.
            Assert.Equal(250 + 1000 * 0.1f + 2000 * 0.2f, WeeklyExpenses.Instance.CalculateBossCut(), 2);
            Assert.Equal(750, WeeklyExpenses.Instance.CalculateBossCut(), 2);

            // Six more week moves, eight in all, before the next income is booked.
            for (int week = 2; week < 8; week++) PrepLogic.Instance.MoveWeekForward();
            float before = WeeklyExpenses.Instance.CalculateBossCut();
            Income(1000);
            PrepLogic.Instance.MoveWeekForward();
            // By now the share has reached its cap, so 1000 of income adds exactly 65%, which is
            // 650.
            Assert.Equal(before + 650, WeeklyExpenses.Instance.CalculateBossCut(), 2);
        }

        [Fact]
        public void Week_end_below_zero_is_game_over_with_the_game_paused_and_next_ends_the_game()
        {
            Start();
            // The test relies on one hire plus the first week's end pushing the starting money of
            // 23 below zero.
            Hire();
            host.Key(KeyCode.Alpha3);
            RunUntil(() => PrepLogic.Instance.CurrentPeriod == 1);
            Assert.True(PlayerResources.Instance.GetMoney() < 0);
            Assert.EndsWith("You’re done, kid.", Text("Canvas/BossPopUp/Text"));
            Assert.False(Shown("Canvas/ShadyBook"));
            Assert.True(Shown("Canvas/TutorialBackground"));
            // Unchanged minutes over 20 frames show that the clock stops while the pop-up is
            // shown.
            int minutes = PrepLogic.Instance.minutes;
            host.Run(20);
            Assert.Equal(minutes, PrepLogic.Instance.minutes);
            Click("Canvas/BossPopUp/NextButton");
            Assert.Equal("Scenes/MainMenu", Engine.LoadedScene);
        }

        [Fact]
        public void Rep_levels_follow_total_income_thresholds_and_only_changes_reach_the_title()
        {
            Start();
            Income(999);
            // Rep levels follow total income: 999 stays at level 1, and 1000 reaches level 2.
            Assert.Equal(1, PlayerResources.Instance.GetRep());
            Income(1);
            Assert.Equal(2, PlayerResources.Instance.GetRep());
            // Topping the total up to 5175 reaches level 4, shown as the title Wanted Criminal; a
            // total of 1180175 reaches level 10, Mastermind.
            Income(5175 - 1000);
            Assert.Equal(4, PlayerResources.Instance.GetRep());
            Assert.Equal("Wanted Criminal", Text("Canvas/ResourceBar/Title"));
            Income(1175000);
            Assert.Equal(10, PlayerResources.Instance.GetRep());
            Assert.Equal("Mastermind", Text("Canvas/ResourceBar/Title"));
        }

        [Fact]
        public void Success_chance_averages_the_required_stats_with_half_credit_for_surplus()
        {
            Start();
            // Only brawl is required here: 2 of 4 gives 50, and the unrequired stealth and tech of
            // 9 add nothing.
            Assert.Equal(50, MissionNeeding(4, 0, 0, NewRecruit(2, 9, 9)).SuccessChance);
            Assert.Equal(100, MissionNeeding(4, 0, 0, NewRecruit(6, 0, 0)).SuccessChance);
            // Stats pool across the crew: brawl 2 + 2 meets the 4 for 100%, stealth 1 + 1 is half
            // of 4 for 50%, and the two required stats average to 75.
            Assert.Equal(75, MissionNeeding(4, 4, 0, NewRecruit(2, 1, 0), NewRecruit(2, 1, 0)).SuccessChance);
            // Tech 2 is required but missing, and the one surplus point of brawl counts at half,
            // giving an expected 57.
            Assert.Equal(57, MissionNeeding(4, 0, 2, NewRecruit(5, 0, 0)).SuccessChance);
            Assert.Equal(0, MissionNeeding(4, 0, 0).SuccessChance);
        }

        [Fact]
        public void Mission_crew_is_capped_at_three_idle_recruits_and_a_failure_heats_or_kills_them()
        {
            Start();
            Recruit busy = NewRecruit(1, 0, 0);
            busy.CurrentState = RecruitState.Busy;
            Recruit[] crew = { NewRecruit(1, 0, 0), NewRecruit(1, 0, 0), NewRecruit(1, 0, 0), NewRecruit(1, 0, 0) };
            // Of the six offers, the busy recruit and the repeat of crew[0] are skipped, and
            // crew[3] is turned away once three are in, leaving crew[0] to crew[2].
            Mission mission = MissionNeeding(40, 0, 0, busy, crew[0], crew[0], crew[1], crew[2], crew[3]);
            Assert.Equal(crew.Take(3), mission.roster);
            foreach (Recruit recruit in crew.Take(3)) RecruitController.Instance.AddRecruitToRoster(recruit);
            // Their brawl totals 3 against the 40 required.
            Assert.False(mission.ConditionsMet);

            bool failed = false;
            mission.OnOutcomeCalculated += outcome => failed = !outcome.isSuccess;
            mission.OutcomeCalculation();
            Assert.True(failed);
            foreach (Recruit recruit in crew.Take(3))
            {
                // Each crew member either gains at least 20 heat or dies, and a death also removes
                // them from PlayerRoster.
                Assert.True(recruit.Heat >= 20 || recruit.CurrentState == RecruitState.Dead);
                Assert.Equal(recruit.CurrentState != RecruitState.Dead, RecruitController.Instance.PlayerRoster.Contains(recruit));
            }
        }

        [Fact]
        public void Time_wraps_each_week_and_system_actions_that_finish_stop_being_stepped()
        {
            Start();
            host.Key(KeyCode.Alpha3);
            // Setting minutes to the week length makes the next frame roll into week 2 and restart
            // the clock near 0.
            PrepLogic.Instance.minutes = PrepLogic.Instance.weekLenght;
            host.Run(1);
            Assert.Equal(2, PrepLogic.Instance.weeks);
            Assert.InRange(PrepLogic.Instance.minutes, 0, 9);

            District district = DistrictController.Instance.GetDistrictFromID(1);
            district.ChangeSecurity(40);
            int start = district.GetSecurityLevel();
            int cycles = 0;
            int last = start;
            // Integer division gives 9500 / 13 = 730 frames; security is sampled after each frame,
            // and every change counts as one cycle, four of which must lower it by 8 to 12 in
            // total.
            for (int frame = 0; frame < 1900 * 5 / 13; frame++)
            {
                host.Run(1);
                if (district.GetSecurityLevel() != last) cycles++;
                last = district.GetSecurityLevel();
            }
            Assert.Equal(4, cycles);
            Assert.InRange(start - district.GetSecurityLevel(), 8, 12);
        }

        [Fact]
        public void Mission_queue_shows_five_at_once_and_releases_the_rest_as_missions_end()
        {
            Start();
            MissionController controller = MissionController.Instance;
            // The private queue is cleared and refilled with eight QueuedMission entries, each
            // created by Activator from 50 and a newly generated mission.
            IList queue = (IList)typeof(MissionController).GetField("missionQueue", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(controller);
            System.Type queued = typeof(MissionController).GetNestedType("QueuedMission", BindingFlags.NonPublic);
            queue.Clear();
            Mission[] missions = Enumerable.Range(0, 8).Select(_ => MissionGenerator.Instance.GenerateMission()).ToArray();
            foreach (Mission mission in missions) queue.Add(System.Activator.CreateInstance(queued, 50, mission));
            // Set to 49, one below the 50 that each entry carries, before a single TimeStep.
            typeof(MissionController).GetField("minutesPassed", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, 49);

            controller.TimeStep();
            // Five of the eight become active markers at once; completing one lets a sixth through
            // and counts one completed mission.
            Assert.Equal(5, ActiveMarkers().Count);
            controller.MissionComplete(missions[0]);
            Assert.Equal(6, ActiveMarkers().Count);
            Assert.Equal(1, controller.missionsCompleted);
        }

        [Fact]
        public void Roster_is_capped_at_six_the_recruit_buttons_go_off_when_full_and_crew_pages_hold_four()
        {
            Start();
            // Three hires from the first page, each of which closes the book, then two more from
            // the second page with the book left open.
            for (int i = 0; i < 3; i++) Hire(i);
            OpenBook();
            Click(People + "NextPageButton");
            for (int i = 0; i < 2; i++) Click(People + "RecruitmentPanel" + i + "/RecruitButton");
            Assert.True(RecruitController.Instance.isFreeRosterSpots());
            Assert.True(On(People + "RecruitmentPanel2/RecruitButton"));
            Click(People + "RecruitmentPanel2/RecruitButton");
            Assert.False(RecruitController.Instance.isFreeRosterSpots());
            Click(People + "NextPageButton");
            // While the roster is full, every recruit button on the next page is off, and six
            // cards exist.
            for (int i = 0; i < 3; i++) Assert.False(On(People + "RecruitmentPanel" + i + "/RecruitButton"));
            Assert.Equal(6, At(SceneBuilder.CardsPath).transform.childCount);

            Click("Canvas/ShadyBook/CrewButton");
            Assert.True(On(CrewPage + "RecruitPanel/NextButton"));
            // Crew pages hold four recruits, so the second page shows the fifth and sixth as
            // Recruit0 and Recruit1, hides Recruit2 and disables Next.
            Click(CrewPage + "RecruitPanel/NextButton");
            Assert.True(Shown(CrewPage + "RecruitPanel/Recruit1"));
            Assert.False(Shown(CrewPage + "RecruitPanel/Recruit2"));
            Assert.False(On(CrewPage + "RecruitPanel/NextButton"));
        }

        [Fact]
        public void Recruitment_and_shop_pages_stop_at_the_last_page_and_hide_empty_panels()
        {
            Start();
            OpenBook();
            // Six Next clicks reach the last of seven pages, which shows panel 0 but not panel 1.
            for (int i = 0; i < 6; i++) Click(People + "NextPageButton");
            Assert.Equal("7 / 7", Text(People + "PageNumbers"));
            Assert.False(On(People + "NextPageButton"));
            Assert.True(Shown(People + "RecruitmentPanel0"));
            Assert.False(Shown(People + "RecruitmentPanel1"));
            Click(People + "PrevPageButton");
            Assert.True(Shown(People + "RecruitmentPanel2"));
            Click("Canvas/ShadyBook/CloseButton");

            const string items = "Canvas/Shop/ShopIndependentGraphics/InfoBackground/ItemGraphics/";
            Item[] stock = EquipmentLoader.Instance.GetItemsToSell(7, 100);
            Shop.Instance.OpenShop(stock);
            Click(items + "NextPageButton");
            Click(items + "NextPageButton");
            // With three cards a page, seven items fill pages of stock[0..2], stock[3..5] and
            // stock[6]; the last page shows only card 0.
            Assert.Equal(stock[6].name, Text(items + "ItemInformationCard0/Name"));
            Assert.False(Shown(items + "ItemInformationCard1"));
            Assert.False(On(items + "NextPageButton"));
            Click(items + "PrevPageButton");
            // Going back shows stock[3..5], so card 2 holds stock[5].
            Assert.Equal(stock[5].name, Text(items + "ItemInformationCard2/Name"));
        }

        [Fact]
        public void Shop_sells_only_what_costs_less_than_the_money_and_rechecks_after_a_sale()
        {
            Start();
            const string items = "Canvas/Shop/ShopIndependentGraphics/InfoBackground/ItemGraphics/";
            Item[] stock = EquipmentLoader.Instance.GetItemsToSell(3, 100);
            // Adds the difference so that money equals exactly stock[0].cost + stock[1].cost.
            PlayerResources.Instance.ChangeMoney(stock[0].cost + stock[1].cost - PlayerResources.Instance.GetMoney());
            Shop.Instance.OpenShop(stock);
            Assert.Equal(stock[2].cost < stock[0].cost + stock[1].cost, On(items + "ItemInformationCard2/BuyEquipmentButton"));
            Click(items + "ItemInformationCard0/BuyEquipmentButton");
            Assert.Equal(stock[1].cost, PlayerResources.Instance.GetMoney());
            // After buying stock[0], money equals stock[1].cost, which is not strictly below it,
            // so an equal cost turns the button off.
            Assert.False(On(items + "ItemInformationCard1/BuyEquipmentButton"));
        }

        [Fact]
        public void Items_for_sale_are_distinct_and_stay_within_the_rarity_budget()
        {
            Start();
            for (int seed = 0; seed < 20; seed++)
            {
                UnityEngine.Random.InitState(seed);
                // For each of the 20 seeds there must be three distinct items, and the first must
                // be within the rarity limit of 3 passed as the second argument.
                Item[] stock = EquipmentLoader.Instance.GetItemsToSell(3, 3);
                Assert.Equal(3, stock.Distinct().Count());
                Assert.True(stock[0].rarity <= 3);
            }
            Assert.Equal(10, EquipmentLoader.Instance.GetItemsToSell(10, 0).Distinct().Count());
        }

        [Fact]
        public void Heat_stays_within_0_to_99_and_death_is_final()
        {
            Start();
            Recruit recruit = Hire();
            // Heat clamps: +150 stops at 99, and -500 stops at 0.
            recruit.ChangeHeat(150);
            Assert.Equal(99, recruit.Heat);
            recruit.ChangeHeat(-500);
            Assert.Equal(0, recruit.Heat);

            recruit.CurrentState = RecruitState.Dead;
            recruit.CurrentState = RecruitState.Normal;
            Assert.Equal(RecruitState.Dead, recruit.CurrentState);
            RecruitController.Instance.MoveDeadRecruitToDeadRoster(recruit.ID);
            RecruitController.Instance.CurrentSelectedRecruit = recruit.ID;
            // A recruit on the dead roster can no longer become the selected recruit and its card
            // is hidden, yet lookup by ID still finds it.
            Assert.NotEqual(recruit.ID, RecruitController.Instance.CurrentSelectedRecruit);
            Assert.False(Shown(Card));
            Assert.Same(recruit, RecruitController.Instance.GetRecruitFromID(recruit.ID));
        }

        [Fact]
        public void Income_and_expenses_are_kept_per_period()
        {
            Start();
            Income(300);
            PlayerAccountant.Instance.AddExpense(PlayerAccountant.ExpenseTypes.RecruitSignOn, 100);
            PrepLogic.Instance.MoveWeekForward();
            PlayerAccountant.Instance.AddIncome(PlayerAccountant.IncomeTypes.Bonus, 50);
            PlayerAccountant.Instance.AddExpense(PlayerAccountant.ExpenseTypes.BossTake, 20);

            // Period 0 holds 300 of robbing income and 100 of sign-on expense, and period 1 holds
            // 50 of bonus and 20 of boss take. Income arrays list Robbings then Bonus; expense
            // arrays put RecruitSignOn first and BossTake third.
            Assert.Equal(new[] { 300, 0 }, PlayerAccountant.Instance.GetIncomeFromPeriod(0));
            Assert.Equal(new[] { 100, 0, 0 }, PlayerAccountant.Instance.GetExpenseFromPeriod(0));
            Assert.Equal(new[] { 0, 50 }, PlayerAccountant.Instance.GetIncomeFromPeriod());
            Assert.Equal(new[] { 0, 0, 20 }, PlayerAccountant.Instance.GetExpenseFromPeriod());
            // Period 2 has not begun, so it returns null.
            Assert.Null(PlayerAccountant.Instance.GetIncomeFromPeriod(2));
            Assert.Equal(350, PlayerAccountant.Instance.GetTotalIncome());
            Assert.Equal(120, PlayerAccountant.Instance.GetTotalExpense());
            // Money is the starting 23 plus 350 of income minus 120 of expense, which is 253.
            Assert.Equal(23 + 350 - 120, PlayerResources.Instance.GetMoney());
        }

        [Fact]
        public void District_security_never_drops_below_its_start_nor_rises_above_99()
        {
            Start();
            District district = DistrictController.Instance.GetDistrictFromID(2);
            int start = district.GetSecurityLevel();
            // Lowering below the starting level stops at the start, and raising by 500 stops at
            // 99.
            district.ChangeSecurity(-50);
            Assert.Equal(start, district.GetSecurityLevel());
            district.ChangeSecurity(500);
            Assert.Equal(99, district.GetSecurityLevel());
            host.Run(2);
            Assert.Equal(4, Enumerable.Range(0, district.transform.childCount).Count(i => district.transform.GetChild(i).name.StartsWith("District2SecurityStar")));
        }

        [Fact]
        public void Recruits_get_names_occupations_traits_and_a_backstory_from_the_lists()
        {
            Start();
            // The last names are read from the CSV in the test's base directory.
            string[] lastNames = System.IO.File.ReadAllLines(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/CSVs/LastNamesCSV.csv"));
            for (int i = 0; i < 30; i++)
            {
                Recruit recruit = RecruitGenerator.Instance.GenerateCharacter();
                Assert.Contains(recruit.Name.LastName, lastNames);
                Assert.Equal(4, recruit.Traits.Length);
                Assert.Equal(4, recruit.Traits.Select(t => t.Trait).Distinct().Count());
                // The backstory opens with the name without its nickname, followed by the
                // occupation with its first letter lowercased.
                Assert.StartsWith("I'm " + recruit.Name.NoNickname + ", a former " + char.ToLower(recruit.PreviousOccupation[0]), recruit.Backstory);
                // The first trait that starts with 2 supplies the reason, with that first
                // character dropped; without one, the text uses "because reasons".
                string reason = recruit.Traits.Select(t => t.Trait).FirstOrDefault(t => t.StartsWith("2"));
                Assert.Contains(reason == null ? "because reasons" : "because I " + reason.Substring(1), recruit.Backstory);
            }
        }
    }
}
