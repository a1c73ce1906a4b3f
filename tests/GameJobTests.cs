// Game jobs 1-17 of jobs.md, played through the host's commands as a player would, each on its own fresh data folder;
// then the rules they rest on: buying and equipping in the shop, skill upgrades, saving and loading.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds its own GameSession in a using block, so the session is disposed when the test
/// ends. Tests read the game through the static Game fields (Player, UI, playerStats, runStats and
/// the managers) and drive it through the session's text commands: click, wait, touch, key, slide,
/// background, quit. The exceptions are the helpers below that place orbs or obstacles directly, or
/// call Kill.
/// </summary>
public class GameJobTests
{
	[Fact]
	public void Job01_Start_CreatesTheSaveInTheSystemLanguageAndShowsHomeWithMusicAfterOneAndAHalfSeconds()
	{
		// The session starts under a Russian culture and already waits one second. By then the
		// save is loaded and the intro has sounded, but the home menu is still hidden until
		// another 1.5 seconds pass.
		using (var s = new GameSession(startWait: 1f, cultureName: "ru-RU"))
		{
			Assert.True(Game.loaded);
			Assert.True(Game.UI.homeMenu.hidden);
			// The main camera's first AudioSource plays the music and its second plays one-shot
			// effects; the tests use indexes 0 and 1 in that sense throughout.
			Assert.True(Camera.main.GetComponents<AudioSource>()[1].oneShotCount > 0, "the intro has played");
			s.Run("wait 1.5");
			Assert.True(s.Shows(Game.UI.homeMenu));
			Assert.True(Game.UI.settingsMenu.hidden && Game.UI.shopMenu.hidden && Game.UI.dialog.hidden);
			// The language follows the culture the session was given, so labels are Russian
			// without any visit to the settings.
			Assert.Equal(StringLocalizator.Language.RU, Game.data.lang);
			Assert.Equal("ИГРАТЬ", s.Text("UI/HomeMenu/play_button/label"));
			Assert.True(s.Shows(Game.UI.gemCount));
			// The save is written to playerprefs.json inside the session's own data folder; only
			// the presence of the "save" key is checked, not its contents.
			Assert.Contains("\"save\"", File.ReadAllText(Path.Combine(s.dataPath, "playerprefs.json")));
			AudioSource music = Camera.main.GetComponents<AudioSource>()[0];
			Assert.Same(Game.SoundManager.menuTheme, music.clip);
			Assert.True(music.isPlaying);
		}
	}

	[Fact]
	public void Job02_PlayARun_FliesCountsDistanceFollowsWithTheCameraAndSteersTowardTheTouchedSide()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button");
			Game.Player.immortal = true;   // no hazards here (they are job 4's)
			s.Run("wait 3");
			Assert.True(Game.isPlaying && s.Shows(Game.UI.playScreen));
			int distance = Game.runStats.distance;
			// After three seconds of flight the distance must fall between 20 and 200 metres, a
			// wide range that checks only that the run is moving.
			Assert.InRange(distance, 20, 200);
			Assert.Equal(distance + " m", s.Text("PlayCanvas/PlayScreen/distance_text"));
			Assert.Equal(EnviromentManager.Stage.Obstacles, Game.Enviroment.stage);
			Assert.NotEmpty(Object.FindObjectsOfType<Obstacle>());
			Vector2 player = Game.Player.position2;
			Vector3 camera = Camera.main.transform.position;
			// The camera follows the player if its x and y lie within 10 units of the player's 2D
			// position; the camera's z is ignored.
			Assert.InRange(Vector2.Distance(player, new Vector2(camera.x, camera.y)), 0f, 10f);

			// The no-steering total is sampled before the touches, so the next check can show that
			// a touch adds at most 1 metre to it.
			int straight = Game.playerStats.totalDistanceWithoutSteering;
			Vector2 before = Game.Player.direction;
			s.Run("touch 0.1 0.5 0.5");
			Vector2 left = Game.Player.direction;
			// This is the 2D cross product of the old and new directions, which is positive for a
			// counter-clockwise turn, that is, a left turn. For example, before (0,1) and after
			// (-0.1,1) give 0*1 - 1*(-0.1) = 0.1, which is above the 0.05 threshold.
			Assert.True(before.x * left.y - before.y * left.x > 0.05f, "a touch on the left turns left");
			Assert.InRange(Game.playerStats.totalDistanceWithoutSteering - straight, 0, 1);
			s.Run("touch 0.9 0.5 1");
			Vector2 right = Game.Player.direction;
			// A negative cross product from the left-turned direction means the second touch
			// turned the player to the right.
			Assert.True(left.x * right.y - left.y * right.x < -0.05f, "a touch on the right turns right");
			int distanceBefore = Game.runStats.distance;
			straight = Game.playerStats.totalDistanceWithoutSteering;
			s.Run("wait 1");
			Assert.InRange(Game.runStats.distance - distanceBefore, 10, 30);
			// After the touches, one second of untouched flight adds exactly as many metres to the
			// no-steering total as to the run's distance.
			Assert.Equal(Game.runStats.distance - distanceBefore, Game.playerStats.totalDistanceWithoutSteering - straight);
			// By this point, more than four seconds into the run, the environment has moved on
			// from the obstacle stage to the gem-curve stage.
			Assert.Equal(EnviromentManager.Stage.GemCurves, Game.Enviroment.stage);
			Assert.Contains(Game.OrbManager.gem.orbPool, gem => gem.isRendered);
			int runGems = Game.runStats.gems, score = Game.runStats.score;
			// OrbAhead puts a gem 1.5 units ahead, so 0.2 seconds of flight is enough to collect
			// it.
			Gem gem = (Gem)OrbAhead(Game.OrbManager.gem);
			s.Run("wait 0.2");
			Assert.Equal(runGems + gem.cost, Game.runStats.gems);
			// The score is only required to grow by at least the gem's cost times the current
			// combo, because other sources may add to it in the same 0.2 seconds.
			Assert.True(Game.runStats.score >= score + gem.cost * Game.Player.combo);
			// Both labels are formatted with the N helper, so they must match the game's own
			// thousands grouping exactly.
			Assert.Equal(N(Game.runStats.gems), s.Text("PlayCanvas/PlayScreen/gem_text"));
			Assert.Equal(N(Game.runStats.score), s.Text("PlayCanvas/PlayScreen/score_text"));
		}
	}

	// Puts a booster of that kind just ahead of the flying player, as the orb manager spawns them.
	static Orb OrbAhead(OrbManager.OrbClass kind)
	{
		// The orb is the first pooled orb that is not rendered yet. First throws
		// InvalidOperationException if every orb in the pool is already in use.
		Orb orb = kind.orbPool.First(o => !o.isRendered);
		// The orb is placed 1.5 units along the flight direction. If the velocity is zero, Unity's
		// normalized returns the zero vector, and the orb sits on the player.
		orb.cachedTransform.localPosition = Game.Player.position3 + (Vector3)(Game.Player.velocity.normalized * 1.5f);
		// Marking the orb rendered claims its pool slot, so the next call for the same kind takes
		// a different orb.
		orb.isRendered = true;
		return orb;
	}

	// Puts a new obstacle of the environment's list (_sand, _frost, _flame, _junk) in the flying player's way.
	static Obstacle ObstacleAhead(string list, bool explosive)
	{
		// The prefab list is read from a private instance field by reflection. A name other than
		// the four listed makes GetField return null, and the call then throws
		// NullReferenceException.
		var prefabs = (List<Obstacle>)typeof(EnviromentManager).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Enviroment);
		// The test takes the first prefab whose being an ExplosiveObstacle matches the flag, and
		// instantiates a copy so the prefab itself stays untouched.
		Obstacle obstacle = Object.Instantiate(prefabs.First(o => (o is ExplosiveObstacle) == explosive));
		obstacle.Init();
		obstacle.transform.SetParent(Game.Enviroment.transform);
		// The copy is initialised and parented under the environment, then placed 4 units ahead.
		// That is farther than OrbAhead's 1.5, so the hit comes a little later; each caller waits
		// 0.3 seconds for it.
		obstacle.transform.position = Game.Player.position2 + Game.Player.velocity.normalized * 4f;
		return obstacle;
	}

	[Fact]
	public void Job03_Boosters_HeartAddsALifeShieldMakesImmortalForItsSkillDurationSpeedUpStartsGemsOnly()
	{
		using (var s = new GameSession())
		{
			// The shield skill's raw level is set before the run starts. The expected duration
			// below uses GetSkillLevel rather than this raw 2, because in Job10 GetSkillLevel
			// returns 2 while the bar reads 1/5.
			Game.playerStats.skills.First(k => k.type == Orb.OrbType.Shield).level = 2;
			s.Run("click UI/HomeMenu/play_button", "wait 2.5");
			int health = Game.Player.health, armor = Game.Player.armor;
			OrbAhead(Game.OrbManager.heart);
			OrbAhead(Game.OrbManager.armor);
			s.Run("wait 0.2");
			// The heart and armor orbs are placed together and collected within the same 0.2
			// seconds; each adds exactly one.
			Assert.Equal(health + 1, Game.Player.health);
			Assert.Equal((health + 1).ToString(), s.Text("PlayCanvas/PlayScreen/lifes_text"));
			Assert.Equal(armor + 1, Game.Player.armor);

			OrbAhead(Game.OrbManager.magnet);
			s.Run("wait 0.2");
			Orb gem = OrbAhead(Game.OrbManager.gem);
			// (-vy, vx) is the velocity turned 90 degrees to the left. The gem is pushed 5 units
			// sideways from its spot ahead of the player.
			gem.cachedTransform.localPosition += new Vector3(-Game.Player.velocity.y, Game.Player.velocity.x).normalized * 5f;
			Vector3 at = gem.cachedTransform.localPosition;   // beyond the passive pull, within the magnet's
			s.Run("wait 0.1");
			// Any change of position within 0.1 seconds shows that the active magnet is pulling
			// the gem.
			Assert.NotEqual(at, gem.cachedTransform.localPosition);

			Orb shield = OrbAhead(Game.OrbManager.shield);
			s.Run("wait 0.2");
			Assert.True(Game.Player.immortal);
			Assert.Equal(5f + 2f * Game.playerStats.GetSkillLevel(Orb.OrbType.Shield), shield.booster.duration);
			// After waiting the booster's full duration, the player is no longer immortal.
			s.Run("wait " + shield.booster.duration);
			Assert.False(Game.Player.immortal);

			OrbAhead(Game.OrbManager.token);
			OrbAhead(Game.OrbManager.speedUp);
			s.Run("wait 0.2");
			// Tokens are counted in playerStats as soon as one is collected, starting from 0 on a
			// fresh data folder.
			Assert.Equal(1, Game.playerStats.tokens);
			// Collecting speed-up both switches the environment to the gems-only stage and turns
			// on the controller's speed-up.
			Assert.Equal(EnviromentManager.Stage.GemsOnly, Game.Enviroment.stage);
			Assert.True(Game.Player.controller.speedUpEnabled);
		}
	}

	// The owner hears of the end once: when the time runs out, not again when the booster has faded away.
	[Fact]
	public void Boosters_ABoosterWhoseTimeRunsOutTellsItsOwnerOnce()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button", "wait 1");
			Game.Player.immortal = true;
			// The test borrows the booster of the first pooled magnet orb and activates it
			// directly on the player's transform at level 1, with a callback that counts how often
			// it is called.
			Booster magnet = Game.OrbManager.magnet.orbPool[0].booster;
			int ended = 0;
			magnet.Activate(Game.Player.playerTransform, 1, () => ended++);
			// The extra two seconds past the duration let both the time-out and the fade-out
			// happen, so a second call to the callback would be counted.
			s.Run("wait " + (magnet.duration + 2));
			Assert.Equal(1, ended);
			// The end of the booster also clears the manager's magnet flag.
			Assert.False(Game.OrbManager.isMagnetActive);
		}
	}

	[Fact]
	public void Boosters_OnlyTheLastSpawnedTokenReady_NoOrbSpawnsInsteadOfRetryingForever()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button", "wait 2.5");
			Game.Player.immortal = true;
			Game.OrbManager.isMagnetActive = true;   // with full health and armor, in the gems-only stage only a token is ready
			// The stage is forced to gems-only so that the spawner's choice is limited to what the
			// preceding line describes.
			Game.Enviroment.ForceStage(EnviromentManager.Stage.GemsOnly);
			// Forty steps of 0.02 seconds give 0.8 seconds of play. Each step fakes a gem chain
			// that passed 2 units behind the player and marks the gem as spawned, so the spawner
			// is offered a chance every step.
			for (int i = 0; i < 40; i++)
			{
				OrbManager.GemOrbClass.lastGemPos = Game.Player.position2 - Vector2.up * 2;   // a gem chain passed: an orb may spawn
				Game.OrbManager.gem.spawned = true;
				s.Run("wait 0.02");
			}
			// Exactly one token may be on screen, which shows the spawner neither stacked tokens
			// nor kept trying.
			Assert.Single(Game.OrbManager.token.orbPool, o => o.isRendered);
		}
	}

	[Fact]
	public void Job04_Hazards_FrostFreezesAndCostsArmorExplosiveKnocksDownBurnsAndHurtsLastLifeDiesThenContinueMenu()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button", "wait 2.5");
			// A fresh save starts a run with 2 health and 1 armor.
			Assert.Equal(2, Game.Player.health);
			Assert.Equal(1, Game.Player.armor);
			// Frost is a non-explosive obstacle; it freezes the player and takes the armor but
			// leaves health alone.
			ObstacleAhead("_frost", false);
			s.Run("wait 0.3");
			Assert.True(Game.Player.isFrozen);
			Assert.Equal(0, Game.Player.armor);
			Assert.Equal(2, Game.Player.health);
			// 1.5 seconds later the armor has come back to 1.
			s.Run("wait 1.5");
			Assert.Equal(1, Game.Player.armor);

			// An explosive flame obstacle knocks the player down, sets them on fire and takes one
			// health.
			ObstacleAhead("_flame", true);
			s.Run("wait 0.3");
			Assert.True(Game.Player.knockedDown && Game.Player.isOnFire);
			Assert.Equal(1, Game.Player.health);
			// The loop waits in 0.1-second steps, at most 20 of them (2 seconds), until the player
			// is standing again and flying at speed 15 or more. If the limit is reached, the next
			// assertion fails.
			for (int i = 0; i < 20 && (Game.Player.knockedDown || Game.Player.velocity.magnitude < 15); i++)
				s.Run("wait 0.1");
			Assert.False(Game.Player.knockedDown);
			// Burning during the recovery costs no further health.
			Assert.Equal(1, Game.Player.health);

			// With one health left, the sand obstacle kills the player.
			ObstacleAhead("_sand", false);
			s.Run("wait 0.3");
			Assert.True(Game.Player.dead);
			// The continue menu is still hidden at the moment of death and is shown within the
			// following second.
			Assert.True(Game.UI.continueMenu.hidden);
			s.Run("wait 1");
			Assert.True(s.Shows(Game.UI.continueMenu));
		}
	}

	// A wall with no Obstacle on it, hit hard by the head and body, costs the armor as an asteroid does.
	[Fact]
	public void Hazards_AHardHitOnWhatIsNoObstacleHurtsToo()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button", "wait 2.5");
			// A bare 4 by 1 BoxCollider2D on a new GameObject, with no Obstacle component, is
			// placed 4 units ahead of the player.
			BoxCollider2D wall = new GameObject("Wall").AddComponent<BoxCollider2D>();
			wall.size = new Vector2(4, 1);
			wall.transform.position = Game.Player.position2 + Game.Player.velocity.normalized * 4f;
			s.Run("wait 0.3");
			Assert.Equal(0, Game.Player.armor);
		}
	}

	// The player dies (how is job 4's); the continue menu comes a second later.
	static void Die(GameSession s)
	{
		// Kill ends the player directly. The 1.2-second wait covers the continue menu's delay of
		// about one second, and the assertion fails the calling test if the menu has not appeared.
		Game.Player.Kill();
		s.Run("wait 1.2");
		Assert.True(s.Shows(Game.UI.continueMenu));
	}

	[Fact]
	public void Job05_Continue_WithoutGemsOffersGemsAfterAskingThenAWatchedAdContinuesThenSkipEndsTheRun()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button", "wait 1");
			Die(s);
			// The buy-heart button is hidden because a fresh save has no gems.
			Assert.False(Game.UI.continueMenu.buyHeartButton.gameObject.activeSelf);
			// Trying to buy gems from the continue menu first asks for confirmation. Answering No
			// leaves the player dead on the continue menu, with the run still going and no gems
			// given.
			s.Run("click PlayCanvas/ContinueMenu/buyGems_button", "wait 0.5");
			Assert.Equal("ARE YOU SURE? CURRENT PROGRESS WILL BE LOST!", s.DialogText);
			s.Answer("No");
			Assert.True(s.Shows(Game.UI.continueMenu) && Game.Player.dead && Game.isPlaying);
			Assert.Equal(0, Game.playerStats.gems);

			// 2.5 seconds is enough for the rewarded video to report that it was watched to the
			// end. The OK that follows answers the reward dialog.
			s.Run("click PlayCanvas/ContinueMenu/watchAddButton_button", "wait 2.5");
			Assert.True(s.Logged("[ads] Unity Ads: rewardedVideo watched to the end"));
			s.Answer("OK");
			Assert.False(Game.Player.dead);
			// The continue restores normal time, so the game is neither slowed nor paused.
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(1, Game.runStats.secondChancesUsed);
			s.Run("wait 1");
			Assert.False(Game.paused);
			// More than 20 metres after one more second shows that the run really went on after
			// the continue.
			Assert.True(Game.runStats.distance > 20);

			Die(s);
			// Once a second chance has been used, the ad button is no longer offered on the next
			// death.
			Assert.False(Game.UI.continueMenu.watchAddButton.gameObject.activeSelf);
			s.Run("click PlayCanvas/ContinueMenu/skip_button", "wait 0.5");
			// Skip ends the run: the end-session menu replaces the continue menu.
			Assert.True(s.Shows(Game.UI.endSessionMenu));
			Assert.True(Game.UI.continueMenu.hidden);
		}
	}

	[Fact]
	public void Continue_AnAdMobRewardedVideoWatchedToTheEndReportsSuccessOnce()
	{
		using (var s = new GameSession())
		{
			var results = new List<bool>();
			// An ad is requested before it is shown. The show call returns true and later passes
			// its success flag to the callback, here results.Add.
			Ads.RequestAdmobAd(Ads.AdType.RewardedVideo);
			Assert.True(Ads.ShowAdmobAd(Ads.AdType.RewardedVideo, results.Add));
			s.Run("wait 2.5");
			// The callback must have fired exactly once, with true.
			Assert.Equal(new[] { true }, results);
			// A rewarded video is ready again afterwards.
			Assert.True(Ads.IsAdReady(Ads.AdType.RewardedVideo));
		}
	}

	// Interstitials shown: one loaded before (Ads.RequestInterstitial), or again after the last one closed.
	static int InterstitialsShown(GameSession s)
	{
		// The log is counted from the session's start, so the number is a running total over every
		// run in the test.
		return s.log.Count(l => l.Contains("AdMob interstitial") && l.EndsWith(": showing"));
	}

	[Fact]
	public void Job06_EndOfRun_ShowsTheResultsAddsRunGemsPaysFinishedObjectivesReportsScoresAndEveryFifthRunAnAd()
	{
		using (var s = new GameSession())
		{
			// Four seconds of flight is enough to finish the 37.5-metre objective checked below.
			s.Run("click UI/HomeMenu/play_button", "wait 4");
			Die(s);
			s.Run("click PlayCanvas/ContinueMenu/skip_button", "wait 0.5");
			RunStats run = Game.runStats;
			Assert.Equal(N(run.score), s.Text("UI/EndSessionMenu/sessionScore_text"));
			Assert.Equal(run.distance + " m", s.Text("UI/EndSessionMenu/distance_text"));
			Assert.Equal(N(run.gems), s.Text("UI/EndSessionMenu/gems_text"));
			// The first run of a fresh save always beats a highscore of 0, so the new-record label
			// is shown and the highscore becomes the run's score.
			Assert.True(s.host.FindPath("UI/EndSessionMenu/newRecord_text").activeSelf);
			Assert.Equal(run.score, Game.playerStats.highscore);
			Assert.True(s.Logged("[GooglePlay] score submitted: " + run.score + " to YOUR_LEADERBOARD_ID_BEST_SCORE"));
			// Right after skip, the gems are still 0; the run's gems and the rewards arrive during
			// the end-of-run animation waited out next.
			Assert.Equal(0, Game.playerStats.gems);

			s.Run("wait 6");
			ObjectiveStats objectives = Game.objectiveStats;
			Assert.Contains(objectives.completedObjectives, o => o.index == 2);   // travel 37.5 m in one run
			Assert.DoesNotContain(objectives.currentObjectives, o => o.index == 2);
			// Completed objectives are replaced, so there are three current objectives again.
			Assert.Equal(3, objectives.currentObjectives.Count);
			// The total is the run's gems plus the rewards of every completed objective, which
			// holds because the save started with 0 gems.
			Assert.Equal(run.gems + objectives.completedObjectives.Sum(o => o.reward), Game.playerStats.gems);

			// Runs 2 to 5 are played here. Before each restart no interstitial has shown yet, and
			// after the fifth skip exactly one has.
			for (int i = 2; i <= 5; i++)
			{
				Assert.Equal(0, InterstitialsShown(s));
				s.Run("click UI/EndSessionMenu/restart_button", "wait 0.5");
				Assert.True(Game.isPlaying && !Game.Player.dead);
				Die(s);
				s.Run("click PlayCanvas/ContinueMenu/skip_button", "wait 0.5");
			}
			Assert.Equal(1, InterstitialsShown(s));
			Assert.Equal(5, Game.playerStats.totalSessionsPlayed);
			// The two-second wait lets the interstitial close; the closed line names the ad unit
			// Ads.ANDROID_AD_IMAGE.
			s.Run("wait 2");   // the ad plays to its end and the next one loads
			Assert.True(s.Logged("AdMob interstitial " + Ads.ANDROID_AD_IMAGE + ": closed"));

			s.Run("click UI/EndSessionMenu/goHome_button", "wait 1");
			Assert.True(s.Shows(Game.UI.homeMenu));
			Assert.False(Game.isPlaying);
		}
	}

	[Fact]
	public void Job07_Pause_TheCornerOrEscapeStopsTheRunShowsBestScoreAndObjectivesMutesAsksBeforeHomeResumesAndRestarts()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button", "wait 1");
			Die(s);
			// A first short run is ended to set a highscore above 0, then a second run is started
			// so there is a best score to show on pause.
			s.Run("click PlayCanvas/ContinueMenu/skip_button", "click UI/EndSessionMenu/restart_button", "wait 1");
			int best = Game.playerStats.highscore;
			Assert.True(best > 0);

			// A short touch in the top-right corner pauses the run.
			s.Run("touch 0.95 0.95 0.1");
			Assert.True(Game.paused && s.Shows(Game.UI.pauseMenu));
			Assert.Equal(N(best), s.Text("PlayCanvas/PauseMenu/score_text"));
			// The pause menu's objective bars are bound to the same Objective objects as the
			// current list, in order.
			Assert.Same(Game.objectiveStats.currentObjectives[2], Game.UI.pauseObjectives.thirdBar.objective);
			Assert.Equal(Game.objectiveStats.currentObjectives[0].description, s.Text("PlayCanvas/PauseMenu/Objectives/first_dUIObjectiveBar/name_text"));
			int distance = Game.runStats.distance;
			Vector2 position = Game.Player.position2;
			// During a paused second, neither the distance nor the player's position changes.
			s.Run("wait 1");
			Assert.Equal(distance, Game.runStats.distance);
			Assert.Equal(position, Game.Player.position2);

			// The mute toggle both stores the setting and mutes the music source at once.
			s.Run("click PlayCanvas/PauseMenu/muteMusic_dUIToggle");
			Assert.True(Game.data.soundSettings.muteMusic);
			Assert.True(Camera.main.GetComponents<AudioSource>()[0].mute);
			// Going home asks first; answering No keeps the run paused on the pause menu.
			s.Run("click PlayCanvas/PauseMenu/homeMenu_button", "wait 0.5");
			s.Answer("No");
			Assert.True(Game.isPlaying && Game.paused && s.Shows(Game.UI.pauseMenu));

			s.Run("click PlayCanvas/PauseMenu/resume_button", "wait 1");
			Assert.False(Game.paused);
			Assert.True(Game.UI.pauseMenu.hidden);
			// After resuming, one second adds more than 10 metres.
			Assert.True(Game.runStats.distance > distance + 10);

			// Escape pauses as well as the corner touch.
			s.Run("key Escape");
			Assert.True(Game.paused && s.Shows(Game.UI.pauseMenu));
			s.Run("click PlayCanvas/PauseMenu/restart_button", "wait 0.5");
			Assert.False(Game.paused);
			// Restart begins a new run from zero, so after 0.5 seconds the distance is only
			// between 1 and 15 metres.
			Assert.InRange(Game.runStats.distance, 1, 15);
		}
	}

	// A run of that many seconds, ended by death and skip, with the end-of-run objectives animated.
	static void PlayARun(GameSession s, float seconds)
	{
		// A hidden end-session menu means the player is on the home menu, so the helper uses play;
		// otherwise it uses restart. That way it works for a first run, after going home, and back
		// to back.
		s.Run(Game.UI.endSessionMenu.hidden ? "click UI/HomeMenu/play_button" : "click UI/EndSessionMenu/restart_button", "wait " + seconds);
		Die(s);
		// Six seconds covers the end-of-run animation, during which gems and objective rewards are
		// paid.
		s.Run("click PlayCanvas/ContinueMenu/skip_button", "wait 6");
	}

	static DUI.DUIObjectiveBar[] ShownBars()
	{
		// GetComponentsInChildren skips inactive objects by default, so only the bars on the
		// current page are returned, sorted top to bottom by their anchored y.
		return Game.UI.infoMenu.completeObjectivesMenu.GetComponentsInChildren<DUI.DUIObjectiveBar>()
			.OrderByDescending(b => b.rectTransform.anchoredPosition.y).ToArray();
	}

	[Fact]
	public void Job08_Objectives_InfoMenuListsTheCurrentThreeWithTheCompletedFiveAPageAndTurnsPages()
	{
		using (var s = new GameSession())
		{
			PlayARun(s, 10);   // two completed: with the three current, one page
			s.Run("click UI/EndSessionMenu/goHome_button", "wait 1", "click UI/HomeMenu/info_button", "wait 0.5");
			// With three current and two completed objectives there are five bars, which fits on
			// one page.
			Assert.Equal("1/1", s.Text("UI/InfoMenu/pageNumber_text"));
			s.Run("click UI/back_button", "wait 0.5");
			PlayARun(s, 10);
			ObjectiveStats objectives = Game.objectiveStats;
			Assert.Equal(3, objectives.completedObjectives.Count);   // travel 150 m, 37.5 m in one run, 30 m without a hit

			s.Run("click UI/EndSessionMenu/goHome_button", "wait 1", "click UI/HomeMenu/info_button", "wait 0.5");
			// Three current plus three completed objectives make six bars; at five a page that is
			// two pages.
			Assert.Equal("1/2", s.Text("UI/InfoMenu/pageNumber_text"));
			DUI.DUIObjectiveBar[] page = ShownBars();
			// The first page lists the current objectives first, then the first two completed
			// ones, in list order.
			Assert.Equal(objectives.currentObjectives.Concat(objectives.completedObjectives.Take(2)), page.Select(b => b.objective));
			Objective first = objectives.currentObjectives[0];
			// A bar's progress label reads progress over total, both taken from its objective.
			Assert.Equal(first.GetProgress() + "/" + first.total, page[0].transform.Find("progress_dUIProgressBar/value_text").GetComponent<UnityEngine.UI.Text>().text);

			s.Run("click UI/InfoMenu/CompleteObjectivesMenu/rightSwipe_button", "wait 0.5");
			Assert.Equal("2/2", s.Text("UI/InfoMenu/pageNumber_text"));
			// The second page holds only the third completed objective.
			Assert.Equal(new[] { objectives.completedObjectives[2] }, ShownBars().Select(b => b.objective));
			s.Run("click UI/InfoMenu/CompleteObjectivesMenu/leftSwipe_button", "wait 0.5");
			Assert.Equal("1/2", s.Text("UI/InfoMenu/pageNumber_text"));
		}
	}

	// Ten million gems, the way the settings' report dialog gives them ("moneys"); back on the home menu after.
	static void GetGems(GameSession s)
	{
		int gems = Game.playerStats.gems;
		s.Run("click UI/HomeMenu/settings_button", "wait 0.5");
		s.Report("moneys");
		s.Answer("OK");
		s.Run("click UI/back_button", "wait 0.5");
		// The check is relative to the gems held before, so the helper works at any point in a
		// test.
		Assert.Equal(gems + 10000000, Game.playerStats.gems);
	}

	[Fact]
	public void Job09_Shop_ShowsTheSwipedItemBuysAndEquipsItAndTheNextRunWearsItsAttributes()
	{
		using (var s = new GameSession())
		{
			GetGems(s);
			s.Run("click UI/HomeMenu/mainMenu_button", "click UI/MainMenu/clothMenu_button", "wait 0.5");
			// Radio 1 chooses the helmet group, and one right swipe moves to the item after the
			// first.
			s.Run("click UI/ShopMenu/switch_dUIRadio 1", "click UI/ShopMenu/rightSwipe_button", "wait 0.5");
			Assert.Equal("STEEL HELMET", s.Text("UI/ShopMenu/name_text"));
			Assert.Equal(N(10000), s.Text("UI/ShopMenu/price_text"));
			ShopMenu shop = Game.UI.shopMenu;
			Assert.True(shop.attributeBar[0].enabled && !shop.attributeBar[1].enabled);
			// The first attribute bar must be two thirds of 300 units wide, 200, checked to three
			// decimal places; the second bar is turned off.
			Assert.Equal(300f * 2 / 3, shop.attributeBar[0].rectTransform.sizeDelta.x, 3);
			s.Run("click UI/ShopMenu/info_button", "wait 0.5");
			Assert.Equal("STEEL HELMET (LEVEL 1)", s.Text("UI/ShopMenu/infoPanel/text"));
			s.Run("click UI/ShopMenu/infoPanel/okay_button");

			s.Run("click UI/ShopMenu/action_dUIStateButton", "wait 0.5");
			Assert.Equal(10000000 - 10000, Game.playerStats.gems);
			// After a purchase the action button shows ACTIVATED, meaning the item is bought and
			// worn.
			Assert.Equal(DUI.DUIStateButton.State.ACTIVATED, shop.actionDUIStateButton.state);
			s.Run("click UI/ShopMenu/switch_dUIRadio 2", "click UI/ShopMenu/rightSwipe_button", "wait 0.5");
			Assert.Equal("TURBO JETPACK", s.Text("UI/ShopMenu/name_text"));
			s.Run("click UI/ShopMenu/action_dUIStateButton", "wait 0.5");
			// Together the two purchases cost 30000, so the jetpack cost 20000.
			Assert.Equal(10000000 - 30000, Game.playerStats.gems);

			// Two backs lead from the shop through the main menu to home, and play starts a run
			// wearing the new items.
			s.Run("click UI/back_button", "click UI/back_button", "wait 0.5", "click UI/HomeMenu/play_button", "wait 0.5");
			Player player = Game.Player;
			Assert.Equal("Steel helmet", player.helmet.itemName);
			Assert.Equal("Turbo jetpack", player.jetpack.itemName);
			Assert.Equal(2, player.health);   // 1 + the space suit's 1
			Assert.Equal(2, player.armor);    // the steel helmet's 2
			// The jetpack sets the passive speed level to 2, and the passive magnet level is 1.
			Assert.Equal(2, player.passiveSpeedLevel);
			Assert.Equal(1f, player.passiveMagnetLevel);
		}
	}

	/// <summary>
	/// N formats a number with "N0", meaning group separators and no decimals, using
	/// UIManager.SPACE_FORMAT_INFO. Every number label is compared through it.
	/// </summary>
	static string N(int number) { return number.ToString("N0", UIManager.SPACE_FORMAT_INFO); }

	[Fact]
	public void Job10_Skills_ABarPerSkillWithLevelAndPrice_UpgradingPaysAndRaisesIt_WithoutGemsOffersGemPacks()
	{
		using (var s = new GameSession())
		{
			GetGems(s);
			s.Run("click UI/HomeMenu/mainMenu_button", "click UI/MainMenu/skillMenu_button", "wait 0.5");
			Assert.Equal("SPEED UP", s.Text("UI/SkillMenu/skill2_bar/infopanel/name_text"));
			// The first upgrade of speed-up costs 1500, and the next one costs twice as much,
			// 3000.
			Assert.Equal(N(1500), s.Text("UI/SkillMenu/skill2_bar/infopanel/price_text"));
			Assert.Equal("0/5", s.Text("UI/SkillMenu/skill2_bar/infopanel/skill_dUIProgressBar/value_text"));
			s.Run("click UI/SkillMenu/skill2_bar/actionPanel/action_dUIStateButton", "wait 0.5");
			Assert.Equal(10000000 - 1500, Game.playerStats.gems);
			// GetSkillLevel returns 2 while the bar reads 1/5; it is one above the bar's count.
			Assert.Equal(2, Game.playerStats.GetSkillLevel(Orb.OrbType.SpeedUp));
			Assert.Equal(N(3000), s.Text("UI/SkillMenu/skill2_bar/infopanel/price_text"));
			Assert.Equal("1/5", s.Text("UI/SkillMenu/skill2_bar/infopanel/skill_dUIProgressBar/value_text"));
		}
		// This second session uses a fresh data folder, so it has no gems.
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/mainMenu_button", "click UI/MainMenu/skillMenu_button", "wait 0.5");
			s.Run("click UI/SkillMenu/skill0_bar/actionPanel/action_dUIStateButton", "wait 0.5");
			// A refused upgrade leaves the magnet skill at 1. Answering Yes to the not-enough-gems
			// dialog opens the gem offers.
			Assert.Equal(1, Game.playerStats.GetSkillLevel(Orb.OrbType.Magnet));
			Assert.StartsWith("NOT ENOUGH GEMS.", s.DialogText);
			s.Answer("Yes");
			Assert.True(s.Shows(Game.UI.inAppPurchaseMenu));
		}
	}

	[Fact]
	public void Job11_GemOffers_ListTheProductsAndABuyGoesToTheStoreWhichAnswersUnpaidSoNothingIsGiven()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/mainMenu_button", "click UI/MainMenu/getGemsMenu_button", "wait 0.5");
			Assert.Equal(N(60000), s.Text("UI/InAppPurchaseMenu/product1_button/gems_text"));
			Assert.Equal("$4.99", s.Text("UI/InAppPurchaseMenu/product1_button/price_text"));
			// The store answers that the 60000-gem pack was not paid, so an error dialog appears
			// and the gem count stays 0.
			s.Run("click UI/InAppPurchaseMenu/product1_button", "wait 0.5");
			Assert.True(s.Logged("[billing] purchase gems_60000: not paid"));
			Assert.Equal("SOMETHING WENT WRONG!", s.DialogText);
			Assert.Equal(0, Game.playerStats.gems);
		}
	}

	[Fact]
	public void Job12_Settings_VolumesLanguageVersionAndTheReportDialogsWords()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/settings_button", "wait 0.5");
			// The version label is "v. " followed by Application.version.
			Assert.Equal("v. " + Application.version, s.Text("UI/SettingsMenu/version_text"));
			s.Run("slide UI/SettingsMenu/musicVolume_slider 0.8", "slide UI/SettingsMenu/effectsVolume_slider 0.1");
			Assert.Equal(0.8f, Game.data.soundSettings.musicVolume);
			// The music slider sets both the stored setting and the music source's volume; the
			// effects slider sets the sound manager's effect volume.
			Assert.Equal(0.8f, Camera.main.GetComponents<AudioSource>()[0].volume);
			Assert.Equal(0.1f, Game.SoundManager.effectVolume);

			// One press of the language button switches the game to Russian, and labels on both
			// the settings and home menus change.
			s.Run("click UI/SettingsMenu/lang_button", "wait 0.5");
			Assert.Equal(StringLocalizator.Language.RU, Game.data.lang);
			Assert.Equal("ОТЗЫВ", s.Text("UI/SettingsMenu/report_button/label"));
			Assert.Equal("ИГРАТЬ", s.Text("UI/HomeMenu/play_button/label"));

			// An empty report is ignored: neither the input dialog nor a message dialog stays
			// open.
			s.Report("");
			Assert.True(Game.UI.inputDialog.hidden && Game.UI.dialog.hidden);
			// A plain report is logged as type 0, appended to reports.txt in the data folder, and
			// answered with a thank-you dialog in the current language.
			s.Report("the asteroids are too fast");
			Assert.True(s.Logged("[report] type 0: the asteroids are too fast"));
			Assert.Contains("the asteroids are too fast", File.ReadAllText(Path.Combine(s.dataPath, "reports.txt")));
			Assert.Equal("СПАСИБО!", s.DialogText);
			s.Answer("OK");

			// The save-reset and FPS controls stay hidden until dev mode is turned on by the
			// report word "dev" and a Yes.
			Assert.False(Game.UI.settingsMenu.resetSaveButton.gameObject.activeSelf);
			s.Report("dev");
			s.Answer("Yes");
			Assert.True(Game.playerStats.devMode);
			Assert.True(Game.UI.settingsMenu.resetSaveButton.gameObject.activeSelf && Game.UI.settingsMenu.showFPSToggle.gameObject.activeSelf);
			s.Run("click UI/SettingsMenu/showFPS_toggle");
			Assert.True(s.host.FindPath("UI/fps").activeSelf);

			// "moneys" gives exactly 10000000 gems from 0, and "reset" starts over with no gems
			// and dev mode off.
			s.Report("moneys");
			s.Answer("OK");
			Assert.Equal(10000000, Game.playerStats.gems);
			s.Report("reset");
			s.Answer("OK");
			Assert.Equal(0, Game.playerStats.gems);
			Assert.False(Game.playerStats.devMode);
		}
	}

	static StatisticMenu.Stat Stat(string name)
	{
		StatisticMenu menu = Game.UI.infoMenu.statisticMenu;
		// The search looks through the totals first, then the records, and returns the first stat
		// with a matching name. First throws if no stat has that name.
		return menu.statsTotal.Concat(menu.statsRecord).First(stat => stat.name == name);
	}

	[Fact]
	public void Job13_Statistics_ShowTheTotalsAndRecordsOfThePlayersRunsWithTimesInTheChosenLanguage()
	{
		using (var s = new GameSession())
		{
			PlayARun(s, 3);
			s.Run("click UI/EndSessionMenu/goHome_button", "wait 1", "click UI/HomeMenu/info_button", "wait 0.5");
			PlayerStats stats = Game.playerStats;
			// A single run makes the played-games count 1.
			Assert.Equal("1", Stat("Games played").valueText.text);
			Assert.Equal(N(stats.totalDistance), Stat("Distance traveled").valueText.text);
			Assert.Equal(N(stats.highscore), Stat("Best score").valueText.text);
			// A three-second run plus the delay before the continue menu gives 3 to 6 seconds in
			// space.
			Assert.InRange(stats.secondsInSpace, 3, 6);
			Assert.Equal(stats.secondsInSpace + " S.", Stat("Time in space").valueText.text);

			// After switching the language, the same seconds are shown with the Russian unit
			// instead of " S.".
			s.Run("click UI/back_button", "click UI/HomeMenu/settings_button", "click UI/SettingsMenu/lang_button");
			s.Run("click UI/back_button", "click UI/HomeMenu/info_button", "wait 0.5");
			Assert.Equal(stats.secondsInSpace + " СЕК.", Stat("Time in space").valueText.text);
		}
	}

	[Fact]
	public void Job14_SaveAndLoad_AnOldSaveFileIsMovedInOnce_PausingSaves_TheNextStartLoadsIt()
	{
		// A fresh folder with a GUID name is made by hand, so an old-style save.json can be placed
		// in it before the game starts.
		string dataPath = Path.Combine(Path.GetTempPath(), "sloth-test-" + System.Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataPath);
		string oldSave = Path.Combine(dataPath, "save.json");
		// The old save sets 4321 gems, language 0, muted music and two volumes. The assertions
		// below show that language 0 loads as Russian.
		string oldJson = "{\"lang\":0,\"playerStats\":{\"gems\":4321},\"soundSettings\":{\"muteMusic\":true,\"musicVolume\":0.3,\"effectVolume\":0.5},\"temp\":{}}";
		File.WriteAllText(oldSave, oldJson);
		using (var s = new GameSession(dataPath))
		{
			Assert.Equal(4321, Game.playerStats.gems);
			Assert.Equal(StringLocalizator.Language.RU, Game.data.lang);
			Assert.True(Camera.main.GetComponents<AudioSource>()[0].mute);
			// The old file is deleted once its contents have been moved into the new save.
			Assert.False(File.Exists(oldSave));

			s.Run("click UI/HomeMenu/settings_button", "slide UI/SettingsMenu/effectsVolume_slider 0.9");
			// Going to the background saves, including the effects volume of 0.9 set just before.
			s.Run("background");
			// A second old file, with 1 gem, is written. Because the restart still loads 4321 and
			// leaves this file in place, the old file is moved in only once.
			File.WriteAllText(oldSave, oldJson.Replace("4321", "1"));
			// quit: false restarts without a quit command, so only what the background step saved
			// can be loaded.
			s.Restart(quit: false);
			Assert.Equal(4321, Game.playerStats.gems);
			Assert.Equal(0.9f, Game.SoundManager.effectVolume);
			Assert.Equal(0.9f, s.host.FindPath("UI/SettingsMenu/effectsVolume_slider").GetComponent<UnityEngine.UI.Slider>().value);
			Assert.Equal("ИГРАТЬ", s.Text("UI/HomeMenu/play_button/label"));
			Assert.True(File.Exists(oldSave));

			s.Run("click UI/HomeMenu/play_button", "wait 1", "key Escape", "click PlayCanvas/PauseMenu/homeMenu_button", "wait 0.5");
			s.Answer("Yes");
			int distance = Game.playerStats.totalDistance;   // the run's metres, saved by going home
			// Again there is no quit, so the distance only survives if going home already saved
			// it.
			s.Restart(quit: false);
			Assert.Equal(distance, Game.playerStats.totalDistance);
		}
	}

	[Fact]
	public void Job14_SaveAndLoad_MusicMutedAtStartPlaysAtItsVolumeOnceUnmuted()
	{
		using (var s = new GameSession())
		{
			// Music is muted from the pause menu, then the session restarts with its default quit.
			s.Run("click UI/HomeMenu/play_button", "key Escape", "click PlayCanvas/PauseMenu/muteMusic_dUIToggle");
			s.Restart();
			// After the restart and a wait, the run is paused and music unmuted. The music source
			// must come back to at least the stored volume, not stay silent.
			s.Run("wait 6", "click UI/HomeMenu/play_button", "key Escape", "click PlayCanvas/PauseMenu/muteMusic_dUIToggle");
			Assert.False(Game.data.soundSettings.muteMusic);
			Assert.True(Camera.main.GetComponents<AudioSource>()[0].volume >= Game.data.soundSettings.musicVolume);
		}
	}

	/// <summary>
	/// activeSelf reads only the object's own active flag, not whether its parents are active.
	/// </summary>
	static bool Dot(GameSession s, string path) { return s.host.FindPath(path).activeSelf; }

	[Fact]
	public void Job15_Reminders_DotsShowWhileATokenOrAShopItemOrSkillCanBeAfforded()
	{
		using (var s = new GameSession())
		{
			Assert.False(Dot(s, "UI/HomeMenu/mainMenu_button/reminder_image"));
			s.Run("click UI/HomeMenu/play_button", "wait 1");
			// A collected token is the only thing that can be afforded: the gems stay under 1000,
			// so the shop and skill dots stay off while the main-menu and slot-machine dots show.
			OrbAhead(Game.OrbManager.token);
			s.Run("wait 0.2");
			Die(s);
			s.Run("click PlayCanvas/ContinueMenu/skip_button", "wait 2", "click UI/EndSessionMenu/goHome_button", "wait 1");
			Assert.Equal(1, Game.playerStats.tokens);
			Assert.True(Game.playerStats.gems < 1000);
			Assert.True(Dot(s, "UI/HomeMenu/mainMenu_button/reminder_image"));
			s.Run("click UI/HomeMenu/mainMenu_button", "wait 0.5");
			Assert.True(Dot(s, "UI/MainMenu/slotMachine_button/reminder_image"));
			Assert.False(Dot(s, "UI/MainMenu/clothMenu_button/clothMenuReminder_image"));
			Assert.False(Dot(s, "UI/MainMenu/skillMenu_button/skillMenuReminder_image"));

			s.Run("click UI/back_button", "wait 0.5");
			// With ten million gems, something in both the shop and the skills can be afforded, so
			// both dots show.
			GetGems(s);
			s.Run("click UI/HomeMenu/mainMenu_button", "wait 0.5");
			Assert.True(Dot(s, "UI/MainMenu/clothMenu_button/clothMenuReminder_image"));
			Assert.True(Dot(s, "UI/MainMenu/skillMenu_button/skillMenuReminder_image"));
		}
	}

	[Fact]
	public void Job16_OtherMenus_SurveyAfterTenRunsSlotMachineSpinsATokenGooglePlayRefusesPreviewAndBack()
	{
		using (var s = new GameSession())
		{
			s.Run("click UI/HomeMenu/play_button", "wait 1");
			// A token is collected in the first run so that the slot machine can be spun later.
			OrbAhead(Game.OrbManager.token);
			s.Run("wait 0.2");
			// Ten runs are ended by death and skip; restart is used from the second run on.
			for (int run = 1; run <= 10; run++)
			{
				if (run > 1)
					s.Run("click UI/EndSessionMenu/restart_button", "wait 0.2");
				Die(s);
				s.Run("click PlayCanvas/ContinueMenu/skip_button", "wait 0.2");
			}
			// The eleventh restart shows the difficulty survey instead of a run, and the player
			// stays dead until it is answered.
			s.Run("click UI/EndSessionMenu/restart_button", "wait 0.5");
			Assert.True(s.Shows(Game.UI.difficultySurvey));
			Assert.True(Game.Player.dead);
			// The answer is logged as a type 1 report, and then the run starts.
			s.Run("click UI/DifficultySurvey/easy_button", "wait 0.5");
			Assert.True(s.Logged("[report] type 1: difficulty: easy"));
			Assert.True(Game.isPlaying && !Game.Player.dead && Game.UI.difficultySurvey.hidden);
			Die(s);
			s.Run("click PlayCanvas/ContinueMenu/skip_button", "wait 2", "click UI/EndSessionMenu/goHome_button", "wait 1");

			s.Run("click UI/HomeMenu/mainMenu_button", "wait 0.5");
			Assert.True(s.Shows(Game.UI.mainMenu) && !Game.UI.backButton.hidden && Game.UI.homeMenu.hidden);
			s.Run("click UI/MainMenu/slotMachine_button", "wait 0.5");
			Assert.Equal("1", s.Text("UI/SlotMachine/tokens_text"));
			int gems = Game.playerStats.gems;
			s.Run("click UI/SlotMachine/spin_button");
			int prize = Game.playerStats.gems - gems;
			// One spin uses the token and pays one of three prizes, shown with the N format.
			Assert.Contains(prize, new[] { 500, 1000, 5000 });
			Assert.Equal(N(prize), s.Text("UI/SlotMachine/prize_text"));
			Assert.Equal(0, Game.playerStats.tokens);
			// With no tokens left, a second spin pays nothing.
			s.Run("click UI/SlotMachine/spin_button");
			Assert.Equal(gems + prize, Game.playerStats.gems);

			s.Run("click UI/back_button", "click UI/MainMenu/clothMenu_button", "click UI/ShopMenu/preview_button", "wait 0.5");
			Assert.True(s.Shows(s.host.FindPath("UI/PreviewMenu").GetComponent<PreviewMenu>()));
			// Three backs lead from the preview to the shop, then the main menu, then home, where
			// the back button is hidden.
			s.Run("click UI/back_button", "click UI/back_button", "click UI/back_button", "wait 0.5");
			Assert.True(s.Shows(Game.UI.homeMenu));
			Assert.True(Game.UI.backButton.hidden);

			// Signing in to Google Play is refused, which leaves an error dialog and an empty user
			// name.
			s.Run("wait 2", "click UI/HomeMenu/googlePlay_button", "click UI/GooglePlayMenu/signIn_button", "wait 0.5");
			Assert.True(s.Logged("[GooglePlay] sign-in refused"));
			Assert.StartsWith("COULDN'T LOG IN.", s.DialogText);
			Assert.Equal("", s.Text("UI/GooglePlayMenu/userName_text"));
		}
	}

	[Fact]
	public void Job17_ShareRateAndScreenshot_SendTheShareIntentWithTextAndBannerOpenTheStoreAndSaveAPicture()
	{
		using (var s = new GameSession())
		{
			string banner = Path.Combine(s.dataPath, "cosmic_sloth_banner.jpg");
			Assert.True(File.Exists(banner));   // written at the start, for the intent to name
			s.Run("click UI/HomeMenu/share_button", "wait 0.2");
			// The last logged startActivity is the share intent. It must be a SEND action carrying
			// the banner as a file stream, the share text and ShareAndRate.APP_URL.
			string intent = s.log.Last(l => l.Contains("startActivity"));
			Assert.Contains("action=android.intent.action.SEND", intent);
			Assert.Contains("android.intent.extra.STREAM=android.net.Uri.parse(\"file://" + banner + "\")", intent);
			Assert.Contains("Cosmic Sloth is pretty cool.", intent);
			Assert.Contains(ShareAndRate.APP_URL, intent);

			s.Run("click UI/HomeMenu/rate_button");
			Assert.True(s.Logged("[Application] open URL: market://details?id=com.taldetra.cosmicsloth"));
			// Pressing S saves a screenshot. The path is the part of the last screenshot log line
			// after "saved: ".
			s.Run("key S");
			string shot = s.log.Last(l => l.Contains("screenshot")).Split(new[] { "saved: " }, System.StringSplitOptions.None)[1];
			Assert.Equal(s.dataPath, Path.GetDirectoryName(shot));
			// The screenshot lands directly in the data folder, named screen followed by digits
			// and .png.
			Assert.Matches(@"^screen\d+\.png$", Path.GetFileName(shot));
			Assert.True(File.Exists(shot));
		}
	}

	// ---- the rules the jobs rest on ----

	// Opens the shop on that item of the group (the shop keeps each group's item from the last visit).
	static void OpenShopAt(GameSession s, int group, int item)
	{
		s.Run("click UI/HomeMenu/mainMenu_button", "click UI/MainMenu/clothMenu_button", "click UI/ShopMenu/switch_dUIRadio " + group);
		// The loop only swipes right until the group's selected index reaches the item. An index
		// already at or past the item, kept from a previous visit, is left as it is.
		while (Game.UI.shopMenu.selectors[group].selectedIndex < item)
			s.Run("click UI/ShopMenu/rightSwipe_button");
		s.Run("wait 0.5");
	}

	[Fact]
	public void Shop_TooFewGemsIsRefused_ABoughtItemIsWornUnequipsReequipsForFreeAndStaysBoughtAfterARestart()
	{
		using (var s = new GameSession())
		{
			// With 0 gems the purchase is refused; answering No declines the offer, and the item
			// stays unbought with the button ACTIVE.
			OpenShopAt(s, 0, 1);   // the heavy suit, 15 000
			s.Run("click UI/ShopMenu/action_dUIStateButton", "wait 0.5");
			s.Answer("No");
			Assert.Equal("HEAVY SUIT", s.Text("UI/ShopMenu/name_text"));
			Item suit = Game.ShopManager.Get(1, Item.Type.Costume);
			Assert.False(suit.purchased);
			Assert.Equal(0, Game.playerStats.gems);
			Assert.Equal(DUI.DUIStateButton.State.ACTIVE, Game.UI.shopMenu.actionDUIStateButton.state);

			s.Run("click UI/back_button", "click UI/back_button", "wait 0.5");
			GetGems(s);
			OpenShopAt(s, 0, 1);
			// Buying the suit also equips it and unequips the costume at index 0 of that type.
			s.Run("click UI/ShopMenu/action_dUIStateButton");
			Assert.True(suit.purchased && suit.equipped);
			Assert.False(Game.ShopManager.Get(0, Item.Type.Costume).equipped);
			Assert.Equal(10000000 - 15000, Game.playerStats.gems);
			// A second press unequips the suit (button INACTIVE), and a third press equips it
			// again. Neither press charges gems.
			s.Run("click UI/ShopMenu/action_dUIStateButton");
			Assert.False(suit.equipped);
			Assert.Equal(DUI.DUIStateButton.State.INACTIVE, Game.UI.shopMenu.actionDUIStateButton.state);
			s.Run("click UI/ShopMenu/action_dUIStateButton");
			Assert.True(suit.equipped);
			Assert.Equal(10000000 - 15000, Game.playerStats.gems);

			// The default restart reloads the save; the purchase, the equipped flag and the
			// balance all survive.
			s.Restart();
			suit = Game.ShopManager.Get(1, Item.Type.Costume);
			Assert.True(suit.purchased && suit.equipped);
			Assert.Equal(10000000 - 15000, Game.playerStats.gems);
			s.Run("click UI/HomeMenu/play_button", "wait 0.5");
			Assert.Same(suit, Game.Player.costume);
			Assert.Equal(3, Game.Player.health);   // 1 + the heavy suit's 2
		}
	}

	[Fact]
	public void Shop_TheBumAchievementWantsBothTheLevelTwoSuitAndHelmet()
	{
		using (var s = new GameSession())
		{
			GetGems(s);
			// Suit index 2 is bought first; that alone does not unlock the achievement.
			OpenShopAt(s, 0, 2);
			s.Run("click UI/ShopMenu/action_dUIStateButton");
			Assert.False(s.Logged("ACHIEVEMENT_ID_BUM_UNLOCKED"));
			// Two right swipes in the helmet group of a fresh session reach index 2. Buying that
			// helmet as well unlocks the achievement.
			s.Run("click UI/ShopMenu/switch_dUIRadio 1", "click UI/ShopMenu/rightSwipe_button", "click UI/ShopMenu/rightSwipe_button", "wait 0.5");
			s.Run("click UI/ShopMenu/action_dUIStateButton");
			Assert.True(s.Logged("achievement unlocked: ACHIEVEMENT_ID_BUM_UNLOCKED"));
		}
	}

	[Fact]
	public void Skills_AtTheLastLevelTheButtonIsOff_AndAnotherPressChargesNothing()
	{
		using (var s = new GameSession())
		{
			GetGems(s);
			s.Run("click UI/HomeMenu/mainMenu_button", "click UI/MainMenu/skillMenu_button", "wait 0.5");
			// skill3_bar is the heart skill's bar, as the level check against Orb.OrbType.Heart
			// below shows.
			const string heart = "UI/SkillMenu/skill3_bar/";
			// Five presses take the bar from 0/5 to 5/5, after which the button is INACTIVE.
			for (int level = 1; level <= 5; level++)
				s.Run("click " + heart + "actionPanel/action_dUIStateButton");
			Assert.Equal("5/5", s.Text(heart + "infopanel/skill_dUIProgressBar/value_text"));
			Assert.Equal(DUI.DUIStateButton.State.INACTIVE, s.host.FindPath(heart + "actionPanel/action_dUIStateButton").GetComponent<DUI.DUIStateButton>().state);
			int gems = Game.playerStats.gems;
			// A press on the inactive button neither charges gems nor opens a dialog.
			// GetSkillLevel stays at 6, one above the bar's count.
			s.Run("click " + heart + "actionPanel/action_dUIStateButton");
			Assert.Equal(gems, Game.playerStats.gems);
			Assert.Equal(6, Game.playerStats.GetSkillLevel(Orb.OrbType.Heart));
			Assert.True(Game.UI.dialog.hidden);
		}
	}

	[Fact]
	public void SaveAndLoad_GemsSkillsLanguageSoundAndObjectivesSurviveARestart()
	{
		using (var s = new GameSession())
		{
			PlayARun(s, 3);   // finishes "travel 37.5 m in one run"
			s.Run("click UI/EndSessionMenu/goHome_button", "wait 1");
			GetGems(s);
			s.Run("click UI/HomeMenu/mainMenu_button", "click UI/MainMenu/skillMenu_button",
				"click UI/SkillMenu/skill0_bar/actionPanel/action_dUIStateButton", "click UI/back_button", "click UI/back_button",
				"click UI/HomeMenu/settings_button", "click UI/SettingsMenu/lang_button", "slide UI/SettingsMenu/musicVolume_slider 0.6");
			int gems = Game.playerStats.gems;
			int[] current = Game.objectiveStats.currentObjectives.Select(o => o.index).ToArray();

			// After the default restart, every one of these settings and the objective lists must
			// load as they were left.
			s.Restart();
			Assert.Equal(gems, Game.playerStats.gems);
			Assert.Equal(2, Game.playerStats.GetSkillLevel(Orb.OrbType.Magnet));
			Assert.Equal(StringLocalizator.Language.RU, Game.data.lang);
			Assert.Equal(0.6f, Game.data.soundSettings.musicVolume);
			Assert.Equal(current, Game.objectiveStats.currentObjectives.Select(o => o.index));
			// Only objective 2 is completed, and the played-sessions count is 1.
			Assert.Equal(new[] { 2 }, Game.objectiveStats.completedObjectives.Select(o => o.index));
			Assert.Equal(1, Game.playerStats.totalSessionsPlayed);
		}
	}

	// The last session's time is written in one form for every culture (a Korean one was unreadable in en-US).
	[Fact]
	public void SaveAndLoad_ASaveWrittenUnderOneCultureLoadsUnderAnother()
	{
		using (var s = new GameSession(cultureName: "ko-KR"))
		{
			// The gems are set directly, then quit saves them under the Korean culture.
			Game.playerStats.gems = 1234;
			s.Run("quit");
			// The culture is switched before the restart, so the save is loaded under en-US.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			s.Restart(quit: false);
			Assert.Equal(1234, Game.playerStats.gems);
		}
	}

	// The inspector's reset-on-start option: the game loads, then starts over from a new save.
	[Fact]
	public void SaveAndLoad_TheResetOnStartOptionStartsOver()
	{
		using (var s = new GameSession())
		{
			GetGems(s);
			// Quit saves the ten million gems before the scene is torn down.
			s.Run("quit");
			// The scene is unloaded and Game.loaded is set back to false through its non-public
			// setter, so the game can load again.
			Scene.current.Unload();
			typeof(Game).GetProperty("loaded").GetSetMethod(true).Invoke(null, new object[] { false });
			// A new Host with its output discarded starts the game again. The private resetOnStart
			// field on Game.Main is set first, so it takes effect on this start.
			var host = new Host { output = TextWriter.Null };
			typeof(Game).GetField("resetOnStart", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game.Main, true);
			// Two seconds let the game load and then start over, so the gems are back to 0 and the
			// home menu shows.
			host.Run("wait 2");
			Assert.True(Game.loaded);
			Assert.Equal(0, Game.playerStats.gems);
			Assert.True(s.Shows(Game.UI.homeMenu));
		}
	}
}
