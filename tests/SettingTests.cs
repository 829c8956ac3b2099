/*
 * Checks the settings panel: choices made there are stored in the Setting table and come back
 * after a restart, and sound off silences every tap. The audio manager's pause and stop reach
 * every playing source except the one playing the BGM clip.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingTests
{
	[Fact]
	public void SettingsChosenInThePanelAreSavedAndComeBackAfterARestart()
	{
		using (Driver d = new Driver())
		{
			d.Do("Setting");
			Assert.Contains("Sound=btn_sound_off; Level0=btn_level0_on; Level1=btn_level1_off", d.Screen);
			// Turns sound off and picks level 2, board 3 and stones 2.
			d.Do("Sound", "Level2", "Board3", "Stone2", "Close");

			SQLiteDB db = new SQLiteDB();
			db.Open(Path.Combine(d.DataDir, "GiboList.sqlite"));
			SQLiteQuery q = new SQLiteQuery(db, "select * from Setting where No=1");
			Assert.True(q.Step());
			// Row No=1 holds sound, level, board and stone.
			Assert.Equal(new[] { 0, 2, 3, 2 }, new[] { q.GetInteger("GameSound"), q.GetInteger("GameLevel"), q.GetInteger("GameBoard"), q.GetInteger("GameStone") });
			q.Release();
			db.Close();

			d.Restart();
			GameDataManager data = GameDataManager.Instance;
			Assert.Equal(new[] { 0, 2, 3, 2 }, new[] { data.gameSound, data.gameLevel, data.gameBoard, data.gameStone });
			d.Do("Setting");
			Assert.Contains("Sound=btn_sound_on; Level0=btn_level0_off; Level1=btn_level1_off; Level2=btn_level2_on; "
				+ "Board0=btn_board0_off; Board1=btn_board1_off; Board2=btn_board2_off; Board3=btn_board3_on; "
				+ "Stone0=btn_stone0_off; Stone1=btn_stone1_off; Stone2=btn_stone2_on", d.Screen);
			d.Do("Close", "TwoPlay");
			// A two-player game uses the chosen board texture and stones.
			Assert.Contains("Board texture board3, stones Stone2", d.Screen);
		}
	}

	[Fact]
	public void SoundOffSilencesTapsAndSoundOnPlaysTheClick()
	{
		using (Driver d = new Driver())
		{
			d.Do("Setting", "Sound", "Close");
			// Played sounds appear on the screen as lines with "sound "; none may show while sound
			// is off.
			Assert.DoesNotContain("sound ", d.Screen);
			foreach (string tap in new[] { "TwoPlay", "e2", "e4" })
				Assert.DoesNotContain("sound ", d.Do(tap));
			d.Do("Back", "Ok", "Setting", "Sound", "Close");
			// Turning sound back on plays the menu click before the panel closes.
			Assert.Contains("sound menu; closed SettingMenu", d.Screen);
		}
	}

	[Fact]
	public void StopAndPauseReachEverySoundButTheBgm()
	{
		using (Driver d = new Driver())
		{
			AudioManager audio = AudioManager.Instance;
			audio.PlaySound(new AudioClip { name = "BGM", length = 10 });
			audio.PlaySound(AudioManager.SND_CLICK);
			audio.PlaySound(AudioManager.SND_PUTSTONE);
			Engine.Tick();
			AudioSource[] sources = audio.gameObject.GetComponents<AudioSource>();
			AudioSource bgm = sources.Single(s => s.clip.name == "BGM");
			AudioSource[] others = sources.Where(s => s != bgm).ToArray();
			Assert.Equal(2, others.Length);

			audio.PauseSound(true);
			Assert.True(bgm.isPlaying);
			Assert.All(others, s => Assert.False(s.isPlaying));
			float paused = others[0].time;
			Engine.Tick();
			audio.PauseSound(false);
			Assert.All(others, s => Assert.True(s.isPlaying));
			// A paused source's time must not move across the tick; it is compared to three
			// decimal places once the source plays again.
			Assert.Equal(paused, others[0].time, 3);

			audio.StopSound();
			Assert.True(bgm.isPlaying);
			Assert.All(others, s => Assert.False(s.isPlaying));
		}
	}
}
