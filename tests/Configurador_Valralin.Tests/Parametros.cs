/*
 * Tests reading, writing and direct commands against a simulated board. Placa is seeded from an
 * ini-style string of tables and records each frame it exchanges as a "<-" or "->" line, and the
 * tests compare these lines with expected frames. Most tests log in with the password configured
 * for the board before reading, because Leer logs in first. Leer and Escribir wait on the form's
 * ArregloLlegint and hayEscritura flags, and Recibe and Escrituras pick out the write frames from
 * the board's log. PlacaFalsa is a raw TCP endpoint found through the PCAN_STUB environment
 * variable, and the decoder test uses it to inject single SLCAN responses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Configurador_Valralin;
using Xunit;

namespace Configurador_Valralin.Tests
{
	public class Parametros
	{
		// Placa con grupo (parámetros 2Z y selector), conmutación, TeleSeñal, J1939, 2º Cero y panel,
		// con valores en todas las tablas; Tiempos 1 está fuera del rango de su control
		const string Ini = "[Placa]\nModulo01=01 05 03 00\nModulo03=01 02 01 00\nModulo05=01 00 00 00\nModulo06=00 71 00 00\n"
			+ "Modulo09=01 00 00 00\nModulo0B=01 00 00 00\nClave5=5555\n"
			+ "[Medidas]\n1=230\n[Tiempos]\n1=12000\n16=66\n[Regulaciones]\n2=1\n30=2\n[Umbrales]\n2=253\n26=120\n[Alarmas]\n1=1\n"
			+ "[Contadores]\n1=74045\n5=12000\n10=6000\nModo=1\n[EntSal]\n1=5\n10=5\n22=20\n[Selector]\n2=3\n[SegundoCero]\n1=11\n"
			+ "[Sincronizador]\n1=2\n[J1939]\n1=0x11\n2=50\n6=15\n[PanelAnunciador]\n16=255\n"
			+ "[CurvaSensor]\n0=-20\n1=9000\n2=10\n3=5000\n4=40\n5=2500\n6=0xFFFF\n16=0\n17=10\n18=2\n19=52\n20=0xFFFF\n"
			+ "[Nombres]\n1=BOMBA AGUA\n";

		[Fact]
		public void LeerParametrosLlenaTodasLasPestanas()
		{
			using (Placa placa = new Placa(Ini))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Programa.Entrar(f, "5555");
					ProgressBar barra = Priv.Campo<ProgressBar>(f, "progressBar1");
					int maximo = 0;
					Priv.Pulsar(f, "btn_LeerParametros_Click");
					// The highest ProgressBar value is sampled while waiting, so the next
					// assertion can show that the bar moved during the read even though it may
					// reset at the end.
					Assert.True(Ui.Esperar(() => { maximo = Math.Max(maximo, barra.Value); return !f.ArregloLlegint; }));
					Assert.True(maximo > 0);
					Assert.Equal("230", Priv.Campo<MaskedTextBox>(f, "mTb_Medidas1").Text);
					// The board holds 12000 for Tiempos 1, which is outside the control's range,
					// so the control keeps 0.
					Assert.Equal(0m, Valor(f, "tiempos1"));
					// The board value 66 appears as 6.6, so this control shows one decimal.
					Assert.Equal(6.6m, Valor(f, "tiempos16"));
					Assert.Equal(new[] { 1, 1, 1, 1, 9 }, new[] { "regul2", "regul30", "alarma1", "EntSal1", "EntSal22" }.Select(n => Priv.Campo<ComboBox>(f, n).SelectedIndex));
					Assert.Equal(5, Priv.Campo<ComboBox>(f, "EntSal10").SelectedIndex);
					Assert.Equal(new[] { 253m, 12m, 3m, 11m, 2m, 1.5m, -20m, 2500m, 52m },
						new[] { "umbrales2", "umbrales26", "selector2", "SegZ1", "Sincr1", "J1939_6", "temp1", "restemp3", "respres2" }.Select(n => Valor(f, n)));
					Assert.Equal(new[] { "123405", "12", "100" }, new[] { "contador1", "contador5", "contador10p" }.Select(n => Priv.Campo<TextBoxBase>(f, n).Text));
					Assert.Equal(1, Priv.Campo<ComboBox>(f, "contador12m").SelectedIndex);
					Assert.Equal("50", Priv.Campo<ComboBox>(f, "J1939_2").Text);
					ComboBox panel = Priv.Campo<ComboBox>(f, "cb_PnAnunc17");
					// A panel value of 255 selects the last item of the combo.
					Assert.Equal(panel.Items.Count - 1, panel.SelectedIndex);
					Assert.Equal("3", Priv.Campo<ComboBox>(f, "cb_NPuntos").Text);
					Assert.Equal("2", Priv.Campo<ComboBox>(f, "cb_NPuntosP").Text);
					Assert.Equal(f.Textos[59] + "BOMBA AGUA", Priv.Campo<GroupBox>(f, "gb_AlProg1").Text);
					RichTextBox log = Priv.Campo<RichTextBox>(f, "Log");
					// Each of these text indexes is a message that a complete read must leave in
					// the log.
					foreach (int i in new[] { 73, 75, 77, 79, 81, 82, 108, 119, 126, 133, 140, 149 })
						Assert.Contains(f.Textos[i], log.Text);
					Assert.Contains(f.TxtAmpl16[13], log.Text);
					// El valor fuera de rango se anota en rojo y no se aplica
					log.Select(log.Text.IndexOf(f.Textos[68] + "12000" + f.Textos[1] + "1"), 10);
					Assert.Equal(Color.Red.ToArgb(), log.SelectionColor.ToArgb());
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void LecturaSinSelectorYConFirmwareNuevo()
		{
			using (Placa placa = new Placa("[Placa]\nModulo01=01 06 01 00\nModulo03=01 02 00 00\nModulo09=01 00 00 00\nClave5=5555\n"
				+ "[EntSal]\n22=7\n23=30\n[Contadores]\n5=15\n"))
				Ui.Run(() =>
				{
					PPal f = Leer(Programa.Abrir());
					// Entrada 22 con código 7 (índice 2) y 23 con 30, fuera de la lista (índice 19)
					Assert.Equal(2, Priv.Campo<ComboBox>(f, "EntSal22").SelectedIndex);
					// Code 30 is not in the list, so the log reports index 19 for entry 23.
					Assert.Contains(f.Textos[69] + "19" + f.Textos[1] + "23", Programa.Log(f));
					// Desde la versión 0x106 la energía viaja en las mismas unidades que se escriben
					Assert.Equal("15", Priv.Campo<MaskedTextBox>(f, "contador5").Text);
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void EscribirEnviaLoEditadoUnoPorRespuestaYSeLeeDeNuevo()
		{
			using (Placa placa = new Placa(Ini))
				Ui.Run(() =>
				{
					PPal f = Leer(Programa.Abrir());
					Priv.Campo<MaskedTextBox>(f, "mTb_Medidas1").Text = "240";
					Priv.Campo<NumericUpDown>(f, "tiempos16").Value = 12.5m;
					Priv.Campo<NumericUpDown>(f, "umbrales26").Value = 13.5m;
					Priv.Campo<ComboBox>(f, "alarma1").SelectedIndex = 2;
					Priv.Campo<TextBox>(f, "contador10p").Text = "150";
					Priv.Campo<ComboBox>(f, "EntSal1").SelectedIndex = 3;
					Priv.Campo<NumericUpDown>(f, "selector2").Value = 7;
					Priv.Campo<NumericUpDown>(f, "SegZ1").Value = 30;
					Priv.Campo<NumericUpDown>(f, "Sincr1").Value = 5;
					Priv.Campo<NumericUpDown>(f, "J1939_6").Value = 2.5m;
					Priv.Campo<ComboBox>(f, "Sincr8").SelectedIndex = 1;
					Priv.Campo<ComboBox>(f, "J1939_1").SelectedIndex = 4;
					Priv.Campo<ComboBox>(f, "J1939_3").SelectedIndex = 2;
					Priv.Campo<ComboBox>(f, "J1939_5").SelectedIndex = 1;
					Priv.Campo<ComboBox>(f, "cb_PnAnunc1").SelectedIndex = 3;
					// The board's log is cleared before writing, so Recibe compares only the
					// frames produced by this write.
					placa.Limpiar();
					Escribir(f);
					// Cada item va al grupo y a la conmutación; el contador 10 en minutos
					Recibe(placa, "05000300 [01 F0 00]", "05000100 [01 F0 00]", "05000301 [10 7D 00]", "05000101 [10 7D 00]",
						"05000303 [1A 87 00]", "05000103 [1A 87 00]", "05000304 [01 02 00]", "05000104 [01 02 00]",
						"05000305 [0A 28 23]", "05000105 [0A 28 23]", "05000306 [01 08 00]", "05000106 [01 08 00]",
						"05000107 [02 07 00]", "05000908 [01 1E 00]", "05000308 [01 05 00]", "05000308 [08 01 00]",
						"05000600 [01 21]", "05000600 [03 02]", "05000600 [05 01]", "05000600 [06 19]", "05000B01 [00 03 00]");
					Assert.False(f.ArregloLlegint);
					Assert.Contains(f.Textos[83], Programa.Log(f));
					// Reading again after the write shows that every edited value round-trips
					// through the board.
					Leer(f);
					Assert.Equal("240", Priv.Campo<MaskedTextBox>(f, "mTb_Medidas1").Text);
					Assert.Equal("150", Priv.Campo<TextBox>(f, "contador10p").Text);
					Assert.Equal(new[] { 12.5m, 13.5m, 7m, 30m, 5m, 2.5m }, new[] { "tiempos16", "umbrales26", "selector2", "SegZ1", "Sincr1", "J1939_6" }.Select(n => Valor(f, n)));
					Assert.Equal(new[] { 2, 3, 1, 4, 2, 1, 3 }, new[] { "alarma1", "EntSal1", "Sincr8", "J1939_1", "J1939_3", "J1939_5", "cb_PnAnunc1" }
						.Select(n => Priv.Campo<ComboBox>(f, n).SelectedIndex));
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void OrdenesDirectasLleganALaPlaca()
		{
			using (Placa placa = new Placa(Ini))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Programa.Entrar(f, "5555");
					Assert.True(Priv.Campo<Button>(f, "btn_Automatico").Visible);
					placa.Limpiar();
					foreach (string boton in new[] { "btn_FixVacio_Click", "btn_FixLleno_Click", "button2_Click", "button1_Click_1", "button3_Click", "button4_Click", "btn_Automatico_Click" })
						Priv.Pulsar(f, boton);
					Recibe(placa, "05000100 [0C 00 00]", "05000100 [0D 00 00]", "05000100 [11 00 00]", "05000100 [12 00 00]",
						"05000100 [13 00 00]", "05000100 [14 00 00]", "05000102 [1E 01 00]");
					// Waits for seven board replies, one per command, and the pause gives the form
					// time to handle them before sigEscritura is checked.
					Ui.Esperar(() => placa.Lineas.Count(l => l.StartsWith("->")) == 7, 3000);
					Ui.Pausa(300);
					// Sin escritura en curso, las respuestas a las órdenes no mueven el envío
					Assert.Equal(0, f.sigEscritura);
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void NombreDeAlarmaRenombradoLlegaEnteroALaPlaca()
		{
			using (Placa placa = new Placa(Ini))
				Ui.Run(() =>
				{
					PPal f = Leer(Programa.Abrir());
					// The handler is registered before the click that opens the InputBox, so it is
					// already waiting when the box appears. The entered text comes back in upper
					// case.
					Contestar(f.Textos[53], "deposito gasoil");
					Priv.Pulsar(f, "pictureBox39_Click");
					Assert.Equal(f.Textos[60] + "DEPOSITO GASOIL", Priv.Campo<GroupBox>(f, "gb_AlProg2").Text);
					placa.Limpiar();
					Escribir(f);
					// Primer trozo del tick y los siguientes tras cada respuesta, a los nodos 02 y 04
					Recibe(placa, "05000208 [05 00 44 45 50 4F 53 49]", "05000408 [05 00 44 45 50 4F 53 49]",
						"05000208 [05 06 54 4F 20 47 41 53]", "05000408 [05 06 54 4F 20 47 41 53]",
						"05000208 [05 0C 4F 49 4C 00 00 00]", "05000408 [05 0C 4F 49 4C 00 00 00]");
					// The flag clears once the last name chunk has been answered.
					Assert.False(f.TratandoNombreAlarma);
					// The cached name is blanked, so the value checked after the read must come
					// from the board.
					f.nomProg[1] = "";
					Leer(f);
					Assert.Equal("DEPOSITO GASOIL", f.nomProg[1]);
					Assert.Equal(f.Textos[60] + "DEPOSITO GASOIL", Priv.Campo<GroupBox>(f, "gb_AlProg2").Text);
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void CurvasDeSensoresSeLeenDibujanYEscriben()
		{
			using (Placa placa = new Placa(Ini))
				Ui.Run(() =>
				{
					PPal f = Leer(Programa.Abrir());
					Priv.Campo<TabControl>(f, "tabControl1").SelectedTab = Priv.Campo<TabPage>(f, "tb_Sensores");
					Panel grafica = Priv.Campo<Panel>(f, "pn_GraphTemp");
					// Paints the graph before the mouse move is simulated.
					grafica.Refresh();
					// El cursor en el origen de los puntos lee la resistencia y la temperatura mínimas
					Priv.Llamar(f, "pn_GraphTemp_MouseMove", grafica, new MouseEventArgs(MouseButtons.None, 0, 35, grafica.Height - 35, 0));
					Assert.Equal(f.Textos[152] + " 2500Ω", Priv.Campo<Label>(f, "lb_ValRes").Text);
					Assert.Equal(f.Textos[153] + " -20ºC", Priv.Campo<Label>(f, "lb_ValTemp").Text);
					ComboBox puntos = Priv.Campo<ComboBox>(f, "cb_NPuntos");
					puntos.SelectedIndex = 2;
					Priv.Campo<NumericUpDown>(f, "temp2").Value = 15;
					Priv.Campo<ComboBox>(f, "cb_NPuntosP").SelectedIndex = 3;
					Priv.Campo<NumericUpDown>(f, "pres3").Value = 5;
					Priv.Campo<NumericUpDown>(f, "respres3").Value = 90;
					placa.Limpiar();
					Escribir(f);
					// Waits until exactly 33 write frames have reached the board. The two
					// following checks look at the first six frames and at frames 21 to 23.
					Assert.True(Ui.Esperar(() => Escrituras(placa).Length == 33, 3000));
					Assert.Equal(new[] { "07000103 [C0 02]", "07000103 [00 EC FF]", "07000103 [01 28 23]", "07000103 [02 0F 00]", "07000103 [03 88 13]", "07000103 [04 FF FF]" }, Escrituras(placa).Take(6));
					Assert.Equal(new[] { "07000103 [14 05 00]", "07000103 [15 5A 00]", "07000103 [16 FF FF]" }, Escrituras(placa).Skip(21).Take(3));
					Leer(f);
					Assert.Equal("2", puntos.Text);
					Assert.Equal("3", Priv.Campo<ComboBox>(f, "cb_NPuntosP").Text);
					Assert.Equal(new[] { 15m, 5m, 90m }, new[] { "temp2", "pres3", "respres3" }.Select(n => Valor(f, n)));
					// Las gráficas se dibujan sin error con un solo punto, con la temperatura máxima en 0
					// y con todas las resistencias de presión iguales
					List<Exception> errores = new List<Exception>();
					// Exceptions thrown on the UI thread while painting are collected instead of
					// escaping. The handler is removed before the assertion.
					ThreadExceptionEventHandler error = (s, e) => errores.Add(e.Exception);
					Application.ThreadException += error;
					puntos.SelectedIndex = 1;
					grafica.Refresh();
					puntos.SelectedIndex = 2;
					Priv.Campo<NumericUpDown>(f, "temp2").Value = 0;
					foreach (string n in new[] { "respres1", "respres2", "respres3" })
						Priv.Campo<NumericUpDown>(f, n).Value = 0;
					grafica.Refresh();
					Priv.Campo<TabControl>(f, "tbC_Sensores").SelectedTab = Priv.Campo<TabPage>(f, "tb_CurvaPres");
					Priv.Campo<Panel>(f, "pn_GraphPres").Refresh();
					Application.ThreadException -= error;
					Assert.Empty(errores);
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void DescodificadorLecturaParcialYEscrituraPorRespuestas()
		{
			using (PlacaFalsa placa = new PlacaFalsa())
				Ui.Run(() =>
				{
					// PPal is created directly after PlacaFalsa has set PCAN_STUB, so the form
					// connects to the fake endpoint. PlacaFalsa must therefore be constructed
					// first.
					PPal f = new PPal(new string[0]);
					f.Show();
					// ListGrupo fills only after the fake has answered the identification request.
					Ui.Esperar(() => f.ListGrupo.Count > 0, 3000);
					Programa.Entrar(f, "5555");
					// Una respuesta que no empieza en el primer item rellena el dato y no sigue la cadena
					placa.Enviar(0x13000102, 0x1E, 0x05, 0x00);
					placa.Enviar(0x13000102, 0xFF, 0x01);
					Ui.Pausa(500);
					Assert.Equal(5, f.dat_Regul[29]);
					// No request for the next item was sent, so the partial response did not
					// continue the chain.
					Assert.DoesNotContain("T030001031", placa.Recibidas);
					placa.Enviar(0x13000102, 0x01, 0x01, 0x00);
					placa.Enviar(0x13000102, 0xFF, 0x01);
					Assert.True(Ui.Esperar(() => placa.Recibidas.Contains("T03000103101"), 3000));
					// Un item escrito por cada respuesta
					Priv.Campo<MaskedTextBox>(f, "mTb_Medidas1").Text = "7";
					Priv.Campo<MaskedTextBox>(f, "mTb_Medidas2").Text = "8";
					placa.Limpiar();
					Priv.Pulsar(f, "btn_EscrParametros_Click");
					Ui.Pausa(500);
					// Only the first item goes out before any response arrives.
					Assert.Equal(new[] { "T050001003010700" }, placa.Recibidas);
					placa.Enviar(0x15000100, 0x01, 0x00);
					Assert.True(Ui.Esperar(() => placa.Recibidas.Contains("T050001003020800"), 3000));
					placa.Enviar(0x15000100, 0x02, 0x00);
					// The second response ends the write.
					Assert.True(Ui.Esperar(() => !f.hayEscritura, 3000));
					Programa.Cerrar(f);
				});
		}

		/// <summary>
		/// Reads a NumericUpDown's current value by field name.
		/// </summary>
		static decimal Valor(PPal f, string nombre)
		{
			return Priv.Campo<NumericUpDown>(f, nombre).Value;
		}

		// Entra como administrador y lee todas las tablas, como el botón "Leer parámetros"
		static PPal Leer(PPal f)
		{
			// Logs in only at level 0, so calling Leer on a form that is already logged in does
			// not log in again.
			if (f.NivelPass == 0)
				Programa.Entrar(f, "5555");
			Priv.Pulsar(f, "btn_LeerParametros_Click");
			Assert.True(Ui.Esperar(() => !f.ArregloLlegint));
			return f;
		}

		static void Escribir(PPal f)
		{
			Priv.Pulsar(f, "btn_EscrParametros_Click");
			// The longer timeout allows for a write that needs one round trip per item.
			Assert.True(Ui.Esperar(() => !f.hayEscritura, 20000));
		}

		// Espera a que la placa imprima las escrituras esperadas y comprueba que son esas y no otras
		static void Recibe(Placa placa, params string[] esperadas)
		{
			// Waits for at least the expected count, then pauses 200 ms so that extra frames
			// arrive and make Assert.Equal fail.
			Ui.Esperar(() => Escrituras(placa).Length >= esperadas.Length, 3000);
			Ui.Pausa(200);
			Assert.Equal(esperadas, Escrituras(placa));
		}

		// Tramas de escritura (familias 05 y 07) que la placa recibió, "id [datos]"
		static string[] Escrituras(Placa placa)
		{
			// Keeps the id and the bracketed data, so "<- 05000100 [0C 00 00]   text" becomes
			// "05000100 [0C 00 00]".
			return placa.Lineas.Where(l => l.StartsWith("<- 05") || l.StartsWith("<- 07"))
				.Select(l => l.Substring(3, l.IndexOf(']') - 2)).ToArray();
		}

		// Acepta el InputBox del título dado con el texto dado cuando se abra
		static void Contestar(string titulo, string texto)
		{
			// Matches only a modal form with the given title, fills its first TextBox and accepts
			// it.
			Ui.AlAbrirse(d => d.Modal && d.Text == titulo, d =>
			{
				d.Controls.OfType<TextBox>().First().Text = texto;
				d.DialogResult = DialogResult.OK;
			});
		}
	}

	/// <summary>
	/// Placa mínima para probar el descodificador: contesta a la identificación (sólo grupo) y al
	/// login (nivel 5), guarda las líneas SLCAN que recibe y envía las que se le piden.
	/// </summary>
	class PlacaFalsa : IDisposable
	{
		/// <summary>
		/// Port 0 lets the system pick a free port. The constructor publishes that port in
		/// PCAN_STUB.
		/// </summary>
		readonly TcpListener escucha = new TcpListener(IPAddress.Loopback, 0);
		readonly List<string> recibidas = new List<string>();
		NetworkStream red;

		public PlacaFalsa()
		{
			escucha.Start();
			Environment.SetEnvironmentVariable("PCAN_STUB", "127.0.0.1:" + ((IPEndPoint)escucha.LocalEndpoint).Port);
			Thread hilo = new Thread(() =>
			{
				try
				{
					// Accepts a single client. The red field is assigned on this background
					// thread, so Enviar needs a connected client.
					red = escucha.AcceptTcpClient().GetStream();
					StringBuilder linea = new StringBuilder();
					int c;
					while ((c = red.ReadByte()) >= 0)
					{
						// Characters build up until '\r', which ends one SLCAN line.
						if (c != '\r') { linea.Append((char)c); continue; }
						string l = linea.ToString();
						linea.Clear();
						// The list is locked because the test thread reads and clears it at the
						// same time.
						lock (recibidas) recibidas.Add(l);
						// Both exact lines get a fixed reply, so the form can identify the board
						// and log in without help from the test.
						if (l == "T0000FF00101") Enviar(0x10000100, 0x01, 0x01, 0x05, 0x00, 0x00);
						if (l.StartsWith("T010002B0")) Enviar(0x110002B0, 0x05);
					}
				}
				catch (Exception) { }
			});
			hilo.IsBackground = true;
			hilo.Start();
		}

		/// <summary>
		/// Returns a copy, so callers can enumerate it without holding the lock.
		/// </summary>
		public List<string> Recibidas { get { lock (recibidas) return new List<string>(recibidas); } }

		public void Limpiar() { lock (recibidas) recibidas.Clear(); }

		public void Enviar(int id, params byte[] d)
		{
			// For example, Enviar(0x15000100, 0x01, 0x00) writes "T15000100" + "2" + "0100"
			// followed by "\r".
			byte[] b = Encoding.ASCII.GetBytes("T" + id.ToString("X8") + d.Length + BitConverter.ToString(d).Replace("-", "") + "\r");
			// The lock on escucha serialises writes from the reader thread's automatic replies and
			// from the test thread.
			lock (escucha) red.Write(b, 0, b.Length);
		}

		public void Dispose()
		{
			// Closing the stream ends the reader loop, either through end of stream or through the
			// exception the catch swallows.
			escucha.Stop();
			if (red != null) red.Close();
		}
	}
}
