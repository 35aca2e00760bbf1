/*
 * Shows a dialog for one sheet's length, width, count, pressure, stock number, trims and
 * description, plus a scaled preview. On load, the fields take their defaults from application
 * settings; if the static FromList flag is set, values from LUTForm override them. On close, the
 * fields are written back to the settings. Add builds a Sheet into the static Sheet field and
 * returns DialogResult.OK, so callers set FromList before showing the dialog and read Sheet
 * afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MelneNex.Controls;
using SCAM.GC.Properties;

namespace SCAM.GC
{
    public partial class AddSheetForm : Form
    {
    	/// <summary>
    	/// Assigned only in Add_Click; after a cancel it still holds whatever sheet was built
    	/// earlier.
    	/// </summary>
    	public static Sheet 	Sheet;
    	public static float		SheetWidth	= 0;
    	public static float		SheetHeight	= 0;
    	public static float		SheetMargin	= 0;
    	/// <summary>
    	/// Read and reset on load, so a later open falls back to the settings.
    	/// </summary>
    	public static bool		FromList;
    	
    	Settings    Setting	= Settings.Default;

        public AddSheetForm()
        {
            InitializeComponent();
            
            string			TypeName = "Sheet";
            Text			= "Add " + TypeName;
            
            // Tints these fields like the preview's dimension pens, so each field matches its line
            // in the drawing.
            SWidth.TextBackColor	= MainForm.ShiftColor(MainForm.WidthPen.Color, 150);
            SHeight.TextBackColor	= MainForm.ShiftColor(MainForm.HeightPen.Color, 150);
        }
        
        void AddPartForm_Load(object sender, EventArgs e)
        {
        	// Data initialisieren
        	SWidth.Value			= Setting. SWidth;
        	SHeight.Value			= Setting. SHeight;
        	SPressure.Value			= Setting. SPressure;
        	SStock.Value			= Setting. SStock;
        	SMarginL.Value			= Setting. SMarginL;
        	SMarginR.Value			= Setting. SMarginR;
        	SMarginT.Value			= Setting. SMarginT;
        	SMarginB.Value			= Setting. SMarginB;
        	SCount.Value			= Setting. SCount;

        	
        	if (FromList)
        	{
        		FromList			= false;
        		
        		// The fields are crossed: SHeight, titled Width, gets the LUT width, and SWidth,
        		// titled Length, gets the LUT length.
        		SHeight.Value		= LUTForm.SheetWidth;
        		SWidth.Value		= LUTForm.SheetLength;
        		SPressure.Value		= LUTForm.SheetPressure;
        		SStock.Value		= LUTForm.SheetStockNo;
        		SDescription.Text	= LUTForm.SheetDescription;
        	}
        	
        	// Mindestgröße der Werkstücke an Schnittbreite anpassen
			SWidth.Minimum 			= SHeight.Minimum = Setting.MinPartSize;
			
			SPressure.Visible	= Setting.PressureEnabled;
			SStock.Visible		= Setting.StockEnabled;
			
			// In single-trim mode only the left trim field is shown, retitled as a general trim.
			if (Setting.Different4SideTrim)
			{
	        	SMarginL.Title	= "Trim Left (mm)";
				
				SMarginL.Visible =
					SMarginR.Visible =
					SMarginT.Visible =
					SMarginB.Visible = true;
			}
			else
			{
	        	SMarginL.Title	= "Trim (mm)";
				
				SMarginL.Visible = true;
				SMarginR.Visible = false;
				SMarginT.Visible = false;
				SMarginB.Visible = false;
			}
			
			// Stacks the visible fields from y=99 in steps of 33 so hidden ones leave no gaps.
			// Example: with pressure and stock hidden and single trim, SMarginL sits at 99 and the
			// description box at (88,132).
			Control[]	cc = new Control[]	{ SPressure, SStock, SMarginL, SMarginR, SMarginT, SMarginB };
			
        	Point		p = new Point(0, 99);
        	
			foreach (Control c in cc)
				if (c.Visible)
				{
		        	c.Location	= p;
		        	p.Y			+= 33;
				}

			p.X     	= 88;
			SDescription.Location = p;

			p.X     	= 0;
			// Drops the label 3 px to line up with the text box.
			p.Y			+= 3;
			SDescriptionL.Location = p;
        }
        
        /// <summary>
        /// Runs on every close, Cancel included, so edits become the next defaults either way.
        /// </summary>
        void AddShapeForm_FormClosing(object sender, FormClosingEventArgs e)
        {
        	// Data speichern
        	Setting. SWidth			= SWidth.Value;
        	Setting. SHeight		= SHeight.Value;
        	Setting. SPressure		= (int) SPressure.Value;
        	Setting. SStock			= (int) SStock.Value;
        	Setting. SMarginL		= SMarginL.Value;
        	Setting. SMarginR		= SMarginR.Value;
        	Setting. SMarginT		= SMarginT.Value;
        	Setting. SMarginB		= SMarginB.Value;
        	Setting. SCount			= (int) SCount.Value;
        }
        
        void Preview_Paint(object sender, PaintEventArgs e)
        {
        	// Leaves an 8 px inset on each side.
        	int		Width	= Preview.ClientSize.Width  - 16;
        	int		Height	= Preview.ClientSize.Height - 16;
        	Graphics g		= e.Graphics;
        	
        	// Umrandung zeichnen
			e.Graphics.DrawRectangle(MainForm.BorderPen, 0, 0, Preview.ClientSize.Width - 1, Preview.ClientSize.Height - 1);

			// Anti Aliasing an; Nullpunkt auf Mitte Bildbereich
			g.SmoothingMode			= System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.TranslateTransform(8 + 0.5f * Width, 8 + 0.5f * Height);
			
			// Rechteck zeichnen
			
			SheetWidth	= SWidth.Value;
			SheetHeight	= SHeight.Value;
			// Only the left trim is previewed, even in four-side trim mode.
			SheetMargin	= SMarginL.Value;
			float		PartWidth	= SheetWidth  - 2 * SheetMargin;
			float		PartHeight	= SheetHeight - 2 * SheetMargin;
			
        	// Scales by whichever axis limits the fit. Example: a 344x344 area and a 200x100 sheet
        	// give 200*344 > 100*344, so Zoom is 344/200 = 1.72.
        	float		Zoom	= (SheetWidth * Height) > (SheetHeight * Width) ?
        		Width / SheetWidth : Height / SheetHeight;
        	
			// The negative Y scale flips the axis so y grows upward.
			g.ScaleTransform(Zoom, -Zoom);
			g.FillRectangle(MainForm.GlassBrush , -0.5f * SheetWidth, -0.5f * SheetHeight, SheetWidth, SheetHeight);
			g.FillRectangle(MainForm.PartBrush , -0.5f * PartWidth, -0.5f * PartHeight, PartWidth, PartHeight);
			g.DrawRectangle(MainForm.CutLinePen, -0.5f * PartWidth, -0.5f * PartHeight, PartWidth, PartHeight);
			
			// die Bemaßungen
			MainForm.WidthPen.Width	= MainForm.HeightPen.Width	= 2.75f / Zoom;
			g.DrawLine(MainForm.WidthPen, -0.50f * SheetWidth, -0.25f * SheetHeight,
				0.50f * SheetWidth, -0.25f * SheetHeight);
			g.DrawLine(MainForm.HeightPen, -0.25f * SheetWidth, -0.50f * SheetHeight,
				-0.25f * SheetWidth,  0.50f * SheetHeight);
        }
        
        void Add_Click(object sender, EventArgs e)
        {
			// Copies the single trim to all sides so the Sheet gets uniform trims.
			if (! Setting.Different4SideTrim)
			{
	        	SMarginR.Value	= SMarginL.Value;
	        	SMarginT.Value	= SMarginL.Value;
	        	SMarginB.Value	= SMarginL.Value;
			}

        	Sheet			= new Sheet(SWidth.Value, SHeight.Value, 
					(int) SCount.Value, (int) SPressure.Value, (int) SStock.Value,
        			SMarginL.Value, SMarginR.Value, SMarginT.Value, SMarginB.Value,
					SDescription.Text);
            DialogResult	= DialogResult.OK;
        }
        
        void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult	= DialogResult.Cancel;
        }
        
        void General_ValueChanged(float Value)
        {
        	// Wired only to the size and trim fields, which are the values the preview draws.
        	Preview.Invalidate();
        }

    	void SDiscription_KeyPress(object sender, KeyPressEventArgs e)
    	{
    		// Enter in the description moves focus to Add without clicking it.
    		if (e.KeyChar == '\r')
    		{
    			Add.Focus();
    		}
    	}
    }
}
