/*
 * Tests YesNoTrackBar's painting, mouse handling and property rules. MouseBar feeds mouse messages
 * to the control's own WndProc, and RedSpan finds where the red tracker shows along the middle
 * line of a rendered bar. The painting cases compare that span with the expected tracker start.
 * The click and drag case traces how a pixel position turns into a Value. The remaining facts
 * check clamping and the exceptions on bad range, orientation and tracker size settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using YesNoControls;
using Xunit;

namespace Tests
{
	public class YesNoTrackBarTests
	{
		// Sends mouse messages through the control's own WndProc.
		private class MouseBar : YesNoTrackBar
		{
			public void Send(int msg, Point p)
			{
				// The message ids are the standard left-button-down (0x201), left-button-up
				// (0x202) and mouse-move (0x200) messages. Their lParam packs y into the high 16
				// bits and x into the low 16.
				Message m = Message.Create(Handle, msg, IntPtr.Zero, (IntPtr)((p.Y << 16) | p.X));
				WndProc(ref m);
			}
		}

		private static YesNoTrackBar NewBar(Orientations orientation, CornerStyles corners, Poles maxSide)
		{
			// Always a MouseBar, so ClickAndDragMoveTrackerAndValue can cast it and send messages.
			YesNoTrackBar bar = new MouseBar();
			bar.BarOrientation = orientation;
			bar.ControlCornerStyle = corners;
			bar.MaximumValueSide = maxSide;
			bar.Maximum = 10;
			bar.BarColor = Color.White;
			bar.TrackerColor = Color.Red;
			return bar;
		}

		// The first and last place along the bar's middle line where the tracker's red shows.
		private static int[] RedSpan(YesNoTrackBar bar)
		{
			Bitmap bitmap = RoundPanelTests.Render(bar);
			bool vertical = bar.BarOrientation == Orientations.Vertical;
			int length = vertical ? bar.Height : bar.Width, first = -1, last = -1;
			for (int i = 0; i < length; i++)
			{
				Color c = vertical ? bitmap.GetPixel(bar.Width / 2, i) : bitmap.GetPixel(i, bar.Height / 2);
				// The loose thresholds also count blended edge pixels as red. If no pixel
				// qualifies, both ends stay -1.
				if (c.R > 150 && c.G < 90 && c.B < 90)
				{
					if (first < 0)
						first = i;
					last = i;
				}
			}
			return new[] { first, last };
		}

		[Theory]
		[InlineData(Orientations.Horizontal, CornerStyles.Square, Poles.Right, 28)]
		[InlineData(Orientations.Horizontal, CornerStyles.Rounded, Poles.Left, 100)]
		[InlineData(Orientations.Vertical, CornerStyles.Square, Poles.Top, 108)]
		[InlineData(Orientations.Vertical, CornerStyles.Rounded, Poles.Bottom, 26)]
		public void PaintsTrackerWhereValueSays(Orientations orientation, CornerStyles corners, Poles maxSide, int trackerStart)
		{
			YesNoTrackBar bar = NewBar(orientation, corners, maxSide);
			bar.Value = 2;

			int[] red = RedSpan(bar);
			// The span's midpoint must lie within 1 pixel of the expected tracker midpoint for
			// Value 2 of 10.
			Assert.InRange((red[0] + red[1]) / 2 - (trackerStart + bar.TrackerSize / 2), -1, 1);
			// Blending can trim up to 4 pixels off the ends, but the span is never longer than
			// TrackerSize.
			Assert.InRange(red[1] - red[0], bar.TrackerSize - 4, bar.TrackerSize);
			// Samples the side away from the tracker: at 120 when the tracker sits near the start,
			// otherwise at 30.
			int far = trackerStart < 60 ? 120 : 30;
			Color barPixel = RoundPanelTests.Render(bar).GetPixel(orientation == Orientations.Vertical ? bar.Width / 2 : far, orientation == Orientations.Vertical ? far : bar.Height / 2);
			Assert.True(barPixel.R > 200 && barPixel.G > 200 && barPixel.B > 200);
		}

		[Theory]
		[InlineData(Orientations.Horizontal, Poles.Left)]
		[InlineData(Orientations.Vertical, Poles.Top)]
		public void ClickAndDragMoveTrackerAndValue(Orientations orientation, Poles maxSide)
		{
			MouseBar bar = (MouseBar)NewBar(orientation, CornerStyles.Square, maxSide);
			Func<int, Point> at = along => orientation == Orientations.Vertical ? new Point(12, along) : new Point(along, 12);
			int scrolls = 0, changes = 0, seen = -1;
			bar.Scroll += delegate { scrolls++; };
			bar.ValueChanged += delegate { changes++; seen = bar.Value; };
			// Draws the bar once before any message, so the messages act on a bar that has already
			// been painted.
			RedSpan(bar);

			// A click near the maximum end: the tracker stops at the one-pixel margin.
			bar.Send(0x201, at(5));
			// The maximum side is Left or Top, so a click at 5 sets Value to 10. It raises Scroll
			// and ValueChanged once each.
			bar.Send(0x202, at(5));
			Assert.Equal(10, seen);
			Assert.Equal(1, scrolls);
			Assert.Equal(1, changes);
			// The first red pixel is one past the tracker's start, hence the minus 1.
			Assert.Equal(1, RedSpan(bar)[0] - 1);

			// Grabbed 7 pixels in and dropped at 80: the tracker starts at 73, 72 of 133 steps.
			bar.Send(0x201, at(8));
			bar.Send(0x200, at(80));
			bar.Send(0x202, at(80));
			// 8 − 1 = 7 pixels into the tracker, dropped at 80, gives a start of 73. That is 73 −
			// 1 = 72 steps from the maximum end, so Value = 10 − 720 / 133 = 10 − 5 = 5 in integer
			// division.
			Assert.Equal(10 - 72 * 10 / 133, seen);
			Assert.Equal(2, scrolls);
			Assert.Equal(2, changes);
			Assert.Equal(73, RedSpan(bar)[0] - 1);

			// Without the button the tracker stays.
			bar.Send(0x200, at(120));
			Assert.Equal(2, changes);
			// A move with no button down leaves Value at the 5 set by the drag.
			Assert.Equal(5, bar.Value);
		}

		[Fact]
		public void RangeRulesKeepValueBetweenMinimumAndMaximum()
		{
			YesNoTrackBar bar = new YesNoTrackBar();
			bar.Maximum = 10;
			bar.Value = 99;
			// Out-of-range values are clamped, not refused.
			Assert.Equal(10, bar.Value);
			bar.Value = -5;
			Assert.Equal(0, bar.Value);
			// Minimum must stay below Maximum: 10 equals Maximum, and 0 for Maximum equals
			// Minimum, so both throw.
			Assert.Throws<ArgumentException>(() => bar.Minimum = 10);
			Assert.Throws<ArgumentException>(() => bar.Maximum = 0);

			bar.Value = 8;
			bar.Maximum = 7;
			// Narrowing the range pulls the current Value inside it.
			Assert.Equal(7, bar.Value);
			bar.Value = 3;
			bar.Minimum = 5;
			Assert.Equal(5, bar.Value);
		}

		[Fact]
		public void OrientationRulesSwapSizeAndFitMaximumValueSide()
		{
			YesNoTrackBar bar = new YesNoTrackBar();
			// A horizontal bar accepts only Left or Right.
			Assert.Throws<ArgumentException>(() => bar.MaximumValueSide = Poles.Top);

			bar.BarOrientation = Orientations.Vertical;
			// Switching to Vertical swaps width and height and moves the Right side to Bottom.
			Assert.Equal(new Size(25, 150), bar.Size);
			Assert.Equal(Poles.Bottom, bar.MaximumValueSide);
			Assert.Throws<ArgumentException>(() => bar.MaximumValueSide = Poles.Left);
			bar.MaximumValueSide = Poles.Top;

			bar.BarOrientation = Orientations.Vertical;
			// Setting the same orientation again neither swaps the size nor changes the side.
			Assert.Equal(new Size(25, 150), bar.Size);
			Assert.Equal(Poles.Top, bar.MaximumValueSide);

			bar.BarOrientation = Orientations.Horizontal;
			Assert.Equal(new Size(150, 25), bar.Size);
			// Going back to Horizontal maps Top to Right.
			Assert.Equal(Poles.Right, bar.MaximumValueSide);
		}

		[Fact]
		public void TrackerSizeRules()
		{
			YesNoTrackBar bar = new YesNoTrackBar();
			Assert.Throws<ArgumentException>(() => bar.TrackerSize = 0);
			bar.TrackerSize = 100;
			// 100 is cut to 75, half of the default 150-pixel length.
			Assert.Equal(75, bar.TrackerSize);
			bar.TrackerSize = 20;
			Assert.Equal(20, bar.TrackerSize);

			// Rounded corners make the bar at least as long as it is high, and the tracker as
			// long as the bar is high.
			bar.Width = 20;
			bar.ControlCornerStyle = CornerStyles.Rounded;
			// Rounded corners stretch the 20-pixel width up to the 25-pixel height, and the
			// tracker grows to 25 with it.
			Assert.Equal(25, bar.Width);
			Assert.Equal(25, bar.TrackerSize);
			bar.Width = 150;
			bar.TrackerSize = 10;
			// With rounded corners, a tracker smaller than the height is raised back to 25.
			Assert.Equal(25, bar.TrackerSize);
		}
	}
}
