/*
 * Builds a two-tab window for setting up a map cycle and a bot. On the first tab, "Add map" takes
 * the Map being edited in the property grid and files it into one of three lists by its game type.
 * A 3×4 box grid holds the default time, frag, capture and replay limits for each type. "Write map
 * cycle" parses those defaults and passes the lists, the defaults and the cycle name to
 * WriteMapCycle, then shows success or the exception text in the status label. On the second tab,
 * the bot definition text is rebuilt from the grid's Bot after every property change.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace quake4setup01
{
	/// <summary>
	/// The main window: a map cycle is built from maps and defaults and written with
	/// WriteMapCycle; a bot's settings show as its definition block.
	/// </summary>
	public class MainForm : Form
	{
		/// <summary>
		/// Maps whose DM flag was set when added, in the order added. The lists are never cleared,
		/// so every write includes all maps added since the form opened.
		/// </summary>
		private ArrayList dm = new ArrayList();
		/// <summary>
		/// Maps added with TeamDm set and DM clear.
		/// </summary>
		private ArrayList tdm = new ArrayList();
		/// <summary>
		/// Maps added with both DM and TeamDm clear.
		/// </summary>
		private ArrayList ctf = new ArrayList();
		// rows deathmatch, team deathmatch, capture the flag; columns time, frag, capture, replay
		private TextBox[,] defaults = new TextBox[3, 4];
		/// <summary>
		/// Row captions for the defaults grid. The same index also names the list that addMap_Click
		/// puts a map into, so their order must match the rows of defaults.
		/// </summary>
		private static readonly string[] types = { "Deathmatch", "Team deathmatch", "Capture the flag" };

		private PropertyGrid mapGrid = new PropertyGrid();
		private ListBox mapList = new ListBox();
		private TextBox cycleName = new TextBox();
		private Label status = new Label();

		private PropertyGrid botGrid = new PropertyGrid();
		private TextBox botBlock = new TextBox();

		public MainForm()
		{
			Text = "quake4setup01";
			ClientSize = new Size(900, 480);

			TabPage mapPage = new TabPage("Map cycle");
			mapGrid.SetBounds(8, 8, 300, 400);
			// A fresh Map gives the grid something to edit before the first add.
			mapGrid.SelectedObject = new Map();
			Button addMap = new Button();
			addMap.Text = "Add map";
			addMap.SetBounds(8, 416, 100, 24);
			addMap.Click += new EventHandler(addMap_Click);
			mapList.SetBounds(320, 8, 380, 160);
			mapPage.Controls.AddRange(new Control[] { mapGrid, addMap, mapList });

			string[] limits = { "Time", "Frag", "Capture", "Replay" };
			for (int col = 0; col < 4; col++)
			{
				// Headers land at x 440, 505, 570 and 635, the same columns as the boxes below
				// them.
				AddLabel(mapPage, limits[col], 440 + col * 65, 180);
			}
			for (int row = 0; row < 3; row++)
			{
				AddLabel(mapPage, types[row], 320, 206 + row * 28);
				for (int col = 0; col < 4; col++)
				{
					// Each box starts at "0". For example, the box at row 2, column 3 sits at (440
					// + 195, 204 + 56) = (635, 260).
					defaults[row, col] = new TextBox();
					defaults[row, col].Text = "0";
					defaults[row, col].SetBounds(440 + col * 65, 204 + row * 28, 60, 24);
					mapPage.Controls.Add(defaults[row, col]);
				}
			}

			AddLabel(mapPage, "Cycle name", 320, 310);
			cycleName.SetBounds(440, 308, 150, 24);
			Button write = new Button();
			write.Text = "Write map cycle";
			write.SetBounds(600, 306, 100, 24);
			write.Click += new EventHandler(write_Click);
			status.SetBounds(320, 340, 380, 60);
			mapPage.Controls.AddRange(new Control[] { cycleName, write, status });

			TabPage botPage = new TabPage("Bot");
			botGrid.SetBounds(8, 8, 300, 430);
			botGrid.SelectedObject = new Bot();
			botGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(botGrid_PropertyValueChanged);
			botBlock.Multiline = true;
			botBlock.ReadOnly = true;
			botBlock.ScrollBars = ScrollBars.Both;
			botBlock.WordWrap = false;
			botBlock.SetBounds(320, 8, 570, 430);
			botPage.Controls.AddRange(new Control[] { botGrid, botBlock });
			// Fills the block once so it shows the initial Bot before any property has changed.
			ShowBot();

			TabControl tabs = new TabControl();
			tabs.Dock = DockStyle.Fill;
			tabs.TabPages.AddRange(new TabPage[] { mapPage, botPage });
			Controls.Add(tabs);
		}

		private void AddLabel(Control parent, string text, int x, int y)
		{
			Label label = new Label();
			label.Text = text;
			label.AutoSize = true;
			label.Location = new Point(x, y);
			parent.Controls.Add(label);
		}

		/// <summary>
		/// Returns one row of defaults as four ints in time, frag, capture, replay order. int.Parse
		/// throws FormatException on empty or non-numeric text, and write_Click catches that.
		/// </summary>
		private int[] Defaults(int row)
		{
			int[] values = new int[4];
			for (int col = 0; col < 4; col++)
			{
				values[col] = int.Parse(defaults[row, col].Text);
			}
			return values;
		}

		private void addMap_Click(object sender, EventArgs e)
		{
			Map map = (Map)mapGrid.SelectedObject;
			string type;
			// DM is tested first, so a map with both flags set goes to dm. A map with neither flag
			// set goes to ctf.
			if (map.DM)
			{
				dm.Add(map);
				type = types[0];
			}
			else if (map.TeamDm)
			{
				tdm.Add(map);
				type = types[1];
			}
			else
			{
				ctf.Add(map);
				type = types[2];
			}
			mapList.Items.Add(type + ": " + map.MapPath + " (time " + map.MapTimeLimit + ", frag " + map.MapFragLimit
				+ ", capture " + map.MapCaptureLimit + ", replay " + map.MapReplayTimes + ")");
			// Puts a new Map in the grid so the next map starts from a new Map's values.
			mapGrid.SelectedObject = new Map();
		}

		private void write_Click(object sender, EventArgs e)
		{
			try
			{
				// WriteMapCycle takes the lists in dm, tdm, ctf order but the defaults in dm, ctf,
				// tdm order, which is why the rows are read as 0, 2, 1.
				new WriteMapCycle(cycleName.Text, dm, tdm, ctf, Defaults(0), Defaults(2), Defaults(1));
				status.Text = "Map cycle written: mapcycles/" + cycleName.Text + ".adv and .mc";
			}
			catch (Exception ex)
			{
				// A bad default box throws inside Defaults, so the failure happens before
				// WriteMapCycle is ever called.
				status.Text = "Map cycle not written: " + ex.Message;
			}
		}

		private void botGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
		{
			ShowBot();
		}

		private void ShowBot()
		{
			// toString1 returns the lines of the bot's entityDef block, and assigning Lines
			// replaces the whole text.
			botBlock.Lines = ((Bot)botGrid.SelectedObject).toString1();
		}
	}
}
