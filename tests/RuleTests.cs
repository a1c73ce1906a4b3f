// The rules the game's jobs rest on, through the first commit's code in the host's scene: continue pricing, damage and
// armor, gem combos, objective rewards and levels.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RuleTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance per test, so each test gets its own session, disposed after it.
	/// </summary>
	readonly GameSession s = new GameSession();

	public void Dispose() { s.Dispose(); }

	// Starts a run (Return on the home menu).
	void StartRun()
	{
		s.Run("key Return", "wait 0.5");
		Assert.True(Game.isPlaying);
	}

	void Die()
	{
		// Immortal is cleared so the kill goes through.
		Game.Player.immortal = false;
		Game.Player.Kill();
		Assert.True(Game.Player.dead);
		// The continue menu appears only after this delay.
		s.Run("wait 1.5");
		Assert.False(Game.UI.continueMenu.hidden);
	}

	[Fact]
	public void Continue_Costs1000TimesFivePerSecondChanceUsed_OnlyWithTheGems()
	{
		StartRun();
		ContinueMenu menu = Game.UI.continueMenu;
		// 6000 pays exactly 1000 + 5000, so nothing is left for the third price.
		Game.playerStats.gems = 6000;
		// The price is 1000 * 5^chances used: 1000, 5000, then 25000.
		foreach (int price in new[] { 1000, 5000 })
		{
			Die();
			Assert.Equal(price.ToString(), menu.priceText.text);
			// The buy-gems button stays hidden while the price can be paid.
			Assert.False(menu.buyGemsButton.gameObject.activeSelf);
			int gems = Game.playerStats.gems;
			s.Run("click PlayCanvas/ContinueMenu/buyHeart_button");
			Assert.Equal(gems - price, Game.playerStats.gems);
			Assert.False(Game.Player.dead);
			Assert.True(Game.Player.health > 0);
			s.Run("wait 1.5");
		}
		Assert.Equal(2, Game.runStats.secondChancesUsed);

		Die();   // 25000 now, with no gems left
		Assert.False(menu.buyHeartButton.gameObject.activeSelf);
		Assert.True(menu.buyGemsButton.gameObject.activeSelf);
		// The price text is empty when the price cannot be paid.
		Assert.Equal("", menu.priceText.text);
	}

	[Fact]
	public void Damage_CostsArmorFirstThenALife_OnceASecond_AndKillsAtNoLives()
	{
		StartRun();
		Player player = Game.Player;
		player.armor = 1;
		player.health = 2;
		// While immortal, damage changes neither armor nor health.
		player.immortal = true;
		player.Damage(1);
		Assert.Equal(new[] { 1, 2 }, new[] { player.armor, player.health });

		player.immortal = false;
		player.Damage(1);
		Assert.Equal(new[] { 0, 2 }, new[] { player.armor, player.health });
		player.Damage(1);   // within a second of the last hit: ignored
		Assert.Equal(new[] { 0, 2 }, new[] { player.armor, player.health });

		Hit(1, 2, 2);   // more than the armor: the armor goes and a life too
		Assert.Equal(new[] { 0, 1 }, new[] { player.armor, player.health });
		Assert.False(player.dead);

		// Zero damage here only sets armor 1 and health 1 before the fire.
		Hit(1, 1, 0);
		player.PutOnFire(1.5f);   // burning costs the armor after a second, not a life
		s.Run("wait 1.1");
		Assert.Equal(new[] { 0, 1 }, new[] { player.armor, player.health });

		// With no armor and one life, one hit kills and pauses the game.
		Hit(0, 1, 1);
		Assert.Equal(0, player.health);
		Assert.True(player.dead);
		Assert.True(Game.paused);
		s.Run("wait 1.5");
		Assert.False(Game.UI.continueMenu.hidden);
	}

	// Waits out the one-hit-a-second guard (immortal meanwhile), then hits the player with that armor and health.
	void Hit(int armor, int health, int damage)
	{
		Player player = Game.Player;
		// Immortal while waiting, so nothing else in the scene hurts the player as the guard runs
		// out.
		player.immortal = true;
		s.Run("wait 1.1");
		player.immortal = false;
		player.armor = armor;
		player.health = health;
		player.Damage(damage);
	}

	[Fact]
	public void GemPickups_ScoreTimesComboAndRaiseItEveryCombo_x_12_5_Gems_AHitEndsIt()
	{
		StartRun();
		Player player = Game.Player;
		player.immortal = false;
		Gem gem = new GameObject("Gem").AddComponent<Gem>();
		gem.cost = 2;
		gem.cachedTransform = gem.transform;
		Assert.Equal(1, player.combo);
		int score = Game.runStats.score, runGems = Game.runStats.gems, earned = Game.playerStats.totalGemsEarned;

		// The combo rises when its pickups reach combo * 0.5 * 25; 12 is below 12.5.
		for (int i = 0; i < 12; i++)
			player.PickUpGem(gem);
		Assert.Equal(1, player.combo);
		player.PickUpGem(gem);   // 13 >= 1 * 0.5 * 25
		Assert.Equal(2, player.combo);
		Assert.Equal(2, Game.runStats.maxCombo);
		// All 13 pickups score cost 2 at combo 1: 26.
		Assert.Equal(score + 13 * 2, Game.runStats.score);
		Assert.Equal(runGems + 26, Game.runStats.gems);
		Assert.Equal(earned + 26, Game.playerStats.totalGemsEarned);

		for (int i = 0; i < 24; i++)
			player.PickUpGem(gem);
		Assert.Equal(2, player.combo);
		// The 24 pickups score 2 * combo 2 each: 96.
		Assert.Equal(score + 26 + 24 * 2 * 2, Game.runStats.score);
		player.PickUpGem(gem);   // 25 >= 2 * 0.5 * 25
		Assert.Equal(3, player.combo);

		player.Damage(1);
		// In the GemsOnly stage a hit keeps the combo.
		Assert.Equal(Game.Enviroment.stage == EnviromentManager.Stage.GemsOnly ? 3 : 1, player.combo);
	}

	// Every 100 m from 200 m raises the run's combo; with no one listening to that change the metre still counts.
	[Fact]
	public void Distance_WithNoComboListenerThe200thMetreStillCountsAndShows()
	{
		StartRun();
		// The private event is cleared, so IncrementDistance must cope with no listener.
		typeof(Player).GetField("onComboChanged", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game.Player, null);
		Game.runStats.distance = 199;
		Game.Player.IncrementDistance();
		Assert.Equal("200 m", s.Text("PlayCanvas/PlayScreen/distance_text"));
	}

	class CountedObstacle : CompicatedObstacle
	{
		public int spawns;
		public override void Spawn() { spawns++; base.Spawn(); }
	}

	// A complicated obstacle out of sight is reset ahead of the player; during a speed-up it only waits for its next spawn time.
	[Fact]
	public void Obstacles_AComplicatedOneSpawnsOncePerSpawnTime()
	{
		StartRun();
		Game.Player.immortal = true;
		CountedObstacle obstacle = new GameObject("Complicated").AddComponent<CountedObstacle>();
		// One spawn a second: the Spawn below plus three in 3.5 s makes 4.
		obstacle.minSpawnRate = obstacle.maxSpawnRate = 1;
		obstacle.Init();
		obstacle.transform.localPosition = Game.Player.position3 + new Vector3(1000, 0);
		obstacle.Spawn();
		// The speed-up runs through the whole wait and must not add spawns.
		Game.Player.controller.SpeedUp(5f, 30f, delegate { });
		s.Run("wait 3.5");
		Assert.Equal(4, obstacle.spawns);
	}

	[Fact]
	public void Objectives_FinishedOnePaysItsRewardAndIsReplaced_FinishingTheLevelRaisesIt()
	{
		Game.runStats.Reset();
		ObjectiveStats stats = Game.objectiveStats;
		Assert.Equal(new[] { 0, 1, 2 }, stats.currentObjectives.Select(o => o.index));
		Objective travel = stats.currentObjectives[0];   // "Travel $ m": 100 * level 1 * 1.5 m, pays 1500 * 1 * 2
		Assert.Equal(150, travel.total);
		Assert.Equal(3000, travel.reward);
		// Exactly the 150 m the travel objective needs.
		Game.playerStats.totalDistance += 150;
		int gems = Game.playerStats.gems;

		ObjectivesMenu menu = Game.UI.endSessionMenu.objectivesMenu;
		menu.InitiateObjectives();
		menu.CompleteAllObjectivesImmediate();
		Assert.Equal(gems + 3000, Game.playerStats.gems);
		// Index 0's slot is refilled with the next index in the sequence, 3.
		Assert.Equal(new[] { 1, 2, 3 }, stats.currentObjectives.Select(o => o.index).OrderBy(i => i));
		Assert.Equal(new[] { 1, 2, 3 }, stats.currentObjectivesData.Select(d => d.index).OrderBy(i => i));
		Assert.Equal(0, stats.completedObjectives[0].index);

		// A level's sequence holds all 20 objectives and 4 are used: the 17th completion from here starts level 2.
		int completions = 0;
		// The cap of 30 keeps the loop finite if the level never rises.
		while (stats.objectivesLevel == 1 && completions < 30)
		{
			stats.CompleteObjective(stats.currentObjectives[0]);
			completions++;
		}
		// 20 - 4 used = 16 left, so the 17th completion starts level 2.
		Assert.Equal(17, completions);
		Assert.Equal(2, stats.currentObjectives.Last().level);
		// The first completion plus these 17.
		Assert.Equal(18, stats.completedObjectivesData.Length);
	}

	// The objectives in play are clones bound to a level (ObjectiveStats.Init): they keep incrementByOne and strict.
	[Fact]
	public void Objectives_InPlayAtLevelTwo_ByOneTargetsGrowByTheLevel_AStrictOneNeedsTheExactNumber()
	{
		Objective Played(int index)
		{
			Objective objective = ObjectivesManager.Objectives[index].Clone();
			objective.BindData(new ObjectiveData { index = index, level = 2 });
			return objective;
		}
		Assert.Equal("PICK UP 3 SHIELDS IN ONE RUN", Played(6).description.ToUpperInvariant());   // 1 + level
		Assert.Equal(4, Played(7).total);   // "Ressurect $ times", continuous: 2 + level
		Objective die = Played(9);   // "Die at $ m", strict: 25 * 2 * 1.5
		// Strict: 25 * 2 * 1.5 = 75 is ready and 76 is not.
		Game.runStats.distance = 75;
		Assert.True(die.IsReady());
		Game.runStats.distance = 76;
		Assert.False(die.IsReady());
	}

	// Progressive conditional and clamped objectives are cloned the same way (ObjectivesManager makes none yet).
	[Fact]
	public void Objectives_ProgressiveAndClampedClonesKeepIncrementByOneAndStrict()
	{
		int progress = 0;
		Objective Played(Objective objective)
		{
			Objective clone = objective.Clone();
			clone.BindData(new ObjectiveData { level = 2 });
			return clone;
		}
		// incrementByOne: 2 + level 2 = 4.
		Assert.Equal(4, Played(new ProgressiveConditionalObjective("1", "$", 2, () => progress, () => true, 100, 0) { incrementByOne = true }).total);
		Objective clamped = Played(new ClampedProgressiveObjective("1", "$", 3, () => progress, () => 0, 100, 0) { incrementByOne = true, strict = true });
		// 3 + level 2 = 5; being strict, 5 is ready and 6 is not.
		progress = 5;
		Assert.True(clamped.IsReady());
		progress = 6;
		Assert.False(clamped.IsReady());
	}
}
