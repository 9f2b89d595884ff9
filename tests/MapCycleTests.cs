/*
 * Checks two outputs. The first is that WriteMapCycle writes a script and a serialized collection
 * under mapcycles in the current directory. The second is that Bot.toString1 lays out a bot
 * definition block field by field. The map test numbers dm maps from 1, tdm maps from 11 and ctf
 * maps from 21, and uses -1 for a limit that should fall back to its type's default. It runs in a
 * fresh temporary directory and restores the working directory afterwards.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using quake4setup01;
using Xunit;

namespace Tests
{
	public class MapCycleTests
	{
		private static Map NewMap(string path, bool dm, bool teamDm, int time, int frag, int capture, int replay)
		{
			Map map = new Map();
			map.MapPath = path;
			map.DM = dm;
			map.TeamDm = teamDm;
			map.MapTimeLimit = time;
			map.MapFragLimit = frag;
			map.MapCaptureLimit = capture;
			map.MapReplayTimes = replay;
			return map;
		}

		// The four option lines written after the line that starts map n.
		private static void AssertOptions(string[] lines, int n, int time, int frag, int capture, int replay)
		{
			int at = Array.IndexOf(lines, "\t\t\tsys.setcvar( \"si_map\", map" + n + " );");
			Assert.Equal("\t\t\t\t\t\t\t\tsys.setcvar(\"si_timelimit\"," + time + ");", lines[at + 1]);
			Assert.Equal("\t\t\t\t\t\t\t\tsys.setcvar(\"si_fraglimit\"," + frag + ");", lines[at + 2]);
			Assert.Equal("\t\t\t\t\t\t\t\tsys.setcvar(\"si_capturelimit\"," + capture + ");", lines[at + 3]);
			Assert.Equal("\t\t\t\t\t\t\t\treplay_count = " + replay + ";", lines[at + 4]);
		}

		[Fact]
		public void WriteMapCycleWritesScriptAndCollection()
		{
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			// The directory is made current below, and WriteMapCycle's output is read back
			// relative to it, so this file is copied there first.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mapcycle.scriptcfg"), Path.Combine(dir, "mapcycle.scriptcfg"));
			string old = Environment.CurrentDirectory;
			Environment.CurrentDirectory = dir;
			try
			{
				ArrayList dm = new ArrayList { NewMap("mp/arena1", true, false, 15, 30, -1, 2), NewMap("mp/arena2", true, false, -1, -1, -1, -1) };
				ArrayList tdm = new ArrayList { NewMap("mp/teams1", false, true, -1, 40, 5, -1) };
				ArrayList ctf = new ArrayList { NewMap("mp/flags1", false, false, -1, -1, -1, -1) };
				// Declared in the order WriteMapCycle takes them: dm, ctf, tdm.
				int[] dmDefaults = { 10, 20, 0, 1 }, ctfDefaults = { 30, 0, 8, 3 }, tdmDefaults = { 20, 50, 0, 2 };
				new WriteMapCycle("cycle", dm, tdm, ctf, dmDefaults, ctfDefaults, tdmDefaults);

				string[] lines = File.ReadAllLines(Path.Combine("mapcycles", "cycle.adv"));
				int defs = Array.IndexOf(lines, "\t\t//map definitions//");
				Assert.Equal("\t\tstring map1 = \"mp/arena1\";", lines[defs + 1]);
				Assert.Equal("\t\tstring map2 = \"mp/arena2\";", lines[defs + 2]);
				// Slots with no map are still declared, holding an empty string.
				Assert.Equal("\t\tstring map3 = \"\";", lines[defs + 3]);
				Assert.Equal("\t\tstring map11 = \"mp/teams1\";", lines[defs + 11]);
				Assert.Equal("\t\tstring map21 = \"mp/flags1\";", lines[defs + 21]);
				Assert.Equal("\t\tstring map30 = \"\";", lines[defs + 30]);
				// map1 keeps 15, 30 and 2 but has capture -1, so it gets the dm capture default of
				// 0.
				AssertOptions(lines, 1, 15, 30, 0, 2);
				AssertOptions(lines, 2, 10, 20, 0, 1);
				// map11 has time -1 and replay -1, so it takes 20 and 2 from tdmDefaults, and
				// keeps its own frag 40 and capture 5.
				AssertOptions(lines, 11, 20, 40, 5, 2);
				// map21 is all -1, so every value comes from ctfDefaults {30, 0, 8, 3}.
				AssertOptions(lines, 21, 30, 0, 8, 3);
				// An unused slot gets an options comment line, while a used slot such as map1 gets
				// the setcvar lines instead.
				Assert.Contains("\t\t\t//map3 options//", lines);
				Assert.Contains("\t\t\t//map22 options//", lines);
				Assert.DoesNotContain("\t\t\t//map1 options//", lines);

				mycollection saved;
				using (FileStream fs = File.OpenRead(Path.Combine("mapcycles", "cycle.mc")))
					saved = (mycollection)new BinaryFormatter().Deserialize(fs);
				Assert.Equal(new[] { "mp/arena1", "mp/arena2" }, new[] { ((Map)saved.dm[0]).MapPath, ((Map)saved.dm[1]).MapPath });
				Assert.Equal(40, ((Map)Assert.Single(saved.tdm)).MapFragLimit);
				Assert.Equal("mp/flags1", ((Map)Assert.Single(saved.ctf)).MapPath);
				// The defaults arrays must come back in their own fields even though they were
				// passed in dm, ctf, tdm order.
				Assert.Equal(dmDefaults, saved.dmdef);
				Assert.Equal(tdmDefaults, saved.tdmdef);
				Assert.Equal(ctfDefaults, saved.ctfdef);
			}
			finally
			{
				Environment.CurrentDirectory = old;
			}
		}

		[Fact]
		public void BotDefinitionBlock()
		{
			Bot bot = new Bot();
			bot.BotConsoleName = "Alpha";
			bot.BotIngameName = "Alpha One";
			bot.BotModelName = "\t\"model\"\t\"model_alpha\"";
			bot.BotRailColor = "1 0 0";
			bot.BotRailGunPriority = 9;
			bot.BotGauntletPriority = 1;
			bot.AimAccuracy = 4;

			// The block has 20 lines. The console name goes into the entityDef name, the model
			// line is copied unchanged, and values are tab-aligned in quotes.
			string[] block = bot.toString1();
			Assert.Equal("entityDef bot_sabot_Alpha {", block[0]);
			Assert.Equal("\t\"ui_name\"\t\t\t\t\t\t\t\t\t\t\"Alpha One\"", block[2]);
			Assert.Equal(bot.BotModelName, block[3]);
			Assert.Equal("\t\"priority_weapon_gauntlet\"\t\t\t\t\t\t\"1\"", block[5]);
			// The machine gun priority was never set, so a new Bot writes 0.
			Assert.Equal("\t\"priority_weapon_machinegun\"\t\t\t\t\t\"0\"", block[6]);
			Assert.Equal("\t\"priority_weapon_railgun\"\t\t\t\t\t\t\"9\"", block[12]);
			Assert.Equal("\t\"aim_accuracy\"\t\t\t\t\t\t\t\t\t\"4\"", block[16]);
			Assert.Equal("\t\"ui_hitscanTint\"\t\t\t\t\t\t\t\t\t\"1 0 0\"", block[18]);
			Assert.Equal("}", block[19]);
		}
	}
}
