/*
 * Tests levelling, rewards, attribute points, consumables, the boost refill and the in-app store,
 * all on the game that World.StartGame starts with the mock robot online. xUnit makes a fresh
 * instance for each test, so each test starts its own game in the constructor and resets the
 * engine loop in Dispose. Scene builds objects the way a scene load does, with every field set
 * before the object wakes. SavedSoul reads back the soul stored for the robot, so the tests can
 * check both the live soul and what was persisted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using RennoVex;
using RennoVex.Internal.Control;
using RennoVex.Internal.SytavanSoul;
using RennoVex.Internal.SytavanSoul.Software;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>Levels, rewards, cores, consumables and the store, on the app the player starts with the mock robot online.</summary>
    public class ProgressionTests : IDisposable
    {
        /// <summary>
        /// One frame at 60 frames a second, the step used by RunFrame throughout.
        /// </summary>
        const float Frame = 1f / 60f;
        /// <summary>
        /// Cached once per test from the game the constructor starts; the soul control below
        /// belongs to this app's robot.
        /// </summary>
        readonly SpheroApp m_app;
        readonly ISoulControl m_soul;

        public ProgressionTests()
        {
            // Starts the game and runs it until the robot is online, so Instance and its Sphero
            // are set on the next lines.
            World.StartGame();
            m_app = SpheroApp.Instance;
            m_soul = m_app.Sphero.SoulControl;
        }

        /// <summary>
        /// Runs after each test so that the next test's StartGame begins from an empty engine loop.
        /// </summary>
        public void Dispose() => EngineLoop.Reset();

        // A scene object as a scene load makes it: every serialized field in place before Awake.
        static GameObject Scene(string name, Transform parent, params (Type type, string field, object value)[] parts)
        {
            var go = new GameObject(name);
            // Kept inactive until every field is set, so Awake and OnEnable see the final values.
            go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var (type, field, value) in parts)
            {
                // GetComponent before AddComponent lets several tuples of the same type set fields
                // on one component, as ConsumablesScreen does with its three ConsumableUI fields.
                // A null field only adds the component.
                var c = go.GetComponent(type) ?? go.AddComponent(type);
                if (field != null) World.SetField(c, field, value);
            }
            go.SetActive(true);
            return go;
        }

        // The consumables screen as its scene holds it: the table, and the two entry prefabs (a buy button over a price label).
        static UITable ConsumablesScreen()
        {
            var table = Scene("Table", null, (typeof(UITable), null, null)).GetComponent<UITable>();
            // The price label format takes name, count and price; after two rainbow drive buys it
            // reads "Rainbow Drive x2: 10".
            var consumable = Entry(typeof(ConsumableEntry), typeof(PurchaseConsumableButton), typeof(PurchaseConsumableLabel), "{0} x{1}: {2}");
            var product = Entry(typeof(CoreProductEntry), typeof(PurchaseCoreProductButton), typeof(PurchaseCoreProductLabel), "{0}: {1}");
            Scene("Consumables", null, (typeof(ConsumableUI), "m_purchasableTable", table),
                (typeof(ConsumableUI), "m_consumablePrefab", consumable), (typeof(ConsumableUI), "m_coreProductPrefab", product));
            // One frame lets ConsumableUI fill the table from the two prefabs before the caller
            // looks for buttons.
            EngineLoop.RunFrame(Frame);
            return table;
        }

        /// <summary>
        /// Builds entry root, then Buy under it, then Price under Buy, and links them afterwards
        /// because each reference points at a child that has to exist first.
        /// </summary>
        static Component Entry(Type entry, Type button, Type label, string text)
        {
            var root = Scene(entry.Name, null, (entry, null, null));
            var buy = Scene("Buy", root.transform, (typeof(UIButton), null, null), (button, null, null));
            var price = Scene("Price", buy.transform, (typeof(UILabel), "text", text), (label, null, null));
            World.SetField(buy.GetComponent(button), "m_label", price.GetComponent(label));
            World.SetField(root.GetComponent(entry), "m_button", buy.GetComponent(button));
            return root.GetComponent(entry);
        }

        static void Click(GameObject go) => UICamera.Click(go, 0, Vector2.zero);

        /// <summary>
        /// Builds a new Soul on every read, so each use shows the latest persisted state and not a
        /// cached one.
        /// </summary>
        Soul SavedSoul => new Soul(SwReadWriteHandler.ReadPersistentSoul(m_app.Sphero.Identifier));

        [Fact]
        public void DriveMinutesFromAddXpLevelTheRobotUpAndTheChosenRewardIsRecordedOnTheSoul()
        {
            var levelLabel = Scene("Level", null, (typeof(UILabel), "text", "Level {0}"), (typeof(LevelLabel), null, null)).GetComponent<UILabel>();
            var levelUps = new List<int>();
            // Collects the level of every level-up event, so the test can check that exactly one
            // happened.
            m_app.LevelControl.LevelUpEvent += (s, e) => levelUps.Add(e.Level);

            // The default soul earns 15 XP a minute at level 1 and needs 110 for level 2.
            Click(Scene("AddXP", null, (typeof(AddXP), "m_driveMinutes", 8)));
            EngineLoop.RunFor(5.1f); // the label holds the old level while the level-up alert shows

            // Eight minutes at 15 XP make 120 XP, which passes the 110 XP threshold once, so there
            // is a single event for level 2.
            Assert.Equal(new[] { 2 }, levelUps);
            Assert.Equal("Level 2", levelLabel.text);
            Assert.Equal(10u, SavedSoul.RobotXP); // the surplus carries into the next level

            var ui = Scene("Rewards", null, (typeof(RewardOptionUI), "m_rewardTutorial", TutorialController.Instance.GetTutorial("levelup"))).GetComponent<RewardOptionUI>();
            var content = Scene("Content", null, (typeof(RewardOptionContentList), null, null)).GetComponent<RewardOptionContentList>();
            // With m_isLeftReward set, the label shows the name of the left option, formatted
            // through "{0}".
            var left = Scene("LeftTitle", null, (typeof(UILabel), "text", "{0}"), (typeof(RewardLabel), "m_rewardUI", ui),
                (typeof(RewardLabel), "m_isLeftReward", true), (typeof(RewardLabel), "m_contentList", content)).GetComponent<UILabel>();
            var select = Scene("Left", null, (typeof(RewardOptionSelectButton), "m_rewardOptionUI", ui), (typeof(RewardOptionSelectButton), "m_isLeft", true));
            var confirm = Scene("Get", null, (typeof(RewardOptionConfirmButton), "m_rewardUI", ui));
            // The level-up button opens the reward screen given as its prefab, which here is the
            // ui object itself.
            Click(Scene("LevelUp", null, (typeof(LevelUpShowButton), "m_levelUpPrefab", ui)));
            EngineLoop.RunFrame(Frame);

            // The first reward offers the starting trick on the left and this level's trick on the right.
            Assert.Equal(RewardOptionUI.State.SelectReward, ui.CurrentState);
            Assert.Equal("spaz", ui.LeftOption.TrickId);
            Assert.Equal("strobe", ui.RightOption.TrickId);
            Assert.Equal(TrickControl.Instance.TrickIndexManager.GetEntryById("spaz").Name, left.text);

            Click(select);
            Assert.Equal(RewardOptionUI.State.LeftRewardSelected, ui.CurrentState);
            Click(confirm);
            // Gives the purchase time to finish before the unlocked count is read.
            EngineLoop.RunFor(0.2f);

            // One reward is now taken, so the screen moves on to the next level's offer and is
            // back in SelectReward.
            Assert.Equal(1, m_soul.LevelRewardsUnlocked);
            Assert.Equal(100, ui.LeftOption.Cores); // the next level offers 100 cores on the left
            Assert.Equal(RewardOptionUI.State.SelectReward, ui.CurrentState);
        }

        [Fact]
        public void UpgradingAnAttributeSpendsTheLevelUpPointsAndNeedsEnoughOfThem()
        {
            var level = m_app.LevelControl;
            ((SoulManager)m_app.Sphero.SoulManager).Soul.ModifierValues.StartingXp = 50;
            // Starting XP of 50 raises level 2's threshold from 110 to 150, which ten minutes at
            // 15 XP reach exactly.
            level.AddExperience(11); // level 2 (150 XP) comes at the 10th minute and brings one attribute point
            Assert.Equal(1, SavedSoul.AttributePoints);
            // The 11th minute earns 20 XP of level 2's 332 (the starting XP plus 100 * 2^1.5): 15/255.
            Assert.Equal(15f / 255f, m_soul.Experience, 4);

            // Spends the single point; the next call has none left.
            level.UpgradeAttribute(level.Speed);
            Assert.Equal(0, SavedSoul.AttributePoints);
            Assert.Equal(1, m_soul.GetAttribute(SoulAttributeType.Speed).SkillLevel);

            // With no points left, the next upgrade is refused.
            level.UpgradeAttribute(level.Boost);
            Assert.Equal(0, m_soul.GetAttribute(SoulAttributeType.Boost).SkillLevel);
            // The refusal shows in the persisted soul as well as in the live one.
            Assert.Equal(0, SavedSoul.ModifierValues.Boost.SkillLevel);
        }

        [Fact]
        public void AConsumableBoughtWithCoresLowersTheCoresAndRaisesItsCountAndOneTheyDoNotCoverIsRefused()
        {
            var table = ConsumablesScreen();
            var buttons = table.GetComponentsInChildren<PurchaseConsumableButton>(); // rainbow drive (10 cores), flip trick (15)
            var rainbow = m_app.ConsumableControl.Consumables.RainbowDrive;
            var flip = m_app.ConsumableControl.Consumables.FlipTrick;
            // With 25 cores, two rainbow drives at 10 each leave 5, which is less than the flip
            // trick's 15.
            m_soul.Cores = 25;

            Click(buttons[0].gameObject);
            Click(buttons[0].gameObject);

            Assert.Equal(5u, m_soul.Cores);
            // The consumable control reports the same core count as the soul.
            Assert.Equal(5u, m_app.ConsumableControl.Cores);
            Assert.Equal(2, rainbow.Count);
            Assert.Equal("Rainbow Drive x2: 10", buttons[0].GetComponentInChildren<UILabel>().text);
            // The persisted count is read at the DefaultDriveAddon index, where the rainbow drive
            // purchases land.
            Assert.Equal(2, SavedSoul.Consumables[(int)SoulConsumable.ConsumableType.DefaultDriveAddon].AvailableCount);

            // Five cores do not cover the flip trick: its button is switched off, and a buy is refused.
            Assert.False(buttons[1].GetComponent<UIButton>().isEnabled);
            Click(buttons[1].gameObject);
            // A direct buy through the control is refused as well, not only the click on the
            // disabled button.
            m_app.ConsumableControl.BuyConsumable(flip);
            Assert.Equal(5u, m_soul.Cores);
            Assert.Equal(0, flip.Count);
        }

        [Fact]
        public void TheBoostRefillIsPricedByTheSoulAndOfferedOnlyWhenTheCoresCoverIt()
        {
            var table = ConsumablesScreen();
            var refill = table.GetComponentInChildren<PurchaseCoreProductButton>();
            // The price comes from the soul's BoostQuantity attribute, so the label and the button
            // follow whatever the soul holds.
            uint cost = m_soul.GetAttribute(SoulAttributeType.BoostQuantity).RefillCost;
            Assert.Equal("Boost: " + cost, refill.GetComponentInChildren<UILabel>().text);

            // The button state follows the live core count without running a frame: one core short
            // disables it.
            m_soul.Cores = cost - 1;
            Assert.False(refill.GetComponent<UIButton>().isEnabled);
            Assert.False(m_app.ConsumableControl.CanAffordBoostRefill());

            m_soul.Cores = cost;
            Assert.True(refill.GetComponent<UIButton>().isEnabled);
            // Buying it takes no cores: the refill is no longer paid with cores.
            Click(refill.gameObject);
            Assert.Equal(cost, m_soul.Cores);
        }

        [Fact]
        public void ARealMoneyPurchaseOfCoresIsRefusedByTheUnpaidStore()
        {
            var store = m_app.InAppPurchaseControl;
            List<InAppProduct> listed = null;
            var bought = new List<ProductPurchasedEventArgs>();
            var failed = new List<ProductPurchasedEventArgs>();
            // The handlers record the listed products, each success and each failure.
            store.ProductsReceivedEvent += (s, e) => listed = e.CoresPackageProducts;
            store.ProductPurchasedEvent += (s, e) => bought.Add(e);
            store.ProductPurchaseFailedEvent += (s, e) => failed.Add(e);
            uint cores = m_soul.Cores;

            // The product list arrives before this call returns, so listed is already set on the
            // next line.
            store.RequestProducts();
            Assert.Equal(new[] { "675196306", "675274585", "675282009" }, listed.ConvertAll(p => p.Id));
            store.Purchase(listed[0]);

            Assert.Empty(bought);
            var refused = Assert.Single(failed);
            Assert.False(refused.Succeeded);
            Assert.Equal("675196306", refused.Product.Id);
            // The failed purchase leaves the core count unchanged.
            Assert.Equal(cores, m_soul.Cores);
        }

        [Fact]
        public void RewardProgressIsReadFromTheRobotBeforePlayerPrefsAndEndsWhenTheTableIsUsedUp()
        {
            // PlayerPrefs holds 1 and the soul holds one less than the table length; LoadProgress
            // is expected to take the soul's value.
            PlayerPrefs.SetInt("LevelProgressControl_LevelProgress", 1);
            var progress = LevelProgressControl.Instance;
            int rewards = progress.LevelRewards.Length;
            m_soul.LevelRewardsUnlocked = (byte)(rewards - 1);
            progress.LoadProgress();
            Assert.Equal(rewards - 1, progress.LevelingProgress);

            var ui = Scene("Rewards", null, (typeof(RewardOptionUI), "m_rewardTutorial", TutorialController.Instance.GetTutorial("levelup"))).GetComponent<RewardOptionUI>();
            EngineLoop.RunFrame(Frame);
            // Picks the right option (false) and buys it, which takes the last reward in the
            // table.
            ui.SelectOption(false);
            ui.PurchaseSelectedOption();
            EngineLoop.RunFor(0.2f);

            // With the table used up, the screen offers nothing and no further level is available.
            Assert.Equal(RewardOptionUI.State.AllRewardsUnlocked, ui.CurrentState);
            Assert.Null(ui.LeftOption);
            Assert.False(progress.LevelAvailable());
            Assert.Equal(rewards, m_soul.LevelRewardsUnlocked);
            // The new count is written back to PlayerPrefs as well as to the soul.
            Assert.Equal(rewards, PlayerPrefs.GetInt("LevelProgressControl_LevelProgress"));
        }
    }
}
