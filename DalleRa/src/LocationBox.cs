/*
 * Displays axis positions from Interface.RadPC as text lines under an optional title. Initialize
 * turns a comma-separated axis list and a number format into per-axis entries, then runs the size
 * handler to place the title and lines. Paint reads the current locations on each redraw, either
 * absolute or relative to the main path's reference.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace DalleRa
{
	partial class LocationBox : UserControl
	{
		/// <summary>
		/// One display line: formats for positive, negative and zero values, the text origin, the
		/// axis index into RadPC arrays, and the MainPath slot whose reference is subtracted in
		/// relative mode (-1 for none).
		/// </summary>
		struct Items
		{
			public string ZFormat;
			public string PFormat;
			public string NFormat;
			public Point Locate;
			public int Axis;
			public int Relation;
		}

		/// <summary>
		/// Item is null until Initialize runs with a non-empty axis list, and it is then resized to
		/// exactly ItemsCount entries.
		/// </summary>
		Items[] Item;
		int ItemsCount;
		string myTitle;
		Point TLocate = new Point(0, 0);
		Brush myBrush = Brushes.Black;
		Brush myDBrush = Brushes.Black;

		public LocationBox(bool New)
		{
			InitializeComponent();

			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		private void LocationBox_SizeChanged(object sender, EventArgs e)
		{
			TLocate = new Point(10, 10);
			if (ItemsCount == 0)
			{ return; }

			int MaxLength = 0;
			foreach (Items I in Item)
			{
				if (I.ZFormat.Length > MaxLength)
				{ MaxLength = I.ZFormat.Length; }
			}
			// Line width is estimated from a digits-only string as long as the longest ZFormat, so
			// MaxLength 5 measures ".0000"; the lines are centred on that width.
			SizeF StrSize = CreateGraphics().MeasureString(".00000000000000000000".PadRight(MaxLength, '0').Substring(0, MaxLength), Font);
			// sgn is 1 when there is a title, which reserves a row for it, and 0 otherwise.
			int sgn = Math.Sign(myTitle.Length);

			// Free height is split into equal rows: Height 300, text height 44, three items and a
			// title give f = 256 / 4 = 64.
			float f = (Height - StrSize.Height) / (ItemsCount + sgn);

			// The title sits half a row down, at 1 + 32 = 33 in that example, and the items then
			// land at 98, 162 and 226.
			TLocate = new Point(
				System.Convert.ToInt32((Width - StrSize.Width) * 0.5f),
				1 + System.Convert.ToInt32((f) * 0.5f));

			for (int i = 0; i < ItemsCount; i++)
			{ Item[i].Locate = new Point(TLocate.X, 1 + TLocate.Y + System.Convert.ToInt32((i + sgn) * f)); }
		}

		public void Initialize(string Title, string Format, string Axes)
		{
			if (Interface.RadPC == null)
			{ return; }

			myTitle = Title;

			// The disabled brush uses the midpoint of the back and fore colours.
			myBrush = new Pen(ForeColor).Brush;
			myDBrush = new Pen(GetAverageColor(BackColor, ForeColor)).Brush;

			Axes = Axes.Trim();
			string[] AxesStr = Axes.Split(new char[] { ',' });
			List<string> ValidAxes = new List<string>();

			// Entries that Interface.GetAxisIndex rejects are dropped before any items are built.
			foreach (string S in AxesStr)
			{
				int i = Interface.GetAxisIndex(S);
				if (i >= 0)
				{ ValidAxes.Add(S); }
			}
			string[] NewAxesStr = ValidAxes.ToArray();

			if (Axes.Length > 0)
			{
				Item = new Items[6];
				ItemsCount = NewAxesStr.Length;

				for (int i = 0; i < ItemsCount; i++)
				{
					string AxStr = NewAxesStr[i].Trim().ToUpper();

					Items NewItem = new Items();

					// A number is read as a 1-based axis index. If parsing fails or gives 0, the
					// first RadPC axis whose upper-cased name occurs in the entry is used; if none
					// matches, axis 0 remains.
					int.TryParse(AxStr, out NewItem.Axis);
					if (NewItem.Axis == 0)
					{
						foreach (JalreRio.Axis v in Interface.RadPC.Axes)
						{
							if (AxStr.Contains(v.Name.ToUpper()))
							{
								NewItem.Axis = v.Index;
								break;
							}
						}
					}
					else
					{ NewItem.Axis--; }

					// Building stops at the first axis that has no MainPath entry, and ItemsCount
					// shrinks to the items made so far.
					if (Interface.RadPC.MainPath.Axes[NewItem.Axis] == null)
					{
						ItemsCount = i;
						break;
					}

					string Name = Interface.RadPC.Axes[NewItem.Axis].Name;
					string Unit = " " + Interface.RadPC.Axes[NewItem.Axis].Unit;

					// The sign is a literal in the format, so Paint formats the absolute value;
					// the zero format puts a space in its place to keep the width, e.g. "X -0.000
					// mm" and "X  0.000 mm".
					NewItem.NFormat = Name + " -" + Format + Unit;
					NewItem.ZFormat = Name + "  " + Format + Unit;
					NewItem.PFormat = Name + " +" + Format + Unit;
					NewItem.Relation = -1;

					Item[i] = NewItem;
				}

				Array.Resize(ref Item, ItemsCount);
			}

			for (int i = 0; i < ItemsCount; i++)
			{
				// Relation becomes the MainPath slot whose Index equals the item's axis; if
				// several slots match, the last one wins.
				for (int j = 0; j < Interface.RadPC.MainPath.AxisCount; j++)
				{
					if (Interface.RadPC.MainPath.Axes[j] != null && Interface.RadPC.MainPath.Axes[j].Index == Item[i].Axis)
					{ Item[i].Relation = j; }
				}
			}

			// Layout depends on the new formats and title, so it is recomputed at once.
			LocationBox_SizeChanged(null, null);
		}

		public bool Relative { get; set; }

		private void LocationBox_Paint(object sender, PaintEventArgs e)
		{
			Brush Bru = Enabled ? myBrush : myDBrush;
			e.Graphics.DrawString(myTitle, Font, Bru, TLocate);

			if (Relative)
			{
				if (Item == null)
				{ return; }

				// Relative mode reads RTCP-inverted locations while RTCP is on, and it subtracts
				// the path reference for axes that have a Relation.
				double[] Loc = Interface.StaticInterface.RTCP_Enabled ?
					Interface.StaticInterface.GetRTCP_BCInverted(Interface.RadPC.Location) :
					Interface.RadPC.Location;

				foreach (Items I in Item)
				{
					double LocI = Loc[I.Axis];

					if (I.Relation >= 0)
					{ LocI -= Interface.RadPC.MainPath.Reference[I.Relation]; }

					if (LocI > 0)
					{ e.Graphics.DrawString(LocI.ToString(I.PFormat), this.Font, Bru, I.Locate); }
					else if (LocI < 0)
					{ e.Graphics.DrawString((-LocI).ToString(I.NFormat), this.Font, Bru, I.Locate); }
					else
					{ e.Graphics.DrawString(LocI.ToString(I.ZFormat), this.Font, Bru, I.Locate); }
				}
			}
			else
			{
				if (Item == null)
				{ return; }

				// Absolute mode uses raw locations, with no RTCP inversion or reference offset.
				foreach (Items I in Item)
				{
					double LocI = Interface.RadPC.Location[I.Axis];

					if (LocI > 0)
					{ e.Graphics.DrawString(LocI.ToString(I.PFormat), Font, Bru, I.Locate); }
					else if (LocI < 0)
					{ e.Graphics.DrawString((-LocI).ToString(I.NFormat), Font, Bru, I.Locate); }
					else
					{ e.Graphics.DrawString(LocI.ToString(I.ZFormat), Font, Bru, I.Locate); }
				}
			}
		}

		Color GetAverageColor(Color C1, Color C2)
		{
			// Each channel is the mean rounded down, so black and white average to
			// (255,127,127,127).
			return Color.FromArgb((C1.A + C2.A) >> 1, (C1.R + C2.R) >> 1, (C1.G + C2.G) >> 1, (C1.B + C2.B) >> 1);
		}
	}
}
