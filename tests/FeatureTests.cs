/*
 * Plays the game headlessly, one test per feature. Each test calls Start, optionally with the
 * tutorial, a random seed or a writer for command output. It then drives the scene through the
 * host by running frames, pressing keys, clicking and dragging objects named by slash-separated
 * scene paths. It finishes by checking on-screen texts, what is shown or enabled, and the state of
 * the game's singletons. Timing checks count frames: MinutesOver measures game minutes gained over
 * a fixed number of frames, and RunUntil keeps stepping until its condition holds.
 */
using System.Linq;
using Heist.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Heist.Tests
{
    /// <summary>One test for each feature of the game, played through the start's scene.</summary>
    public class FeatureTests : Play
    {
        /// <summary>
        /// Reads the clock before and after running the given frames and returns the difference.
        /// The result is the number of game minutes those frames advanced, which is how the tests
        /// measure clock speed.
        /// </summary>
        int MinutesOver(int frames)
        {
            int before = PrepLogic.Instance.minutes;
            host.Run(frames);
            return PrepLogic.Instance.minutes - before;
        }

        /// <summary>
        /// Alpha of a speed arrow's text colour under the resource bar. A value of 1 means the
        /// arrow is lit for the current speed, and anything lower means it is dimmed.
        /// </summary>
        float Alpha(string arrow) => At("Canvas/ResourceBar/" + arrow).GetComponent<Text>().color.a;

        [Fact]
        public void Clock_runs_per_step_at_the_speed_the_keys_pick_and_the_arrows_show_it()
        {
            Start();
            // At the starting speed, five frames advance the clock four minutes, and the speed-2
            // arrow starts dimmed.
            Assert.Equal(4, MinutesOver(5));
            Assert.True(Alpha("Speed2") < 1);

            host.Key(KeyCode.Alpha3);
            // Key 3 raises the speed to 13 minutes over five frames and lights its arrow. Key 2
            // then gives 6 minutes and swaps which arrow is lit, and key 1 returns to 4 minutes.
            Assert.Equal(13, MinutesOver(5));
            Assert.Equal(1, Alpha("Speed3"));

            host.Key(KeyCode.Alpha2);
            Assert.Equal(6, MinutesOver(5));
            Assert.Equal(1, Alpha("Speed2"));
            Assert.True(Alpha("Speed3") < 1);

            host.Key(KeyCode.Alpha1);
            Assert.Equal(4, MinutesOver(5));
        }

        [Fact]
        public void Tutorial_walks_the_boss_steps_through_the_first_moves_and_then_starts_the_clock()
        {
            Start(tutorial: true);
            Assert.Equal("Hey, where's my money?!", Text("Canvas/BossPopUp/Text"));
            // Seven Next clicks reach the step that points at the book. While the tutorial runs,
            // ten frames leave the clock unchanged.
            for (int i = 0; i < 7; i++) Click("Canvas/BossPopUp/NextButton");
            Assert.True(Shown("Canvas/ArrowToShadyBook"));
            Assert.Equal(0, MinutesOver(10));

            Click("Canvas/ShadyBookButton");
            Assert.Equal("Hey, you found it.", Text("Canvas/BossPopUp/Text"));
            for (int i = 0; i < 4; i++) Click("Canvas/BossPopUp/NextButton");
            // In the tutorial, only the first panel's recruit button is usable. Hiring from it
            // closes the book and points the player at a mission.
            Assert.False(On(People + "RecruitmentPanel1/RecruitButton"));
            Click(People + "RecruitmentPanel0/RecruitButton");
            Assert.False(Shown("Canvas/ShadyBook"));
            Assert.True(Shown("Canvas/ArrowToMission"));

            // Single also checks that exactly one marker is active at this point of the tutorial.
            GameObject marker = ActiveMarkers().Single();
            Click(PathOf(marker));
            for (int i = 0; i < 6; i++) Click("Canvas/BossPopUp/NextButton");
            host.Drag(Card, Details + "Slot0");
            Click(Details + "GoButton");
            // Steps frames until the marker holds a modal clone, which is how a finished mission
            // is announced.
            RunUntil(() => marker.transform.Find("Modal(Clone)") != null);
            Click(PathOf(marker) + "/Modal(Clone)/DismissButton");
            Assert.Equal("<color=green>Success</color>", Text("Canvas/OutcomeReport/Panel/Result"));
            Click("Canvas/OutcomeReport/Panel/CloseButton");
            for (int i = 0; i < 12; i++) Click("Canvas/BossPopUp/NextButton");

            // After twelve more Next clicks the tutorial flag is off and the pop-up is hidden. The
            // clock then runs at the starting pace of four minutes per five frames.
            Assert.False(PrepLogic.Instance.isTutorial);
            Assert.False(Shown("Canvas/BossPopUp"));
            Assert.Equal(4, MinutesOver(5));
        }

        [Fact]
        public void ShadyBook_pages_through_recruits_hires_one_and_makes_the_list_anew_each_week()
        {
            Start();
            // Closing the book while on the crew page and opening it again lands on the People
            // page, not the crew page.
            OpenBook();
            Click("Canvas/ShadyBook/CrewButton");
            Click("Canvas/ShadyBook/CloseButton");
            OpenBook();
            Assert.True(Shown(People));
            Assert.False(Shown(CrewPage));
            // The recruit list spans seven pages, and the page buttons step the counter by one in
            // each direction.
            Assert.Equal("1 / 7", Text(People + "PageNumbers"));
            Click(People + "NextPageButton");
            Assert.Equal("2 / 7", Text(People + "PageNumbers"));
            Click(People + "PrevPageButton");
            Assert.Equal("1 / 7", Text(People + "PageNumbers"));

            int money = PlayerResources.Instance.GetMoney();
            string story = Text(People + "RecruitmentPanel1/Background");
            // Labels are read in Brawl, Stealth, Brains order, so the label named Brains shows the
            // recruit's Tech stat.
            string[] stats = new[] { "Brawl", "Stealth", "Brains" }.Select(s => Text(People + "RecruitmentPanel1/" + s)).ToArray();
            Click(People + "RecruitmentPanel1/RecruitButton");
            Recruit hired = RecruitController.Instance.PlayerRoster.Single();
            Assert.Equal(story, hired.Backstory);
            Assert.Equal(new[] { hired.Stats.Brawl, hired.Stats.Stealth, hired.Stats.Tech }.Select(s => s.ToString()), stats);
            // Money falls by the hire's initial cost cut to an int. For example, a cost of 412.8
            // takes 412.
            Assert.Equal(money - (int)hired.InitialCost, PlayerResources.Instance.GetMoney());
            // After a hire, that panel's recruit button is turned off and the new recruit's card
            // appears.
            Assert.False(On(People + "RecruitmentPanel1/RecruitButton"));
            Assert.True(Shown(Card));

            Click("Canvas/ShadyBook/CloseButton");
            // Key S toggles the book: the first press opens it on People, and the second closes
            // it.
            host.Key(KeyCode.S);
            Assert.True(Shown(People));
            host.Key(KeyCode.S);
            Assert.False(Shown("Canvas/ShadyBook"));
            PlayerAccountant.Instance.AddIncome(PlayerAccountant.IncomeTypes.Robbings, 5000);
            host.Key(KeyCode.Alpha3);
            // Plays at top speed until the first week ends. The book reopens on People with a
            // newly drawn list, so panel 1 shows a different backstory.
            RunUntil(() => PrepLogic.Instance.CurrentPeriod == 1);
            Assert.True(Shown(People));
            Assert.NotEqual(story, Text(People + "RecruitmentPanel1/Background"));
        }

        [Fact]
        public void Crew_pages_show_each_recruits_portrait_and_items_and_the_inventory()
        {
            Start();
            Recruit first = Hire(0);
            Hire(1);
            // Equips an item to slot 1 of the first recruit and also puts it in inventory slot 0.
            // The portrait, item and inventory images can then be checked against the same sprite.
            Item item = EquipmentLoader.Instance.GetItemsToSell(1, 10)[0];
            first.Items.EquipItemToSlot(item, 1);
            PlayerResources.Instance.AddItemToInventory(item);

            OpenBook();
            Click("Canvas/ShadyBook/CrewButton");
            Assert.False(Shown(People));
            // Two hires fill card slots 0 and 1 only. With everyone on one page, both paging
            // buttons are off.
            Assert.True(Shown(CrewPage + "RecruitPanel/Recruit1"));
            Assert.False(Shown(CrewPage + "RecruitPanel/Recruit2"));
            Assert.False(On(CrewPage + "RecruitPanel/NextButton"));
            Assert.False(On(CrewPage + "RecruitPanel/PreviousButton"));
            // The portrait's base layer is the face asset indexed by the recruit's first face
            // value.
            Assert.Same(FaceGenerator.Instance.faceAssets.faceBases[first.Face[0]], SpriteAt(CrewPage + "RecruitPanel/Recruit0/portrait/Facebase"));
            Sprite image = EquipmentLoader.Instance.GetImageFromID(item.image);
            Assert.Same(image, SpriteAt(CrewPage + "RecruitPanel/Recruit0/Item1"));
            // Only the slot that holds the item shows a sprite, both on the recruit and in the
            // inventory.
            Assert.Null(SpriteAt(CrewPage + "RecruitPanel/Recruit0/Item0"));
            Assert.Same(image, SpriteAt(CrewPage + "ItemPanel/Image0"));
            Assert.Null(SpriteAt(CrewPage + "ItemPanel/Image1"));
        }

        [Fact]
        public void Equipment_dragged_onto_a_recruits_slot_is_equipped_and_hovering_shows_the_item()
        {
            Start();
            Recruit recruit = Hire();
            Item[] items = EquipmentLoader.Instance.GetItemsToSell(2, 20);
            PlayerResources.Instance.AddItemToInventory(items[0]);
            PlayerResources.Instance.AddItemToInventory(items[1]);
            OpenBook();
            Click("Canvas/ShadyBook/CrewButton");

            // Clicks at the world position of the second inventory image. This opens the item
            // pop-up with that item's name and its category in upper case.
            host.ClickAt(At(CrewPage + "ItemPanel/Image1").transform.position.x, At(CrewPage + "ItemPanel/Image1").transform.position.y);
            Assert.True(Shown("Canvas/ItemPopUp"));
            Assert.Equal(items[1].name, Text("Canvas/ItemPopUp/Name"));
            Assert.Equal(items[1].catagory.ToString().ToUpper(), Text("Canvas/ItemPopUp/InformativeBoolText"));

            // Dragging from inventory slot 0 onto the recruit's empty slot 0 equips the item,
            // clears the inventory slot and moves the sprite.
            host.Drag(CrewPage + "ItemPanel/Image0", CrewPage + "RecruitPanel/Recruit0/Item0");
            Assert.Same(items[0], recruit.Items.EquipedItems[0]);
            Assert.Null(PlayerResources.Instance.GetItemInSlot(0));
            Assert.Same(EquipmentLoader.Instance.GetImageFromID(items[0].image), SpriteAt(CrewPage + "RecruitPanel/Recruit0/Item0"));
            Assert.Null(SpriteAt(CrewPage + "ItemPanel/Image0"));

            // Dropping onto an occupied slot swaps the items. The incoming item is equipped, the
            // displaced one lands in the freed inventory slot 0, and slot 1 empties.
            host.Drag(CrewPage + "ItemPanel/Image1", CrewPage + "RecruitPanel/Recruit0/Item0");
            Assert.Same(items[1], recruit.Items.EquipedItems[0]);
            Assert.Same(items[0], PlayerResources.Instance.GetItemInSlot(0));
            Assert.Null(PlayerResources.Instance.GetItemInSlot(1));
        }

        [Fact]
        public void Accounting_shows_last_weeks_income_and_expenses_the_money_and_next_weeks_cost()
        {
            Start();
            Recruit recruit = Hire();
            PlayerAccountant.Instance.AddIncome(PlayerAccountant.IncomeTypes.Robbings, 5000);
            OpenBook();
            // The book opens on People with the accounting graphics shown next to it.
            Assert.True(Shown(People) && Shown(Book + "AccountingGraphics"));
            Assert.Equal("Current money: $" + PlayerResources.Instance.GetMoney(), Text(Book + "AccountingGraphics/CurrentMoney"));
            // Next week's cost is the boss's 250 plus the recruit's weekly cost, truncated
            // together. For example, a weekly cost of 120.7 gives "$370".
            Assert.Equal("Cost next week: $" + (int)(250 + recruit.WeeklyCost), Text(Book + "AccountingGraphics/MoneyNeeded"));
            // The sign-on line stays at 0 until a week closes. It then shows the hire's initial
            // cost from that week.
            Assert.Equal("0", Text(Book + "AccountingGraphics/SignOn"));
            Click("Canvas/ShadyBook/AccountingButton");
            Assert.True(Shown(Book + "AccountingGraphics"));
            Assert.False(Shown(People));

            Click("Canvas/ShadyBook/CloseButton");
            host.Key(KeyCode.Alpha3);
            RunUntil(() => PrepLogic.Instance.CurrentPeriod == 1);
            Assert.True(Shown(People) && Shown(Book + "AccountingGraphics"));
            Assert.Equal("Current money: $" + PlayerResources.Instance.GetMoney(), Text(Book + "AccountingGraphics/CurrentMoney"));
            // Last week's income is shown in green markup, and the boss cut is reported as 250.
            Assert.Equal("<color=green>5000</color>", Text(Book + "AccountingGraphics/IncomeText"));
            Assert.Equal(((int)recruit.InitialCost).ToString(), Text(Book + "AccountingGraphics/SignOn"));
            Assert.Equal(((int)recruit.WeeklyCost).ToString(), Text(Book + "AccountingGraphics/Maintenance"));
            Assert.Equal("250", Text(Book + "AccountingGraphics/BossCut"));
        }

        [Fact]
        public void Intel_shows_one_more_page_per_intel_point()
        {
            Start();
            // With 2 intel, panels 0 and 1 show and panel 2 stays hidden: one page per point of
            // intel.
            PlayerResources.Instance.ChangeIntel(2);
            OpenBook();
            Click("Canvas/ShadyBook/IntelButton");
            Assert.False(Shown(People));
            Assert.True(Shown(Book + "IntelGraphics/IntelPanel1"));
            Assert.False(Shown(Book + "IntelGraphics/IntelPanel2"));
            Assert.StartsWith("The casino vault", Text(Book + "IntelGraphics/IntelPanel0/Text"));
            Click("Canvas/ShadyBook/PeopleButton");
            Assert.False(Shown(Book + "IntelGraphics"));
        }

        [Fact]
        public void Missions_appear_on_markers_through_the_day_and_expire_when_left()
        {
            Start();
            host.Key(KeyCode.Alpha3);
            RunUntil(() => ActiveMarkers().Count > 0);
            GameObject marker = ActiveMarkers()[0];
            Assert.NotNull(marker.transform.Find("Icon").GetComponent<Image>().sprite);

            var shownBefore = ActiveMarkers();
            int expired = MissionController.Instance.missionsExpired;
            // Steps one frame at a time, keeping the markers active just before each frame, until
            // the expiry counter rises. At least one marker from that last snapshot must then be
            // inactive, so an expiring mission hides its marker.
            while (MissionController.Instance.missionsExpired == expired)
            {
                shownBefore = ActiveMarkers();
                host.Run(1);
            }
            Assert.Contains(shownBefore, m => !m.activeSelf);
        }

        [Fact]
        public void Mission_details_show_the_mission_take_recruits_on_slots_free_them_on_close_and_go()
        {
            Start();
            Recruit recruit = Hire();
            Mission mission = SendToMission(recruit);
            Assert.Equal(mission.Name, Text(Details + "Name"));
            Assert.Contains(recruit, mission.roster);
            Assert.Equal(mission.SuccessChance.ToString(), Text(Details + "SuccessChance"));
            Assert.Equal(mission.RewardMoney.ToString(), Text(Details + "MoneyReward"));
            // The Go button is checked only after one frame has run.
            host.Run(1);
            Assert.True(On(Details + "GoButton"));

            // Closing the details takes the recruit back out of the mission roster and hides the
            // window.
            Click(Details + "CloseButton");
            Assert.Empty(mission.roster);
            Assert.False(Shown("Canvas/MissionDetails"));

            Click(PathOf(ActiveMarkers()[0]));
            host.Drag(Card, Details + "Slot1");
            // Return acts like Go: the recruit turns busy on that mission and the details close.
            host.Key(KeyCode.Return);
            Assert.Equal(RecruitState.Busy, recruit.CurrentState);
            Assert.Same(mission, recruit.CurrentMission);
            Assert.False(Shown("Canvas/MissionDetails"));
        }

        [Fact]
        public void Mission_outcomes_come_after_each_missions_modal_is_dismissed_when_two_run_side_by_side()
        {
            GameObject reused = null;
            // Repeats the scenario for seeds 1 to 10, restarting the game each time. Reused ends
            // up holding the second marker launched under the last seed.
            for (int seed = 1; seed <= 10; seed++)
            {
                Start(seed: seed);
                Recruit[] crew = { Hire(0), Hire(1) };
                var launched = new System.Collections.Generic.Dictionary<GameObject, Mission>();
                for (int i = 0; i < 2; i++)
                {
                    Mission mission = SendToMission(crew[i], i);
                    launched[reused = ActiveMarkers()[i]] = mission;
                    Click(Details + "GoButton");
                }
                while (launched.Count > 0)
                {
                    Transform modal = null;
                    // Steps until any launched marker has an active modal child. The modal's
                    // parent is that marker, which identifies the mission that finished.
                    RunUntil(() => (modal = launched.Keys.Select(m => m.transform.Find("Modal(Clone)")).FirstOrDefault(t => t != null && t.gameObject.activeSelf)) != null);
                    GameObject marker = modal.parent.gameObject;
                    Mission mission = launched[marker];
                    launched.Remove(marker);
                    Assert.Equal("Mission: " + mission.Name + " complete!", modal.Find("Message").GetComponent<Text>().text);
                    int money = PlayerResources.Instance.GetMoney();
                    Click(PathOf(modal.gameObject) + "/DismissButton");

                    Assert.True(Shown("Canvas/OutcomeReport/Panel"));
                    Assert.Equal(mission.Name, Text("Canvas/OutcomeReport/Panel/MissionName"));
                    Assert.False(marker.activeSelf);
                    // Money rises by the reward only when the result text contains "Success";
                    // otherwise it stays the same.
                    Assert.Equal(money + (Text("Canvas/OutcomeReport/Panel/Result").Contains("Success") ? mission.RewardMoney : 0), PlayerResources.Instance.GetMoney());
                    Click("Canvas/OutcomeReport/Panel/CloseButton");
                }
                Assert.All(crew, r => Assert.NotEqual(RecruitState.Busy, r.CurrentState));
                // A thousand more frames must leave no active modal on any marker, and the engine
                // must have logged no errors.
                host.Run(1000);
                Assert.DoesNotContain(ActiveMarkers(), m => m.transform.Find("Modal(Clone)") is Transform t && t.gameObject.activeSelf);
                Assert.Empty(Engine.Errors);
            }

            // A launched marker that shows a new mission counts its time down once a minute.
            RunUntil(() => !reused.activeSelf);
            RunUntil(() => reused.activeSelf);
            // The mission on display is read from the marker's private field through reflection.
            Mission next = (Mission)typeof(MissionSpot).GetField("target", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(reused.GetComponent<MissionSpot>());
            Image timer = reused.transform.Find("Timer").GetComponent<Image>();
            float fill = timer.fillAmount;
            int minutes = PrepLogic.Instance.minutes;
            host.Run(5);
            // The timer drains by the elapsed minutes over the mission's available minutes. For
            // example, 4 minutes of a 240-minute mission lower the fill by about 0.017, checked to
            // three decimals.
            Assert.Equal(fill - (PrepLogic.Instance.minutes - minutes) / (float)next.AvailableMinutes, timer.fillAmount, 3);
        }

        [Fact]
        public void Week_end_charges_upkeep_and_the_cut_then_the_boss_asks_for_more_and_the_book_opens()
        {
            Start();
            Recruit recruit = Hire();
            PlayerAccountant.Instance.AddIncome(PlayerAccountant.IncomeTypes.Robbings, 5000);
            int money = PlayerResources.Instance.GetMoney();
            host.Key(KeyCode.Alpha3);
            RunUntil(() => PrepLogic.Instance.CurrentPeriod == 1);

            // At the week's end, money drops by the weekly cost cut to an int plus the 250 cut.
            // The book opens, the game pauses, and the boss names the next demand of 750.
            Assert.Equal(money - (int)recruit.WeeklyCost - 250, PlayerResources.Instance.GetMoney());
            Assert.True(Shown("Canvas/ShadyBook"));
            Assert.EndsWith("And I’ll want 750!", Text("Canvas/BossPopUp/Text"));
            Assert.True(PrepLogic.Instance.isPaused);
        }

        [Fact]
        public void Reputation_follows_total_income_and_the_title_pulses_when_it_changes()
        {
            Start();
            Assert.Equal("Crook", Text("Canvas/ResourceBar/Title"));
            // 1000 of income lifts reputation to 2 and changes the title from "Crook".
            PlayerAccountant.Instance.AddIncome(PlayerAccountant.IncomeTypes.Robbings, 1000);
            Assert.Equal(2, PlayerResources.Instance.GetRep());
            Assert.Equal("Neighbourhood Menace", Text("Canvas/ResourceBar/Title"));
            host.Run(10);
            // The title swells past 1.2 times its size within ten frames. Sixty frames later it is
            // back to exactly 1.
            Assert.True(At("Canvas/ResourceBar/Title").transform.localScale.x > 1.2f);
            host.Run(60);
            Assert.Equal(1, At("Canvas/ResourceBar/Title").transform.localScale.x);
        }

        [Fact]
        public void Districts_hide_and_reveal_locations_show_security_stars_and_lose_security_over_time()
        {
            Start();
            for (int i = 0; i < 4; i++)
            {
                District district = DistrictController.Instance.GetDistrictFromID(i);
                Transform t = district.transform;
                var spots = t.children().Where(c => c.GetComponent<PrepActionSpot>() != null).ToList();
                // Each of the four districts holds 5 to 8 action spots. District i has i + 1 of
                // them active, so district 0 shows 1 and district 3 shows 4.
                Assert.InRange(spots.Count, 5, 8);
                Assert.Equal(i + 1, spots.Count(s => s.gameObject.activeSelf));
                int stars = Enumerable.Range(0, t.childCount).Count(c => t.GetChild(c).name.StartsWith(t.name + "SecurityStar"));
                // Star children are named after the district. Their count is the security level
                // over 20, capped to 0..4. For example, security 65 gives 3 stars and 100 gives 4.
                Assert.Equal(Mathf.Clamp(district.GetSecurityLevel() / 20, 0, 4), stars);
            }

            District first = DistrictController.Instance.GetDistrictFromID(0);
            first.ChangeSecurity(20);
            int raised = first.GetSecurityLevel();
            host.Key(KeyCode.Alpha3);
            RunUntil(() => first.GetSecurityLevel() < raised);
            // After raising security by 20 at top speed, the first drop is 2 or 3 points. District
            // 0 still has hidden spots, so one more can be revealed.
            Assert.InRange(raised - first.GetSecurityLevel(), 2, 3);
            Assert.True(first.RevealNewLocation());
        }

        [Fact]
        public void Action_spot_rob_and_scout_from_the_radial_menu_end_in_a_modal_and_the_outcome_display()
        {
            Start();
            Recruit recruit = Hire();
            SendToMission(recruit);
            // Clicking the disk selects the recruit. Closing the details then frees them from the
            // mission roster, leaving a selected, idle recruit for the spot.
            Click("Canvas/CharacterDisk(Clone)");
            Click(Details + "CloseButton");

            RobSpot spot = Enumerable.Range(0, 4).SelectMany(i => DistrictController.Instance.GetDistrictFromID(i).transform.children())
                .Select(t => t.GetComponent<RobSpot>()).First(s => s != null && s.isActiveAndEnabled);
            Click(PathOf(spot.gameObject));
            Assert.True(Shown("Canvas/RadialMenuSpawner/RadialMenu(Clone)"));
            // The first radial button starts a robbery and makes the recruit busy. One frame later
            // the menu is gone from its spawner.
            Click("Canvas/RadialMenuSpawner/RadialMenu(Clone)/RadialButton(Clone)[0]");
            Assert.Equal(RecruitState.Busy, recruit.CurrentState);
            host.Run(1);
            Assert.Equal(0, At("Canvas/RadialMenuSpawner").transform.childCount);

            RunUntil(() => At("Canvas").transform.Find("Modal(Clone)") is Transform modal && modal.gameObject.activeSelf);
            // The modal for a spot action sits on the canvas at (960, 540).
            Assert.Equal(new Vector3(960, 540, 0), At("Canvas/Modal(Clone)").transform.position);
            Assert.Equal("Robbing done, boss!", Text("Canvas/Modal(Clone)/Message"));
            Click("Canvas/Modal(Clone)/DismissButton");
            Assert.True(Shown("Canvas/OutcomeDisplay"));
            Assert.Equal("Robbing", Text("Canvas/OutcomeDisplay/Input/ActionPerformed"));
            Assert.Equal(recruit.Name.Nickname, Text("Canvas/OutcomeDisplay/Input/RecruitName"));
            Assert.NotEqual(RecruitState.Busy, recruit.CurrentState);

            Click("Canvas/OutcomeDisplay/CloseButton");
            Click(PathOf(spot.gameObject));
            // The second radial button scouts. Preparedness goes from 0 to 15, shown as the old
            // value plus a green gain.
            Click("Canvas/RadialMenuSpawner/RadialMenu(Clone)/RadialButton(Clone)[1]");
            RunUntil(() => Shown("Canvas/Modal(Clone)"));
            Click("Canvas/Modal(Clone)/DismissButton");
            Assert.Equal("Scouting", Text("Canvas/OutcomeDisplay/Input/ActionPerformed"));
            Assert.Equal(15, spot.preparedness);
            Assert.Equal("0 <color=green>+ 15</color>", Text("Canvas/OutcomeDisplay/Input/Preparedness"));
        }

        [Fact]
        public void Shop_opens_after_a_buy_trip_pages_and_sells_an_item_to_the_inventory()
        {
            // A fixed seed keeps the shop's stock the same on every run.
            Start(seed: 3);
            Recruit recruit = Hire();
            PlayerAccountant.Instance.AddIncome(PlayerAccountant.IncomeTypes.Robbings, 5000);
            BuyEquipmentSpot spot = Enumerable.Range(0, 4).SelectMany(i => DistrictController.Instance.GetDistrictFromID(i).transform.children())
                .Select(t => t.GetComponent<BuyEquipmentSpot>()).First(s => s != null && s.isActiveAndEnabled);
            spot.BuyEquipmentWithRecruit(recruit);
            RunUntil(() => At("Canvas").transform.Find("Modal(Clone)") is Transform modal && modal.gameObject.activeSelf);
            Click("Canvas/Modal(Clone)/DismissButton");

            const string items = "Canvas/Shop/ShopIndependentGraphics/InfoBackground/ItemGraphics/";
            Assert.True(Shown("Canvas/Shop"));
            Assert.Equal(spot.ItemsOnSale()[0].name, Text(items + "ItemInformationCard0/Name"));
            Click(items + "NextPageButton");
            // Each shop page shows three cards, so the next page puts item 3 in the first card.
            Assert.Equal(spot.ItemsOnSale()[3].name, Text(items + "ItemInformationCard0/Name"));
            int money = PlayerResources.Instance.GetMoney();
            Click(items + "ItemInformationCard0/BuyEquipmentButton");
            // Buying places the item in inventory slot 0 and takes exactly its cost.
            Assert.Same(spot.ItemsOnSale()[3], PlayerResources.Instance.GetItemInSlot(0));
            Assert.Equal(money - spot.ItemsOnSale()[3].cost, PlayerResources.Instance.GetMoney());
        }

        [Fact]
        public void Heat_cools_down_by_one_every_eighty_game_hours()
        {
            Start();
            Recruit recruit = Hire();
            recruit.Heat = 10;
            host.Key(KeyCode.Alpha3);
            RunUntil(() => recruit.Heat < 10);
            Assert.Equal(9, recruit.Heat);
            // Heat falls from 10 to 9 once the clock reaches 80 hours (4800 minutes). The
            // 13-minute margin matches how far speed 3 advanced over five frames in the clock
            // test.
            Assert.InRange(PrepLogic.Instance.minutes, 80 * 60, 80 * 60 + 13);
        }

        [Fact]
        public void Recruit_cards_follow_their_recruit_a_double_click_opens_the_full_window_and_the_shown_cards_close_up()
        {
            Start();
            Recruit recruit = Hire();
            recruit.Heat = 50;
            // Heat 50 draws the card's heat bar at 0.6.
            Assert.Equal(0.6f, At(Card + "/Heat/Bar").GetComponent<Image>().fillAmount, 3);

            Click(Card);
            // Two clicks on the card count as a double click and open the full window.
            Click(Card);
            Assert.True(Shown("Canvas/FullWindow"));
            Assert.Equal(recruit.Backstory, Text("Canvas/FullWindow/Backstory/Text"));
            host.Run(40);
            Stats best = new[] { Stats.Brawl, Stats.Stealth, Stats.Tech }.OrderBy(s => -recruit.Stats.GetStat(s)).First();
            float fill = At("Canvas/FullWindow/Stats/" + best + "/Bar").GetComponent<Image>().fillAmount;
            // After 40 frames the strongest stat's bar has filled to between 90% and 100% of its
            // value over 10. For example, a stat of 7 gives 0.63 to 0.7.
            Assert.InRange(fill, recruit.Stats.GetStat(best) / 10f * 0.9f, recruit.Stats.GetStat(best) / 10f);

            Hire(1);
            Hire(2);
            recruit.CurrentState = RecruitState.Dead;
            RecruitController.Instance.MoveDeadRecruitToDeadRoster(recruit.ID);
            host.Run(1);
            Assert.False(Shown(Card + "[0]"));
            // Once the first recruit is moved to the dead roster, its card hides. The other two
            // close up to y 820 and 690, 130 apart.
            Assert.Equal(new[] { 820f, 690f }, new[] { 1, 2 }.Select(i => At(Card + "[" + i + "]").transform.position.y));
        }

        [Fact]
        public void Clicking_a_recruits_disk_selects_the_recruit()
        {
            Start();
            Recruit first = Hire(0);
            Recruit second = Hire(1);
            // Sending the second recruit to a mission gives it a disk on the canvas; clicking that
            // disk selects it.
            SendToMission(second);
            Assert.NotEqual(second.ID, RecruitController.Instance.CurrentSelectedRecruit);
            Click("Canvas/CharacterDisk(Clone)");
            Assert.Equal(second.ID, RecruitController.Instance.CurrentSelectedRecruit);
        }

        [Fact]
        public void Camera_pans_by_keys_and_screen_edge_and_zooms_by_scroll_within_its_limits()
        {
            var screen = new System.IO.StringWriter();
            Start(output: screen);
            // Shadows the Shown helper. It clears the captured output, runs the show command, and
            // returns the camera's one-line description.
            string Shown()
            {
                screen.GetStringBuilder().Clear();
                host.Execute("show Main Camera");
                return screen.ToString().Trim();
            }
            Assert.Equal("Main Camera  camera at (0,20,0), field of view 60", Shown());
            host.Key(KeyCode.D);
            host.Key(KeyCode.W);
            // Keys D and W each move the camera 0.4 along their axis.
            Assert.Equal("Main Camera  camera at (0.4,20,0.4), field of view 60", Shown());
            host.Execute("scroll 3");
            // Scrolling adds to the field of view (3 turns 60 into 63), clamped between 20 and 90.
            Assert.Equal("Main Camera  camera at (0.4,20,0.4), field of view 63", Shown());
            host.Execute("scroll -100");
            Assert.EndsWith("field of view 20", Shown());
            host.Execute("scroll 1000");
            Assert.EndsWith("field of view 90", Shown());

            host.Execute("click 5 540");
            // A click at the left edge of the screen pans left. Staying there for 200 frames ends
            // the pan at x -40.
            Assert.Equal("Main Camera  camera at (-0.8,20,0.4), field of view 90", Shown());
            host.Run(200);
            Assert.Equal("Main Camera  camera at (-40,20,0.4), field of view 90", Shown());
        }

        [Fact]
        public void Week_strip_scrolls_with_time()
        {
            Start();
            float x = At("Canvas/WeekStrip/Weekdays").transform.position.x;
            int minutes = MinutesOver(50);
            // A week of 10080 minutes moves the strip 700 units, 100 per day. For example, 40
            // minutes shift it left by about 2.78.
            Assert.Equal(x - minutes * 700f / 10080, At("Canvas/WeekStrip/Weekdays").transform.position.x, 2);
        }

        [Fact]
        public void Heist_button_shows_from_five_intel_and_loads_the_heist_scene()
        {
            Start();
            Assert.False(Shown("Canvas/HeistButton"));
            // The button stays hidden until intel reaches 5. It appears after one frame, and
            // clicking it loads the Heist scene.
            PlayerResources.Instance.ChangeIntel(5);
            host.Run(1);
            Click("Canvas/HeistButton");
            Assert.Equal("Heist", Engine.LoadedScene);
        }

        [Fact]
        public void Quit_and_main_menu_buttons_leave_the_game()
        {
            Start();
            Click("Canvas/MainMenuButton");
            Assert.Equal("Scenes/MainMenu", Engine.LoadedScene);
            // A fresh Start is needed because the main-menu click has already left the scene.
            Start();
            Click("Canvas/QuitButton");
            Assert.True(Engine.QuitRequested);
        }
    }
}
