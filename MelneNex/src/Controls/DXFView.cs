/*
 * A Windows Forms control that shows a set of polylines ("parts") fitted to the client area and
 * lets the user pick their drawing order, direction and which ones take part. Assigning Part
 * shifts every point so the bounding box starts at the origin, stores the box size in Border,
 * computes the limit box (SetLimit) and fits the view (Transform). Transform keeps the scale K,
 * its inverse K1 and the offset O; Paint and MouseLocation use them as the forward and inverse
 * mapping between world and pixel coordinates. Mouse handlers pan by left-drag, zoom at the cursor
 * on wheel, and reverse, enable or reorder parts depending on EditMode. Optimize chains enabled
 * parts by nearest endpoint from the start point. Each part keeps BasePoints (double) and
 * DrawPoints (float) in step.
 */
using MidaRo;
using PointD = MidaRo.Interpreter.PointD;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;


namespace MelneNex.Controls
{
	public class DXFView : UserControl
	{
		public DXFView()
		{
			this.TimerInterval = 3000;
			// Width 0.01 with a custom dash; the dash pattern is set in Transform, scaled by K1 so
			// it follows the zoom.
			this.WorkPen = new Pen(Color.White, 0.01f)
			{
				DashStyle = DashStyle.Custom
			};
			// A width of 0 makes GDI+ draw one pixel wide whatever the scale transform, which
			// matters because the graphics are scaled by K in Paint.
			this.SelectedPen = new Pen(Color.Blue, 0f);
			this.DisabledPen = new Pen(Color.DimGray, 0f);
			this.TraversePen = new Pen(Color.HotPink, 0f);
			this.BorderPen = new Pen(Color.Red, 0f)
			{
				DashStyle = DashStyle.Custom
			};
			this.BorderPen.DashStyle = DashStyle.Custom;
			this.ReferencePen = new Pen(Color.Yellow, 0f);
			this.InitializeComponent();
			this.MouseWheel += this.DXFView2_MouseWheel;
		}

		private void DXFView2_MouseWheel(object sender, MouseEventArgs e)
		{
			// A negative Delta applies the 1.25 factor, which raises K and so enlarges the
			// drawing; the point under the cursor stays where it is.
			this.Transform((e.Delta < 0) ? DXFView.ZoomIn : DXFView.ZoomOut, e.Location);
			base.Invalidate();
		}

		public DXFView.ButtonAlignments ButtonAlignment { get; set; }

		public int TimerInterval { get; set; }

		private void DXFView_SizeChanged(object sender, EventArgs e)
		{
			// Only refits while the view is at fit level; after a zoom, the zoom and offset are
			// kept on resize.
			if (this.myZoom == 1f)
			{
				this.Transform(1f, default(Point));
			}
			base.Invalidate();
		}

		private void DXFView_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				PointF pointF = this.MouseLocation(e.Location);
				if (this.MDown && e.Button == MouseButtons.Left)
				{
					// Panning starts only after the pointer moves at least Dis (5 pixels in world
					// units) from the press point; once Moving is set, every move pans.
					if (this.Moving || (Math.Abs(pointF.X - this.MP.X) >= this.Dis || Math.Abs(pointF.Y - this.MP.Y) >= this.Dis))
					{
						// MP is not updated: because MouseLocation subtracts O, shifting O by the
						// difference brings the world point under the cursor back to MP, so the
						// grabbed point follows the pointer.
						this.O = new PointF(this.O.X + pointF.X - this.MP.X, this.O.Y + pointF.Y - this.MP.Y);
						this.Moving = true;
						base.Invalidate();
					}
				}
				else if (e.Button == MouseButtons.None && this.EditMode == DXFView.EditModes.ManualArrange)
				{
					int num = this.FindObject(this.MouseLocation(e.Location));
					if (num >= 0)
					{
						DXFView.Parts parts = this.Part[num];
						if (!parts.Enabled)
						{
							for (int i = 0; i < this.Part.Length; i++)
							{
								this.Part[i].Selected = (num == i);
							}
							// Orients the hovered part so its first point is the end nearer the
							// cursor, which sets the direction it gets when a click enables it.
							if (DXFView.Length(pointF, parts.DrawPoints[0]) > DXFView.Length(pointF, parts.DrawPoints[parts.DrawPoints.Length - 1]))
							{
								Array.Reverse(parts.DrawPoints);
								Array.Reverse(parts.BasePoints);
							}
						}
					}
					else
					{
						foreach (DXFView.Parts parts2 in this.Part)
						{
							parts2.Selected = false;
						}
					}
					base.Invalidate();
				}
			}
			catch (Exception ex)
			{
				// Any exception during the move is shown to the user instead of propagating.
				MessageBox.Show(ex.Message);
			}
		}

		public DXFView.StartPoints StartPoint
		{
			get
			{
				return this.myStartPoint;
			}
			set
			{
				// Changing the start point moves the reference marker and, when it is a corner,
				// the point Optimize starts from.
				if (this.myStartPoint != value)
				{
					this.myStartPoint = value;
					this.SetLimit();
					base.Invalidate();
				}
			}
		}

		public Pen BorderPen { get; set; }

		public Pen WorkPen { get; set; }

		public Pen SelectedPen { get; set; }

		public Pen DisabledPen { get; set; }

		public Pen TraversePen { get; set; }

		public Pen ReferencePen { get; set; }

		public PointD Border { get; set; }

		public RectangleF Limit0
		{
			get
			{
				return new RectangleF((float)base.Left, (float)base.Bottom, (float)(base.Right - base.Left), (float)(base.Top - base.Bottom));
			}
		}

		/// <summary>
		/// Work area is the client size less an 8-pixel margin on each side. Zoom 1 fits Border: K
		/// takes the tighter of the two ratios. Example: area 400×200, Border 100×100: 400/200 &gt;
		/// 100/100, so K = 200/100 = 2 and O = ((200−100)/2, (100−100)/2) = (50, 0), centring
		/// horizontally. Any other factor scales K around the world point under Mouse.
		/// </summary>
		private void Transform(float Zoom, Point Mouse = default(Point))
		{
			float num = (float)(base.ClientSize.Width - 16);
			float num2 = (float)(base.ClientSize.Height - 16);
			float num3 = Convert.ToSingle(this.Border.X);
			float num4 = Convert.ToSingle(this.Border.Y);
			// A zero factor is treated as a refit.
			if (Zoom == 0f)
			{
				Zoom = 1f;
			}
			if (Zoom == 1f)
			{
				this.myZoom = 1f;
				this.K = ((num / num2 > num3 / num4) ? (num2 / num4) : (num / num3));
				this.O = new PointF((num / this.K - num3) / 2f, (num2 / this.K - num4) / 2f);
			}
			else
			{
				// Zooming stops past the range 0.1 to 20 of the fit scale by turning the factor
				// into 1, which leaves K and O unchanged.
				if (Zoom < 1f && this.myZoom < 0.1f)
				{
					Zoom = 1f;
				}
				if (Zoom > 1f && this.myZoom > 20f)
				{
					Zoom = 1f;
				}
				this.MP = this.MouseLocation(Mouse);
				// Keeps MP on the same pixel: (MP+O)·K must equal (MP+O′)·K·Zoom, giving O′ =
				// (MP+O)/Zoom − MP.
				this.O = new PointF((this.O.X + this.MP.X) / Zoom - this.MP.X, (this.O.Y + this.MP.Y) / Zoom - this.MP.Y);
				this.myZoom *= Zoom;
				this.K *= Zoom;
			}
			// Guards against a zero scale so K1 stays finite.
			if (this.K == 0f)
			{
				this.K = 1f;
			}
			this.K1 = 1f / this.K;
			// Dis is a 5-pixel tolerance expressed in world units; FindObject and drag detection
			// use it.
			this.Dis = 5f * this.K1;
			this.WorkPen.DashPattern = new float[]
			{
				12f * this.K1,
				6f * this.K1
			};
		}

		/// <summary>
		/// Start point for Optimize: a corner of the limit box, or for FirstPoint the first point
		/// of the first enabled part, falling back to the first point of Part[0].
		/// </summary>
		private PointD GetP0()
		{
			switch (this.StartPoint)
			{
			case DXFView.StartPoints.LeftBottom:
				return new PointD((double)this.L_Left, (double)this.L_Bottom);
			case DXFView.StartPoints.LeftTop:
				return new PointD((double)this.L_Left, (double)this.L_Top);
			case DXFView.StartPoints.RightTop:
				return new PointD((double)this.L_Right, (double)this.L_Top);
			case DXFView.StartPoints.RightBottom:
				return new PointD((double)this.L_Right, (double)this.L_Bottom);
			}
			foreach (DXFView.Parts parts in this.myPart)
			{
				if (parts.Enabled)
				{
					return parts.BasePoints[0];
				}
			}
			return this.Part[0].BasePoints[0];
		}

		public float DashOffset { get; set; }

		private void DXFView2_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is drawn until parts are assigned.
			if (this.Part == null || this.K == 0f)
			{
				return;
			}
			Graphics graphics = e.Graphics;
			// Moves the origin to the bottom-left margin, flips Y so world Y grows upward, then
			// offsets by O; a world point lands at ((x+O.X)·K+8, Height−8−(y+O.Y)·K), the inverse
			// of MouseLocation.
			graphics.TranslateTransform(8f, (float)(base.Height - 8));
			graphics.ScaleTransform(this.K, -this.K);
			graphics.TranslateTransform(this.O.X, this.O.Y);
			this.WorkPen.DashOffset = this.DashOffset * (this.WorkPen.DashPattern[0] + this.WorkPen.DashPattern[1]) * 100f;
			PointF pointF;
			// Same choice as GetP0, in float, for the reference marker.
			switch (this.StartPoint)
			{
			case DXFView.StartPoints.LeftBottom:
				pointF = new PointF(this.L_Left, this.L_Bottom);
				break;
			case DXFView.StartPoints.LeftTop:
				pointF = new PointF(this.L_Left, this.L_Top);
				break;
			case DXFView.StartPoints.RightTop:
				pointF = new PointF(this.L_Right, this.L_Top);
				break;
			case DXFView.StartPoints.RightBottom:
				pointF = new PointF(this.L_Right, this.L_Bottom);
				break;
			default:
			{
				pointF = this.Part[0].BasePoints[0].ToPointF();
				foreach (DXFView.Parts parts in this.myPart)
				{
					if (parts.Enabled)
					{
						pointF = parts.BasePoints[0].ToPointF();
						break;
					}
				}
				break;
			}
			}
			// Marker: a circle of 8-pixel radius with a cross whose arms reach 16 pixels from the
			// centre, kept at constant pixel size by K1.
			float num = 8f * this.K1;
			float num2 = 2f * num;
			graphics.DrawEllipse(this.ReferencePen, pointF.X - num, pointF.Y - num, num2, num2);
			graphics.DrawLine(this.ReferencePen, pointF.X - num2, pointF.Y, pointF.X + num2, pointF.Y);
			graphics.DrawLine(this.ReferencePen, pointF.X, pointF.Y - num2, pointF.X, pointF.Y + num2);
			switch (this.myEditMode)
			{
			case DXFView.EditModes.Null:
			case DXFView.EditModes.None:
			case DXFView.EditModes.AutoArrange:
			case DXFView.EditModes.Select:
				// Enabled parts are drawn in array order, with a traverse line from the previous
				// end (first from the reference point) to each part's start; disabled parts are
				// drawn without one.
				foreach (DXFView.Parts parts2 in this.myPart)
				{
					if (parts2.Enabled)
					{
						if (this.myDrawTraverse)
						{
							graphics.DrawLine(this.TraversePen, pointF, parts2.DrawPoints[0]);
						}
						// If drawing with the dashed pen throws, the dash offset is reset and the
						// draw is retried once.
						try
						{
							graphics.DrawLines(this.WorkPen, parts2.DrawPoints);
						}
						catch
						{
							this.DashOffset = 0f;
							this.WorkPen.DashOffset = this.DashOffset * this.K1;
							graphics.DrawLines(this.WorkPen, parts2.DrawPoints);
						}
						pointF = parts2.DrawPoints[parts2.DrawPoints.Length - 1];
					}
					else
					{
						graphics.DrawLines(this.DisabledPen, parts2.DrawPoints);
					}
				}
				break;
			case DXFView.EditModes.ManualArrange:
			{
				// Tracks whether the previous part was enabled; an enabled part gets a traverse
				// line only when it follows another enabled part or is first, so the chain covers
				// the leading run of enabled parts.
				bool flag = true;
				foreach (DXFView.Parts parts3 in this.myPart)
				{
					if (parts3.Enabled)
					{
						if (flag && this.myDrawTraverse)
						{
							graphics.DrawLine(this.TraversePen, pointF, parts3.DrawPoints[0]);
						}
						pointF = parts3.DrawPoints[parts3.DrawPoints.Length - 1];
					}
					else if (parts3.Selected && this.myDrawTraverse)
					{
						graphics.DrawLine(this.TraversePen, pointF, parts3.DrawPoints[0]);
					}
					flag = parts3.Enabled;
					try
					{
						graphics.DrawLines(parts3.Enabled ? this.WorkPen : (parts3.Selected ? this.SelectedPen : this.DisabledPen), parts3.DrawPoints);
					}
					catch
					{
					}
				}
				break;
			}
			}
			this.BorderPen.DashPattern = new float[]
			{
				2f * this.K1,
				4f * this.K1
			};
			// The limit box; its height is positive in world units because the transform flips Y.
			graphics.DrawRectangle(this.BorderPen, this.L_Left, this.L_Bottom, this.L_Right - this.L_Left, this.L_Top - this.L_Bottom);
		}

		public bool DrawTraverse
		{
			get
			{
				return this.myDrawTraverse;
			}
			set
			{
				if (this.myDrawTraverse != value)
				{
					this.myDrawTraverse = value;
					base.Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns the index of the first part with a segment near P, or −1. A segment counts when
		/// P is within Dis of its infinite line and within half its length plus Dis of its
		/// midpoint. Example: segment (0,0)–(10,0), Dis 1, P (15,0.5): line distance 0.5 passes,
		/// but midpoint distance ≈10.01 exceeds 5+1, so no hit. Parts with one point are never
		/// found.
		/// </summary>
		public int FindObject(PointF P)
		{
			if (this.Part == null)
			{
				return -1;
			}
			for (int i = 0; i < this.Part.Length; i++)
			{
				PointF[] drawPoints = this.Part[i].DrawPoints;
				PointF pointF = drawPoints[0];
				for (int j = 1; j < drawPoints.Length; j++)
				{
					PointF pointF2 = drawPoints[j];
					if (this.Distance(pointF2, pointF, P) < this.Dis)
					{
						PointF pointF3 = new PointF(0.5f * (pointF.X + pointF2.X), 0.5f * (pointF.Y + pointF2.Y));
						if (DXFView.Length(pointF3, P) < DXFView.Length(pointF, pointF2) * 0.5f + this.Dis)
						{
							return i;
						}
					}
					pointF = pointF2;
				}
			}
			return -1;
		}

		/// <summary>
		/// Distance from P to the line through A and B, written as a·x + b·y + c = 0 with a =
		/// A.Y−B.Y, b = B.X−A.X and c chosen so A and B satisfy it; coincident A and B fall back to
		/// the distance to A.
		/// </summary>
		private float Distance(PointF A, PointF B, PointF P)
		{
			float num = DXFView.Length(A, B);
			if ((double)num == 0.0)
			{
				return DXFView.Length(A, P);
			}
			float num2 = B.X - A.X;
			float num3 = A.Y - B.Y;
			float num4 = -num2 * A.Y - num3 * A.X;
			return Math.Abs(num3 * P.X + num2 * P.Y + num4) / num;
		}

		private static float Length(PointF P1, PointF P2)
		{
			return Convert.ToSingle(Math.Sqrt((double)((P1.X - P2.X) * (P1.X - P2.X) + (P1.Y - P2.Y) * (P1.Y - P2.Y))));
		}

		public DXFView.Parts[] Part
		{
			get
			{
				return this.myPart;
			}
			set
			{
				// Null or empty arrays are ignored and the previous parts stay shown.
				if (value == null || value.Length == 0)
				{
					return;
				}
				// The array is kept as given and its parts' points are changed in place;
				// DrawPoints must be as long as BasePoints.
				this.myPart = value;
				double num = double.MaxValue;
				double num2 = double.MinValue;
				double num3 = double.MinValue;
				double num4 = double.MaxValue;
				int num5 = 0;
				foreach (DXFView.Parts parts in value)
				{
					// DefaultIndex records the order as assigned, so EditMode None can restore it.
					parts.DefaultIndex = num5++;
					foreach (PointD pointD in parts.BasePoints)
					{
						if (pointD.X < num)
						{
							num = pointD.X;
						}
						if (pointD.X > num2)
						{
							num2 = pointD.X;
						}
						if (pointD.Y < num4)
						{
							num4 = pointD.Y;
						}
						if (pointD.Y > num3)
						{
							num3 = pointD.Y;
						}
					}
				}
				PointD pointD2 = new PointD(num, num4);
				foreach (DXFView.Parts parts2 in value)
				{
					for (int j = 0; j < parts2.BasePoints.Length; j++)
					{
						// Every base point is moved by the lower-left corner of the bounding box
						// (minX, minY), so the drawing starts at the origin within Border.
						parts2.BasePoints[j] -= pointD2;
						parts2.DrawPoints[j] = parts2.BasePoints[j].ToPointF();
					}
				}
				// Border is the width and height of the bounding box after the shift.
				this.Border = new PointD(num2 - num, num3 - num4);
				this.SetLimit();
				this.Transform(1f, default(Point));
			}
		}

		public bool OveralBorder
		{
			get
			{
				return this.myOveralBorder;
			}
			set
			{
				// Switches whether the limit box covers all parts or only enabled ones; it
				// recomputes the box without repainting.
				if (this.myOveralBorder != value)
				{
					this.myOveralBorder = value;
					this.SetLimit();
				}
			}
		}

		/// <summary>
		/// Recomputes L_Left, L_Right, L_Bottom and L_Top from the points of the parts that count.
		/// If none count, for example no enabled part with OveralBorder off, all four become 0.
		/// </summary>
		public void SetLimit()
		{
			if (this.myPart == null)
			{
				return;
			}
			this.L_Left = float.MaxValue;
			this.L_Right = float.MinValue;
			this.L_Top = float.MinValue;
			this.L_Bottom = float.MaxValue;
			foreach (DXFView.Parts parts in this.myPart)
			{
				if (this.myOveralBorder || parts.Enabled)
				{
					foreach (PointD pointD in parts.BasePoints)
					{
						if (pointD.X < (double)this.L_Left)
						{
							this.L_Left = Convert.ToSingle(pointD.X);
						}
						if (pointD.X > (double)this.L_Right)
						{
							this.L_Right = Convert.ToSingle(pointD.X);
						}
						if (pointD.Y < (double)this.L_Bottom)
						{
							this.L_Bottom = Convert.ToSingle(pointD.Y);
						}
						if (pointD.Y > (double)this.L_Top)
						{
							this.L_Top = Convert.ToSingle(pointD.Y);
						}
					}
				}
			}
			if (this.L_Left == float.MaxValue)
			{
				this.L_Left = (this.L_Right = (this.L_Top = (this.L_Bottom = 0f)));
			}
		}

		private void DXFView2_MouseDown(object sender, MouseEventArgs e)
		{
			// Stores the world point under the press as the drag anchor; a release with Moving
			// still false counts as a click.
			this.MP = this.MouseLocation(e.Location);
			this.Moving = false;
			this.MDown = true;
		}

		/// <summary>
		/// Inverse of the Paint transform. Example: K 2, O (50,0), Height 216: pixel (108,108)
		/// gives ((108−8)·0.5−50, (216−108−8)·0.5−0) = (0, 50).
		/// </summary>
		private PointF MouseLocation(Point Location)
		{
			return new PointF(((float)Location.X - 8f) * this.K1 - this.O.X, ((float)(base.Height - Location.Y) - 8f) * this.K1 - this.O.Y);
		}

		private void DXFView2_MouseUp(object sender, MouseEventArgs e)
		{
			if (!this.MDown)
			{
				return;
			}
			this.MDown = false;
			// A release that ends a drag does not act on parts.
			if (this.Moving)
			{
				return;
			}
			DXFView.EditModes editModes = this.myEditMode;
			if (editModes == DXFView.EditModes.ManualArrange)
			{
				int num = this.FindObject(this.MouseLocation(e.Location));
				if (num >= 0)
				{
					if (e.Button == MouseButtons.Right)
					{
						if (this.Part[num].Enabled)
						{
							this.Part[num].Reverse();
						}
					}
					else if (e.Button == MouseButtons.Left)
					{
						if (this.Part[num].Enabled)
						{
							// Only the last part of the enabled run can be disabled, so parts come
							// off the end of the sequence.
							if (num == this.Part.Length - 1 || !this.Part[num + 1].Enabled)
							{
								this.Part[num].Enabled = false;
							}
						}
						else
						{
							// Finds the first disabled slot; it exists and is at or before the
							// clicked index because the clicked part is disabled. Swapping puts
							// the newly enabled part at the end of the enabled run.
							int i;
							for (i = 0; i < this.Part.Length; i++)
							{
								if (!this.Part[i].Enabled)
								{
									break;
								}
							}
							this.Part[num].Enabled = true;
							DXFView.Parts value = this.Part[i];
							this.Part[i] = this.Part[num];
							this.Part[num] = value;
						}
						this.SetLimit();
					}
					base.Invalidate();
				}
				return;
			}
			// In Select mode a left click toggles one part and right click reverses an enabled
			// part, without reordering.
			if (editModes == DXFView.EditModes.Select)
			{
				int num2 = this.FindObject(this.MouseLocation(e.Location));
				if (num2 >= 0)
				{
					if (e.Button == MouseButtons.Right)
					{
						if (this.Part[num2].Enabled)
						{
							this.Part[num2].Reverse();
						}
					}
					else if (e.Button == MouseButtons.Left)
					{
						DXFView.Parts parts = this.Part[num2];
						parts.Enabled = !parts.Enabled;
						this.SetLimit();
					}
					base.Invalidate();
				}
				return;
			}
			// In the other modes a click only reverses an enabled part with the right button.
			int num3 = this.FindObject(this.MouseLocation(e.Location));
			if (num3 >= 0)
			{
				if (e.Button == MouseButtons.Right && this.Part[num3].Enabled)
				{
					this.Part[num3].Reverse();
				}
				base.Invalidate();
			}
		}

		public DXFView.EditModes EditMode
		{
			get
			{
				return this.myEditMode;
			}
			set
			{
				if (this.myEditMode != value)
				{
					this.myEditMode = value;
					// Null only records the mode and leaves parts and display unchanged.
					if (value == DXFView.EditModes.Null)
					{
						return;
					}
					if (this.Part == null)
					{
						return;
					}
					switch (value)
					{
					case DXFView.EditModes.None:
						// Selection-style swaps: when the DefaultIndex values are 0 to n−1 each
						// once, each part returns to the position it had when Part was assigned.
						// Directions are not restored.
						for (int i = 0; i < this.Part.Length; i++)
						{
							if (this.Part[i].DefaultIndex != i)
							{
								for (int j = 0; j < this.Part.Length; j++)
								{
									if (this.Part[j].DefaultIndex == i)
									{
										DXFView.Parts value2 = this.Part[i];
										this.Part[i] = this.Part[j];
										this.Part[j] = value2;
										break;
									}
								}
							}
						}
						foreach (DXFView.Parts parts in this.Part)
						{
							parts.Enabled = true;
						}
						break;
					case DXFView.EditModes.ManualArrange:
						// Manual arranging starts with every part disabled; the user builds the
						// sequence by clicking.
						foreach (DXFView.Parts parts2 in this.Part)
						{
							parts2.Enabled = false;
						}
						break;
					case DXFView.EditModes.AutoArrange:
						foreach (DXFView.Parts parts3 in this.Part)
						{
							parts3.Enabled = true;
						}
						this.Optimize();
						break;
					case DXFView.EditModes.Select:
						foreach (DXFView.Parts parts4 in this.Part)
						{
							parts4.Enabled = true;
						}
						break;
					}
					base.Invalidate();
				}
			}
		}

		public void Invert()
		{
			foreach (DXFView.Parts parts in this.Part)
			{
				parts.Enabled = !parts.Enabled;
			}
			base.Invalidate();
		}

		/// <summary>
		/// Greedy nearest-neighbour ordering: from GetP0, repeatedly takes the remaining enabled
		/// part whose first or last point is nearest the current position, reversing it when the
		/// last point wins, and moves to its end. Disabled parts follow in their original order. On
		/// a tie the first point wins because the last point must be strictly closer.
		/// </summary>
		public void Optimize()
		{
			// Snapshot of which parts are enabled; each is cleared once taken so no part is used
			// twice.
			bool[] array = new bool[this.Part.Length];
			for (int i = 0; i < this.Part.Length; i++)
			{
				array[i] = this.Part[i].Enabled;
			}
			List<DXFView.Parts> list = new List<DXFView.Parts>();
			PointD p = this.GetP0();
			for (;;)
			{
				int num = -1;
				bool flag = false;
				double num2 = double.MaxValue;
				for (int j = 0; j < this.Part.Length; j++)
				{
					if (array[j])
					{
						DXFView.Parts parts = this.Part[j];
						double num3 = PointD.Length(p, parts.BasePoints[0]);
						if (num3 < num2)
						{
							num2 = num3;
							num = j;
							flag = false;
						}
						num3 = PointD.Length(p, parts.BasePoints[parts.BasePoints.Length - 1]);
						if (num3 < num2)
						{
							num2 = num3;
							num = j;
							flag = true;
						}
					}
				}
				if (num == -1)
				{
					break;
				}
				array[num] = false;
				DXFView.Parts parts2 = this.Part[num];
				if (flag)
				{
					parts2.Reverse();
				}
				p = parts2.BasePoints[parts2.BasePoints.Length - 1];
				// A part that starts within 0.1 units of the previous end is merged into the
				// previous part without the shared joint point. Example: 3 points + 4 points give
				// 6 points. The first part has no previous one and is added as it is.
				if (num2 < 0.10000000149011612 && list.Count > 0)
				{
					int num4 = list[list.Count - 1].BasePoints.Length;
					PointD[] array2 = new PointD[num4 + parts2.BasePoints.Length - 1];
					Array.Copy(list[list.Count - 1].BasePoints, array2, num4);
					Array.Copy(parts2.BasePoints, 1, array2, num4, parts2.BasePoints.Length - 1);
					list.RemoveAt(list.Count - 1);
					list.Add(new DXFView.Parts(array2)
					{
						Enabled = true
					});
				}
				else
				{
					list.Add(parts2);
				}
			}
			foreach (DXFView.Parts parts3 in this.Part)
			{
				if (!parts3.Enabled)
				{
					list.Add(parts3);
				}
			}
			// Assigned to the field directly, so points are not shifted again and DefaultIndex is
			// not renumbered.
			this.myPart = list.ToArray();
			base.Invalidate();
		}

		public void Zoom(int Value)
		{
			if (Value > 0)
			{
				// Zooms around the control centre; width and height are halved by shifting.
				this.Transform(DXFView.ZoomIn, new Point(base.Width >> 1, base.Height >> 1));
			}
			else if (Value < 0)
			{
				this.Transform(DXFView.ZoomOut, new Point(base.Width >> 1, base.Height >> 1));
			}
			else
			{
				// Zero refits the whole drawing.
				this.Transform(1f, default(Point));
			}
			this.SetLimit();
			base.Invalidate();
		}

		public void FlipHorizontal()
		{
			double y = this.Border.Y;
			foreach (DXFView.Parts parts in this.Part)
			{
				for (int j = 0; j < parts.BasePoints.Length; j++)
				{
					// Mirrors Y within 0..Border.Y; with Border.Y 10, y 3 becomes 7. The box size
					// is unchanged, so no refit is done.
					parts.BasePoints[j].Y = y - parts.BasePoints[j].Y;
					parts.DrawPoints[j].Y = Convert.ToSingle(parts.BasePoints[j].Y);
				}
			}
			base.Invalidate();
		}

		public void FlipVertical()
		{
			double x = this.Border.X;
			foreach (DXFView.Parts parts in this.Part)
			{
				for (int j = 0; j < parts.BasePoints.Length; j++)
				{
					// Mirrors X within 0..Border.X.
					parts.BasePoints[j].X = x - parts.BasePoints[j].X;
					parts.DrawPoints[j].X = Convert.ToSingle(parts.BasePoints[j].X);
				}
			}
			base.Invalidate();
		}

		public void RotateCW()
		{
			double x = this.Border.X;
			foreach (DXFView.Parts parts in this.Part)
			{
				for (int j = 0; j < parts.BasePoints.Length; j++)
				{
					PointD pointD = parts.BasePoints[j];
					// (x, y) becomes (y, W−x) with W = Border.X; with W 10 and height 4, (10,0)
					// goes to (0,0) and (0,4) to (4,10), so width and height swap.
					parts.BasePoints[j] = new PointD(pointD.Y, x - pointD.X);
					parts.DrawPoints[j] = parts.BasePoints[j].ToPointF();
				}
			}
			this.Border = new PointD(this.Border.Y, this.Border.X);
			this.Transform(1f, default(Point));
			this.SetLimit();
			base.Invalidate();
		}

		public void RotateCCW()
		{
			double y = this.Border.Y;
			foreach (DXFView.Parts parts in this.Part)
			{
				for (int j = 0; j < parts.BasePoints.Length; j++)
				{
					PointD pointD = parts.BasePoints[j];
					// (x, y) becomes (H−y, x) with H = Border.Y, the opposite turn to RotateCW.
					parts.BasePoints[j] = new PointD(y - pointD.Y, pointD.X);
					parts.DrawPoints[j] = parts.BasePoints[j].ToPointF();
				}
			}
			this.Border = new PointD(this.Border.Y, this.Border.X);
			this.Transform(1f, default(Point));
			this.SetLimit();
			base.Invalidate();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Sets a black, double-buffered surface and wires the size, paint and mouse handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleMode = AutoScaleMode.None;
			this.BackColor = Color.Black;
			this.DoubleBuffered = true;
			base.Name = "DXFView2";
			base.Size = new Size(129, 135);
			this.SizeChanged += new EventHandler(this.DXFView_SizeChanged);
			this.Paint += new PaintEventHandler(this.DXFView2_Paint);
			this.MouseDown += new MouseEventHandler(this.DXFView2_MouseDown);
			this.MouseMove += new MouseEventHandler(this.DXFView_MouseMove);
			this.MouseUp += new MouseEventHandler(this.DXFView2_MouseUp);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Pixel margin kept around the drawing on each side.
		/// </summary>
		private const int Space = 8;

		/// <summary>
		/// ZoomIn and ZoomOut are reciprocals (1.25 × 0.8 = 1), so one step in and one out return
		/// to the same scale.
		/// </summary>
		private const float ZoomIn = 1.25f;

		private const float ZoomOut = 0.8f;

		/// <summary>
		/// Pixels per world unit; K1 is its inverse, world units per pixel.
		/// </summary>
		private float K = 1f;

		private float K1 = 1f;

		/// <summary>
		/// World offset added to a point before scaling by K.
		/// </summary>
		private PointF O = new PointF(0f, 0f);

		private float Dis;

		private bool Moving;

		private bool MDown;

		/// <summary>
		/// Product of the zoom factors since the last fit; 1 right after a fit, 0 before the first
		/// one.
		/// </summary>
		private float myZoom;

		/// <summary>
		/// World point of the last press or zoom anchor.
		/// </summary>
		public PointF MP;

		private DXFView.Parts[] myPart;

		private bool myOveralBorder;

		/// <summary>
		/// Limit box in world coordinates, filled by SetLimit.
		/// </summary>
		private float L_Left = float.MaxValue;

		private float L_Right = float.MinValue;

		private float L_Top = float.MinValue;

		private float L_Bottom = float.MaxValue;

		private bool myDrawTraverse = true;

		private Color myBackColor = Color.Black;

		private DXFView.EditModes myEditMode;

		/// <summary>
		/// The default starts at the first point of the first enabled part.
		/// </summary>
		private DXFView.StartPoints myStartPoint = DXFView.StartPoints.FirstPoint;

		private IContainer components;

		public enum ButtonAlignments
		{
			BottomRight,
			RightBotton,
			LeftTop,
			TopLeft
		}

		public enum StartPoints
		{
			LeftBottom,
			LeftTop,
			RightTop,
			RightBottom,
			FirstPoint
		}

		public enum EditModes
		{
			Null,
			None,
			ManualArrange,
			AutoArrange,
			Select
		}

		/// <summary>
		/// A polyline with at least one point. BasePoints holds the precise coordinates and
		/// DrawPoints the float copy used for drawing and hit-testing; every method that changes
		/// one updates the other at the same index.
		/// </summary>
		public class Parts
		{
			public void Reverse()
			{
				if (this.BasePoints.Length <= 1)
				{
					return;
				}
				Array.Reverse(this.BasePoints);
				Array.Reverse(this.DrawPoints);
			}

			/// <summary>
			/// Keeps the given array and builds the float copy from it.
			/// </summary>
			public Parts(PointD[] BasePoints)
			{
				this.BasePoints = BasePoints;
				this.DrawPoints = new PointF[BasePoints.Length];
				for (int i = 0; i < BasePoints.Length; i++)
				{
					this.DrawPoints[i] = BasePoints[i].ToPointF();
				}
			}

			/// <summary>
			/// Position in the array when it was assigned through Part.
			/// </summary>
			public int DefaultIndex;

			/// <summary>
			/// Set while the part is hovered in ManualArrange, choosing the highlight pen and a
			/// preview traverse line.
			/// </summary>
			public bool Selected;

			public PointD[] BasePoints;

			public PointF[] DrawPoints;

			public bool Enabled;
		}
	}
}
