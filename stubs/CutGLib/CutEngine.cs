// CutGLib stand-in: a small working guillotine cutting optimiser that replaces the outside
// CutGLib library (no package registry serves it). It has only the members SCAM.GC's Nesting
// calls. Parts are placed largest first, each in the smallest free piece it fits (rotated when
// allowed); every placement splits that piece by two guillotine cuts. Stocks are used in the
// order added, and consecutive stocks cut to the same pattern form one layout.
using System;
using System.Collections.Generic;
using System.Linq;

namespace CutGLib
{
	public delegate void OnCalcState(ref bool stop);

	public class CutEngine
	{
		private List<double[]> Stocks = new List<double[]>();	// w, h per stock sheet, numbered from 0
		private List<string> Extras = new List<string>();
		private List<double[]> Parts = new List<double[]>();	// w, h, rotatable per copy, in the order added
		private double[][] Placed;								// per copy: stock, x, y, rotated
		private List<int> PlacedList = new List<int>();
		private List<double[]> Cuts = new List<double[]>();		// stock, x1, y1, x2, y2
		private List<double[]> Remains = new List<double[]>();	// stock, w, h, x, y
		private List<int[]> Layouts = new List<int[]>();		// first stock, count
		private bool Vertical, Horizontal;

		public bool CompleteMode { get; set; }
		public double TrimLeft { get; set; }
		public double TrimRight { get; set; }
		public double TrimTop { get; set; }
		public double TrimBottom { get; set; }
		public bool UseLayoutMinimization { get; set; }
		public bool MinimizeSheetRotation { get; set; }
		public double SawWidth { get; set; }
		/// <summary>Leftover pieces narrower than this are scrap and are not reported.</summary>
		public double WasteSizeMin { get; set; }

		public void SetSiteLicenseKey(string Key) { }
		public void SetVerticalCutDirection(bool OnlyFirst) { Vertical = true; Horizontal = false; }
		public void SetHorizontalCutDirection(bool OnlyFirst) { Vertical = false; Horizontal = true; }
		public void SetAutoCutDirection() { Vertical = Horizontal = false; }

		public void Clear()
		{
			Stocks.Clear(); Extras.Clear(); Parts.Clear();
			Placed = null; PlacedList.Clear(); Cuts.Clear(); Remains.Clear(); Layouts.Clear();
		}

		public void AddStock(double Width, double Height, int Count, string Extra)
		{
			for (int i = 0; i < Count; i++) { Stocks.Add(new double[] { Width, Height }); Extras.Add(Extra); }
		}

		public void AddPart(double Width, double Height, int Count, bool Rotatable)
		{
			for (int i = 0; i < Count; i++) Parts.Add(new double[] { Width, Height, Rotatable ? 1 : 0 });
		}

		public string Execute(OnCalcState State)
		{
			Placed = new double[Parts.Count][];
			PlacedList.Clear(); Cuts.Clear(); Remains.Clear(); Layouts.Clear();
			foreach (var P in Parts)
				if (!Stocks.Any(S => Fits(P, S[0] - TrimLeft - TrimRight, S[1] - TrimBottom - TrimTop) > 0))
					return "Part cannot be placed because it exceeds the stock size.";
			int[] Order = Enumerable.Range(0, Parts.Count).OrderByDescending(p => Parts[p][0] * Parts[p][1]).ToArray();
			int Left = Parts.Count;
			string LastKey = null;
			for (int s = 0; s < Stocks.Count && Left > 0; s++)
			{
				bool Stop = false;
				if (State != null) State(ref Stop);
				if (Stop) return "Optimization was stopped by the user.";
				string Key;
				int Count = Fill(s, Order, out Key);
				if (Count == 0) continue;
				Left -= Count;
				int[] Last = Layouts.Count > 0 ? Layouts[Layouts.Count - 1] : null;
				if (Last != null && Key == LastKey && Last[0] + Last[1] == s) Last[1]++;
				else Layouts.Add(new int[] { s, 1 });
				LastKey = Key;
			}
			if (Left > 0 && CompleteMode)
				return "There are not enough stocks to cut all parts. Add more stocks or use incomplete optimization.";
			for (int p = 0; p < Parts.Count; p++) if (Placed[p] != null) PlacedList.Add(p);
			return "";
		}

		// 0: does not fit, 1: fits as given, 2: fits only rotated.
		private static int Fits(double[] P, double W, double H)
		{
			if (P[0] <= W + 1e-9 && P[1] <= H + 1e-9) return 1;
			if (P[2] != 0 && P[1] <= W + 1e-9 && P[0] <= H + 1e-9) return 2;
			return 0;
		}

		private int Fill(int s, int[] Order, out string Key)
		{
			double[] S = Stocks[s];
			var Free = new List<double[]> { new double[] { TrimLeft, TrimBottom, S[0] - TrimLeft - TrimRight, S[1] - TrimBottom - TrimTop } };
			Key = S[0] + "x" + S[1] + ":" + Extras[s];
			int Count = 0;
			double k = SawWidth;
			foreach (int p in Order)
			{
				if (Placed[p] != null) continue;
				double[] P = Parts[p];
				int Best = -1, Rot = 0;
				for (int f = 0; f < Free.Count; f++)
				{
					int r = Fits(P, Free[f][2], Free[f][3]);
					if (r > 0 && (Best < 0 || Free[f][2] * Free[f][3] < Free[Best][2] * Free[Best][3])) { Best = f; Rot = r; }
				}
				if (Best < 0) continue;
				double[] F = Free[Best];
				Free.RemoveAt(Best);
				double w = Rot == 2 ? P[1] : P[0], h = Rot == 2 ? P[0] : P[1];
				double x = F[0], y = F[1], rw = F[2] - w - k, th = F[3] - h - k;
				Placed[p] = new double[] { s, x, y, Rot == 2 ? 1 : 0 };
				Key += ";" + x + "," + y + "," + w + "," + h;
				Count++;
				if (Vertical || (!Horizontal && rw * F[3] >= F[2] * th))
				{
					if (w < F[2]) Cuts.Add(new double[] { s, x + w + k / 2, y, x + w + k / 2, y + F[3] });
					if (h < F[3]) Cuts.Add(new double[] { s, x, y + h + k / 2, x + w, y + h + k / 2 });
					if (rw > 0) Free.Add(new double[] { x + w + k, y, rw, F[3] });
					if (th > 0) Free.Add(new double[] { x, y + h + k, w, th });
				}
				else
				{
					if (h < F[3]) Cuts.Add(new double[] { s, x, y + h + k / 2, x + F[2], y + h + k / 2 });
					if (w < F[2]) Cuts.Add(new double[] { s, x + w + k / 2, y, x + w + k / 2, y + h });
					if (th > 0) Free.Add(new double[] { x, y + h + k, F[2], th });
					if (rw > 0) Free.Add(new double[] { x + w + k, y, rw, h });
				}
			}
			if (Count > 0)
				foreach (var F in Free)
					if (Math.Min(F[2], F[3]) >= WasteSizeMin && Math.Min(F[2], F[3]) > 0.1)
						Remains.Add(new double[] { s, F[2], F[3], F[0], F[1] });
			return Count;
		}

		public int LayoutCount { get { return Layouts.Count; } }

		public void GetLayoutInfo(int Index, out int FirstStock, out int Count)
		{
			FirstStock = Layouts[Index][0];
			Count = Layouts[Index][1];
		}

		public void GetStockInfo(int Stock, out double Width, out double Height, out bool Rotated, out string Extra)
		{
			Width = Stocks[Stock][0];
			Height = Stocks[Stock][1];
			Rotated = false;
			Extra = Extras[Stock];
		}

		public int GetCutsCount() { return Cuts.Count; }

		public void GetCut(int Index, out int Stock, out double X1, out double Y1, out double X2, out double Y2)
		{
			double[] C = Cuts[Index];
			Stock = (int)C[0]; X1 = C[1]; Y1 = C[2]; X2 = C[3]; Y2 = C[4];
		}

		public int PlacedPartCount { get { return PlacedList.Count; } }

		/// <summary>Width and Height are the part's as added; Rotated tells they are swapped on the stock.</summary>
		public void GetResultPart(int Index, out int Stock, out double Width, out double Height, out double X, out double Y, out bool Rotated)
		{
			int p = PlacedList[Index];
			Stock = (int)Placed[p][0]; X = Placed[p][1]; Y = Placed[p][2]; Rotated = Placed[p][3] != 0;
			Width = Parts[p][0]; Height = Parts[p][1];
		}

		public int RemainingPartCount { get { return Remains.Count; } }

		public void GetRemainingPart(int Index, out int Stock, out double Width, out double Height, out double X, out double Y)
		{
			double[] R = Remains[Index];
			Stock = (int)R[0]; Width = R[1]; Height = R[2]; X = R[3]; Y = R[4];
		}
	}
}
