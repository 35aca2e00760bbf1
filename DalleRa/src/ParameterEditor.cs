using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DalleRa {
	/// <summary>
	/// The setting box: lists the values of PartReg (a key of the machine profile) as name and text,
	/// and writes an edited value back at once.
	/// </summary>
	public class ParameterEditor : UserControl {
		public RegistryKey Machine;
		DataGridView myGrid = new DataGridView() { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
		RegistryKey myPartReg;
		internal bool WriteOnEdit = true;

		public ParameterEditor() {
			myGrid.Columns.Add("Name", "Name");
			myGrid.Columns.Add("Value", "Value");
			myGrid.Columns[0].ReadOnly = true;
			myGrid.CellEndEdit += (object sender, DataGridViewCellEventArgs e) => { if (WriteOnEdit) Save(e.RowIndex); };
			Controls.Add(myGrid);
		}

		public RegistryKey PartReg {
			get { return myPartReg; }
			set {
				myPartReg = value;
				myGrid.Rows.Clear();
				foreach (string N in value.GetValueNames()) myGrid.Rows.Add(N, Convert.ToString(value.GetValue(N)));
			}
		}

		/// <summary>Edit mode of the display: the box only shows where it stands.</summary>
		public void EditMode() { myGrid.Enabled = false; myGrid.BackgroundColor = BackColor; }

		internal void Save() { for (int i = 0; i < myGrid.Rows.Count; i++) Save(i); }
		void Save(int Row) {
			if (Row < 0 || myPartReg == null) return;
			myPartReg.SetValue((string)myGrid.Rows[Row].Cells[0].Value, Convert.ToString(myGrid.Rows[Row].Cells[1].Value));
		}
	}

	/// <summary>The Properties dialog of edit mode: the values of Interface.ElementReg, written on OK.</summary>
	public class EPropertyForm : Form {
		public EPropertyForm() {
			ParameterEditor PE = new ParameterEditor() { Dock = DockStyle.Fill, WriteOnEdit = false, PartReg = Interface.ElementReg };
			Button OK = new Button() { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
			OK.Click += (object sender, EventArgs e) => PE.Save();
			Controls.Add(PE);
			Controls.Add(OK);
			Text = Interface.ElementReg.Name.Substring(Interface.ElementReg.Name.LastIndexOf('\\') + 1);
			Size = new Size(400, 500);
			StartPosition = FormStartPosition.CenterScreen;
		}
	}
}
