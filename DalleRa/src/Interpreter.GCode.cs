using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using JalreRio;

namespace DalleRa {
	/// <summary>
	/// The G-code reader of the main program (old name RadGCPro.Interpreter). Each line of a
	/// program becomes blocks of the Driver's main path (Interface.RadPC.MainPath), so block n is
	/// line n in the G-code box (an arc under unequal X/Y scales is short lines, a block each); a line whose codes are set with a move carries them
	/// on its move blocks (the path stops before them). Axis words are the path axes' names; I J K are the X Y Z offsets
	/// of an arc centre, R its radius (when no axis is named R); F is per minute (the path's feed is
	/// per second). Codes that the Interface lists in InterruptCodes ("m3", or "s" with its value;
	/// read from the profile's GCode key at the first open) go into Interface.Interrupts and the
	/// block carries that entry. A malformed line is reported
	/// on the progress bar and kept as an empty block; reading goes on. The first of G54-G59 in a
	/// program becomes the path's reference (Interface.Reference); later ones are offsets against it.
	/// </summary>
	public class Interpreter {
		public delegate void BeginEvent();
		/// <summary>Raised as a program starts to be read, before its first line.</summary>
		public event BeginEvent Begin;

		/// <summary>G90 (true) or G91, as the last line read left it.</summary>
		public bool Absolute { get; set; } = true;
		/// <summary>Reads G2 as G3 and G3 as G2.</summary>
		public bool ReplaceG2G3 { get; set; }
		/// <summary>The lowest Z (path terms) a program may reach; double.MinValue leaves Z free.</summary>
		public double ZLimit { get; set; } = double.MinValue;

		Interface myInterface;
		Dictionary<string, double> myCoefficient = new Dictionary<string, double>();
		/// <summary>Path-term offsets of G54-G59 (against the reference in use) and of G92.</summary>
		double[] myWorkOffset = new double[0], myG92Offset = new double[0];
		/// <summary>The codes of a line (as text) and their entry in Interface.Interrupts.</summary>
		Dictionary<string, int> myEntries = new Dictionary<string, int>();
		/// <summary>What the reader drops from a line before it reads its words: comments and spaces.</summary>
		public static Regex Comment = new Regex(@"\([^)]*\)|;.*|\s");
		static Regex Word = new Regex(@"\G([A-Z]+)([-+]?(?:\d+\.?\d*|\.\d+))?");

		public Interpreter(Interface Interface) {
			myInterface = Interface;
		}

		/// <summary>Multiplies every value of the axis Name (its arc offsets too) by Value.</summary>
		public void SetCoefficient(string Name, double Value) {
			myCoefficient[Name.ToUpperInvariant()] = Value;
		}

		public void ClearCoefficient() {
			myCoefficient.Clear();
		}

		/// <summary>Forgets the offsets of G54-G59 and G92.</summary>
		public void ClearOffset() {
			myWorkOffset = new double[0];
			myG92Offset = new double[0];
		}

		/// <summary>
		/// The path move From → To in the program's own terms, before the XY transform and the
		/// coefficients that Read applies: what a G91 line must name to be read as that move.
		/// </summary>
		public double[] Source(double[] From, double[] To) {
			ToolPath P = Interface.RadPC.MainPath;
			int X = Interface.GetPAxisIndex("X"), Y = Interface.GetPAxisIndex("Y");
			double[] D = new double[P.AxisCount];
			for (int i = 0; i < D.Length; i++) D[i] = To[i] - From[i];
			if (myInterface.TransformXYEnable && X >= 0 && Y >= 0) {
				double Angle = myInterface.TransformXYAngle * Math.PI / 180, DX = D[X], DY = D[Y];
				D[X] = (DX * Math.Cos(Angle) + DY * Math.Sin(Angle)) / myInterface.TransformXYScale.X;
				D[Y] = (DY * Math.Cos(Angle) - DX * Math.Sin(Angle)) / myInterface.TransformXYScale.Y;
			}
			for (int i = 0; i < D.Length; i++) {
				double Coef;
				if (myCoefficient.TryGetValue(P.Axes[i].Name.ToUpperInvariant(), out Coef)) D[i] /= Coef;
			}
			return D;
		}

		public void Open(string FileName) {
			using (StreamReader Reader = new StreamReader(FileName)) Open(Reader, 0, int.MaxValue);
		}

		/// <summary>Reads Length characters from byte Start of the reader's stream; the caller closes it.</summary>
		public void Open(StreamReader Reader, int Start, int Length) {
			Reader.BaseStream.Position = Start;
			Reader.DiscardBufferedData();
			string Text = Reader.ReadToEnd();
			if (Text.Length > Length) Text = Text.Substring(0, Length);
			List<string> Lines = new List<string>();
			using (StringReader S = new StringReader(Text)) for (string L = S.ReadLine(); L != null; L = S.ReadLine()) Lines.Add(L);
			if (myInterface.InterruptCodes.Count == 0) myInterface.ReadMCodes();
			if (Begin != null) Begin();
			myInterface.ProgressBar.ClearError(Interface.MSG("File") + " : " + Path.GetFileName(myInterface.FileName), Tools.ProgBar.Errors.Path);
			ToolPath P = Interface.RadPC.MainPath;
			double CX = 0, CY = 0;
			int X = Interface.GetPAxisIndex("X"), Y = Interface.GetPAxisIndex("Y");
			bool Transform = myInterface.TransformXYEnable && X >= 0 && Y >= 0;
			// A central transform turns about the middle of the untransformed work.
			if (Transform && myInterface.TransformXYCentral) {
				Read(Lines, false, 0, 0, false);
				if (P.WorkMin[X] <= P.WorkMax[X]) {
					CX = (P.WorkMin[X] + P.WorkMax[X]) / 2;
					CY = (P.WorkMin[Y] + P.WorkMax[Y]) / 2;
				}
			}
			Read(Lines, Transform, CX, CY, true);
			myInterface.G91 = !Absolute;
			myInterface.TotalTimeTitle = TimeSpan.FromSeconds(P.EstimateTime).ToString();
			// The G-code box shows the new blocks from the first (a box on no screen has no lines).
			if (myInterface.GCodeBox.Parent != null) myInterface.GCodeBox.Initialize();
			// The view fits the new path (where FocusOnToolPath is set).
			myInterface.ToolPathBox.SetPathLimit();
		}

		void Read(List<string> Lines, bool Transform, double CX, double CY, bool Report) {
			ToolPath P = Interface.RadPC.MainPath;
			int N = P.AxisCount;
			string[] Names = new string[N];
			double[] Coef = new double[N], Cur = new double[N];
			for (int i = 0; i < N; i++) {
				Names[i] = P.Axes[i].Name.ToUpperInvariant();
				if (!myCoefficient.TryGetValue(Names[i], out Coef[i])) Coef[i] = 1;
			}
			int PX = Array.IndexOf(Names, "X"), PY = Array.IndexOf(Names, "Y"), PZ = Array.IndexOf(Names, "Z");
			double Angle = myInterface.TransformXYAngle * Math.PI / 180, SX = myInterface.TransformXYScale.X, SY = myInterface.TransformXYScale.Y;
			// Unequal scales make an arc no arc: it is read as short lines along it, within an axis step of it.
			bool ArcLines = Transform && Math.Abs(SX) != Math.Abs(SY);
			Func<double[], double[]> Out = (L) => {
				if (!Transform) return L;
				double[] R = (double[])L.Clone();
				double x = (L[PX] - CX) * SX, y = (L[PY] - CY) * SY;
				R[PX] = CX + x * Math.Cos(Angle) - y * Math.Sin(Angle);
				R[PY] = CY + x * Math.Sin(Angle) + y * Math.Cos(Angle);
				return R;
			};
			// Each program starts in G90, G17, G1, without offsets.
			myWorkOffset = new double[N];
			myG92Offset = new double[N];
			Absolute = true;
			int Motion = 1, A1 = PX, A2 = PY, Reference = 0;
			P.Traverse = myInterface.myTraverseVelocity;
			P.Feed = myInterface.myFeedVelocity;
			P.Begin();
			for (int LineNo = 1; LineNo <= Lines.Count; LineNo++) {
				string Text = Lines[LineNo - 1];
				int Before = P.BlockCount;
				string S = Comment.Replace(Text, "").ToUpperInvariant();
				if (S.StartsWith("%")) S = "";
				double?[] V = new double?[N];
				double? R = null;
				double?[] IJK = new double?[3];
				bool G92 = false, Error = false;
				List<Interface.IntStruct> Codes = new List<Interface.IntStruct>();
				string Key = "";
				int At = 0;
				for (Match M = Word.Match(S); M.Success && M.Index == At; M = M.NextMatch()) {
					At += M.Length;
					string L = M.Groups[1].Value;
					bool Has = M.Groups[2].Success;
					double Value = Has ? double.Parse(M.Groups[2].Value, CultureInfo.InvariantCulture) : double.NaN;
					int Axis = Array.IndexOf(Names, L);
					if (Axis >= 0 && Has) {
						V[Axis] = Value;
						continue;
					}
					if (Has && L.Length == 1) {
						switch (L[0]) {
							case 'N': continue;
							case 'F': P.Feed = (float)(Value / 60); continue;
							// E: the per-block word (spindle speed, power) the packages read in real time, in ECoefficient units.
							case 'E': P.Extra = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(Value * myInterface.ECoefficient))); continue;
							case 'I': case 'J': case 'K': IJK[L[0] - 'I'] = Value; continue;
							case 'R': R = Value; continue;
							case 'G':
								if (Value != Math.Floor(Value)) break;
								switch ((int)Value) {
									case 0: case 1: case 2: case 3: Motion = (int)Value; continue;
									case 17: A1 = PX; A2 = PY; continue;
									case 18: A1 = PZ; A2 = PX; continue;
									case 19: A1 = PY; A2 = PZ; continue;
									case 90: Absolute = true; continue;
									case 91: Absolute = false; continue;
									case 92: G92 = true; continue;
									case 54: case 55: case 56: case 57: case 58: case 59:
										if (Reference == 0) Reference = (int)Value;
										for (int i = 0; i < N; i++)
											myWorkOffset[i] = Registry.GetDbl(myInterface.RefsReg[(int)Value], P.Axes[i].Name, 0) - Registry.GetDbl(myInterface.RefsReg[Reference], P.Axes[i].Name, 0);
										continue;
								}
								break;
						}
					}
					// Any other word is a code when the Interface knows it, by name and number or by
					// its letter with the value; other numbered words (M30, O100) pass unread.
					Interface.Link Link;
					string Name = L.ToLowerInvariant();
					if (Has && Value == Math.Floor(Value) && myInterface.InterruptCodes.TryGetValue(Name + Value, out Link)) {
						Codes.Add(new Interface.IntStruct(Link));
						Key += Name + Value + ";";
					} else if (myInterface.InterruptCodes.TryGetValue(Name, out Link)) {
						Codes.Add(new Interface.IntStruct(Link, Value));
						Key += Name + "=" + Value + ";";
					} else if (!Has) Error = true;
				}
				if (At != S.Length) Error = true;
				bool Move = !G92 && Array.Exists(V, v => v.HasValue);
				double[] To = (double[])Cur.Clone();
				for (int i = 0; i < N; i++) {
					if (!V[i].HasValue) continue;
					if (G92) myG92Offset[i] = Cur[i] - Coef[i] * V[i].Value - myWorkOffset[i];
					else To[i] = Absolute ? Coef[i] * V[i].Value + myWorkOffset[i] + myG92Offset[i] : Cur[i] + Coef[i] * V[i].Value;
				}
				if (PZ >= 0 && To[PZ] < ZLimit) To[PZ] = ZLimit;
				double[] Centre = null;
				bool CW = (Motion == 2) ^ ReplaceG2G3;
				if (Move && Motion >= 2) {
					if (A1 < 0 || A2 < 0) Error = true;
					else if (R.HasValue && Array.IndexOf(Names, "R") < 0) {
						// The centre lies off the chord's middle: to its left for G3 with R > 0, so
						// R < 0 asks for the arc over 180 degrees.
						double P1 = To[A1] - Cur[A1], P2 = To[A2] - Cur[A2], U = Math.Sqrt(P1 * P1 + P2 * P2);
						double Rad = R.Value * Math.Abs(Coef[A1]);
						if (U == 0) Error = true;
						else {
							double H = Math.Sqrt(Math.Max(Rad * Rad / (U * U) - 0.25, 0)) * (CW ? -Math.Sign(Rad) : Math.Sign(Rad));
							Centre = (double[])Cur.Clone();
							Centre[A1] = (To[A1] + Cur[A1]) / 2 - P2 * H;
							Centre[A2] = (To[A2] + Cur[A2]) / 2 + P1 * H;
						}
					} else {
						int[] Index = { PX, PY, PZ };
						int O1 = Array.IndexOf(Index, A1), O2 = Array.IndexOf(Index, A2);
						if (!IJK[O1].HasValue && !IJK[O2].HasValue) Error = true;
						else {
							Centre = (double[])Cur.Clone();
							Centre[A1] = myInterface.AbsoluteIJK ? Coef[A1] * (IJK[O1] ?? 0) + myWorkOffset[A1] + myG92Offset[A1] : Cur[A1] + Coef[A1] * (IJK[O1] ?? 0);
							Centre[A2] = myInterface.AbsoluteIJK ? Coef[A2] * (IJK[O2] ?? 0) + myWorkOffset[A2] + myG92Offset[A2] : Cur[A2] + Coef[A2] * (IJK[O2] ?? 0);
						}
					}
					// A mirror (a negative coefficient or scale on one plane axis) turns the arc the other way.
					if (!Error && Coef[A1] * Coef[A2] < 0) CW = !CW;
					if (!Error && Transform && (A1 == PX || A1 == PY) && (A2 == PX || A2 == PY) && SX * SY < 0 && !ArcLines) CW = !CW;
				}
				if (Error) {
					P.AddEmpty(Text);
					if (Report) myInterface.ProgressBar.SetError(Interface.MSG("G-code error in line") + " " + LineNo + " : " + Text, Tools.ProgBar.Errors.Path);
				} else {
					int Entry = 0;
					if (Codes.Count > 0) {
						// The same codes twice in a row need entries of their own, or the Driver would
						// not stop for the second.
						if (myEntries.TryGetValue(Key, out Entry) && Entry == Math.Abs(P.BlockArray[P.BlockCount].Interrupt) - 1) Key += "#";
						if (!myEntries.TryGetValue(Key, out Entry)) {
							myInterface.Interrupts.Add(new Interface.InterruptsClass(null, Codes.ToArray()));
							myEntries[Key] = Entry = myInterface.Interrupts.Count - 1;
						}
						if (!Move) P.AddInterrupt(Entry, Text);
					}
					if (Move && Motion >= 2 && ArcLines) {
						double A0 = Math.Atan2(Cur[A2] - Centre[A2], Cur[A1] - Centre[A1]), Rad = Math.Sqrt(Math.Pow(Cur[A1] - Centre[A1], 2) + Math.Pow(Cur[A2] - Centre[A2], 2));
						double Sweep = Math.Atan2(To[A2] - Centre[A2], To[A1] - Centre[A1]) - A0;
						if (CW ? Sweep >= 0 : Sweep <= 0) Sweep += CW ? -2 * Math.PI : 2 * Math.PI;
						int Steps = (int)Math.Ceiling(Math.Abs(Sweep) * Math.Sqrt(Rad * Math.Max(Math.Abs(SX), Math.Abs(SY)) / P.Axes[A1].Step / 8));
						for (int k = 1; k <= Steps; k++) {
							double[] Q = new double[N];
							for (int i = 0; i < N; i++) Q[i] = k == Steps ? To[i] : i == A1 ? Centre[i] + Rad * Math.Cos(A0 + Sweep * k / Steps) : i == A2 ? Centre[i] + Rad * Math.Sin(A0 + Sweep * k / Steps) : Cur[i] + (To[i] - Cur[i]) * k / Steps;
							P.AddLine(Out(Q), false, Text);
						}
					} else if (Move && Motion >= 2) {
						double[] C = Out(Centre);
						P.SetArcPlane(A1, A2);
						P.AddArc(Out(To), C[A1], C[A2], CW, Text);
					} else if (Move) P.AddLine(Out(To), Motion == 0, Text);
					// An arc too short to draw leaves no block of its own.
					if (P.BlockCount == Before) P.AddEmpty(Text);
					// The move block carries the line's codes (a traverse keeps its sign).
					for (int b = Before + 1; Move && Codes.Count > 0 && b <= P.BlockCount; b++) P.BlockArray[b].Interrupt = (short)(P.BlockArray[b].Interrupt < 0 ? -Entry - 1 : Entry + 1);
					Cur = To;
				}
				for (int b = Before + 1; b <= P.BlockCount; b++) P.BlockArray[b].Index = LineNo;
			}
			P.End();
			if (Reference > 0 && Reference != myInterface.CurrentReference) myInterface.OnReference(Reference);
		}
	}
}
