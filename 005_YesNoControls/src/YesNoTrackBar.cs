/*
 * Implements a WinForms slider control whose thumb (trackRect) moves along a horizontal or
 * vertical bar between Minimum and Maximum. Property setters validate their input, keep
 * orientation, end side, corner style and thumb size consistent with each other, then reset
 * trackRect to Empty and invalidate. WndProc reads raw mouse messages. A press outside the thumb
 * jumps it so it centers on the click, and a press on the thumb starts a drag that follows later
 * mouse moves. In both cases trackRect is clamped inside the client area, the value is recomputed
 * from it, and Scroll then ValueChanged are raised. Painting goes from OnPaint to DrawControl, and
 * the protected helpers fill square or rounded shapes with gradients.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Microsoft.Win32;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;

namespace YesNoControls
{
	/// <summary>
	/// CornerStyles: Square or Rounded corners
	/// bar orientation: Horizontal or Vertical
	/// Maximum Value Side of the control: left, right, top, bottom
	/// </summary>
	public enum CornerStyles{Rounded,Square}
	/// <summary>
	/// Orientations decides which axis the mouse handling reads (X for Horizontal, Y for Vertical)
	/// and how the paint helpers split shapes into halves.
	/// </summary>
	public enum Orientations{Vertical,Horizontal}
	/// <summary>
	/// Poles names the end that holds the maximum; MaximumValueSide accepts only Left or Right for
	/// a horizontal bar and only Top or Bottom for a vertical one.
	/// </summary>
	public enum Poles{Left,Right,Top,Bottom}

	/// <summary>
	/// This is a Tracker Bar style control
	/// </summary>
	[ToolboxBitmap(typeof(TrackBar)), Description("Yes No Track Bar")]
	public partial class YesNoTrackBar : Control
	{
		#region Private Members
		// tracker width or height
		private int trackSize=15;
		/// <summary>
		/// The default of Right matches the default Horizontal orientation, so the control starts
		/// out in a state the MaximumValueSide setter accepts.
		/// </summary>
		private Poles maxSide=Poles.Right;
		private CornerStyles cornerStyle=CornerStyles.Square;
		private Orientations barOrientation=Orientations.Horizontal;
        /// <summary>
        /// The thumb's rectangle in client coordinates, used for hit-testing and moved in place by
        /// Offset during clicks and drags. Every setter that changes geometry sets it to Empty, and
        /// an Empty rectangle contains no point, so no press counts as a press on the thumb.
        /// </summary>
        private Rectangle trackRect=Rectangle.Empty;
		
		/// <summary>
		/// The distance along the bar axis from the thumb's leading edge to the point where it was
		/// grabbed, so a drag keeps that point under the cursor. It is -1 until the first press on
		/// the thumb.
		/// </summary>
		private int mousestartPos=-1;
		/// <summary>
		/// Set only when a left press lands on the thumb and cleared on button-up; mouse moves
		/// change the thumb only while it is true.
		/// </summary>
		private bool leftbuttonDown=false;


		private Color barborderColor=Color.Black;
		private Color barColor=Color.White;

		private Color trackborderColor=Color.Black;
		private Color trackColor=Color.Red;

		// Tracker Border
        private int borderWidth=1;
		/// <summary>
		/// Tracker pointer
		/// </summary>
		private int trackerValue=0;

		/// <summary>
		/// maximum and minimum track bar values
		/// </summary>
		private int barMinimum=0;
		/// <summary>
		/// Together with barMinimum this gives a default range of 0 to 1, which allows only two
		/// values.
		/// </summary>
		private int barMaximum=1;

		/// <summary>
		/// Designer component container; Dispose releases it when disposing is true.
		/// </summary>
		private System.ComponentModel.Container components = null;
		#endregion

		#region Constructor
		/// <summary>
		/// Starts horizontal at 150x25 with the hand cursor. ResizeRedraw repaints on every resize,
		/// and UserPaint with AllPaintingInWmPaint sends all drawing through OnPaint. DoubleBuffer
		/// draws off-screen to avoid flicker, and SupportsTransparentBackColor allows a transparent
		/// BackColor.
		/// </summary>
		public YesNoTrackBar()
		{
			Size=new Size(150,25);
			SetStyle(ControlStyles.ResizeRedraw|
				ControlStyles.UserPaint|
				ControlStyles.DoubleBuffer|
				ControlStyles.AllPaintingInWmPaint|
				ControlStyles.SupportsTransparentBackColor,
				true);
			Cursor=Cursors.Hand;
		}
		#endregion

		#region Methods
		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null) 
					components.Dispose();
			base.Dispose( disposing );
		}

		// low word
		public static ushort LowWord(uint value)
		{
			return (ushort)(value & 0xFFFF);
		}
		// high word
		public static ushort HighWord(uint value)
		{
			return (ushort)(value >> 16);
		}
		#endregion

		#region Properties
		/// <summary>
		/// Tracker width or height
		/// </summary>
		[
		Description("Set Trackbar size"),
		Category("YesNoTrackBar")
		]
		public int TrackerSize
		{
			get {return trackSize;}
			// The value is adjusted in two stages: a Rounded corner style first replaces it with
			// the bar's thickness, then it is capped at half the bar's length.
			set 
			{
				// Zero or negative values are rejected before the Rounded override, so they throw
				// even when the value would have been replaced anyway.
				if (value<=0) 
					throw new ArgumentException("value must be greater then zero");

				// if set to rounded, it will always match control's size
				if (cornerStyle==CornerStyles.Rounded)
				{
					switch (barOrientation)
					{
						case Orientations.Horizontal:
							value=Height;
							break;
						case Orientations.Vertical:
							value=Width;
							break;
					}
				}

				// For example, a horizontal 150-wide control given 100 stores 75. A rounded
				// 25-high bar stores 25, which is under the cap.
				switch (barOrientation)
				{
						// make sure that the tracker size is within the control's boundries
					case Orientations.Horizontal:
						
						if (value>ClientRectangle.Width/2)
							value = ClientRectangle.Width/2;

						break;
					case Orientations.Vertical:
						
						if (value>ClientRectangle.Height/2)
							value= ClientRectangle.Height/2;

						break;
				}
                
                trackSize=value;
                
                // The thumb geometry now depends on the new size, so the cached rectangle is
                // dropped.
                trackRect=Rectangle.Empty;
				Invalidate();
			}
		}

		/// <summary>
		/// Bar's minimum and maximum values
		/// </summary>
		[
		Description("Set Minimum value of the Track bar"),
		Category("YesNoTrackBar"), 
		RefreshProperties(RefreshProperties.All)
		]
		public int Minimum
		{
			get {return barMinimum;}
			set 
			{
				// Minimum must be strictly below Maximum, so setting it equal to Maximum also
				// throws.
				if (value>=barMaximum)
					throw new ArgumentException("'"+value +"' is not a valid value for 'Mimimum'.\n"+
						"'Minimum' must be less than 'Maximum'.");

				// With Maximum 10 and Value 2, setting Minimum to 5 raises Value to 5. No
				// ValueChanged event fires for this.
				barMinimum=value;
				// make sure that the new minimum value does not make the pointer go beyond minimum permissible range
				if (trackerValue<barMinimum) 
					trackerValue=value;

				trackRect=Rectangle.Empty;
				Invalidate();
			}
		}

		[
		Description("Set Maximum value of the Track bar"),
		Category("YesNoTrackBar"), 
		RefreshProperties(RefreshProperties.All)
		]
		public int Maximum
		{
			get {return barMaximum;}
			set 
			{
				// Maximum must be strictly above Minimum; equal values throw.
				if (value<=barMinimum)
					throw new ArgumentException("'"+value +"' is not a valid value for 'Maximum'.\n"+
						"'Maximum' must be greater than 'Minimum'.");

				// make sure that the new maximum pointer does not go over maximum permissible value
				if (trackerValue>value)
					trackerValue=value;
				
				barMaximum=value;

				trackRect=Rectangle.Empty;
				Invalidate();
			}
		}

		/// <summary>
		/// The side of the control that will represent the maximum value
		/// </summary>
		[
		Description("Select the side of the control to represent the maximum range value"),
		Category("YesNoTrackBar")
		]
		public Poles MaximumValueSide
		{
			get {return maxSide;}
			set 
			{
				// The side is checked against the current orientation. That is why BarOrientation
				// assigns the new orientation before it corrects this property.
				switch (barOrientation)
				{
					case Orientations.Horizontal:
						if (value==Poles.Top || value == Poles.Bottom) 
							throw new ArgumentException("Since your Orientation is set to Horizontal, you can only select Left or Right for this property");
						break;
					case Orientations.Vertical:
						if (value==Poles.Left || value == Poles.Right) 
							throw new ArgumentException("Since your Orientation is set to Vertical, you can only select Top or Bottom for this property");
						break;
				}
				
				maxSide=value;

                trackRect=Rectangle.Empty;
				Invalidate();
			}
		}

		/// <summary>
		/// Orientation of the bar
		/// </summary>
		[
		Description("Set whether the bar will be Veirtically or Horizontally oriented"),
		Category("YesNoTrackBar"), 
		RefreshProperties(RefreshProperties.All)
		]
		public Orientations BarOrientation
		{
			get {return barOrientation;}
			set 
			{
				// swap the Width and Height properties
				// when the bar needs to be inverted
				if (barOrientation!=value) 
					Size=new Size(Size.Height,Size.Width);
				// This must be stored before the MaximumValueSide calls below, or the setter would
				// reject Top or Bottom while the old Horizontal value is still in place.
				barOrientation=value;

				// A side that no longer fits the axis is remapped. Switching from Horizontal with
				// Right gives Bottom, and switching back from Top or Bottom gives Right.
				if (value==Orientations.Vertical && maxSide!=Poles.Bottom && maxSide!=Poles.Top) 
					MaximumValueSide=Poles.Bottom;
				
				if (value==Orientations.Horizontal && maxSide!=Poles.Left && maxSide!=Poles.Right) 
					MaximumValueSide=Poles.Right;
                
                trackRect=Rectangle.Empty;
				
                Invalidate();
			}
		}

		/// <summary>
		/// Bar's border color
		/// </summary>
		[
		Description("Bar border color"),
		Category("YesNoTrackBar")
		]
		public Color BarBorderColor
		{
			get {return barborderColor;}
			set 
			{
				barborderColor=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Bar color
		/// </summary>
		[
		Description("Bar color"),
		Category("YesNoTrackBar")
		]
		public Color BarColor
		{
			get {return barColor;}
			set 
			{
				barColor=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Corner style of the control
		/// </summary>
		[
		Description("Set the shape of the control's corners"),
		Category("YesNoTrackBar"), 
		RefreshProperties(RefreshProperties.All)
		]
		public CornerStyles ControlCornerStyle
		{
			get {return cornerStyle;}
			set 
			{
				// Rounded corners make each end a half circle whose diameter is the bar's
				// thickness. The length is therefore raised to at least the thickness, and
				// trackSize is set directly to the thickness without the half-length cap that
				// TrackerSize applies.
				switch (barOrientation)
				{
					case Orientations.Horizontal:
						if (value==CornerStyles.Rounded)
						{
							// make sure that the bar does not become self-intersecting
							if (Width<Height) 
								Width=Height;
							trackSize= Height;
						}

						break;
					case Orientations.Vertical:
						if (value==CornerStyles.Rounded)
						{
							// make sure that the bar does not become self-intersecting
							if (Height<Width)
								Height=Width;
                            
							trackSize=Width;
						}
						break;
				}

				// Choosing Square changes only this field; the thumb size and control size stay as
				// they were.
				cornerStyle=value;

                trackRect=Rectangle.Empty;
				Invalidate();
			}
		}

		/// <summary>
		/// Tracker border color
		/// </summary>
		[
		Description("Tracker border color"),
		Category("YesNoTrackBar")
		]
		public Color TrackerBorderColor
		{
			get {return trackborderColor;}
			set 
			{
				trackborderColor=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Tracker color
		/// </summary>
		[
		Description("Tracker color"),
		Category("YesNoTrackBar")
		]
		public Color TrackerColor
		{
			get {return trackColor;}
			set 
			{
				trackColor=value;
				Invalidate();
			}
		}

		/// <summary>
		/// Set or get tracker position
		/// </summary>
		[
		Description("Set or get the Tracker position"),
		Category("YesNoTrackBar")
		]
		public int Value
		{
			get {return trackerValue;}
			// Out-of-range input is clamped instead of rejected. With range 0 to 1, setting 5
			// stores 1 and setting -3 stores 0. No events are raised; Scroll and ValueChanged are
			// raised only from the mouse handling in WndProc.
			set 
			{
				// do not let the pointer go over the maximum allowed range
				if (value<=barMinimum) 
					value=barMinimum;
				if (value>=barMaximum) 
					value=barMaximum;
				
				trackerValue=value;

                trackRect=Rectangle.Empty;
				Invalidate();
			}
		}


		#endregion

		#region Events
		/// <summary>
		/// Same shape as EventHandler; it is raised with empty EventArgs after the mouse moves the
		/// thumb.
		/// </summary>
		public delegate void ValueChangedEventHandler(object sender,EventArgs e);
		/// <summary>
		/// Fires when the tracker is moved with the mouse
		/// </summary>
		[
		Description("Event fires when the Value property changes"), 
		Category("Action")
		]
		public event ValueChangedEventHandler ValueChanged;

		/// <summary>
		/// Raised together with ValueChanged, Scroll first, whenever a click or drag actually
		/// shifts the thumb.
		/// </summary>
		public delegate void ScrollEventHandler(object sender,EventArgs e);
		/// <summary>
		/// This event is fired when the trackbar is clicked or dragged with the mouse
		/// </summary>
		[
		Category("Behavior"), 
		Description("Event fires when the Trackbar position is changed")
		]
		public event ScrollEventHandler Scroll;

        /// <summary>
        /// An exception thrown by a Scroll handler is shown in a message box and goes no further,
        /// so it never reaches WndProc.
        /// </summary>
        protected virtual void OnScroll()
        {
            try
            {
			    if (Scroll != null) this.Scroll(this, new EventArgs());
			}
            catch(Exception ex)
            {
                MessageBox.Show("OnScroll Exception: " +ex.Message);
            }
        }
        
        /// <summary>
        /// Reports ValueChanged handler exceptions the same way OnScroll does, instead of letting
        /// them propagate.
        /// </summary>
        protected virtual void OnValueChanged()
        {
            try
            {
			    if (ValueChanged != null) ValueChanged(this, new EventArgs());
			}
            catch(Exception ex)
            {
                MessageBox.Show("OnValueChanged Exception: " +ex.Message);
            }
        }
		#endregion

		#region Windows Messages
		/// <summary>
		/// Handles left-button-down, left-button-up and mouse-move, then always passes every
		/// message to base.WndProc, so the standard mouse events still fire.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			
			// left button down
			if (m.Msg==0x201)
			{
				// Coordinates are client-relative and unpacked with LowWord and HighWord.
				Point p=new Point(LowWord((uint)m.LParam), HighWord((uint)m.LParam));

				// if the point is inside the slider, just save the point position
				if (trackRect.Contains(p))
				{
					// Only the first press records the grab offset. With the thumb at X=40 and a
					// click at X=47, mousestartPos becomes 7.
					if (leftbuttonDown==false)
					{
						leftbuttonDown=true;
						switch (barOrientation)
						{
							case Orientations.Vertical:
								mousestartPos=p.Y-trackRect.Y;
								break;
							case Orientations.Horizontal:
								mousestartPos=p.X-trackRect.X;
								break;
						}
					}
				}
				else
				{
                    // A click off the thumb moves it so its center lands on the click point. With
                    // a 150-wide bar, a thumb at X=0 that is 15 wide, and a click at 100, the
                    // offset is 100-0-7=93 and the thumb moves to X=93.
                    int ptroffset=0;

					switch (barOrientation)
					{
                        case Orientations.Vertical:
                            // find if the offset is too far above or below
                            if (trackRect.Bottom + (p.Y-trackRect.Y-trackRect.Height/2) >= Height)
                                ptroffset=(Height-trackRect.Bottom) -1;
                            else if(trackRect.Top + (p.Y-trackRect.Y-trackRect.Height/2) <= 0)
                                ptroffset=(trackRect.Top-1)*-1;
                            else
                                ptroffset=p.Y-trackRect.Y-trackRect.Height/2;
                            
                            trackRect.Offset(0,ptroffset);
							break;
						case Orientations.Horizontal:
                            // find if the offset is too far left or right
                            if (trackRect.Right + (p.X-trackRect.X-trackRect.Width/2) >= Width)
                                ptroffset=(Width-trackRect.Right) -1;
                            else if(trackRect.Left + (p.X-trackRect.X-trackRect.Width/2) <= 0)
                                ptroffset=(trackRect.Left-1)*-1;
                            else
                                ptroffset=p.X-trackRect.X-trackRect.Width/2;

                            trackRect.Offset(ptroffset,0);
							break;
					}
					
                    // The control repaints even when the thumb did not move. The value is
                    // recomputed from the new rectangle before the events fire, so handlers read
                    // the updated Value.
                    Invalidate();
                    
                    if (ptroffset != 0)
                    {
                        trackerValue = TrackerValue();
                        OnScroll();
                        OnValueChanged();
                    }
				}
				// Any left press, on or off the thumb, gives the control keyboard focus.
				Focus();
			}
			
			// left button up
			if (m.Msg==0x202)
				leftbuttonDown=false;
			
			// mouse move
			if (m.Msg==0x200)
			{
				Point p=new Point(LowWord((uint)m.LParam), HighWord((uint)m.LParam));

				if (leftbuttonDown)
				{
					Rectangle rc=ClientRectangle;

					// Moves outside the client area are ignored, so the thumb stays where it last
					// was until the cursor comes back.
					if (rc.Contains(p))
					{
						// Declared outside the try so the finally block can check whether the
						// thumb actually moved.
						int Offsetvalue = 0;
                        try
                        {
                            switch (barOrientation)
                            {
                                case Orientations.Vertical:

                                    // make sure that the trackbar does not go out of vertical boundries
                                    if (trackRect.Bottom + (p.Y - trackRect.Y - mousestartPos) >= Height)
                                        Offsetvalue = (Height - trackRect.Bottom) - 1;
                                    else if (trackRect.Top + (p.Y - trackRect.Y - mousestartPos) <= 0)
                                        Offsetvalue = (trackRect.Top - 1) * -1;
                                    else
                                        Offsetvalue = p.Y - trackRect.Y - mousestartPos;

                                    trackRect.Offset(0, Offsetvalue);
                                    break;
                                case Orientations.Horizontal:
                                    // make sure that the trackbar does not go out of horizontal boundries
                                    if (trackRect.Right + (p.X - trackRect.X - mousestartPos) >= Width)
                                        Offsetvalue = (Width - trackRect.Right) - 1;
                                    else if (trackRect.Left + (p.X - trackRect.X - mousestartPos) <= 0)
                                        Offsetvalue = (trackRect.Left - 1) * -1;
                                    else
                                        Offsetvalue = p.X - trackRect.X - mousestartPos;

                                    trackRect.Offset(Offsetvalue, 0);
                                    break;
                            }

                            // Value follows the tracker. If the span is zero TrackerValue throws;
                            // the catch below swallows that, and finally still repaints and, for
                            // a nonzero offset, raises the events.
                            trackerValue = TrackerValue();
                        }
                        catch (Exception)
                        {
                            //do nothing
                        }
                        finally
                        {
                            // This runs even when recomputing the value throws, so the moved thumb
                            // is still drawn.
                            Invalidate();

                            if (Offsetvalue != 0)
                            {
                                OnScroll();
                                OnValueChanged();
                            }
						}
					}
				}
			}

			base.WndProc (ref m);
		}
		#endregion

		#region Paint
		/// <summary>
		/// Resets the tracker position so it is recalculated for the new size
		/// </summary>
		/// <param name="e"></param>
		// Raises the SizeChanged event.  
		protected override void OnSizeChanged(EventArgs e)
		{
            // A resize makes the cached thumb geometry stale; ResizeRedraw then triggers the
            // repaint.
            trackRect = Rectangle.Empty;
			base.OnSizeChanged (e);
		}

		/// <summary>
		/// Paint the control
		/// </summary>
		/// <param name="e"></param>
		protected override void OnPaint(PaintEventArgs e)
		{	
            // All drawing goes through DrawControl; base.OnPaint runs afterwards, so Paint
            // handlers draw on top of the control.
            DrawControl(e.Graphics);
            base.OnPaint(e);
		}

		/// <summary>
		/// Draws the border, fills an area inset by one pixel, then overlays gradient halves. The
		/// track flag changes the result only for a horizontal bar.
		/// </summary>
		protected void PaintRectangle(bool track,Rectangle Rect,Color RectColor,Color RectBorderColor,Graphics g)
		{
			Pen paintpen;
			LinearGradientBrush br;

			paintpen=new Pen(RectBorderColor,borderWidth);

			// border
			g.DrawRectangle(paintpen,new Rectangle(Rect.X,Rect.Y,Rect.Width-1,Rect.Height));
			paintpen.Dispose();

			// Insetting by one pixel on each side keeps the fill from painting over the border
			// just drawn.
			Rect=new Rectangle(Rect.X+1,Rect.Y+1,Rect.Width-2,Rect.Height-2);
			
			// fill the bar
			SolidBrush sbr=new SolidBrush(RectColor);
			g.FillRectangle(sbr,Rect);
			sbr.Dispose();

			
			// A horizontal shape is split into top and bottom halves. With track true, the top
			// half shades from dark down to RectColor and the bottom half back to dark. With track
			// false, both ends of each gradient use RectColor, so the result is a flat fill.
			switch (barOrientation)
			{
				case Orientations.Horizontal:
					Rectangle faderect1=new Rectangle(Rect.X,Rect.Y,Rect.Width,Rect.Height/2);
					Rectangle faderect2=new Rectangle(Rect.X,Rect.Height/2+3,Rect.Width,Rect.Height/2);
                    
					if (!track)
					{
						br=new LinearGradientBrush(new Point(faderect1.Width/2,faderect1.Top),
							new Point(faderect1.Width/2,faderect1.Bottom),RectColor,RectColor);
						g.FillRectangle(br,faderect1);
						br.Dispose();

						br=new LinearGradientBrush(new Point(faderect2.Width/2,faderect2.Top -1),
							new Point(faderect2.Width/2,faderect2.Bottom),RectColor,RectColor);
						g.FillRectangle(br,faderect2);
						br.Dispose();
					}
					else
					{
						br=new LinearGradientBrush(new Point(faderect1.Width/2,faderect1.Top),
							new Point(faderect1.Width/2,faderect1.Bottom),ControlPaint.Dark(RectColor),RectColor);
						g.FillRectangle(br,faderect1);
						br.Dispose();

						br=new LinearGradientBrush(new Point(faderect2.Width/2,faderect2.Top-1),
							new Point(faderect2.Width/2,faderect2.Bottom),RectColor,ControlPaint.Dark(RectColor));
						g.FillRectangle(br,faderect2);
						br.Dispose();
					}
					break;
				// A vertical shape is split into left and right halves, shading from dark at the
				// left edge to RectColor and back to dark at the right edge, whatever the value of
				// track.
				case Orientations.Vertical:
					Rectangle faderect1v=new Rectangle(Rect.X,Rect.Y,Rect.Width/2,Rect.Height);
					Rectangle faderect2v=new Rectangle(Rect.Width/2,Rect.Y,Rect.Width/2,Rect.Height);

					br=new LinearGradientBrush(new Point(faderect1v.Left,faderect1v.Height/2),
						new Point(faderect1v.Right,faderect1v.Height/2),ControlPaint.Dark(RectColor),RectColor);
					g.FillRectangle(br,faderect1v);
					br.Dispose();

					br=new LinearGradientBrush(new Point(faderect2v.Left-1,faderect2v.Height/2),
						new Point(faderect2v.Right,faderect2v.Height/2),RectColor,ControlPaint.Dark(RectColor));
					g.FillRectangle(br,faderect2v);
					br.Dispose();
					break;
			}
		}

		/// <summary>
		/// Fills the whole path with a darkened PathColor, then fills the two halves of the path's
		/// bounds, each clipped to the path, with gradients. Three regions are built from the same
		/// path: one for the base fill, disposed right away, and two that are intersected with the
		/// halves.
		/// </summary>
		protected void PaintPath(GraphicsPath PaintPath,Color PathColor,Graphics g)
		{
			Region regionpath1=new Region(PaintPath);
            Region regionpath2=new Region(PaintPath);

			SolidBrush pathbrush=new SolidBrush(ControlPaint.Dark(PathColor));
			
			Region regionpath=new Region(PaintPath);
			g.FillRegion(pathbrush,regionpath);
			regionpath.Dispose();
			pathbrush.Dispose();

			// GetBounds returns float coordinates; Truncate drops the fractional parts to get
			// integer half rectangles.
			Rectangle recttruncatedpath=Rectangle.Truncate(PaintPath.GetBounds());

			switch (barOrientation)
			{
				// In the horizontal case both gradient ends are PathColor, so the two halves cover
				// the dark base with plain PathColor inside the path.
				case Orientations.Horizontal:
                    Rectangle rectforpath1=new Rectangle(recttruncatedpath.X,recttruncatedpath.Y,
						recttruncatedpath.Width,recttruncatedpath.Height/2);

                    Rectangle rectforpath2=new Rectangle(recttruncatedpath.X,(recttruncatedpath.Height/2),
                        recttruncatedpath.Width,recttruncatedpath.Height/2);

					regionpath1.Intersect(rectforpath1);
                    regionpath2.Intersect(rectforpath2);
                    
					LinearGradientBrush gbr=new LinearGradientBrush(new Point(rectforpath1.Width/2,rectforpath1.Top),
						new Point(rectforpath1.Width/2,rectforpath1.Bottom),PathColor,PathColor);
					g.FillRegion(gbr,regionpath1);
					gbr.Dispose();

					gbr=new LinearGradientBrush(new Point(rectforpath2.Width/2,rectforpath2.Top-1),
						new Point(rectforpath2.Width/2,rectforpath2.Bottom),PathColor,PathColor);
					g.FillRegion(gbr,regionpath2);
					gbr.Dispose();
					break;
				// In the vertical case the left half shades from dark to PathColor and the right
				// half from PathColor back to dark.
				case Orientations.Vertical:
					rectforpath1=new Rectangle(recttruncatedpath.X,recttruncatedpath.Y,
						recttruncatedpath.Width/2,recttruncatedpath.Height);

					rectforpath2=new Rectangle(recttruncatedpath.Width/2,recttruncatedpath.Y,
						recttruncatedpath.Width/2,recttruncatedpath.Height);

					regionpath1.Intersect(rectforpath1);
					regionpath2.Intersect(rectforpath2);

					gbr=new LinearGradientBrush(new Point(rectforpath1.Left,rectforpath1.Height/2),
						new Point(rectforpath1.Right,rectforpath1.Height/2),ControlPaint.Dark(PathColor),PathColor);
					g.FillRegion(gbr,regionpath1);
					gbr.Dispose();

					gbr=new LinearGradientBrush(new Point(rectforpath2.Left-1,rectforpath2.Height/2),
						new Point(rectforpath2.Right,rectforpath2.Height/2),PathColor,ControlPaint.Dark(PathColor));
					g.FillRegion(gbr,regionpath2);
					gbr.Dispose();
					break;
			}
			regionpath1.Dispose();
			regionpath2.Dispose();
		}
		
		/// <summary>
		/// Draw a rounded path with a rectangle
		/// </summary>
		/// <param name="Rect"></param>
		/// <param name="BorderColor"></param>
		/// <param name="g"></param>
		/// <returns></returns>
		protected GraphicsPath DrawRoundedCorners(bool track,Rectangle Rect,Color BorderColor,Graphics g)
		{
			GraphicsPath BorderPath=new GraphicsPath() ;
            try
            {
                System.Drawing.Pen paintpen=new System.Drawing.Pen(BorderColor,borderWidth + 1);
			
			
                switch (barOrientation)
                {
                    case Orientations.Horizontal:
                        // Each end box is one bar-thickness square, minus a pixel or two, placed
                        // at the left end and at X+Width-Height for the right end. The arcs
                        // therefore form half circles.
                        Rectangle rectleft=new Rectangle(Rect.X,Rect.Y+1,Rect.Height-1,Rect.Height-2);
                        Rectangle rectright=new Rectangle(Rect.X+(Rect.Width-Rect.Height),Rect.Y+1,
                            Rect.Height-1,Rect.Height-2);

                        if (!track)
                        {
                            // create a closed round cornered path
                            BorderPath.AddArc(rectleft,90,180);
                            BorderPath.AddLine(rectleft.X+rectleft.Width/2 + 2,rectleft.Top+1,rectright.X+rectright.Width/2 - 1 ,rectright.Top+1);
                            BorderPath.AddArc(rectright,270,180);
                            BorderPath.AddLine(rectright.X+rectright.Width/2,rectright.Bottom,rectleft.X+rectleft.Width/2,rectleft.Bottom);
                            BorderPath.CloseFigure();
                            g.DrawPath(paintpen,BorderPath);
                        }
                        else
                        {
                            // create a closed round cornered path
                            BorderPath.AddArc(rectleft,90,180);
                            BorderPath.AddLine(rectleft.X+rectleft.Width/2 + 2,rectleft.Top+1,rectright.X+rectright.Width/2 - 1 ,rectright.Top+1);
                            BorderPath.AddArc(rectright,270,180);
                            BorderPath.AddLine(rectright.X+rectright.Width/2,rectright.Bottom,rectleft.X+rectleft.Width/2,rectleft.Bottom);
                            BorderPath.CloseFigure();
                            g.DrawPath(paintpen,BorderPath);
                        }
                        break;
                    case Orientations.Vertical:
                        // In the vertical case the end boxes are width-sized squares at the top
                        // and at Y+Height-Width.
                        Rectangle recttop=new Rectangle(Rect.X+1,Rect.Y,Rect.Width-2,Rect.Width-1);
                        Rectangle rectbottom=new Rectangle(Rect.X+1,Rect.Y+(Rect.Height-Rect.Width),
                            Rect.Width-2,Rect.Width-1);
                        // create a closed round cornered path
                        BorderPath.AddArc(recttop,180,180);
                        BorderPath.AddLine(recttop.Right,recttop.Y+recttop.Height/2,rectbottom.Right,rectbottom.Y+rectbottom.Height/2+1);
                        BorderPath.AddArc(rectbottom,0,180);
                        BorderPath.AddLine(rectbottom.Left+1,rectbottom.Y+rectbottom.Height/2-1,recttop.Left+1,recttop.Y+recttop.Height/2+2);
                        BorderPath.CloseFigure();
                        g.DrawPath(paintpen,BorderPath);
                        break;
                }
                paintpen.Dispose();
            }
            
            catch(Exception e)
            {
                // Any failure is rethrown as a new Exception whose message adds a prefix to the
                // original message. The original exception is not attached as its inner exception.
                throw new Exception("DrawRoundedCornersException: "+e.Message);
            }
            return BorderPath;
		}
		#endregion
	}
}
