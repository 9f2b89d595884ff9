/*
 * Builds a game map-cycle script and a saved copy of the map selection from three lists of maps,
 * one per game mode. The constructor copies the lists and per-mode default limits, then at once
 * runs readDefault and writenew in that order. readDefault walks the template mapcycle.scriptcfg
 * and collects output lines in mapcycle, filling in map paths and per-map limits at marker lines.
 * writenew writes those lines to mapcycles/<name>.adv, then serializes the lists and defaults to
 * mapcycles/<name>.mc. Both paths are relative to the working directory.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Xml.XPath;
using System.IO;
using Microsoft.Win32;
using System.Runtime.Serialization.Formatters.Binary;


namespace quake4setup01
{
	public class WriteMapCycle
	{
		private string fileName;
		private string collectionFileName;

		/// <summary>
		/// The lists of Map objects for each mode, in slot order; each supplies at most ten slots
		/// in the script.
		/// </summary>
		private ArrayList dm = new ArrayList();
		private ArrayList tdm = new ArrayList();
		private ArrayList ctf = new ArrayList();
		/// <summary>
		/// Default limit arrays, indexed 0 time, 1 frag, 2 capture, 3 replay, as read by
		/// setOptions.
		/// </summary>
		private int[] dmdef;
		private int[] tdmdef;
		private int[] ctfdef;

		/// <summary>
		/// Lines of the output script, built up by readDefault and written out in this order by
		/// writenew.
		/// </summary>
		private ArrayList mapcycle = new ArrayList();
		/// <summary>
		/// Scratch values set by setOptions and read by addMapOptions, so addMapOptions must always
		/// follow a setOptions call for the same map.
		/// </summary>
		private int time;
		private int frag;
		private int capture;
		private int replay;

		private StreamReader reader = null;
		private StreamWriter writer = null;
		private GroupBox defaults = new GroupBox();

		/// <summary>
		/// The signature takes the CTF defaults before the team deathmatch defaults, so callers
		/// must pass them in that order. All the work, including both file writes, happens inside
		/// this constructor.
		/// </summary>
		public WriteMapCycle(string filename, ArrayList deathm, ArrayList teamdm, ArrayList capturetf, int[] dmDefaults, int[] ctfDefaults, int[] tdmDefaults)
		{
			foreach (Map dmmap in deathm)
			{
				dm.Add(dmmap);
			}
			foreach (Map tdmmap in teamdm)
			{
				tdm.Add(tdmmap);
			}
			foreach (Map ctfmap in capturetf)
			{
				ctf.Add(ctfmap);
			}
			dmdef = dmDefaults;
			tdmdef = tdmDefaults;
			ctfdef = ctfDefaults;

			// Both output files share one base name and differ only by extension.
			fileName = "mapcycles/" + filename + ".adv";
			collectionFileName = "mapcycles/" + filename + ".mc";
			readDefault();
			writenew();
		}

		private void readDefault()
		{
			// Starts from an empty list, so output never holds lines from an earlier run.
			mapcycle = new ArrayList();
			reader = new StreamReader("mapcycle.scriptcfg");
			string line = reader.ReadLine();

			while (line != null)
			{
				
				// The marker line itself is kept, and then exactly 30 declarations follow it:
				// slots 1 to 10 come from dm, slots 11 to 20 from tdm, and slots 21 to 30 from
				// ctf.
				if (line.IndexOf("//map definitions//") != -1)
				{
					mapcycle.Add(line);
					for (int i = 1; i < 31; i++)
					{
						if (i < 11)
						{
							try
							{
							// A slot past the end of its list throws, and the catch writes an
							// empty path instead. For example, with three deathmatch maps, map1 to
							// map3 get paths and map4 to map10 get "".
							mapcycle.Add("\t\tstring map" + i + " = \""+ ((Map)dm[i-1]).MapPath + "\";");
							}
							catch
							{
								mapcycle.Add("\t\tstring map" + i + " = \"\";");
							}
						}
						else if (i > 10 && i < 21)
						{
							try
							{
							mapcycle.Add("\t\tstring map" + i + " = \""+ ((Map)tdm[i-11]).MapPath + "\";");
							}
							catch
							{
								mapcycle.Add("\t\tstring map" + i + " = \"\";");
							}
						}
						else if (i > 20)
						{
							try
							{
							mapcycle.Add("\t\tstring map" + i + " = \""+ ((Map)ctf[i-21]).MapPath + "\";");
							}
							catch
							{
								mapcycle.Add("\t\tstring map" + i + " = \"\";");
							}
						}
					}
				}
				else if (line.IndexOf("//map1 options//") != -1 && dm.Count > 0)
				{
					setOptions((Map)dm[0]);
					addMapOptions();
				}
				else if (line.IndexOf("//map2 options//") != -1 && dm.Count > 1)
				{
					setOptions((Map)dm[1]);
					addMapOptions();
				}
				else if (line.IndexOf("//map3 options//") != -1 && dm.Count > 2)
				{
					setOptions((Map)dm[2]);
					addMapOptions();
				}
				else if (line.IndexOf("//map4 options//") != -1 && dm.Count > 3)
				{
					setOptions((Map)dm[3]);
					addMapOptions();
				}
				else if (line.IndexOf("//map5 options//") != -1 && dm.Count > 4)
				{
					setOptions((Map)dm[4]);
					addMapOptions();
				}
				else if (line.IndexOf("//map6 options//") != -1 && dm.Count > 5)
				{
					setOptions((Map)dm[5]);
					addMapOptions();
				}
				else if (line.IndexOf("//map7 options//") != -1 && dm.Count > 6)
				{
					setOptions((Map)dm[6]);
					addMapOptions();
				}
				else if (line.IndexOf("//map8 options//") != -1 && dm.Count > 7)
				{
					setOptions((Map)dm[7]);
					addMapOptions();
				}
				else if (line.IndexOf("//map9 options//") != -1 && dm.Count > 8)
				{
					setOptions((Map)dm[8]);
					addMapOptions();
				}
				else if (line.IndexOf("//map10 options//") != -1 && dm.Count > 9)
				{
					setOptions((Map)dm[9]);
					addMapOptions();
				}
				else if (line.IndexOf("//map11 options//") != -1 && tdm.Count > 0)
				{
					setOptions((Map)tdm[0]);
					addMapOptions();
				}
				else if (line.IndexOf("//map12 options//") != -1 && tdm.Count > 1)
				{
					setOptions((Map)tdm[1]);
					addMapOptions();
				}
				else if (line.IndexOf("//map13 options//") != -1 && tdm.Count > 2)
				{
					setOptions((Map)tdm[2]);
					addMapOptions();
				}
				else if (line.IndexOf("//map14 options//") != -1 && tdm.Count > 3)
				{
					setOptions((Map)tdm[3]);
					addMapOptions();
				}
				else if (line.IndexOf("//map15 options//") != -1 && tdm.Count > 4)
				{
					setOptions((Map)tdm[4]);
					addMapOptions();
				}
				else if (line.IndexOf("//map16 options//") != -1 && tdm.Count > 5)
				{
					setOptions((Map)tdm[5]);
					addMapOptions();
				}
				else if (line.IndexOf("//map17 options//") != -1 && tdm.Count > 6)
				{
					setOptions((Map)tdm[6]);
					addMapOptions();
				}
				else if (line.IndexOf("//map18 options//") != -1 && tdm.Count > 7)
				{
					setOptions((Map)tdm[7]);
					addMapOptions();
				}
				else if (line.IndexOf("//map19 options//") != -1 && tdm.Count > 8)
				{
					setOptions((Map)tdm[8]);
					addMapOptions();
				}
				else if (line.IndexOf("//map20 options//") != -1 && tdm.Count > 9)
				{
					setOptions((Map)tdm[9]);
					addMapOptions();
				}
				else if (line.IndexOf("//map21 options//") != -1 && ctf.Count > 0)
				{
					setOptions((Map)ctf[0]);
					addMapOptions();
				}
				else if (line.IndexOf("//map22 options//") != -1 && ctf.Count > 1)
				{
					setOptions((Map)ctf[1]);
					addMapOptions();
				}
				else if (line.IndexOf("//map23 options//") != -1 && ctf.Count > 2)
				{
					setOptions((Map)ctf[2]);
					addMapOptions();
				}
				else if (line.IndexOf("//map24 options//") != -1 && ctf.Count > 3)
				{
					setOptions((Map)ctf[3]);
					addMapOptions();
				}
				else if (line.IndexOf("//map25 options//") != -1 && ctf.Count > 4)
				{
					setOptions((Map)ctf[4]);
					addMapOptions();
				}
				else if (line.IndexOf("//map26 options//") != -1 && ctf.Count > 5)
				{
					setOptions((Map)ctf[5]);
					addMapOptions();
				}
				else if (line.IndexOf("//map27 options//") != -1 && ctf.Count > 6)
				{
					setOptions((Map)ctf[6]);
					addMapOptions();
				}
				else if (line.IndexOf("//map28 options//") != -1 && ctf.Count > 7)
				{
					setOptions((Map)ctf[7]);
					addMapOptions();
				}
				else if (line.IndexOf("//map29 options//") != -1 && ctf.Count > 8)
				{
					setOptions((Map)ctf[8]);
					addMapOptions();
				}
				else if (line.IndexOf("//map30 options//") != -1 && ctf.Count > 9)
				{
					setOptions((Map)ctf[9]);
					addMapOptions();
				}
				else
				{
					mapcycle.Add(line);
				}
				line = reader.ReadLine();
			}

			reader.Close();
		}

		/// <summary>
		/// Picks the effective limits for one map. A value of -1 means "use the mode default",
		/// taken from the array that matches the map's mode. DM wins over TeamDm if both are set,
		/// and a map with neither flag uses the CTF defaults. For example, MapTimeLimit -1 on a
		/// TeamDm map gives time = tdmdef[0], while MapTimeLimit 15 gives 15.
		/// </summary>
		private void setOptions(Map map)
		{
			if (map.MapTimeLimit == -1)
			{
				if (map.DM == true)
				{
					time = dmdef[0];					
				}
				else if (map.TeamDm == true)
				{
					time = tdmdef[0];					
				}
				else
				{
					time = ctfdef[0];					
				}
			}
			else
			{
				time = map.MapTimeLimit;				
			}

			if (map.MapFragLimit == -1)
			{
				if (map.DM == true)
				{
					frag = dmdef[1];					
				}
				else if (map.TeamDm == true)
				{
					frag = tdmdef[1];					
				}
				else
				{
					frag = ctfdef[1];					
				}
			}
			else
			{
				frag = map.MapFragLimit;				
			}

			if (map.MapCaptureLimit == -1)
			{
				if (map.DM == true)
				{
					capture = dmdef[2];					
				}
				else if (map.TeamDm == true)
				{
					capture = tdmdef[2];					
				}
				else
				{
					capture = ctfdef[2];					
				}
			}
			else
			{
				capture = map.MapCaptureLimit;
			}

			if (map.MapReplayTimes == -1)
			{
				if (map.DM == true)
				{
					replay = dmdef[3];
				}
				else if (map.TeamDm == true)
				{
					replay = tdmdef[3];
				}
				else
				{
					replay = ctfdef[3];
				}
			}
			else
			{
				replay = map.MapReplayTimes;
			}
		}

		/// <summary>
		/// Writes the four option lines using whatever time, frag, capture and replay values the
		/// last setOptions call left behind.
		/// </summary>
		private void addMapOptions()
		{
			mapcycle.Add("\t\t\t\t\t\t\t\tsys.setcvar(\"si_timelimit\"," + time + ");");
			mapcycle.Add("\t\t\t\t\t\t\t\tsys.setcvar(\"si_fraglimit\"," + frag + ");");
			mapcycle.Add("\t\t\t\t\t\t\t\tsys.setcvar(\"si_capturelimit\"," + capture + ");");
			mapcycle.Add("\t\t\t\t\t\t\t\treplay_count = " + replay + ";");
		}

		private void writenew()
		{
			// CreateDirectory does nothing if the folder already exists. File.CreateText then
			// overwrites any earlier .adv file of the same name.
			Directory.CreateDirectory("mapcycles");
			writer = File.CreateText(fileName);

			foreach (string line in mapcycle)
			{
				writer.WriteLine(line);
			}

			writer.Close();
			// The .mc file is written only after the script file has been closed.
			writearraylist();
		}

			private void writearraylist()
			{
				// The lists are passed in the order dm, ctf, tdm, but the defaults in the order
				// dm, tdm, ctf.
				mycollection collection = new mycollection(dm, ctf, tdm, dmdef, tdmdef, ctfdef);			

			// File.Create overwrites an existing .mc file. BinaryFormatter requires that
			// mycollection and the Map objects it holds can be serialized.
			Stream MyFileStream = File.Create(collectionFileName);
			BinaryFormatter myBinaryFormat = new BinaryFormatter();
			myBinaryFormat.Serialize(MyFileStream,collection);
			MyFileStream.Close();
			}
	}
}
