/*
 * Paints a WinForms panel as a rounded rectangle, filling it with a three-stop linear gradient and
 * optionally stroking a one-pixel solid, dotted or dashed border. Each appearance setter stores
 * its value and repaints unless BeginUpdate has raised the shared updating flag, which EndUpdate
 * clears before repainting once. OnPaint gets the outline from JallaRel.Drawing.Paths, fills it,
 * strokes it and disposes of it. ShowControls and HideControls move child controls between another
 * control and this panel, with childControl remembering where to send them back.
 */
using System;
using SysM = System.Windows.Forms;
using SysP = System.Drawing;


namespace JallaRel.Controls {
    #region RoundPanel

    public class RoundPanel : System.Windows.Forms.Panel {
        /// <summary>
        /// None matches no case in OnPaint's switch, so it falls to default and no border is drawn.
        /// </summary>
        public enum PanelBorderStyle {
            Solid,
            Dashed,
            Dotted,
            None
        }

        protected System.Drawing.Color borderColor = System.Drawing.SystemColors.WindowFrame;
        protected System.Drawing.Color panelBackColor1 = System.Drawing.SystemColors.Window;
        protected System.Drawing.Color panelBackColor2 = System.Drawing.SystemColors.Window;
        /// <summary>
        /// Blend factor that OnPaint places at middlePosition: 0 gives PanelBackColor1 at that
        /// point, 1 gives PanelBackColor2.
        /// </summary>
        protected float middleIntensity = 0.5F;
        protected float middlePosition = 0.5F;
        protected int roundness = 20;
        protected float gradientAngle = 315.0F;
        protected PanelBorderStyle borderStyle = PanelBorderStyle.Solid;
        /// <summary>
        /// While true, property setters and OnSizeChanged skip Invalidate, so a batch of changes
        /// costs one repaint at EndUpdate.
        /// </summary>
        protected bool updating = false;

        #region Constructors

        public RoundPanel() { }

        #endregion Constructors

        #region Property[Get|Set] PanelBackColor1

        [System.ComponentModel.DescriptionAttribute("The first panel background gradient color.")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "SystemColors.Window")]
        public System.Drawing.Color PanelBackColor1 {
            get { return this.panelBackColor1; }
            set {
                this.panelBackColor1 = value;
                if (!updating)
                    Invalidate();
            }
        }

        #endregion Property[Get|Set] PanelBackColor1

        #region Property[Get|Set] PanelBackColor2

        [System.ComponentModel.DescriptionAttribute("The second panel background gradient color.")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "SystemColors.Window")]
        public System.Drawing.Color PanelBackColor2 {
            get { return this.panelBackColor2; }
            set {
                this.panelBackColor2 = value;
                if (!updating)
                    Invalidate();
            }
        }

        #endregion Property[Get|Set] PanelBackColor2

        #region Property[Get|Set] MiddleIntensity

        [System.ComponentModel.DescriptionAttribute("The intensity at the middle position of the gradient.")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(System.Single), "0.5f")]
        public float MiddleIntensity {
            get { return this.middleIntensity; }
            // No range check is made; the value goes straight into the gradient Blend at paint
            // time. With 0.5 at position 0.5 the blend is an even ramp, while 0.8 shifts the
            // middle towards PanelBackColor2.
            set {
                this.middleIntensity = value;
                if (!updating)
                    Invalidate();
            }
        }

        #endregion Property[Get|Set] MiddleIntensity

        #region Property[Get|Set] MiddlePosition

        [System.ComponentModel.DescriptionAttribute("The relative position of the middle of the gradient.")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(System.Single), "0.5f")]
        public float MiddlePosition {
            get { return this.middlePosition; }
            set {
                this.middlePosition = value;
                if (!updating)
                    Invalidate();
            }
        }

        #endregion Property[Get|Set] MiddlePosition

        #region Property[Get|Set] BorderStyle

        [System.ComponentModel.DescriptionAttribute("BorderStyle")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(PanelBorderStyle), "Solid")]
        public PanelBorderStyle BorderStyle {
            get { return this.borderStyle; }
            set {
                this.borderStyle = value;
                if (!updating)
                    Invalidate();
            }
        }

        #endregion Property[Get|Set] BorderStyle

        #region Property[Get|Set] BorderColor

        [System.ComponentModel.DescriptionAttribute("The panel border color.")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(System.Drawing.Color), "SystemColors.WindowFrame")]
        public System.Drawing.Color BorderColor {
            get { return this.borderColor; }
            set {
                this.borderColor = value;
                if (!updating)
                    Invalidate();
            }
        }

        #endregion Property[Get|Set] BorderColor

        #region Property[Get|Set] Roundness

        [System.ComponentModel.DescriptionAttribute("The panel border corner roundness.")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(System.Int32), "20")]
        public int Roundness {
            get { return this.roundness; }
            // Passed unchanged to the rounded-rectangle path builder on each paint, with no range
            // check.
            set {
                this.roundness = value;
                if (!updating)
                    Invalidate();
            }
        }

        #endregion Property[Get|Set] Roundness

        #region Property[Get|Set] GradientAngle

        [System.ComponentModel.DescriptionAttribute("Gradient Angle in degrees from the X-axis")]
        [System.ComponentModel.CategoryAttribute("Appearance"), System.ComponentModel.DefaultValue(typeof(System.Single), "315")]
        public float GradientAngle {
            get { return this.gradientAngle; }
            // Passed to LinearGradientBrush, which measures the angle clockwise from the x-axis.
            set {
                this.gradientAngle = value;
                if (!updating)
                    Invalidate();
            }
        }
        #endregion Property[Get|Set] GradientAngle

        #region Property[Set] ShowControls

        /// <summary>
        /// Any controls shown earlier go back to their previous owner first. Adding a control here
        /// takes it out of childControl.Controls, so the loop always reads index 0 and uses a count
        /// saved beforehand. With 3 children, it runs 3 times and childControl ends up empty.
        /// </summary>
        public void ShowControls(System.Windows.Forms.Control childControl) {
            HideControls();
            System.Windows.Forms.Control.ControlCollection Ctrls = childControl.Controls;
            int CtrlCount = Ctrls.Count;
            // Layout is suspended so the moved controls are laid out once, at ResumeLayout(true),
            // not once per Add.
            this.SuspendLayout();
            for (int i = 0; i < CtrlCount; ++i) {
                System.Windows.Forms.Control c = Ctrls[0];
                Controls.Add(c);
            }
            this.ResumeLayout(true);
            // Kept so that HideControls knows which control receives the children back.
            this.childControl = childControl;
        }

        #endregion Property[Set] ShowControls

        #region Property[Set] HideControls

        /// <summary>
        /// Moves every control currently in this panel, not only those that came from childControl,
        /// back into childControl. Then it forgets the owner. With no owner set, the panel's
        /// controls stay where they are.
        /// </summary>
        public void HideControls() {
            this.SuspendLayout();
            if (childControl != null) {
                int CtrlCount = Controls.Count;
                // Each Add removes the control from this panel, so index 0 is always the next one
                // and the count is read before the loop.
                for (int i = 0; i < CtrlCount; ++i)
                    childControl.Controls.Add(this.Controls[0]);
            }
            this.ResumeLayout(true);
            this.childControl = null;
        }

        #endregion Property[Set] HideControls

        #region Property[Get] ChildControl

        private System.Windows.Forms.Control childControl = null;
        /// <summary>
        /// Get the current child Control.
        /// </summary>
        public System.Windows.Forms.Control ChildControl {
            get { return this.childControl; }
        }

        #endregion Property[Get] ChildControl

        #region Property[Get] InnerHeight

        /// <summary>
        /// Lowest bottom edge among the direct children, in this panel's client coordinates,
        /// starting from 0. With children at Top 10 and Height 30 and at Top 50 and Height 20, the
        /// result is 70. An empty panel, or one whose children all sit above 0, gives 0.
        /// </summary>
        public int InnerHeight {
            get {
                int h = 0;
                foreach (System.Windows.Forms.Control c in this.Controls) {
                    if (c.Top + c.Height > h)
                        h = c.Top + c.Height;
                }
                return h;
            }
        }

        #endregion Property[Get] InnerHeight

        #region OnSizeChanged

        //Size is different? Invalidate if not updating.
        protected override void OnSizeChanged(System.EventArgs e) {
            // The outline and gradient depend on Width and Height, so a resize needs a full
            // repaint.
            if (!updating)
                this.Invalidate();
            base.OnSizeChanged(e);
        }

        #endregion OnSizeChanged

        #region OnPaint

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e) {
            SysP.Graphics g = e.Graphics;
            g.SmoothingMode = SysP.Drawing2D.SmoothingMode.AntiAlias;
            // Width - 1 and Height - 1 keep the right and bottom border pixels inside the client
            // area. The path is built before the size check because the border is drawn even when
            // the fill is skipped.
            SysP.Drawing2D.GraphicsPath path = JallaRel.Drawing.Paths.CreateRoundedRectanglePath(0, 0, Width - 1, Height - 1, this.roundness);
            // The gradient fill is only done when the panel is wider and taller than one pixel.
            if (this.Width > 1 && this.Height > 1) {
                SysP.Drawing2D.LinearGradientBrush linear = new SysP.Drawing2D.LinearGradientBrush(ClientRectangle, panelBackColor1, panelBackColor2, gradientAngle);

                // Three stops: at 0 fully PanelBackColor1, at middlePosition the mix set by
                // middleIntensity, and at 1 fully PanelBackColor2.
                float[] relativeIntensities = { 0.0f, this.middleIntensity, 1.0f };
                float[] relativePositions = { 0.0f, this.middlePosition, 1.0f };

                SysP.Drawing2D.Blend blend = new SysP.Drawing2D.Blend();
                blend.Factors = relativeIntensities;
                blend.Positions = relativePositions;
                linear.Blend = blend;

                g.FillPath(linear, path);
                // The brush is disposed of by hand here, while the pens below rely on using
                // blocks.
                linear.Dispose();
            }
            // All three drawn styles use the same colour and width and differ only in DashStyle.
            switch(this.BorderStyle) {
                case PanelBorderStyle.Solid:
                    using(SysP.Pen p = new SysP.Pen(borderColor, 1))
                        g.DrawPath(p, path);
                    break;
                case PanelBorderStyle.Dotted:
                    using(SysP.Pen p = new SysP.Pen(borderColor, 1)) {
                        p.DashStyle = SysP.Drawing2D.DashStyle.Dot;
                        g.DrawPath(p, path);
                    }
                    break;
                case PanelBorderStyle.Dashed:
                    using(SysP.Pen p = new SysP.Pen(borderColor, 1)) {
                        p.DashStyle = SysP.Drawing2D.DashStyle.Dash;
                        g.DrawPath(p, path);
                    }
                    break;
                default:
                    break;
            }
            // The path is shared by the fill and the border, so it is released only after both.
            path.Dispose();
        }

        #endregion OnPaint

        #region createRoundedRectanglePath

        private static SysP.Drawing2D.GraphicsPath createRoundedRectanglePath(float top, float left, float width, float height, float roundness) {
            SysP.Drawing2D.GraphicsPath roundedRect = new SysP.Drawing2D.GraphicsPath();

            float x = left + width;
            float y = top + height;
            float roundOffset = roundness / 2.0f;
            roundedRect.AddLine(left + roundOffset, top, x - roundOffset, top);
            roundedRect.AddArc(x - roundness, top, roundness, roundness, 270, 90);
            roundedRect.AddLine(x, top + roundness, x, y - roundOffset);
            roundedRect.AddArc(x - roundness, y - roundness, roundness, roundness, 0, 90);
            roundedRect.AddLine(x - roundOffset, y, left + roundOffset, y);
            roundedRect.AddArc(left, y - roundness, roundness, roundness, 90, 90);
            roundedRect.AddLine(left, y - roundOffset, left, top + roundOffset);
            roundedRect.AddArc(left, top, roundness, roundness, 180, 90);
            return roundedRect;
        }

        #endregion createRoundedRectanglePath

        #region BeginUpdate & EndUpdate

        /// <summary>
        /// Nothing counts nested calls: one EndUpdate clears the flag however many BeginUpdate
        /// calls came before it.
        /// </summary>
        public void BeginUpdate() {
            this.updating = true;
        }
        /// <summary>
        /// Repaints unconditionally, even if no property changed while updating was set.
        /// </summary>
        public void EndUpdate() {
            this.updating = false;
            this.Invalidate();
        }

        #endregion BeginUpdate & EndUpdate
    }

    #endregion RoundPanel
}
