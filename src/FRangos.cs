/*
 * A dialog that creates or edits one time range, a Rectangul with a start time, an end time and a
 * start mode, and translates its own texts from an Access database. Both constructors call
 * cargarIdioma, which rewrites control captions and the TextosRangos array from a language table.
 * The editing constructor then fills the spinners and radio buttons from the range and turns the
 * second button into a delete button. On accept, button5_Click checks that the end is later than
 * the start, writes position, width, times and mode into the range, then closes. CrearBD goes the
 * other way, filling a text table from the current captions.
 */
namespace Configurador_Valralin
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data.OleDb;

	public class FRangos : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lb_rangos2;
		private System.Windows.Forms.Label lb_rangos1;
		private System.Windows.Forms.Label lb_2puntos2;
		private System.Windows.Forms.Label lb_2puntos1;
		private System.Windows.Forms.NumericUpDown nm_MH;
		private System.Windows.Forms.NumericUpDown nm_HH;
		private System.Windows.Forms.NumericUpDown nm_MD;
		private System.Windows.Forms.NumericUpDown nm_HD;
		private System.Windows.Forms.GroupBox gb_Rangos;
		private System.Windows.Forms.RadioButton rb_Locked;
		private System.Windows.Forms.RadioButton rb_Test;
		private System.Windows.Forms.RadioButton rb_Auto;
		private System.Windows.Forms.Button btn_Aceptar;
		private System.Windows.Forms.Button btn_CancBorr;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The range this dialog reads from when editing and writes to on accept.
		/// </summary>
		private Rectangul rect;

		// Variables para el referenciado de rectangulos
		private System.Collections.ArrayList rectanguls;
		/// <summary>
		/// True when an existing range is edited. The accept handler then updates that range, and
		/// the second button deletes instead of cancelling.
		/// </summary>
		private bool editar;
		/// <summary>
		/// Flags indexed by a range's dia and index. Only the editing constructor sets this field,
		/// and the delete path clears one entry.
		/// </summary>
		private bool[,] indices;

		// Declaración de objetos para trabajar con AccessBD
		private OleDbConnection conn;
		public OleDbCommand query;
		public OleDbCommand s_qry;
		public OleDbDataReader rs;
		/// <summary>
		/// Index 0 is the delete caption and index 1 the validation message. cargarIdioma replaces
		/// entries by the index parsed from names like TextosRangos[1], and CrearBD stores them
		/// under those names.
		/// </summary>
		public string[] TextosRangos = {"Borrar", "La hora inicial tiene que ser menor que la hora final del rango"};

		// Valores para el checkbox
		private const int C_LOCKED = 1;
		/// <summary>
		/// Mode codes kept in Rectangul.bru, one per radio button.
		/// </summary>
		private const int C_AUTO = 2;
		private const int C_TEST = 3;

		/// <summary>
		/// The language is loaded before the fields are filled, so the caption taken from
		/// TextosRangos[0] is already translated.
		/// </summary>
		public FRangos(ref Rectangul r, bool e, ref System.Collections.ArrayList a, ref bool[,] ind, string idioma)
		{
			InitializeComponent();
			rect = r;
			editar = e;
			rectanguls = a;
			cargarIdioma(idioma); // Carga el idioma 

			if(editar)
			{
				// A DateTime's hour and minute always fall within the spinners' 0–23 and 0–59
				// limits.
				nm_HD.Value = Convert.ToDecimal(rect.desde.Hour);
				nm_MD.Value = Convert.ToDecimal(rect.desde.Minute);
				nm_HH.Value = Convert.ToDecimal(rect.hasta.Hour);
				nm_MH.Value = Convert.ToDecimal(rect.hasta.Minute);
				// Any other mode code leaves the designer default, Auto, checked.
				if(rect.bru == C_AUTO)
				{
					this.rb_Auto.Checked = true;
				}
				else
				{
					if(rect.bru == C_TEST)
					{
						this.rb_Test.Checked = true;
					}
					else if(rect.bru == C_LOCKED)
					{
						this.rb_Locked.Checked = true;
					}
				}
				btn_CancBorr.Text = TextosRangos[0];
				indices = ind;
			}
		}

		/// <summary>
		/// No range list or flags are kept here, so the second button only closes the dialog.
		/// </summary>
		public FRangos(ref Rectangul r, bool e, string idioma)
		{
			// Constructor para la creación de rangos
			
			InitializeComponent();
			rect = r;
			editar = e;
			cargarIdioma(idioma); // Carga el idioma 
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRangos));
			this.lb_rangos2 = new System.Windows.Forms.Label();
			this.lb_rangos1 = new System.Windows.Forms.Label();
			this.lb_2puntos2 = new System.Windows.Forms.Label();
			this.lb_2puntos1 = new System.Windows.Forms.Label();
			this.nm_MH = new System.Windows.Forms.NumericUpDown();
			this.nm_HH = new System.Windows.Forms.NumericUpDown();
			this.nm_MD = new System.Windows.Forms.NumericUpDown();
			this.nm_HD = new System.Windows.Forms.NumericUpDown();
			this.gb_Rangos = new System.Windows.Forms.GroupBox();
			this.rb_Locked = new System.Windows.Forms.RadioButton();
			this.rb_Test = new System.Windows.Forms.RadioButton();
			this.rb_Auto = new System.Windows.Forms.RadioButton();
			this.btn_Aceptar = new System.Windows.Forms.Button();
			this.btn_CancBorr = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.nm_MH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nm_HH)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nm_MD)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nm_HD)).BeginInit();
			this.gb_Rangos.SuspendLayout();
			this.SuspendLayout();
			// 
			// lb_rangos2
			// 
			this.lb_rangos2.AutoSize = true;
			this.lb_rangos2.Location = new System.Drawing.Point(31, 60);
			this.lb_rangos2.Name = "lb_rangos2";
			this.lb_rangos2.Size = new System.Drawing.Size(35, 13);
			this.lb_rangos2.TabIndex = 23;
			this.lb_rangos2.Text = "Hasta";
			// 
			// lb_rangos1
			// 
			this.lb_rangos1.AutoSize = true;
			this.lb_rangos1.Location = new System.Drawing.Point(31, 23);
			this.lb_rangos1.Name = "lb_rangos1";
			this.lb_rangos1.Size = new System.Drawing.Size(38, 13);
			this.lb_rangos1.TabIndex = 22;
			this.lb_rangos1.Text = "Desde";
			// 
			// lb_2puntos2
			// 
			this.lb_2puntos2.AutoSize = true;
			this.lb_2puntos2.Location = new System.Drawing.Point(120, 61);
			this.lb_2puntos2.Name = "lb_2puntos2";
			this.lb_2puntos2.Size = new System.Drawing.Size(10, 13);
			this.lb_2puntos2.TabIndex = 21;
			this.lb_2puntos2.Text = ":";
			// 
			// lb_2puntos1
			// 
			this.lb_2puntos1.AutoSize = true;
			this.lb_2puntos1.Location = new System.Drawing.Point(120, 24);
			this.lb_2puntos1.Name = "lb_2puntos1";
			this.lb_2puntos1.Size = new System.Drawing.Size(10, 13);
			this.lb_2puntos1.TabIndex = 20;
			this.lb_2puntos1.Text = ":";
			// 
			// nm_MH
			// 
			this.nm_MH.Location = new System.Drawing.Point(134, 58);
			this.nm_MH.Maximum = new System.Decimal(new int[] {
															  59,
															  0,
															  0,
															  0});
			this.nm_MH.Name = "nm_MH";
			this.nm_MH.Size = new System.Drawing.Size(42, 20);
			this.nm_MH.TabIndex = 19;
			// 
			// nm_HH
			// 
			this.nm_HH.Location = new System.Drawing.Point(75, 58);
			this.nm_HH.Maximum = new System.Decimal(new int[] {
															  23,
															  0,
															  0,
															  0});
			this.nm_HH.Name = "nm_HH";
			this.nm_HH.Size = new System.Drawing.Size(42, 20);
			this.nm_HH.TabIndex = 18;
			// 
			// nm_MD
			// 
			this.nm_MD.Location = new System.Drawing.Point(134, 21);
			this.nm_MD.Maximum = new System.Decimal(new int[] {
															  59,
															  0,
															  0,
															  0});
			this.nm_MD.Name = "nm_MD";
			this.nm_MD.Size = new System.Drawing.Size(42, 20);
			this.nm_MD.TabIndex = 17;
			// 
			// nm_HD
			// 
			this.nm_HD.Location = new System.Drawing.Point(75, 21);
			this.nm_HD.Maximum = new System.Decimal(new int[] {
															  23,
															  0,
															  0,
															  0});
			this.nm_HD.Name = "nm_HD";
			this.nm_HD.Size = new System.Drawing.Size(42, 20);
			this.nm_HD.TabIndex = 16;
			// 
			// gb_Rangos
			// 
			this.gb_Rangos.Controls.Add(this.rb_Locked);
			this.gb_Rangos.Controls.Add(this.rb_Test);
			this.gb_Rangos.Controls.Add(this.rb_Auto);
			this.gb_Rangos.Location = new System.Drawing.Point(22, 94);
			this.gb_Rangos.Name = "gb_Rangos";
			this.gb_Rangos.Size = new System.Drawing.Size(179, 48);
			this.gb_Rangos.TabIndex = 15;
			this.gb_Rangos.TabStop = false;
			this.gb_Rangos.Text = "Tipo Arranque";
			// 
			// rb_Locked
			// 
			this.rb_Locked.AutoSize = true;
			this.rb_Locked.Location = new System.Drawing.Point(111, 19);
			this.rb_Locked.Name = "rb_Locked";
			this.rb_Locked.Size = new System.Drawing.Size(61, 17);
			this.rb_Locked.TabIndex = 2;
			this.rb_Locked.TabStop = true;
			this.rb_Locked.Text = "Locked";
			this.rb_Locked.UseVisualStyleBackColor = true;
			// 
			// rb_Test
			// 
			this.rb_Test.AutoSize = true;
			this.rb_Test.Location = new System.Drawing.Point(59, 19);
			this.rb_Test.Name = "rb_Test";
			this.rb_Test.Size = new System.Drawing.Size(46, 17);
			this.rb_Test.TabIndex = 1;
			this.rb_Test.TabStop = true;
			this.rb_Test.Text = "Test";
			this.rb_Test.UseVisualStyleBackColor = true;
			// 
			// rb_Auto
			// 
			this.rb_Auto.AutoSize = true;
			this.rb_Auto.Checked = true;
			this.rb_Auto.Location = new System.Drawing.Point(6, 19);
			this.rb_Auto.Name = "rb_Auto";
			this.rb_Auto.Size = new System.Drawing.Size(47, 17);
			this.rb_Auto.TabIndex = 0;
			this.rb_Auto.TabStop = true;
			this.rb_Auto.Text = "Auto";
			this.rb_Auto.UseVisualStyleBackColor = true;
			// 
			// btn_Aceptar
			// 
			this.btn_Aceptar.Location = new System.Drawing.Point(22, 161);
			this.btn_Aceptar.Name = "btn_Aceptar";
			this.btn_Aceptar.Size = new System.Drawing.Size(75, 23);
			this.btn_Aceptar.TabIndex = 14;
			this.btn_Aceptar.Text = "Aceptar";
			this.btn_Aceptar.UseVisualStyleBackColor = true;
			this.btn_Aceptar.Click += new System.EventHandler(this.button5_Click);
			// 
			// btn_CancBorr
			// 
			this.btn_CancBorr.Location = new System.Drawing.Point(126, 161);
			this.btn_CancBorr.Name = "btn_CancBorr";
			this.btn_CancBorr.Size = new System.Drawing.Size(75, 23);
			this.btn_CancBorr.TabIndex = 24;
			this.btn_CancBorr.Text = "Cancelar";
			this.btn_CancBorr.UseVisualStyleBackColor = true;
			this.btn_CancBorr.Click += new System.EventHandler(this.btn_CancBorr_Click);
			// 
			// FRangos
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(220, 194);
			this.Controls.Add(this.btn_CancBorr);
			this.Controls.Add(this.lb_rangos2);
			this.Controls.Add(this.lb_rangos1);
			this.Controls.Add(this.lb_2puntos2);
			this.Controls.Add(this.lb_2puntos1);
			this.Controls.Add(this.nm_MH);
			this.Controls.Add(this.nm_HH);
			this.Controls.Add(this.nm_MD);
			this.Controls.Add(this.nm_HD);
			this.Controls.Add(this.gb_Rangos);
			this.Controls.Add(this.btn_Aceptar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MaximumSize = new System.Drawing.Size(230, 230);
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(230, 230);
			this.Name = "FRangos";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rangos";
			((System.ComponentModel.ISupportInitialize)(this.nm_MH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nm_HH)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nm_MD)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nm_HD)).EndInit();
			this.gb_Rangos.ResumeLayout(false);
			this.gb_Rangos.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void button5_Click(object sender, System.EventArgs e)
		{
			RectangleF r;

			// The end must be strictly later than the start: 10:00 to 10:00 and 10:00 to 09:59 are
			// both rejected, so an accepted range never has zero or negative length.
			if (nm_HH.Value < nm_HD.Value || (nm_HH.Value == nm_HD.Value && nm_MH.Value <= nm_MD.Value))
			{
				// Mensaje de error, porque la hora inicial es mayor que la final
				MessageBox.Show(TextosRangos[1]);
				return;	// El diálogo sigue abierto para corregirla
			}
			else
			{
				// Dependiendo de si editar = true o false editamos uno ya creado
				// o crearemos uno nuevo
				if (editar)
				{
					// Editamos un rango existente
					rect.rect.X = (int)(nm_HD.Value * 30 + nm_MD.Value/2 + 5);
					// Each hour is 30 pixels and each minute half a pixel, offset by 5, and the
					// int cast truncates. For 08:15 to 10:00 the start is 240+7.5+5, giving 252,
					// and the end is 300+0+5=305, so X is 252 and the width is 53.
					rect.rect.Width = (int)(nm_HH.Value * 30 + nm_MH.Value/2) + 5 - (int)(nm_HD.Value * 30 + nm_MD.Value/2 + 5);
					// The times take today's date; only the hour and minute matter, and seconds
					// are zero.
					rect.desde = new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day,(int)nm_HD.Value,(int)nm_MD.Value,0);
					rect.hasta = new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day,(int)nm_HH.Value,(int)nm_MH.Value,0);
					if(rb_Auto.Checked)
					{
						rect.bru = C_AUTO;
					}
					else if(rb_Test.Checked)
					{
						rect.bru = C_TEST;
					}
					else if(rb_Locked.Checked)
					{
						rect.bru = C_LOCKED;
					}
				}
				else
				{
					// Creamos un rango nuevo
					r = new RectangleF((int)(nm_HD.Value * 30 + nm_MD.Value/2 + 5), 10, (int)(nm_HH.Value * 30 + nm_MH.Value/2) + 5 - (int)(nm_HD.Value * 30 + nm_MD.Value/2 + 5), 15);
					// New ranges use the same X and width formula as edits, with a fixed Y of 10
					// and a height of 15.
					rect.rect = r;
					rect.desde = new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day,(int)nm_HD.Value,(int)nm_MD.Value,0);
					rect.hasta = new System.DateTime(System.DateTime.Now.Year,System.DateTime.Now.Month,System.DateTime.Now.Day,(int)nm_HH.Value,(int)nm_MH.Value,0);
					if(rb_Auto.Checked)
					{
						rect.bru = C_AUTO;
					}
					else if(rb_Test.Checked)
					{
						rect.bru = C_TEST;
					}
					else if(rb_Locked.Checked)
					{
						rect.bru = C_LOCKED;
					}
				}
			}
			// Reached only after a valid accept, because invalid input returns above.
			this.Close();
		}

		private void btn_CancBorr_Click(object sender, System.EventArgs e)
		{
			if (editar)
			{
				// In edit mode this button deletes: the range leaves the shared list and its flag
				// in indices is cleared.
				rectanguls.Remove(rect);
				indices[rect.dia,rect.index] = false;
			}
			this.Close();
		}

		// Creación de la base de datos de textos
		private void CrearBD()
		{
			// Nombre de la base de datos
			string DataFile = "ValralinTextos.mdb";
			// The path is relative to the working directory, while cargarIdioma builds it from the
			// startup folder.
			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DataFile;
			conn = new OleDbConnection(connectionString);
			short i = 0;

			// Creación de la consulta de borrado
			query = new OleDbCommand("DELETE FROM ESPEntero", conn);
								
			// Consulta de inserción de los textos
			s_qry = new OleDbCommand("INSERT INTO ESPEntero(NombreComp,Original,Traduccion) VALUES(@nombre,@texto,@trad)", conn);
			s_qry.Parameters.Add("@nombre",OleDbType.VarChar,255);
			s_qry.Parameters.Add("@texto",OleDbType.VarChar,255);
			s_qry.Parameters.Add("@trad",OleDbType.VarChar,255);
			conn.Open();
			// The table is emptied first, so each run rebuilds it with Original and Traduccion
			// holding the same current text.
			query.ExecuteNonQuery();

			foreach(string text in TextosRangos)
			{
				try
				{
					// Entries are named by array position, in the form that cargarIdioma parses
					// back.
					s_qry.Parameters["@nombre"].Value = "TextosRangos[" + i.ToString() + "]";
					s_qry.Parameters["@texto"].Value = TextosRangos[i];
					s_qry.Parameters["@trad"].Value = TextosRangos[i];
					s_qry.ExecuteNonQuery();
				}
				catch(OleDbException e)
				{
					// A failed insert is logged and the loop goes on. i still advances, so names
					// stay matched to positions.
					System.Console.Out.WriteLine("Error insercion: " + e.Message);
				}
				i++;
			}
			
			try
			{
				s_qry.Parameters["@nombre"].Value=this.Name;
				s_qry.Parameters["@texto"].Value=this.Text;
				s_qry.Parameters["@trad"].Value=this.Text;
				s_qry.ExecuteNonQuery();
			}
			catch(OleDbException e)
			{
				System.Console.Out.WriteLine("Error insercion: " + e.Message);
			}

			// Controls are added last, while the connection and the prepared insert are still
			// open; insertaRecursivamente needs both.
			insertaRecursivamente(this);

			conn.Close();
		}

		// Carga del idioma
		public void cargarIdioma(string idioma)
		{
			// Se hacen las respectivas conexiones, consultas y demás
			// para cargar el idioma en el formulario

			string DataFile = System.Windows.Forms.Application.StartupPath + "\\" + "ValralinTextos.mdb";
			
			try
			{
				// Without the database the method returns before any change, leaving the designer
				// captions and the default TextosRangos.
				if(!System.IO.File.Exists(DataFile))
				{
					MessageBox.Show("No existe la base de datos de traducciones");
					return;
				}
			}
			catch(Exception ex)
			{
				MessageBox.Show("ERROR: " + ex.Message + "\nSeguramente porque no existe la base de datos indicada");
				return;
			}


			string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + DataFile;
            string aux = "";

			// El nombre de la tabla del idioma se delimita para que no pueda alterar la consulta
			string tabla = "[" + (idioma ?? string.Empty).Replace("]", "]]") + "]";

			conn = new OleDbConnection(connectionString);
			
			// Joins Enlace to the chosen language table on the original text, giving one control
			// name and translation per row.
			query = new OleDbCommand("SELECT Enlace.NombreComp," + tabla + ".Traduccion FROM Enlace," + tabla + " WHERE Enlace.Original = " + tabla + ".Original", conn);

			query.CommandType = System.Data.CommandType.Text;
			conn.Open();
			
			OleDbDataReader rs = query.ExecuteReader();
			while (rs.Read())
			{
				cambiaTexto(rs.GetString(0),rs.GetString(1),this);
				
				// Cargamos las traducciones aquí tambien para el array de Strings
				aux = rs.GetString(0);
				
				// Guardamos los textos dentro del array de la clase
				if(aux.Length > 12 && aux.Substring(0,12) == "TextosRangos")
				{
					// The index sits between position 13 and the closing bracket: TextosRangos[1]
					// has length 15, so Substring(13, 1) gives "1".
					TextosRangos[Convert.ToInt16(aux.Substring(13,aux.Length-14))] = rs.GetString(1);
				}

				// The form's own row sets the title, because cambiaTexto only searches child
				// controls.
				if(aux == this.Name)
				{
					this.Text = rs.GetString(1);
				}
			}
			rs.Close();
			conn.Close();
		}

		// Cambia recursivamente los textos de los componentes (idioma)
		private void cambiaTexto(string auxNombreComponente, string traduccion, Control contenedor)
		{
			string[] separador = new string[1];
			separador[0] = "@/";
			
			// Every control with the matching name is updated at any depth, because the search
			// goes on after a match.
			foreach(Control child in contenedor.Controls)
			{
				if(child.Name == auxNombreComponente)
				{
					// Combo items arrive as one string separated by @/, as insertaRecursivamente
					// writes them; empty pieces are dropped.
					if(child is ComboBox) 
					{
						((ComboBox)child).Items.Clear();
						((ComboBox)child).Items.AddRange(traduccion.Split(separador, StringSplitOptions.RemoveEmptyEntries));
					}
					else
					{
						child.Text = traduccion;
					}
				}
				
				if(child.HasChildren)
				{
					cambiaTexto(auxNombreComponente,traduccion,child);
				}
			}
		}

		// Método que creará recursivamente la base de datos de text
		private void insertaRecursivamente(Control contenedor)
		{
			string aux = string.Empty;

			foreach(Control child in contenedor.Controls)
			{
				//Si el control es una etiqueta/boton, obtenemos el atributo Text
				if(child is Label || child is Button || child is CheckBox ||
					child is GroupBox || child is TabPage || child is TabControl ||
					child is RadioButton)
				{
					// Empty captions are skipped, and insert errors are ignored so the walk
					// continues.
					if(child.Text.Length > 0)
					{
						try
						{
							s_qry.Parameters["@nombre"].Value = child.Name;
							s_qry.Parameters["@texto"].Value = child.Text;
							s_qry.Parameters["@trad"].Value = child.Text;
							s_qry.ExecuteNonQuery();
						}
						catch(OleDbException){}
					}
				}
				// Si el control es un ComboBox, obtenemos el atributo Items
				// y hacemos que la variable aux contenga todos los items concatenados
				// seguidos de un @/ 
				else if(child is ComboBox)
				{
					aux = string.Empty;

					if(((ComboBox)child).Items.Count > 0)
					{
						foreach(string text in ((ComboBox)child).Items)
						{
							// Each item is followed by @/, so A and B become A@/B@/, which
							// cambiaTexto splits back into two items.
							aux = aux + text + "@/";
						}
						
						try
						{
							s_qry.Parameters["@nombre"].Value = child.Name;
							s_qry.Parameters["@texto"].Value = aux;
							s_qry.Parameters["@trad"].Value = aux;
							s_qry.ExecuteNonQuery();
						}
						catch(OleDbException){}
					}
				}
				
				// Recursion reaches controls inside containers, such as the radio buttons in the
				// group box.
				if(child.HasChildren)
				{
					insertaRecursivamente(child);
				}
			}
		}
	}
}
