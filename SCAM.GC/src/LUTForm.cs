/*
 * Loads a CSV glass table from the application's startup folder into a grid and lets the user pick
 * one row. Once the dialog closes with OK, the caller reads the chosen row from the static Sheet
 * fields. LUTForm_Load fills SheetList and enables OK only if at least one row was added. OK_Click
 * parses the selected row's cells back into numbers through GetNumber. An unparsable number
 * becomes 0 both when loading and when reading the selection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace SCAM.GC
{
    public partial class LUTForm : Form
    {
        private MainForm MForm = null;
        //Name,Length,Width,Pressure,Stock,Description
        private const string Header = "Name,Length,Width,Pressure,Stock,Description";

        /// <summary>
        /// These statics are shared by every instance and keep the last accepted selection. A
        /// cancelled dialog or one with no selected row leaves them at their previous values, which
        /// start at zero.
        /// </summary>
        public static float SheetLength = 0f;
        public static float SheetWidth = 0f;
        public static int SheetPressure = 0;
        public static int SheetStockNo = 0;
        public static string SheetDescription = "";

        public LUTForm(MainForm Form)
        {
            this.MForm = Form;
            this.InitializeComponent();
        }

        private void LUTForm_Load(object sender, EventArgs e)
        {
            string LUTFilePath = Application.StartupPath + @"\GlassTable.csv";
            try
            {
                StreamReader Stream = new StreamReader(LUTFilePath);
                bool HeaderOK = false;
                while (!Stream.EndOfStream)
                {
                    string Line = Stream.ReadLine();
                    // The header test ignores spaces and letter case, so " name, Length
                    // ,WIDTH,pressure,stock,description" also matches. Every line before the
                    // header is skipped, and a repeated header line only sets the flag again.
                    if (Line.Replace(" ", "").ToLower() == Header.ToLower())
                    {
                        HeaderOK = true;
                        continue;
                    }
					else if (HeaderOK)
					{
						// 0 Name, 1 Length, 2 Width, 3 Pressure, 4 Stock, 5 Description
						string[] TMPArr = Line.Split(new char[]{','});
						// A row must split into exactly six fields or it is dropped. A description
						// containing a comma gives seven fields, so that row is lost too.
						if (TMPArr.Length == 6)
						{
							// Each numeric cell is reparsed and reformatted, so "1200.56" shows as
							// "1200.6", "12.4" pressure shows as "12" and "abc" shows as "0".
							TMPArr[1] = GetNumber(TMPArr[1]).ToString("0.#"); // Length
							TMPArr[2] = GetNumber(TMPArr[2]).ToString("0.#"); // Width
							TMPArr[3] = GetNumber(TMPArr[3]).ToString("0"); // Pressure
							TMPArr[4] = GetNumber(TMPArr[4]).ToString("0"); // Stock
							this.SheetList.Rows.Add(TMPArr);
						}
						continue;
					}
                }
                Stream.Close();
                // OK stays disabled when the file has only a header or no header at all. If
                // opening or reading throws, the catch shows the message and OK keeps its disabled
                // state from the designer.
                this.OK.Enabled = (this.SheetList.Rows.Count > 0);
            }
            catch (Exception Ex)
            {
                MessageBox.Show(Ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            // With no selected row the dialog returns Cancel, so the caller must check
            // DialogResult before reading the static fields.
            if (this.SheetList.SelectedRows != null && this.SheetList.SelectedRows.Count > 0)
            {
                DataGridViewRow SelRow = this.SheetList.SelectedRows[0];
                LUTForm.SheetLength = this.GetNumber(SelRow.Cells["SLength"].Value);
                LUTForm.SheetWidth = this.GetNumber(SelRow.Cells["SWidth"].Value);
                // Pressure and Stock cells were already formatted as whole numbers at load, so
                // GetNumber returns an integral float here and Convert.ToInt32 does not change its
                // value.
                LUTForm.SheetPressure = Convert.ToInt32(this.GetNumber(SelRow.Cells["SPressure"].Value));
                LUTForm.SheetStockNo = Convert.ToInt32(this.GetNumber(SelRow.Cells["SStock"].Value));
                LUTForm.SheetDescription = (SelRow.Cells["SDescription"].Value != null ? SelRow.Cells["SDescription"].Value.ToString() : null);
                this.DialogResult = DialogResult.OK;
            }
            else
            {
                this.DialogResult = DialogResult.Cancel;
            }
            this.Close();
        }

        /// <summary>
        /// Both overloads return 0 for null or unparsable text instead of throwing. The object
        /// overload parses the cell value's ToString(), which lets it read DataGridView cells
        /// directly.
        /// </summary>
        private float GetNumber(string S)
        {
            float N;
            if (S != null && float.TryParse(S, out N)) return N;
            return 0f;
        }

        private float GetNumber(object S)
        {
            float N;
            if (S != null && float.TryParse(S.ToString(), out N)) return N;
            return 0f;
        }
    }
}
