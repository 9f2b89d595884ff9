using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace YesNoControls
{
	public partial class YesNoTrackBar
	{
		/// <summary>
		/// Lays the tracker out from Value where trackRect is empty, then paints the bar and the
		/// tracker
		/// </summary>
		/// <param name="g"></param>
		protected void DrawControl(Graphics g)
		{
			if (trackRect.IsEmpty)
			{
				// Steps from the end away from MaximumValueSide, rounded up so that TrackerValue
				// reads the same Value back from the tracker's place.
				int range=barMaximum-barMinimum;
				int steps=(maxSide==Poles.Left || maxSide==Poles.Top) ? barMaximum-trackerValue : trackerValue-barMinimum;
				int pos=(steps*TrackerSpan()+range-1)/range;

				if (barOrientation==Orientations.Horizontal)
					trackRect=new Rectangle(pos+1,0,trackSize,Height);
				else
					trackRect=new Rectangle(0,pos+1,Width,trackSize);
			}

			switch (cornerStyle)
			{
				case CornerStyles.Square:
					PaintRectangle(false,ClientRectangle,barColor,barborderColor,g);
					PaintRectangle(true,trackRect,trackColor,trackborderColor,g);
					break;
				case CornerStyles.Rounded:
					GraphicsPath barpath=DrawRoundedCorners(false,ClientRectangle,barborderColor,g);
					PaintPath(barpath,barColor,g);
					barpath.Dispose();

					GraphicsPath trackpath=DrawRoundedCorners(true,trackRect,trackborderColor,g);
					PaintPath(trackpath,trackColor,g);
					trackpath.Dispose();
					break;
			}
		}

		/// <summary>
		/// Room for the tracker to move between the one-pixel margins at each end
		/// </summary>
		private int TrackerSpan()
		{
			return (barOrientation==Orientations.Horizontal ? Width : Height)-trackSize-2;
		}

		/// <summary>
		/// The value at the tracker's place, counting from the one-pixel margin at the end away
		/// from MaximumValueSide. Example: Height 150, TrackerSize 15, range 0 to 100, Bottom as
		/// MaximumValueSide and tracker Y 67 give 66*100/133 = 49, because integer division
		/// truncates. A span of zero throws.
		/// </summary>
		private int TrackerValue()
		{
			int pos=(barOrientation==Orientations.Horizontal ? trackRect.X : trackRect.Y)-1;
			int steps=pos*(barMaximum-barMinimum)/TrackerSpan();
			return (maxSide==Poles.Left || maxSide==Poles.Top) ? barMaximum-steps : barMinimum+steps;
		}
	}
}
