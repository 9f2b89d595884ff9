/*
 * Builds a demo window holding one RoundPanel with a gradient and a dashed border. A YesNoTrackBar
 * and a label that tracks its value are first put in a plain Panel that never appears on the form.
 * ShowControls then moves that panel's children into the RoundPanel, so they appear inside the
 * rounded outline.
 */
using System;
using SysM = System.Windows.Forms;
using SysP = System.Drawing;


namespace JallaRel.Controls.Example {
    /// <summary>
    /// A window with a RoundPanel that shows, through ShowControls, the children of another
    /// control: a YesNoTrackBar and a label that shows the tracker's Value.
    /// </summary>
    static class Program {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the thread that runs the message
        /// loop.
        /// </summary>
        [System.STAThread]
        static void Main() {
            YesNoControls.YesNoTrackBar trackBar = new YesNoControls.YesNoTrackBar();
            trackBar.Maximum = 10;
            trackBar.SetBounds(20, 30, 260, 25);
            SysM.Label label = new SysM.Label();
            label.SetBounds(20, 70, 260, 20);
            // A transparent label lets the panel's gradient show behind the text.
            label.BackColor = SysP.Color.Transparent;
            label.Text = "Value: " + trackBar.Value;
            // Without this handler the label would keep showing the starting value.
            trackBar.ValueChanged += delegate { label.Text = "Value: " + trackBar.Value; };
            // The owner only holds the controls until ShowControls takes them over; after that its
            // Controls collection is empty.
            SysM.Panel owner = new SysM.Panel();
            owner.Controls.AddRange(new SysM.Control[] { trackBar, label });

            RoundPanel panel = new RoundPanel();
            panel.SetBounds(10, 10, 300, 120);
            panel.PanelBackColor1 = SysP.Color.LightSteelBlue;
            panel.PanelBackColor2 = SysP.Color.White;
            panel.BorderStyle = RoundPanel.PanelBorderStyle.Dashed;
            panel.BorderColor = SysP.Color.Navy;
            panel.ShowControls(owner);

            SysM.Form form = new SysM.Form();
            form.Text = "RoundPanel example";
            form.ClientSize = new SysP.Size(320, 140);
            form.Controls.Add(panel);
            SysM.Application.Run(form);
        }
    }
}
