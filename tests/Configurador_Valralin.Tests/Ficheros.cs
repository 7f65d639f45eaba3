/*
 * These tests drive the file features of PPal against the simulated board. They cover filling the
 * tabs from defaults, saving the tab values to an ini file, and loading it back. They also cover
 * loading a partly wrong file and writing the loaded values to the board. The modal dialogs are
 * handled by AlAbrirse, which sets a timer before the click that opens the dialog. The click
 * handler blocks inside the dialog, and the timer still fires there on the interface thread to
 * fill in and close the dialog. Valores takes a snapshot of the tab controls so that saved and
 * loaded values can be compared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Configurador_Valralin;
using Xunit;

namespace Configurador_Valralin.Tests
{
	public class Ficheros
	{
		/// <summary>
		/// Board data: the modules, Clave5 for the 5555 login, and sections of values and names
		/// that the board serves.
		/// </summary>
		const string Ini = "[Placa]\nModulo01=01 05 03 00\nModulo03=01 02 01 00\nModulo05=01 00 00 00\nModulo06=00 71 00 00\n" +
			"Modulo09=01 00 00 00\nModulo0B=01 00 00 00\nClave5=5555\n[Tiempos]\n1=6\n15=65\n[Regulaciones]\n2=1\n[Umbrales]\n1=1\n2=253\n" +
			"[Alarmas]\n1=1\n104=2\n[CurvaSensor]\n0=-20\n1=9000\n2=100\n3=160\n4=0xFFFF\n5=0xFFFF\n16=0\n17=10\n18=6\n19=124\n20=0xFFFF\n21=0xFFFF\n" +
			"[Nombres]\n1=BOMBA\n2=PUERTA\n3=GASOIL\n";

		[Fact]
		public void ValoresPorDefectoLlenanLasPestanasYLosUmbrales()
		{
			using (Placa placa = new Placa(Ini))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Programa.Entrar(f, "5555");
					// The timer must be armed first, because the Pulsar below does not return
					// until DataDef closes.
					AlAbrirse("DataDef", d =>
					{
						((ComboBox)d.Controls["umbrales1"]).SelectedIndex = 1;
						((NumericUpDown)d.Controls["nm_Tension"]).Value = 230;
						((Button)d.Controls["btn_Aceptar"]).PerformClick();
					});
					Priv.Pulsar(f, "btn_Xdefecto_Click");
					// defecto.ini llena las pestañas; los umbrales de tensión y frecuencia salen de los datos de referencia
					Assert.Equal(new object[] { 5m, "Sí", "Parada", 10m, "0" }, new object[] { Valor(f, "tiempos1"), Valor(f, "regul2"),
						Valor(f, "alarma1"), Valor(f, "umbrales4"), Valor(f, "contador3") });
					// The expected 253 and 207 are 230 plus and minus 10%; the 45 and 55 values
					// sit around 50.
					Assert.Equal(new object[] { "1F+N", 253m, 207m, 55m, 45m, 253m, 45m }, new object[] { Valor(f, "umbrales1"), Valor(f, "umbrales2"),
						Valor(f, "umbrales3"), Valor(f, "umbrales5"), Valor(f, "umbrales6"), Valor(f, "umbrales13"), Valor(f, "umbrales16") });
					// Cancelar avisa con Textos[20] y no cambia nada
					Priv.Campo<NumericUpDown>(f, "tiempos1").Value = 7;
					Ui.Mensajes.Clear();
					AlAbrirse("DataDef", d => ((Button)d.CancelButton).PerformClick());
					Priv.Pulsar(f, "btn_Xdefecto_Click");
					// The cancel notice may come after Pulsar returns, so the test waits up to 2 s
					// for it.
					Ui.Esperar(() => Ui.Mensajes.Count > 0, 2000);
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[20]));
					Assert.Equal(7m, Valor(f, "tiempos1"));
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void GuardarYCargarDevuelvenLosMismosValores()
		{
			// Each run gets its own new folder, so an A12.ini left by an earlier run cannot be
			// read instead.
			string carpeta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(carpeta);
			// Set inside the first Ui.Run and compared inside the second.
			Dictionary<string, object> guardados = null;
			using (Placa placa = new Placa(Ini))
			{
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Programa.Entrar(f, "5555");
					// Sin número de serie no se guarda: el aviso del programa
					Ui.Mensajes.Clear();
					Priv.Pulsar(f, "button11_Click");
					// Textos[0x60] is the notice given when there is no serial number; no save
					// dialog opens.
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[0x60]));
					Priv.Pulsar(f, "btn_LeerParametros_Click");
					// Reading all parameters can take long, so the wait allows up to 30 s, until
					// Textos[149] appears in the log.
					Assert.True(Ui.Esperar(() => Programa.Log(f).Contains(f.Textos[149]), 30000));
					Priv.Campo<NumericUpDown>(f, "tiempos1").Value = 99;
					Priv.Campo<NumericUpDown>(f, "tiempos16").Value = 12.5m;
					Priv.Campo<ComboBox>(f, "regul2").SelectedIndex = 0;
					Priv.Campo<ComboBox>(f, "alarma104").SelectedIndex = 1;
					Priv.Campo<ComboBox>(f, "J1939_5").SelectedIndex = 2;
					Priv.Campo<ComboBox>(f, "cb_PnAnunc2").SelectedIndex = 4;
					Priv.Campo<TextBox>(f, "tb_nserie").Text = "A12";
					// The snapshot is taken after the edits and before saving, so the saved file
					// must reproduce exactly these values.
					guardados = Valores(f);
					// El diálogo propone el número de serie; se guarda con una ruta de "/"
					AlAbrirse("DialogForm", d => Elegir(d, n => carpeta + "/" + n));
					Priv.Pulsar(f, "button11_Click");
					Programa.Cerrar(f);
				});
				// The file name comes from the serial number typed into tb_nserie.
				string fichero = Path.Combine(carpeta, "A12.ini");
				IniStructure ini = IniStructure.ReadIni(fichero);
				// Las claves son el texto de las etiquetas, con dos cifras delante
				Assert.Equal("99", ini.GetValue("Tiempos", "01. Retardo al arranque (s)"));
				// The decimal is written with the current culture's separator, so the test builds
				// its expectation the same way.
				Assert.Equal(12.5m.ToString(), ini.GetValue("Tiempos", "16. Tiempo de conmutación (s)"));
				Assert.Equal("2", ini.GetValue("CSensores", "NPuntosPres"));
				// The save folder is recorded in config.ini under Dirs/Config, keeping the
				// trailing "/".
				Assert.Equal(carpeta + "/", IniStructure.ReadIni(Path.Combine(Application.StartupPath, "config.ini")).GetValue("Dirs", "Config"));

				// Clearing the log keeps frames from the first session out of the write checks
				// below.
				placa.Limpiar();
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Programa.Entrar(f, "5555");
					AlAbrirse("DialogForm", d => Elegir(d, n => fichero));
					Priv.Pulsar(f, "button12_Click_2");
					Assert.Equal("A12", Priv.Campo<TextBox>(f, "tb_nserie").Text);
					Assert.Equal(carpeta + "/", IniStructure.ReadIni(Path.Combine(Application.StartupPath, "config.ini")).GetValue("Dirs", "Cargar"));
					Dictionary<string, object> cargados = Valores(f);
					// Any control whose loaded value differs is listed as name=saved/loaded, so a
					// failure shows every mismatch at once.
					Assert.Empty(guardados.Where(v => !Equals(cargados[v.Key], v.Value)).Select(v => v.Key + "=" + v.Value + "/" + cargados[v.Key]));
					Assert.All(new[] { 5, 6, 10, 13, 16, 18 }, i => Assert.Contains(f.Textos[i], Programa.Log(f)));
					// Lo cargado se escribe en la placa con "Escribir parámetros"
					Priv.Pulsar(f, "btn_EscrParametros_Click");
					// Writing is checked by waiting up to 20 s for particular frames in the board
					// log.
					Assert.True(Ui.Esperar(() => placa.Lineas.Any(l => l.StartsWith("<- 05000101 [01 63 00]")), 20000));
					Assert.True(Ui.Esperar(() => placa.Lineas.Any(l => l.StartsWith("<- 05000600 [05 02]")) && placa.Lineas.Any(l => l.StartsWith("<- 05000B01 [01 04 00]")), 20000));
					Programa.Cerrar(f);
				});
			}
		}

		[Fact]
		public void CargarAplicaLoValidoYAvisaDeLoDemas()
		{
			string fichero = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
			// Sin más secciones, con un valor fuera de rango, un número de alarma de tres cifras, un indicador de una cifra y un nombre solo
			File.WriteAllText(fichero, "[Tiempos]\r\n05. Otro texto=42\r\n15. Fuera=10000\r\n[Alarmas]\r\n104. X---Y=Aviso\r\n[PnAnunc]\r\n5=Nada\r\n[Programables]\r\n1=NUEVO\r\n");
			using (Placa placa = new Placa(Ini))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Programa.Entrar(f, "5555");
					// This value is preset so that the rejected 10000 can be seen to leave
					// tiempos15 at 3.
					Priv.Campo<NumericUpDown>(f, "tiempos15").Value = 3;
					AlAbrirse("DialogForm", d => Elegir(d, n => fichero));
					Priv.Pulsar(f, "button12_Click_2");
					// The number before the dot finds the field even when the label text differs,
					// and this holds for three-digit alarms too.
					Assert.Equal(new object[] { 42m, 3m, "Aviso", "NUEVO" }, new object[] { Valor(f, "tiempos5"), Valor(f, "tiempos15"), Valor(f, "alarma104"), f.nomProg[0] });
					string log = Programa.Log(f);
					// The out-of-range notice is Textos[0], then the value, then Textos[1], then
					// the field number.
					Assert.Contains(f.Textos[0] + "10000" + f.Textos[1] + "15", log);
					Assert.Contains(f.Textos[7] + "Nada" + f.Textos[8] + "5" + f.TxtAmpl16[11], log);
					Assert.DoesNotContain(f.Textos[5], log);
					Assert.Contains(f.Textos[13], log);
					// Se escribe lo cargado; los nombres que faltan no se escriben
					Priv.Pulsar(f, "btn_EscrParametros_Click");
					Assert.True(Ui.Esperar(() => placa.Lineas.Any(l => l.StartsWith("<- 05000101 [05 2A 00]")), 20000));
					// Only the loaded name is sent; absent names produce no write.
					Assert.True(Ui.Esperar(() => placa.Lineas.Any(l => l.StartsWith("<- 05000208 [04 00 4E 55 45 56 4F 00]")), 20000));
					// Messages keep being pumped for 1.5 s before the form is closed.
					Ui.Pausa(1500);
					Programa.Cerrar(f);
				});
		}

		static void AlAbrirse(string tipo, Action<Form> accion)
		{
			// A dialog matches only if it is modal and its type name is exactly tipo.
			Ui.AlAbrirse(x => x.Modal && x.GetType().Name == tipo, accion);
		}

		// En el diálogo de ficheros de Mono: escribe la ruta (a partir del nombre propuesto) y acepta
		static void Elegir(Form d, Func<string, string> ruta)
		{
			// The file name box is the first editable drop-down anywhere in the dialog. Its text
			// is the proposed name, and that text is replaced by what ruta builds from it.
			ComboBox nombre = Todos(d).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
			nombre.Text = ruta(nombre.Text);
			((Button)d.AcceptButton).PerformClick();
		}

		static IEnumerable<Control> Todos(Control c)
		{
			// The search goes depth first: each child comes before its own descendants, and at any
			// depth.
			foreach (Control h in c.Controls)
			{
				yield return h;
				foreach (Control n in Todos(h)) yield return n;
			}
		}

		static object Valor(Control c)
		{
			// Spin boxes compare as decimals; every other control compares as its displayed text.
			if (c is NumericUpDown) return ((NumericUpDown)c).Value;
			return c.Text;
		}

		static object Valor(PPal f, string nombre)
		{
			return Valor(Priv.Campo<Control>(f, nombre));
		}

		// Los valores de las pestañas que cubre el fichero (todas menos opciones y contadores)
		static Dictionary<string, object> Valores(PPal f)
		{
			// Dictionary keys are the control names, so two controls with the same name would make
			// ToDictionary throw.
			return Priv.Campo<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Where(p => p.Name != "tb_Opciones" && p.Name != "tb_Contadores")
				.SelectMany(Todos).Where(c => c is NumericUpDown || c is ComboBox || c is MaskedTextBox).ToDictionary(c => c.Name, Valor);
		}
	}
}
