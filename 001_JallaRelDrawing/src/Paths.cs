using System.Drawing.Drawing2D;

namespace JallaRel.Drawing
{
	public class Paths
	{
		public Paths()
		{
		}

		/// <summary>
		/// Creates a path for an adjustable rectangle, with rounded corners.
		/// </summary>
		/// <param name="top">Top side of rectangle.</param>
		/// <param name="left">Left side of rectangle.</param>
		/// <param name="width">Width of rectangle.</param>
		/// <param name="height">Height of rectangle.</param>
		/// <param name="roundness">How much rounded the corners should be.</param>
		/// <returns>Returns a rounded rectangle as a GraphicsPath.</returns>
		public static GraphicsPath CreateRoundedRectanglePath(float top,
			float left, float width, float height, float roundness)
		{
			// The caller owns the returned path and must dispose it.
			GraphicsPath path = new GraphicsPath();
			float right = left + width; float bottom = top + height;
			// Roundness is the diameter of each corner arc, so this is its radius. For example,
			// left 0, width 100 and roundness 20 make the top edge run from 10 to 90.
			float halfCircle = roundness / 2f;

			path.AddLine(left + halfCircle, top, right - halfCircle, top);
			// Angles are in degrees, clockwise from the positive x-axis in screen coordinates, so
			// 270 starts at the top of the arc's box.
			path.AddArc(right - roundness, top, roundness, roundness, 270, 90);
			path.AddLine(right, top + roundness, right, bottom - halfCircle);
			path.AddArc(right - roundness, bottom - roundness, roundness, roundness, 0, 90);

			path.AddLine(right - halfCircle, bottom, left + halfCircle, bottom);
			path.AddArc(left, bottom - roundness, roundness, roundness, 90, 90);
			path.AddLine(left, bottom - halfCircle, left, top + halfCircle);
			path.AddArc(left, top, roundness, roundness, 180, 90);

			return path;
		}
	}
}
