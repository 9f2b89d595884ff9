/*
 * Tests the rounded-rectangle path from Paths and RoundPanel's painting, child borrowing,
 * InnerHeight and update batching. Render draws a control into a bitmap through DrawToBitmap so
 * pixels can be sampled; YesNoTrackBarTests reuses it. NewPanel gives a 100×60 panel with a
 * black-to-white gradient running left to right and a red border.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JallaRel.Controls;
using JallaRel.Drawing;
using Xunit;

namespace Tests
{
    public class RoundPanelTests
    {
        /// <summary>
        /// Creates no window, so it also works for a control that has no form.
        /// </summary>
        internal static Bitmap Render(Control control)
        {
            Bitmap bitmap = new Bitmap(control.Width, control.Height);
            control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
            return bitmap;
        }

        private static RoundPanel NewPanel(RoundPanel.PanelBorderStyle style)
        {
            RoundPanel panel = new RoundPanel();
            panel.Size = new Size(100, 60);
            panel.PanelBackColor1 = Color.Black;
            panel.PanelBackColor2 = Color.White;
            // An angle of 0 runs the gradient left to right, so red rises with x.
            panel.GradientAngle = 0;
            panel.BorderColor = Color.Red;
            panel.BorderStyle = style;
            return panel;
        }

        [Fact]
        public void PathIsRoundedRectangle()
        {
            // The last argument rounds the corners enough that (1, 1) and (99, 49) fall outside
            // the shape, while the middles of the edges stay inside.
            using (GraphicsPath path = Paths.CreateRoundedRectanglePath(0, 0, 100, 50, 20))
            {
                Assert.Equal(new RectangleF(0, 0, 100, 50), path.GetBounds());
                Assert.True(path.IsVisible(50, 25));
                Assert.True(path.IsVisible(50, 1));
                Assert.True(path.IsVisible(1, 25));
                Assert.False(path.IsVisible(1, 1));
                Assert.False(path.IsVisible(99, 49));
            }
        }

        [Theory]
        [InlineData(RoundPanel.PanelBorderStyle.Solid)]
        [InlineData(RoundPanel.PanelBorderStyle.None)]
        public void PaintsGradientInsideRoundedOutline(RoundPanel.PanelBorderStyle style)
        {
            RoundPanel panel = NewPanel(style);
            Bitmap bitmap = Render(panel);

            // Samples at x 10, 50 and 90 along the middle row must get lighter from left to right.
            Assert.True(bitmap.GetPixel(10, 30).R < bitmap.GetPixel(50, 30).R);
            Assert.True(bitmap.GetPixel(50, 30).R < bitmap.GetPixel(90, 30).R);
            bool solid = style == RoundPanel.PanelBorderStyle.Solid;
            // Edge midpoints are pure red only when the border style is Solid; None draws no
            // border at all.
            Assert.Equal(solid, bitmap.GetPixel(50, 0) == Color.FromArgb(255, 0, 0));
            Assert.Equal(solid, bitmap.GetPixel(0, 30) == Color.FromArgb(255, 0, 0));
            Assert.Equal(solid, bitmap.GetPixel(99, 30) == Color.FromArgb(255, 0, 0));
            // The corner pixels lie outside the rounded outline, so they show the control's
            // BackColor.
            Assert.Equal(panel.BackColor.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
            Assert.Equal(panel.BackColor.ToArgb(), bitmap.GetPixel(98, 58).ToArgb());

            // All of the second colour from MiddlePosition on.
            panel.MiddleIntensity = 1;
            panel.MiddlePosition = 0.2f;
            // The centre at x 50 lies past 20% of the width, so it must be almost white.
            Assert.True(Render(panel).GetPixel(50, 30).R > 250);
        }

        [Fact]
        public void ShowControlsBorrowsChildrenAndHideControlsGivesThemBack()
        {
            Panel first = new Panel();
            Button button = new Button();
            Label label = new Label();
            first.Controls.AddRange(new Control[] { button, label });
            Panel second = new Panel();
            TextBox box = new TextBox();
            second.Controls.Add(box);
            RoundPanel panel = new RoundPanel();

            // Borrowing moves the children, so first is left empty and ChildControl records where
            // they came from.
            panel.ShowControls(first);
            Assert.Same(first, panel.ChildControl);
            Assert.Empty(first.Controls);
            Assert.Same(panel, button.Parent);
            Assert.Same(panel, label.Parent);

            // Showing a second owner returns the first owner's children before taking the new
            // ones.
            panel.ShowControls(second);
            Assert.Same(first, button.Parent);
            Assert.Same(first, label.Parent);
            Assert.Same(panel, box.Parent);

            // Returns the borrowed children to their owner, clears ChildControl and leaves the
            // panel empty.
            panel.HideControls();
            Assert.Null(panel.ChildControl);
            Assert.Same(second, box.Parent);
            Assert.Empty(panel.Controls);
        }

        [Fact]
        public void InnerHeightIsBottomOfLowestChild()
        {
            RoundPanel panel = new RoundPanel();
            // An empty panel has an InnerHeight of 0.
            Assert.Equal(0, panel.InnerHeight);
            Label low = new Label();
            low.SetBounds(0, 40, 50, 30);
            Label high = new Label();
            high.SetBounds(0, 5, 50, 20);
            panel.Controls.AddRange(new Control[] { low, high });
            // The lowest bottom wins whatever the order: 40 + 30 = 70 beats 5 + 20 = 25.
            Assert.Equal(70, panel.InnerHeight);
        }

        [Fact]
        public void BeginUpdateHoldsRepaintsUntilEndUpdate()
        {
            RoundPanel panel = NewPanel(RoundPanel.PanelBorderStyle.Solid);
            using (Form form = new Form())
            {
                form.Controls.Add(panel);
                // The panel needs a shown window, with a handle, for Invalidated to fire.
                form.Show();
                int repaints = 0;
                panel.Invalidated += delegate { repaints++; };

                panel.BeginUpdate();
                panel.PanelBackColor1 = Color.Green;
                panel.Roundness = 10;
                panel.BorderStyle = RoundPanel.PanelBorderStyle.Dotted;
                // Three changes while updating cause no invalidation at all.
                Assert.Equal(0, repaints);
                panel.EndUpdate();
                // EndUpdate invalidates exactly once for everything that changed.
                Assert.Equal(1, repaints);
                panel.BorderColor = Color.Blue;
                // After EndUpdate, each change invalidates right away again.
                Assert.Equal(2, repaints);
            }
        }
    }
}
