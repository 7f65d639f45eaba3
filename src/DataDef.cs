/*
 * Shows a modal dialog that collects the machine's reference data: phases, nominal voltage and
 * nominal frequency. The constructor builds the controls in code and then translates them from the
 * language database. Aceptar copies the three inputs into datref, sets modificado and closes the
 * dialog with OK. Cancelar or Escape closes it through its DialogResult, so datref and modificado
 * keep their initial values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Configurador_Valralin
{
	/// <summary>
	/// Datos de referencia de la máquina con los que se cargan los valores por defecto:
	/// Fases es el índice en la lista de umbrales1, Tension en V y Frec en Hz.
	/// </summary>
	public struct DatosRef
	{
		/// <summary>
		/// Position in the phases list, not a count: 0 is the first item.
		/// </summary>
		public int Fases;
		public decimal Tension;
		public decimal Frec;
	}

	/// <summary>
	/// Diálogo de los datos de referencia para cargar defecto.ini. Aceptar rellena datref y
	/// pone modificado a true; Cancelar lo deja a false.
	/// </summary>
	public class DataDef : Form
	{
		/// <summary>
		/// Callers check this flag rather than datref, which holds only default values until
		/// Aceptar is clicked.
		/// </summary>
		public bool modificado = false;
		public DatosRef datref { get; private set; }

		private Label lb_Fases = new Label();
		private Label lb_Tension = new Label();
		private Label lb_Frec = new Label();
		private ComboBox cb_Fases = new ComboBox();
		private NumericUpDown nm_Tension = new NumericUpDown();
		private NumericUpDown nm_Frec = new NumericUpDown();
		private Button btn_Aceptar = new Button();
		private Button btn_Cancelar = new Button();

		public DataDef(string idioma)
		{
			this.Name = "DataDef";
			this.Text = "Datos de referencia";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.StartPosition = FormStartPosition.CenterParent;
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.ClientSize = new Size(300, 150);

			lb_Fases.Name = "lb_Fases";
			lb_Fases.Text = "Número de fases";
			lb_Fases.SetBounds(10, 15, 150, 20);
			// Lleva el nombre de umbrales1 para que el idioma le dé los mismos elementos
			cb_Fases.Name = "umbrales1";
			// DropDownList allows no typed text, so SelectedIndex always points to a listed item.
			cb_Fases.DropDownStyle = ComboBoxStyle.DropDownList;
			cb_Fases.Items.AddRange(new object[] { "3F+N", "1F+N", "3F" });
			cb_Fases.SelectedIndex = 0;
			cb_Fases.SetBounds(170, 12, 120, 21);
			lb_Tension.Name = "lb_Tension";
			lb_Tension.Text = "Tensión nominal (V)";
			lb_Tension.SetBounds(10, 45, 150, 20);
			nm_Tension.Name = "nm_Tension";
			// Minimum keeps its default of 0, so the voltage ranges from 0 to 1000.
			nm_Tension.Maximum = 1000;
			nm_Tension.Value = 400;
			nm_Tension.SetBounds(170, 42, 120, 20);
			lb_Frec.Name = "lb_Frec";
			lb_Frec.Text = "Frecuencia nominal (Hz)";
			lb_Frec.SetBounds(10, 75, 150, 20);
			nm_Frec.Name = "nm_Frec";
			nm_Frec.Maximum = 100;
			nm_Frec.Value = 50;
			nm_Frec.SetBounds(170, 72, 120, 20);
			btn_Aceptar.Name = "btn_Aceptar";
			btn_Aceptar.Text = "Aceptar";
			btn_Aceptar.SetBounds(130, 112, 75, 25);
			btn_Aceptar.Click += new EventHandler(btn_Aceptar_Click);
			btn_Cancelar.Name = "btn_Cancelar";
			btn_Cancelar.Text = "Cancelar";
			// Closes the modal dialog without a click handler, leaving modificado false.
			btn_Cancelar.DialogResult = DialogResult.Cancel;
			btn_Cancelar.SetBounds(215, 112, 75, 25);
			this.Controls.AddRange(new Control[] { lb_Fases, cb_Fases, lb_Tension, nm_Tension, lb_Frec, nm_Frec, btn_Aceptar, btn_Cancelar });
			this.AcceptButton = btn_Aceptar;
			this.CancelButton = btn_Cancelar;

			// Runs after the controls are added, because Controls.Find only looks through the
			// form's children.
			cargarIdioma(idioma);
		}

		private void btn_Aceptar_Click(object sender, EventArgs e)
		{
			datref = new DatosRef { Fases = cb_Fases.SelectedIndex, Tension = nm_Tension.Value, Frec = nm_Frec.Value };
			modificado = true;
			// Setting DialogResult on a modal form closes it.
			DialogResult = DialogResult.OK;
		}

		// Traduce el diálogo con la tabla del idioma, como FRangos
		private void cargarIdioma(string idioma)
		{
			string DataFile = Application.StartupPath + "\\" + "ValralinTextos.mdb";
			if (!System.IO.File.Exists(DataFile))
			{
				MessageBox.Show("No existe la base de datos de traducciones");
				return;
			}
			// The language name is concatenated into the query as a table name. Any character
			// other than a letter, digit or underscore leaves the dialog untranslated.
			if (string.IsNullOrEmpty(idioma)) return;
			foreach (char ch in idioma)
				if (!char.IsLetterOrDigit(ch) && ch != '_') return;

			OleDbConnection conn = new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DataFile);
			// Each row pairs a control name from Enlace with its translated text.
			OleDbCommand query = new OleDbCommand("SELECT Enlace.NombreComp," + idioma + ".Traduccion FROM Enlace," + idioma + " WHERE Enlace.Original = " + idioma + ".Original", conn);
			conn.Open();
			OleDbDataReader rs = query.ExecuteReader();
			while (rs.Read())
			{
				if (rs.GetString(0) == this.Name)
					this.Text = rs.GetString(1);
				// false searches direct children only, which is enough because every control sits
				// directly on the form.
				foreach (Control c in this.Controls.Find(rs.GetString(0), false))
				{
					if (c is ComboBox)
					{
						// The translated text holds the items separated by "@/". The old selection
						// is kept but clamped: with index 2 and only two new items, it becomes 1.
						int sel = ((ComboBox)c).SelectedIndex;
						((ComboBox)c).Items.Clear();
						((ComboBox)c).Items.AddRange(rs.GetString(1).Split(new string[] { "@/" }, StringSplitOptions.RemoveEmptyEntries));
						((ComboBox)c).SelectedIndex = Math.Min(sel, ((ComboBox)c).Items.Count - 1);
					}
					else
						c.Text = rs.GetString(1);
				}
			}
			rs.Close();
			conn.Close();
		}
	}
}
