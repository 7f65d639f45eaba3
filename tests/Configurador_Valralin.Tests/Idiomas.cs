/*
 * Tests language loading, where control and message texts are read from the ValralinTextos.mdb
 * database in the start-up folder. The first test adds rows with the sqlite3 command-line tool,
 * loads English, then copies the pristine database back from Ui.Carpeta. The second test selects
 * English in the combo and restarts the program to check that the setting persisted. The Dialogo
 * helper uses a Ui.AlAbrirse timer to read a modal dialog's title and the text of one of its
 * controls, then cancels it so the call that opened it can return.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Configurador_Valralin;
using Xunit;

namespace Configurador_Valralin.Tests
{
	public class Idiomas
	{
		const string Modulos = "[Placa]\nModulo01=01 05 03 01\nModulo03=01 02 02 00\nModulo05=01 00 00 00\nModulo09=01 00 00 00\n";

		[Fact]
		public void LosTextosYLaListaVienenDeLaBase()
		{
			string bd = Path.Combine(Application.StartupPath, "ValralinTextos.mdb");
			using (Placa placa = new Placa(Modulos))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					// The Sincr8 items are captured before English is loaded, so the later
					// comparison shows that the inserted row for cb_Idiomas did not spill into
					// this combo either.
					object[] idiomas = { "Castellano", "English" }, modos = Priv.Campo<ComboBox>(f, "Sincr8").Items.Cast<object>().ToArray();
					Assert.Equal(idiomas, Priv.Campo<ComboBox>(f, "cb_Idiomas").Items.Cast<object>().ToArray());
					// Una fila de la base para el combo de idiomas no cambia ni ese combo ni otro
					using (Process p = Process.Start(new ProcessStartInfo("sqlite3", "\"" + bd + "\" \"INSERT INTO Enlace VALUES ('cb_Idiomas', 'Castellano@/English@/'); " +
						"INSERT INTO English VALUES ('Castellano@/English@/', 'Idiomas@/');\"") { UseShellExecute = false }))
						p.WaitForExit();
					// The finally block copies the database back from Ui.Carpeta even if loading
					// throws, so the inserted rows cannot reach later tests.
					try { f.cargarIdioma("English"); }
					finally { File.Copy(Path.Combine(Ui.Carpeta, "ValralinTextos.mdb"), bd, true); }
					Assert.Equal(idiomas, Priv.Campo<ComboBox>(f, "cb_Idiomas").Items.Cast<object>().ToArray());
					Assert.Equal(modos, Priv.Campo<ComboBox>(f, "Sincr8").Items.Cast<object>().ToArray());
					Assert.Equal("Valralin Configurator", f.Text);
					Assert.Equal("Options", Priv.Campo<TabPage>(f, "tb_Opciones").Text);
					Assert.Equal("Restart the application for the changes to take effect", f.Textos[102]);
					Assert.Equal("Temp. value", Priv.Campo<Label>(f, "lb_ValTemp").Text);
					Assert.Equal("Rental", f.TxtAmpl16[0]);
					// El cargador de TeleSeñal busca la página por el texto del nodo
					Assert.Equal("Output 12", Priv.Campo<TreeView>(f, "tv_TeleSeñal").Nodes[11].Text);
					Assert.Equal("Output 12", Priv.Campo<TabPage>(f, "tp_TSSalida12").Text);
					Assert.Equal(new object[] { "3Ph+N", "1Ph+N", "3Ph" }, Priv.Campo<ComboBox>(f, "umbrales1").Items.Cast<object>().ToArray());
					// El nombre va a la consulta como tabla: con otro carácter no se carga nada
					f.cargarIdioma("[Castellano]");
					Assert.Equal("Options", Priv.Campo<TabPage>(f, "tb_Opciones").Text);
					// The failed load leaves IdiomaActual unchanged from the previous successful
					// load.
					Assert.Equal("English", f.IdiomaActual);
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void ElCambioSeGuardaYValeAlReiniciar()
		{
			string ini = Path.Combine(Application.StartupPath, "config.ini");
			using (Placa placa = new Placa(Modulos))
				Ui.Run(() =>
				{
					// The finally block restores config.ini, so the English choice saved by this
					// test does not carry over into other tests.
					try
					{
						PPal f = Programa.Abrir();
						Ui.Mensajes.Clear();
						ComboBox cb = Priv.Campo<ComboBox>(f, "cb_Idiomas");
						// Changing the selection runs the combo's handler, which shows the restart
						// notice and writes the Idioma key checked next.
						cb.SelectedIndex = cb.Items.IndexOf("English");
						Assert.Contains(Ui.Mensajes, m => m.Contains("Debe reiniciar la aplicación"));
						Assert.Equal("English", IniStructure.ReadIni(ini).GetValue("Opciones", "Idioma"));
						Programa.Cerrar(f);

						// A second instance reads Idioma from config.ini, so its texts and dialogs
						// are expected in English.
						f = Programa.Abrir();
						Assert.Equal("Valralin Configurator v1.68", f.Text);
						Assert.Equal("Ranges|OK", Dialogo("FRangos", "btn_Aceptar", () => Priv.Llamar(f, "button5_Click_1", Priv.Campo<Button>(f, "btn_NuevoLunes"), EventArgs.Empty)));
						Assert.Equal("Reference data|Rated voltage (V)", Dialogo("DataDef", "lb_Tension", () => Priv.Pulsar(f, "btn_Xdefecto_Click")));
						Programa.Cerrar(f);
					}
					finally { File.Copy(Path.Combine(Ui.Carpeta, "config.ini"), ini, true); }
				});
		}

		// Abre un diálogo modal; un temporizador lee su título y el texto de uno de sus controles y lo cancela
		static string Dialogo(string tipo, string control, Action abrir)
		{
			string leido = null;
			// The dialog is matched by its type name, so this one helper serves FRangos, DataDef
			// or any other form.
			Timer t = Ui.AlAbrirse(x => x.GetType().Name == tipo, d =>
			{
				leido = d.Text + "|" + d.Controls.Find(control, true)[0].Text;
				// Setting DialogResult closes the modal dialog, which lets abrir() return.
				d.DialogResult = DialogResult.Cancel;
			});
			abrir();
			t.Dispose();
			// Stays null if no dialog of that type opened before abrir() returned.
			return leido;
		}
	}
}
