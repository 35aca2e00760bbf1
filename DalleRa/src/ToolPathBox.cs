using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JalreRio;

namespace DalleRa {
	/// <summary>
	/// The tool-path view: draws the first two axes of RadPC.MainPath (done, work and traverse
	/// moves in their colours), the machine table, the grid, the design frame, markers, the
	/// reference and the tool pointer. The view fits the table, the path or the design.
	/// </summary>
	public class ToolPathBox : UserControl {
		public TabAlignment PrimaryAlign = TabAlignment.Bottom, SecondaryAlign = TabAlignment.Right;
		public Color BorderColor = Color.Gray, VSBorderColor = Color.Black, DoneColor = Color.Green, TraverseColor = Color.Magenta,
			WorkColor = Color.White, TableColor = Color.DimGray, PointerColor = Color.Red, GridColor = Color.FromArgb(40, 40, 40),
			FrameColor = Color.Yellow, ReferenceColor = Color.Cyan, HighlightColor = Color.Orange;
		public bool FlatBorder, FlatDesignBorder, FocusOnToolPath = true;
		/// <summary>Larger than 0: the estimated time is written in the PrimaryAlign/SecondaryAlign corner.</summary>
		public int ShowTime = 1;
		public int SelectedBlock = -1;
		/// <summary>Blocks whose text holds this code get a circle of PointRadius at their end.</summary>
		public string PointCode = "";
		public float PointRadius = 5;

		RectangleF myView = new RectangleF(0, 0, 100, 100), myDesign = RectangleF.Empty;
		float myGridX, myGridY;
		bool myEditMode, myReverse;
		PointF[] myFrame;
		List<PointF[]> myMarkers = new List<PointF[]>();

		public ToolPathBox() {
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			BackColor = Color.Black;
			ForeColor = Color.White;
		}

		public void SetGrid(float X, float Y) { myGridX = X; myGridY = Y; }
		public void EditMode() { myEditMode = true; Invalidate(); }
		public void InitWithoutTab() { SetTableLimit(); }
		/// <summary>The path's reference changed: it is drawn where it now is, and the view fits it there.</summary>
		public void Reference(bool RealTime) { SetPathLimit(); Invalidate(); }
		public void ReverseRotation() { myReverse = !myReverse; Invalidate(); }
		public void SetFrame(PointF[] Frame) { myFrame = Frame; Invalidate(); }
		public void ClearFrame() { myFrame = null; Invalidate(); }
		/// <summary>Points are anything with X and Y (the callers pass Vector3).</summary>
		public void AddMarker(IEnumerable Points) {
			List<PointF> L = new List<PointF>();
			foreach (dynamic P in Points) L.Add(new PointF((float)P.X, (float)P.Y));
			myMarkers.Add(L.ToArray());
		}
		public void ClearMarker() { myMarkers.Clear(); Invalidate(); }
		public void Clear() { myMarkers.Clear(); myFrame = null; myDesign = RectangleF.Empty; Invalidate(); }
		public void SetDesign(float MinX, float MaxX, float MinY, float MaxY) { myDesign = RectangleF.FromLTRB(MinX, MinY, MaxX, MaxY); }
		/// <summary>Fits the view to the design.</summary>
		public void MakeSpace() { if (!myDesign.IsEmpty) myView = myDesign; Invalidate(); }

		/// <summary>Fits the view to the travel of the first two axes.</summary>
		public void SetTableLimit() {
			Axis[] A = Axes();
			if (A != null) myView = RectangleF.FromLTRB((float)A[0].MinCourse, (float)A[1].MinCourse, (float)A[0].MaxCourse, (float)A[1].MaxCourse);
			Invalidate();
		}
		/// <summary>Fits the view to the path when FocusOnToolPath is set.</summary>
		public void SetPathLimit() {
			// A segment along an axis has no width or height: the first segment starts the box, not IsEmpty.
			RectangleF R = RectangleF.Empty;
			bool First = true;
			ForEachMove((P0, P1, B, i) => { RectangleF S = RectangleF.FromLTRB(Math.Min(P0.X, P1.X), Math.Min(P0.Y, P1.Y), Math.Max(P0.X, P1.X), Math.Max(P0.Y, P1.Y)); R = First ? S : RectangleF.Union(R, S); First = false; });
			if (FocusOnToolPath && R.Width + R.Height > 0) myView = R;
		}
		public void SetToolPath() { Invalidate(); }
		/// <summary>Positive zooms in, negative zooms out, by 20 % a step around the centre.</summary>
		public void Zoom(float Steps) {
			float F = (float)Math.Pow(0.8, Steps);
			myView = RectangleF.FromLTRB(myView.X + myView.Width * (1 - F) / 2, myView.Y + myView.Height * (1 - F) / 2, myView.Right - myView.Width * (1 - F) / 2, myView.Bottom - myView.Height * (1 - F) / 2);
			Invalidate();
		}

		static Axis[] Axes() {
			ToolPath P = Interface.RadPC == null ? null : Interface.RadPC.MainPath;
			return P == null || P.AxisCount < 2 ? null : P.Axes;
		}

		/// <summary>Calls Move for every segment of the path (arcs in short chords, at path + reference: machine terms) with its block and index.</summary>
		void ForEachMove(Action<PointF, PointF, ToolPath.Blocks, int> Move) {
			ToolPath P = Interface.RadPC == null ? null : Interface.RadPC.MainPath;
			if (Axes() == null || P.BlockArray == null) return;
			PointF Last = PointF.Empty;
			float RX = (float)P.Reference[0], RY = (float)P.Reference[1];
			for (int i = 0; i < P.BlockArray.Count; i++) {
				ToolPath.Blocks B = P.BlockArray[i];
				if (B == null || B.Location == null || B.Location.Length < 2) continue;
				PointF End = new PointF((float)B.Location[0] + RX, (float)B.Location[1] + RY);
				int n = P.AxisCount;
				// An empty block shares its predecessor's Location (an arc's too): it draws nothing.
				if (i > 0 && B.Location.Length >= n + 6 && B.Location != P.BlockArray[i - 1].Location) {
					// Arc: angle per length (the block's own length: Length is summed along the path), radius, start angle and centre follow the axes.
					double Sweep = B.Location[n + 1] * (B.Length - P.BlockArray[i - 1].Length), R = B.Location[n + 2], A0 = B.Location[n + 3];
					int Steps = Math.Max(2, (int)(Math.Abs(Sweep) * 18 / Math.PI));
					for (int k = 1; k <= Steps; k++) {
						double A = A0 + Sweep * k / Steps;
						PointF Q = k == Steps ? End : new PointF((float)(B.Location[n + 4] + R * Math.Cos(A)) + RX, (float)(B.Location[n + 5] + R * Math.Sin(A)) + RY);
						Move(Last, Q, B, i); Last = Q;
					}
				}
				else if (i > 0) Move(Last, End, B, i);
				Last = End;
			}
		}

		protected override void OnPaint(PaintEventArgs e) {
			Graphics G = e.Graphics;
			G.Clear(BackColor);
			if (myEditMode) {
				G.FillRectangle(new HatchBrush(HatchStyle.ForwardDiagonal, GridColor, BackColor), ClientRectangle);
				G.DrawRectangle(new Pen(BorderColor), 0, 0, Width - 1, Height - 1);
				return;
			}
			// World to screen: fit myView with a margin, Y up; ReverseRotation turns it half a turn.
			float S = Math.Min((Width - 20) / Math.Max(myView.Width, 1e-3f), (Height - 20) / Math.Max(myView.Height, 1e-3f));
			G.TranslateTransform(Width / 2f, Height / 2f);
			G.ScaleTransform(S, -S);
			if (myReverse) G.RotateTransform(180);
			G.TranslateTransform(-(myView.Left + myView.Width / 2), -(myView.Top + myView.Height / 2));
			Pen Pn = new Pen(WorkColor, 0);
			if (myGridX > 0 && myGridY > 0) {
				Pn.Color = GridColor;
				for (float x = (float)Math.Ceiling(myView.Left / myGridX) * myGridX; x <= myView.Right; x += myGridX) G.DrawLine(Pn, x, myView.Top, x, myView.Bottom);
				for (float y = (float)Math.Ceiling(myView.Top / myGridY) * myGridY; y <= myView.Bottom; y += myGridY) G.DrawLine(Pn, myView.Left, y, myView.Right, y);
			}
			Axis[] A = Axes();
			if (A != null) { Pn.Color = TableColor; G.DrawRectangle(Pn, (float)A[0].MinCourse, (float)A[1].MinCourse, (float)A[0].Course, (float)A[1].Course); }
			if (!myDesign.IsEmpty) { Pn.Color = FrameColor; G.DrawRectangle(Pn, myDesign.X, myDesign.Y, myDesign.Width, myDesign.Height); }
			if (myFrame != null && myFrame.Length > 1) { Pn.Color = FrameColor; G.DrawLines(Pn, myFrame); }
			int Done = Interface.RadPC != null && Interface.RadPC.MainPath != null ? Interface.RadPC.MainPath.BlockNumber : 0;
			float PR = PointRadius;
			ForEachMove((P0, P1, B, i) => {
				Pn.Color = i == SelectedBlock ? HighlightColor : i < Done ? DoneColor : B.Interrupt < 0 ? TraverseColor : WorkColor;
				G.DrawLine(Pn, P0, P1);
				if (PointCode.Length > 0 && B.Text != null && B.Text.IndexOf(PointCode, StringComparison.OrdinalIgnoreCase) >= 0)
					G.DrawEllipse(Pn, P1.X - PR, P1.Y - PR, 2 * PR, 2 * PR);
			});
			Pn.Color = HighlightColor;
			foreach (PointF[] M in myMarkers) if (M.Length > 1) G.DrawLine(Pn, M[0], M[M.Length - 1]);
			if (A != null) {
				float L = 10 / S;
				if (Interface.RadPC.MainPath.Reference != null) {
					Pn.Color = ReferenceColor;
					float RX = (float)Interface.RadPC.MainPath.Reference[0], RY = (float)Interface.RadPC.MainPath.Reference[1];
					G.DrawLine(Pn, RX, RY, RX + 2 * L, RY); G.DrawLine(Pn, RX, RY, RX, RY + 2 * L);
				}
				Pn.Color = PointerColor;
				float X = (float)A[0].Location, Y = (float)A[1].Location;
				G.DrawLine(Pn, X - L, Y, X + L, Y); G.DrawLine(Pn, X, Y - L, X, Y + L);
			}
			G.ResetTransform();
			if (ShowTime > 0 && Interface.RadPC != null && Interface.RadPC.MainPath != null) {
				StringFormat SF = new StringFormat() {
					Alignment = PrimaryAlign == TabAlignment.Left || SecondaryAlign == TabAlignment.Left ? StringAlignment.Near : StringAlignment.Far,
					LineAlignment = PrimaryAlign == TabAlignment.Top || SecondaryAlign == TabAlignment.Top ? StringAlignment.Near : StringAlignment.Far
				};
				G.DrawString(TimeSpan.FromSeconds(Interface.RadPC.MainPath.EstimateTime).ToString(), Font, new SolidBrush(ForeColor), ClientRectangle, SF);
			}
			if (!FlatBorder) G.DrawRectangle(new Pen(BorderColor), 0, 0, Width - 1, Height - 1);
		}
	}
}
