/*
 * Turns a Project's sheets and parts into cutting layouts. Nest loads every sheet as stock and
 * every part, margins included, into a CutGLib CutEngine and runs it with a stop callback. It then
 * turns the engine's results into Layout objects that hold cut lines, placed parts and remaining
 * pieces in sheet coordinates. These results pass through fixed steps in order: margin cuts are
 * added, touching cuts are joined, cuts on the far edges are dropped, ends are clamped, parts are
 * attached, and everything is mirrored to the chosen corner. Project holds the input lists, and
 * ProjectBinder limits which types a saved project may name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CutGLib;

namespace SCAM.GC
{
	public class Nesting
	{
		public enum LayoutDirections
		{
			LeftBottom, LeftTop, RightTop, RightBottom
		}
		/// <summary>
		/// The engine is reused across Nest calls, and both Nest and Clear reset it before use.
		/// </summary>
		private CutEngine NST;
		
		/// <summary>
		/// Nest fills this with one entry per distinct engine layout, and Clear sets it to null.
		/// </summary>
		public Nesting.Layout[] Layouts;//layout is sheet arrangement for one size
		
		/// <summary>
		/// Sum of the sheet counts over all layouts, which is the number of physical sheets used.
		/// </summary>
		public int	TotalSheetCount;
		public int TotalPartCount;
		
		public Nesting()
		{
			NST = new CutEngine();
			NST.SetSiteLicenseKey("YOUR-SITE-LICENSE-KEY"); 
			// Execute receives MyDoStop, so routing it through Nesting_MyDoStop lets callers stop
			// the run via the public DoStop event.
			MyDoStop += new OnCalcState(Nesting_MyDoStop);
		}
		
		/// <summary>
		/// Sets aStop only when DoStop has subscribers and the call returns true; with several
		/// subscribers, a multicast call gives the last one's result, and aStop is never cleared
		/// here.
		/// </summary>
		private void Nesting_MyDoStop(ref bool aStop)
		{
			if (DoStop!=null)
				if (DoStop()) 
					aStop = true;
		}
		
		public ArrangeDirect CutDirection  { get; set; }
		public bool ShapeRotatable { get; set; }
		/// <summary>
		/// Largest width and largest height are taken separately over all sheets, so they can come
		/// from different sheets; with no sheets, both stay float.MinValue.
		/// </summary>
		public SizeF MaxSheetSize { get; private set; }
		public float MinWasteSize
		{
			get{return (float)NST.WasteSizeMin;}
			set{NST.WasteSizeMin = value;}
		}
		
		public void Clear()
		{
			NST.Clear();
			Layouts = null;
			TotalSheetCount = 0;
		}
		
		/// <summary>
		/// Reads CutDirection, ShapeRotatable and SafeMargin as they are when called. Returns the
		/// engine's error text if Execute reports one; otherwise it returns null once Layouts,
		/// TotalSheetCount and TotalPartCount are filled.
		/// </summary>
		public string Nest(Project PRJ, LayoutDirections LayoutDirection)
		{
			NST.Clear();
			NST.CompleteMode = true;
			// Trims and saw width are set to zero because margins are handled here: stock is
			// offered at its inner size, and results are shifted by MarginL and MarginB.
			NST.TrimRight = NST.TrimTop = NST.TrimLeft = NST.TrimBottom = 0;
			NST.UseLayoutMinimization = false;
			NST.MinimizeSheetRotation = false;
			NST.SawWidth = 0;
			if (CutDirection == ArrangeDirect.Vertical)
				NST.SetVerticalCutDirection(false);
			else if(CutDirection == ArrangeDirect.Horizontal)
				NST.SetHorizontalCutDirection(false);
			else 
				NST.SetAutoCutDirection();

			List<int>	Sinds = new List<int>();
			{
				float MaxW=float.MinValue;
				float MaxH=float.MinValue;
				for (int i=0; i<PRJ.Sheets.Count; i++)
				{
					Sheet	S = PRJ.Sheets[i];
					if (S.Width > MaxW) MaxW = S.Width;
					if (S.Height > MaxH) MaxH = S.Height;
					// Counts of zero or less become 10 copies, and larger counts are capped at
					// 100; for example, a Count of 250 offers 100 sheets.
					int c = S.Count<=0?10:Math.Min(100,S.Count);
					// Each stock is the sheet's area inside its margins plus 0.01, and its extra
					// text is the sheet index, read back through GetStockInfo; for example, a
					// width of 1000 with margins 10 and 15 gives 975.01.
					NST.AddStock(S.Width  - S.MarginL - S.MarginR+0.01f,
					         	S.Height - S.MarginT - S.MarginB+0.01f,
					         	c, i.ToString());
					// Sinds gets one entry per stock copy, so its length sets the size of the
					// tables indexed by engine stock number below.
					for (int j=0; j<c; j++) Sinds.Add(i);
				}		
				this.MaxSheetSize = new SizeF(MaxW,MaxH);
			}
				
			List<int>	Pinds = new List<int>();
			for (int i=0; i<PRJ.Shapes.Count; i++)
			{
				Part	P = PRJ.Shapes[i];
				// The part margin is added on every side, so a 100×50 part with margin 2 is placed
				// as 104×54.
				NST.AddPart(P.Width+2*P.Margin,P.Height+2*P.Margin,P.Count,ShapeRotatable);
				for (int j=0; j<P.Count; j++) Pinds.Add(i);
			}		
			
			// Calling DoEvents before and after lets the window handle pending messages around the
			// blocking Execute call.
			Application.DoEvents();
			string	Err = NST.Execute(MyDoStop);
			if (Err.Length > 0) return Err;
			Application.DoEvents();
			
			List<Nesting.Layout> Lays = new List<Nesting.Layout>();
			// Both tables are indexed by engine stock number and hold one entry per stock offered.
			int[] Stock2Layout = new int[Sinds.Count];
			bool[] Has = new bool[Sinds.Count];
			
 			int TotalCount=0;
			int TotalIndex=0;
			for (int i=0; i<NST.LayoutCount; i++)
			{
				int S,C;
				// S is used as the layout's first engine stock number, and C as how many sheets
				// share the layout.
				NST.GetLayoutInfo(i,out S, out C);
				double Width,  Height;
				bool	rot;
				string	xtra;
				NST.GetStockInfo(S,out Width,out Height, out rot, out xtra);
				int	si = Convert.ToInt32(xtra);
				
				Sheet	Shp = PRJ.Sheets[si];
				
				// All C stock numbers map to this layout, but only S is marked in Has, so cuts and
				// parts are collected from one sheet per layout; for example, S=3 and C=2 map
				// stocks 3 and 4 but mark only 3.
				for (int j=0; j<C; j++) Stock2Layout[j+S] = Lays.Count;
				Has[S] = true;
				
				Lays.Add(new Nesting.Layout(Lays.Count,Shp.Width,Shp.Height,Shp.MarginL,Shp.MarginR,Shp.MarginT,Shp.MarginB, Shp.Description, C,si));
					
				for (int k=0; k<C; k++)
				{
					TotalIndex++;
					Nesting.Layout L = Lays[Lays.Count-1];
					// IndexText starts null, so a first layout of two sheets gets ",1,2", and the
					// next layout continues with ",3".
					L.IndexText += "," + TotalIndex;
				}
				TotalCount += C;
			}
			
			TotalSheetCount = TotalCount;
			Layouts = Lays.ToArray();
			
			int Cnt = NST.GetCutsCount();
			
			for (int i=0;i<Cnt;i++)
			{
				int si;
				double x1,y1,x2,y2;
				NST.GetCut(i,out si, out x1, out y1, out x2, out y2);
				if (Has[si])
				{
					Nesting.Layout L = Layouts[Stock2Layout[si]];
					// Engine coordinates are relative to the inner area, so they are shifted by
					// the left and bottom margins and rounded to 0.1.
					float xx1 = (float)Math.Round(x1+L.MarginL,1);
					float xx2 = (float)Math.Round(x2+L.MarginL,1);
					float yy1 = (float)Math.Round(y1+L.MarginB, 1);
					float yy2 = (float)Math.Round(y2+L.MarginB, 1);
					L.CutLines.Add(new Nesting.CutLine(xx1,yy1,xx2,yy2));
					// CutBound starts inverted, so the first cut sets it; first ends widen the
					// left and bottom sides, and second ends widen the right and top sides.
					if (xx1 < L.CutBound.Left) L.CutBound.Left = xx1;
					if (xx2 > L.CutBound.Right) L.CutBound.Right = xx2;
					if (yy2 > L.CutBound.Top) L.CutBound.Top = yy2;
					if (yy1 < L.CutBound.Bottom) L.CutBound.Bottom = yy1;
				}
			}

			//correction of cut lines ***************************
			foreach (Nesting.Layout L in Layouts)
			{
				// Only sheets with a left or bottom margin get the two margin cuts, and the
				// direction whose cuts cover the larger share of the sheet runs full length. With
				// no cuts, both ratios are negative infinity, so the else branch runs.
				if ((L.MarginL > 0) || (L.MarginB > 0))
					if (L.CutBound.Width / L.Width >  L.CutBound.Height /  L.Height)
					{
						for(int i=0; i<L.CutLines.Count; i++)
						{
							// Horizontal cuts whose P1 lies on the inner left edge are extended
							// through the margin to SafeMargin to meet the new bottom cut.
							if(L.CutLines[i].IsHorizontal && L.CutLines[i].P1.X == L.MarginL)
							{
								L.CutLines[i]=new Nesting.CutLine(SafeMargin,L.CutLines[i].P1.Y,
								                              	 L.CutLines[i].P2.X, L.CutLines[i].P2.Y);
							}
						}
						//horisontal is stronglylonger
						L.CutLines.Insert(0,new Nesting.CutLine(SafeMargin, L.MarginB, L.Width-SafeMargin, L.MarginB));
						// Inserting at 0 and 1 puts the margin cuts first: the bottom cut spans
						// SafeMargin to Width minus SafeMargin, and the left cut rises from it.
						L.CutLines.Insert(1,new Nesting.CutLine( L.MarginL, L.MarginB, L.MarginL, L.Height-SafeMargin));
					}
					else
					{

						for(int i=0; i<L.CutLines.Count; i++)
						{
							if(L.CutLines[i].IsVertical)
							{
								if(L.CutLines[i].P1.Y == L.MarginB)
								{
									// Vertical cuts that start on the inner bottom edge are
									// extended down to SafeMargin to meet the full-height left
									// cut.
									L.CutLines[i] = new Nesting.CutLine(L.CutLines[i].P1.X, SafeMargin, L.CutLines[i].P2.X, L.CutLines[i].P2.Y);
								}
							}
						}
						//vertical is strongly longer
						L.CutLines.Insert(0,new Nesting.CutLine(L.MarginL, SafeMargin, L.MarginL, L.Height-SafeMargin));
						// In this branch the left cut runs full height first, and the bottom cut
						// starts from it.
						L.CutLines.Insert(1,new Nesting.CutLine(L.MarginL, L.MarginB, L.Width-SafeMargin, L.MarginB));

					}
			}

			//combining terminators in one line by reducing their count
			foreach (Nesting.Layout L in Layouts)
			{
				// With a left margin, i starts at 2 so the two margin cuts are not merged;
				// otherwise it starts at 0.
				int StartLine = L.MarginL > 0? 1: -1;
				for (int i=StartLine+1;i<L.CutLines.Count - 1;i++)
				{
					Nesting.CutLine line1 = L.CutLines[i];
					bool vert = line1.P1.X == line1.P2.X;
					for (int j=i+1; j<L.CutLines.Count; j++)
					{
						Nesting.CutLine line2 = L.CutLines[j];
						// A later cut with the same X test whose start equals this cut's end is
						// joined to it; for example, (0,5)-(10,5) and (10,5)-(20,5) become
						// (0,5)-(20,5). line1 keeps the new end, and resetting j restarts the scan
						// so a third segment from (20,5) is joined too.
						if (vert == (line2.P1.X == line2.P2.X) &&
						    line1.P2 == line2.P1)
						{
							line1.P2 = line2.P2;
							L.CutLines[i] = new Nesting.CutLine(line1.P1, line2.P2);
							L.CutLines.RemoveAt(j);
							j=i;
						}
					}
				}
			}
			
			//removing cut lines on margins
			foreach (Nesting.Layout L in Layouts)
			{
				// Walking backwards keeps RemoveAt from shifting entries not yet checked; vertical
				// cuts at or past Width and horizontal cuts at or past Height are dropped.
				for (int i=L.CutLines.Count - 1; i>=0; i--)
				{
					Nesting.CutLine Line = L.CutLines[i];
					if (Line.P1.X == Line.P2.X) //vertical
					{
						if (Line.P1.X >= L.Width) L.CutLines.RemoveAt(i);
					}
					else
					{
						if (Line.P1.Y >= L.Height) L.CutLines.RemoveAt(i);
					}
				}
			}
			
			foreach (Nesting.Layout L in Layouts)
			{
				// maxX and maxY are the farthest a cut may reach, SafeMargin short of the edge;
				// rmxX and rmxY are the inner right and top edges.
				float maxX = L.Width - SafeMargin;
				float maxY = L.Height - SafeMargin;
				float rmxX = L.Width - L.MarginR;
				float rmxY = L.Height - L.MarginT;
				for(int i=0; i<L.CutLines.Count; i++)
				{
					Nesting.CutLine ln = L.CutLines[i];
					if (ln.P1.X == ln.P2.X) //vertical
					{
						// An end on the inner top edge, when the other end is not, is pushed out
						// to maxY, and then both ends are clamped to SafeMargin..maxY. For
						// example, with Height 1000, MarginT 20 and SafeMargin 5, a cut from 0 to
						// 980 becomes 5 to 995.
						if (ln.P1.Y == rmxY && ln.P2.Y != rmxY) ln.P1.Y = maxY;
						if (ln.P1.Y != rmxY && ln.P2.Y == rmxY) ln.P2.Y = maxY;
						if (ln.P1.Y >= maxY) ln.P1.Y = maxY;
						if (ln.P1.Y < SafeMargin) ln.P1.Y = SafeMargin;
						if (ln.P2.Y >= maxY) ln.P2.Y = maxY;
						if (ln.P2.Y < SafeMargin) ln.P2.Y = SafeMargin;
					}
					else 
					{
						if (ln.P1.X == rmxX && ln.P2.X != rmxX) ln.P1.X = maxX;
						if (ln.P1.X != rmxX && ln.P2.X == rmxX) ln.P2.X = maxX;
						if (ln.P1.X >= maxX) ln.P1.X = maxX;
						if (ln.P1.X < SafeMargin) ln.P1.X = SafeMargin;
						if (ln.P2.X >= maxX) ln.P2.X = maxX;
						if (ln.P2.X < SafeMargin) ln.P2.X = SafeMargin;
					}
					// CutLine is a struct, so the edited copy must be stored back.
					L.CutLines[i] = ln;
				}
			}
			
			// Counts every placed part, including those on repeated sheets that are not added to a
			// layout below.
			TotalPartCount = NST.PlacedPartCount;
	
			for (int i=0; i< NST.PlacedPartCount; i++)
			{
				int si;
				double x1,y1,x2,y2;
				bool rot;
				NST.GetResultPart(i, out si, out x1, out y1,out x2,out y2,out rot);
				if (Has[si])
				{
					Nesting.Layout L = Layouts[Stock2Layout[si]];
					// The second coordinate pair is used as the position, shifted by the margins,
					// and the first pair as the size, with no shift.
					float xx1 = (float)Math.Round(x2+L.MarginL,1);
					float yy1 = (float)Math.Round(y2+L.MarginB, 1);
					float xx2 = (float)Math.Round(x1,1);
					float yy2 = (float)Math.Round(y1, 1);
					int shi = Pinds[i];
					if (rot)
					{
						// A rotated part is stored with its two size values swapped and Rotated
						// set.
						L.CutParts.Add(new Nesting.CutPart(shi,xx1,yy1,yy2,xx2,true,PRJ.Shapes[shi].Description));
					}
					else
					{
						L.CutParts.Add(new Nesting.CutPart(shi,xx1,yy1,xx2,yy2,false,PRJ.Shapes[shi].Description));
					}
				}
			}

			for (int i=0; i< NST.RemainingPartCount; i++)
			{
				int si;
				double x1,y1,x2,y2;
				NST.GetRemainingPart(i, out si, out x1, out y1,out x2,out y2);
				if (Has[si])
				{
					Nesting.Layout L = Layouts[Stock2Layout[si]];
					float xx1 = (float)Math.Round(x2+L.MarginL,1);
					float yy1 = (float)Math.Round(y2+L.MarginB, 1);
					float xx2 = (float)Math.Round(x1,1);
					float yy2 = (float)Math.Round(y1, 1);
					// Remaining pieces use the same convention as placed parts and are kept as
					// plain rectangles.
					L.WastedParts.Add(new RectangleF(xx1,yy1,xx2,yy2));
				}
			}
			
			
			// Results start with the origin at the bottom left; the other directions mirror across
			// width, height or both, and rectangles also subtract their own size. For example,
			// with LeftTop and H 1000, a part at Y 100 with height 200 moves to Y 700.
			foreach (Nesting.Layout L in Layouts)
			{
				float W = L.Width;
				float H = L.Height;
				switch (LayoutDirection)
				{
					case LayoutDirections.LeftBottom:
						break;
					case LayoutDirections.LeftTop:
						for(int i=0; i<L.CutLines.Count; i++)
						{
							Nesting.CutLine ln = L.CutLines[i];
							L.CutLines[i] = new Nesting.CutLine(new PointF(ln.P1.X, H - ln.P1.Y),  
							                              	 new PointF(ln.P2.X, H - ln.P2.Y));
						}
						for(int i=0; i<L.CutParts.Count; i++)
						{
							Nesting.CutPart ln = L.CutParts[i];
							// CutPart is a class, so setting Location changes the stored object in
							// place.
							L.CutParts[i].Location = new PointF(ln.Location.X, H - ln.Location.Y - ln.Size.Height); 
						}
						for(int i=0; i<L.WastedParts.Count; i++)
						{
							RectangleF ln = L.WastedParts[i];
							// RectangleF is a struct, so a new one is stored; Top equals Y here.
							L.WastedParts[i] = new RectangleF(ln.X, H - ln.Top - ln.Height, ln.Width, ln.Height); 
						}
						break;
					case LayoutDirections.RightTop:
						for(int i=0; i<L.CutLines.Count; i++)
						{
							Nesting.CutLine ln = L.CutLines[i];
							L.CutLines[i] = new Nesting.CutLine(new PointF(W - ln.P1.X, H - ln.P1.Y),  
							                              	 new PointF(W - ln.P2.X, H - ln.P2.Y));
						}
						for(int i=0; i<L.CutParts.Count; i++)
						{
							Nesting.CutPart ln = L.CutParts[i];
							L.CutParts[i].Location = new PointF(W - ln.Location.X - ln.Size.Width, H - ln.Location.Y - ln.Size.Height); 
						}
						for(int i=0; i<L.WastedParts.Count; i++)
						{
							RectangleF ln = L.WastedParts[i];
							L.WastedParts[i] = new RectangleF(W - ln.X - ln.Width, H - ln.Top - ln.Height, ln.Width, ln.Height); 
						}
						break;
					case LayoutDirections.RightBottom:
						for(int i=0; i<L.CutLines.Count; i++)
						{
							Nesting.CutLine ln = L.CutLines[i];
							L.CutLines[i] = new Nesting.CutLine(new PointF(W - ln.P1.X, ln.P1.Y),  
							                              	 new PointF(W - ln.P2.X, ln.P2.Y));
						}
						for(int i=0; i<L.CutParts.Count; i++)
						{
							Nesting.CutPart ln = L.CutParts[i];
							L.CutParts[i].Location = new PointF(W - ln.Location.X - ln.Size.Width, ln.Location.Y); 
						}
						for(int i=0; i<L.WastedParts.Count; i++)
						{
							RectangleF ln = L.WastedParts[i];
							L.WastedParts[i] = new RectangleF(W - ln.X - ln.Width, ln.Top, ln.Width, ln.Height); 
						}
						break;
				}
			}
				
			return null;
		}
		
		/// <summary>
		/// Minimum distance that cut ends keep from the sheet's outer edges; the default is 0.
		/// </summary>
		public float SafeMargin {get; set;}
		
		/// <summary>
		/// Euclidean distance; P2 is a copy, so changing it is not seen by the caller. For example,
		/// (0,0) and (3,4) give 5.
		/// </summary>
		private double GetLength(PointF P1, PointF P2)
		{
			P2.X -= P1.X;
			P2.Y -= P1.Y;
			return Math.Sqrt(P2.X*P2.X + P2.Y*P2.Y);
		}
		
		public struct CutLine
		{
			public PointF P1;
			public PointF P2;
			public CutLine(float X1, float Y1, float X2, float Y2)
			{
				P1 = new PointF(X1, Y1);
				P2 = new PointF(X2, Y2);
			}
			public CutLine(PointF P1, PointF P2)
			{
				this.P1 = P1;
				this.P2 = P2;
			}
			/// <summary>
			/// Uses exact float comparisons, so a zero-length line is both vertical and horizontal;
			/// Nest's own steps compare X only.
			/// </summary>
			public bool IsVertical
			{ get { return P1.X == P2.X; } }
			public bool IsHorizontal
			{ get { return P1.Y == P2.Y; } }
		}
		
		public class CutPart
		{
			public int		SourceIndex;
			public	PointF 	Location;
			public SizeF	Size;
			public bool Rotated;
			public string Description;
			public string Dimention;
			public string Text;
			
			public CutPart(int SourceIndex, float X, float Y, float Width, float Height, bool Rotated, string Description)
			{
				this.SourceIndex = SourceIndex;
				Location = new PointF(X, Y);
				Size = new SizeF(Width, Height);
				this.Rotated = Rotated;
				this.Description = Description;
				// Each size shows at most one decimal, so 120.5 and 300 give "120.5×300"; Text
				// puts the description on a second line.
				this.Dimention = Width.ToString("0.#") + "×" + Height.ToString("0.#");
				this.Text = Dimention + "\n" + Description;
			}
		}
		
		/// <summary>
		/// Y grows upward, so Height is Top minus Bottom, and the constructor takes Left, Top,
		/// Right, Bottom in that order.
		/// </summary>
		public struct Bound
		{
			public float Left, Right;
			public float Top, Bottom;
			public Bound(float Left, float Top, float Right, float Bottom)
			{
				this.Left = Left;
				this.Top = Top;
				this.Right = Right;
				this.Bottom = Bottom;
			}
			public float Width{get{return Right - Left;}}
			public float Height{get{return Top - Bottom;}}
		}
		
		/// <summary>
		/// One arrangement cut the same way on Count sheets of project sheet SheetIndex, in
		/// full-sheet coordinates.
		/// </summary>
		public class Layout
		{
			public int 	Index, SheetIndex;
			public float MarginL, MarginR, MarginT, MarginB;
			public float Width;
			public float Height;
			public List<Nesting.CutLine>	CutLines;
			public List<Nesting.CutPart>	CutParts;
			public List<RectangleF>	WastedParts;
			public bool Selected;
			
			public Bound CutBound = new Bound(float.MaxValue,float.MinValue,float.MinValue,float.MaxValue);
			
			public int Count;
			public string	DimText;
			public string IndexText;
			public string DescriptionText="";
			
			public Layout(int Index, float Width, float Height, float MarginL, float MarginR, float MarginT, float MarginB, 
			              string Description, int Count, int SheetIndex)
			{
				this.Index = Index;
				this.Width = Width;
				this.Height = Height;
				this.MarginL = MarginL;
				this.MarginR = MarginR;
				this.MarginT = MarginT;
				this.MarginB = MarginB;
				CutLines = new List<Nesting.CutLine>();
				CutParts = new List<Nesting.CutPart>();
				WastedParts = new List<RectangleF>();
				this.Count = Count;
				this.SheetIndex = SheetIndex;
				// DimText uses the default float formatting, unlike CutPart's one-decimal format.
				DimText = Width + "×" + Height;
				this.DescriptionText = Description;
			}
			
		}
		public enum ArrangeDirect
		{	Vertical, 	Horizontal,		Auto 	}
		
		public delegate bool DoStopEvent();
		
		/// <summary>
		/// Consulted through MyDoStop, the callback handed to Execute; a handler returning true
		/// sets the stop flag.
		/// </summary>
		public event DoStopEvent DoStop;
		
		private event OnCalcState MyDoStop;
	}
	
	[Serializable]
	public class Project
	{
		public void Clear()
		{
			Sheets.Clear();
			Shapes.Clear();
		}
		
		public string	Name
		{
			get{return MyName;}
			set{if (MyName != value) {MyName = value;}}
		}

		/// <summary>
		/// Not saved; binary deserialization does not run field initializers, so a loaded project
		/// gets false here rather than true.
		/// </summary>
		[NonSerialized]
		public bool 		Changed = true;
		public List<Sheet>	Sheets = new List<Sheet>();
		public List<Part>	Shapes = new List<Part>();
		
		private string	MyName = "NoName";
		
	}
	
	/// <summary>
	/// Lets a project file name only the types a Project holds (its own, PointF, their arrays and
	/// lists), so a file from elsewhere can have no other type built while it is read.
	/// </summary>
	public sealed class ProjectBinder : System.Runtime.Serialization.SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			// Type.GetType returns null for a name it cannot resolve, and Allowed rejects null, so
			// unknown names also throw.
			Type T = Type.GetType(typeName + ", " + assemblyName);
			if (!Allowed(T)) throw new System.Runtime.Serialization.SerializationException("A project file may not hold " + typeName);
			return T;
		}
		
		static bool Allowed(Type T)
		{
			if (T == null) return false;
			if (T.IsArray) return Allowed(T.GetElementType());
			// Arrays are judged by their element type, and generics only as List<T> with an
			// allowed T; for example, List<Part> is judged by Part, and any Dictionary fails.
			if (T.IsGenericType) return T.GetGenericTypeDefinition() == typeof(List<>) && Allowed(T.GetGenericArguments()[0]);
			return T.Assembly == typeof(Project).Assembly || T == typeof(PointF);
		}
	}
	
}
