// Job 18 (Local.__, LocalizedTime, SwitchLang) and the localization fallback rule, through the game's Local.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Lang = StringLocalizator.Language;

public class LocalizationTests
{
	const string PlayLabel = "UI/HomeMenu/play_button/label";

	[Fact]
	public void Local_TranslatesFormatsTimesAndSwitchesLanguageForGood()
	{
		using (var s = new GameSession())
		{
			Host host = s.host;
			Local.currentLang = Lang.RU;
			// By default __ upper-cases the translation; passing false returns it as stored.
			Assert.Equal("ИГРАТЬ", Local.__("Play"));
			Assert.Equal("Играть", Local.__(" p LAY", false));   // the key ignores case and spaces
			// Text with no entry comes back as the original, upper-cased unless false is passed.
			Assert.Equal("NO SUCH TEXT", Local.__("No such text"));
			Assert.Equal("No such text", Local.__("No such text", false));

			// The RU formats spell ЧAС and MИН with a Latin A and M, as the code does.
			Assert.Equal("1 \u0427A\u0421 2 M\u0418\u041D 5 \u0421\u0415\u041A", Local.LocalizedTime(3725));
			Assert.Equal("2 M\u0418\u041D 5 \u0421\u0415\u041A", Local.LocalizedTime(125));
			Assert.Equal("42 \u0421\u0415\u041A.", Local.LocalizedTime(42));
			Local.currentLang = Lang.EN;
			Assert.Equal("1 H 2 M 5 S", Local.LocalizedTime(3725));
			Assert.Equal("2 M 5 S", Local.LocalizedTime(125));
			Assert.Equal("42 S.", Local.LocalizedTime(42));

			// Labels are filled from the current language (EN here) before the switch, so the
			// switch is seen to relabel text already on screen.
			Local.LocalizeAll();
			Text play = host.FindPath(PlayLabel).GetComponent<Text>();
			Assert.Equal("PLAY", play.text);
			// From EN, SwitchLang moves to RU, relabels every text and stores the choice in
			// Game.data.lang.
			Local.SwitchLang();
			Assert.Equal(Lang.RU, Local.currentLang);
			Assert.Equal("ИГРАТЬ", play.text);
			Assert.Equal("УСКОРЕНИЕ", host.FindPath("UI/SkillMenu/skill2_bar/infopanel/name_text").GetComponent<Text>().text);   // panels too
			Assert.Equal(Lang.RU, Game.data.lang);

			// The language was saved: the next start comes up in Russian.
			host.scene.Unload();
			// Set back to EN so that RU after the restart can only come from the saved language.
			Local.currentLang = Lang.EN;
			s.Restart(quit: false);
			host = s.host;
			Assert.Equal(Lang.RU, Local.currentLang);
			Assert.Equal("ИГРАТЬ", host.FindPath(PlayLabel).GetComponent<Text>().text);
		}
	}

	// Rule: a known string with no translation for the language falls back to its original (and warns in debug).
	[Fact]
	public void Local_StringWithoutTranslationForTheLanguage_FallsBackToOriginal()
	{
		using (new GameSession(startWait: 0))
		{
			var go = new GameObject("Local");
			Local local = go.AddComponent<Local>();
			local.jsonData = new TextAsset("{\"list\":[{\"original\":\"Only in Russian\",\"translations\":[{\"text\":\"Только по-русски\",\"lang\":0}]}]}");
			// Debug is on so the missing translation is logged as a warning.
			local.debug = true;
			Scene.Load(go);
			local.Init();

			var logged = new List<string>();
			System.Action<string> listen = logged.Add;
			// Removed in finally so a failed assert does not leave the listener on Debug.logged
			// for later tests.
			Debug.logged += listen;
			try
			{
				Assert.Equal("ТОЛЬКО ПО-РУССКИ", Local.__("Only in Russian", Lang.RU));
				Assert.Equal("ONLY IN RUSSIAN", Local.__("Only in Russian", Lang.EN));
				Assert.Equal("Only in Russian", Local.__("Only in Russian", Lang.EN, false));
			}
			finally { Debug.logged -= listen; }
			Assert.Contains(logged, line => line.Contains("does not have translation for language: EN"));
		}
	}
}
