/*
 * Checks, in the test's own process, that switching the sub scene from Option to Setting swaps
 * their objects while the same MenuManager lives on, and that unloading an additive Ranking
 * overlay raises OnSceneResume with its name and leaves Setting live.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	/// <summary>The rule the screens rest on: a sub scene switch keeps the menu, and closing an overlay returns to the scene underneath.</summary>
	[Collection("Engine")]
	public class SceneSwitchTests
	{
		[Fact]
		public void SubSceneKeepsTheMenuAndClosingAnOverlayResumesTheSceneUnderneath()
		{
			// Saved data goes to a fresh temporary folder, so no earlier run's state is read.
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-test-").FullName);
			Engine.Reset();
			GameManager.instance.ChangeSubScene("Option");
			Engine.Settle();
			MenuManager menu = MenuManager.instance;
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<OptionScene>());

			GameManager.instance.ChangeSubScene("Setting");
			Engine.Settle();
			Assert.Null(UnityEngine.Object.FindObjectOfType<OptionScene>());
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<SettingScene>());
			// It must be the very same instance: the menu was kept, not rebuilt.
			Assert.Same(menu, MenuManager.instance);
			Assert.Equal("Setting", GameManager.instance.currentSubScene);

			string resumed = null;
			// The handler is subscribed before the overlay loads, so the resume fired on unloading
			// it is caught.
			GameManager.instance.OnSceneResume += name => resumed = name;
			GameManager.instance.AdditiveSecne("Ranking");
			Engine.Settle();
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<Ranking.RankingScene>());
			GameManager.instance.UnloadScene("Ranking");
			Engine.Settle();
			Assert.Equal("Ranking", resumed);
			Assert.Null(UnityEngine.Object.FindObjectOfType<Ranking.RankingScene>());
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<SettingScene>());
			Engine.Reset();
		}
	}
}
