using System;
using System.Linq;
using System.Windows.Forms;
using Configurador_Valralin;
using Xunit;

namespace Configurador_Valralin.Tests
{
	public class Horario
	{
		// Abre el diálogo de un rango con la acción dada, lo rellena y pulsa su botón; si el diálogo
		// sigue abierto, lo cancela y devuelve true
		static bool Dialogo(Action abrir, int hD, int mD, int hH, int mH, string modo = "rb_Auto", string boton = "btn_Aceptar")
		{
			bool abierto = false;
			Timer sigue = null;
			Timer t = Ui.AlAbrirse(x => x is FRangos, d =>
			{
				Priv.Campo<NumericUpDown>(d, "nm_HD").Value = hD;
				Priv.Campo<NumericUpDown>(d, "nm_MD").Value = mD;
				Priv.Campo<NumericUpDown>(d, "nm_HH").Value = hH;
				Priv.Campo<NumericUpDown>(d, "nm_MH").Value = mH;
				Priv.Campo<RadioButton>(d, modo).Checked = true;
				// Fuera del Tick, para que el aviso del diálogo no quede dentro del temporizador
				d.BeginInvoke((Action)(() =>
				{
					Priv.Campo<Button>(d, boton).PerformClick();
					sigue = Ui.AlAbrirse(x => x == d && x.Visible, x => { abierto = true; Priv.Campo<Button>(x, "btn_CancBorr").PerformClick(); });
				}));
			});
			Ui.Mensajes.Clear();
			abrir();
			t.Dispose();
			sigue?.Dispose();
			return abierto;
		}

		static bool Anadir(PPal f, string boton, int hD, int mD, int hH, int mH, string modo = "rb_Auto", string accion = "btn_Aceptar")
		{
			return Dialogo(() => Priv.Llamar(f, "button5_Click_1", Priv.Campo<Button>(f, boton), EventArgs.Empty), hD, mD, hH, mH, modo, accion);
		}

		// Los rangos como "día.hueco modo desde-hasta rectángulo", ordenados
		static string[] Rangos(PPal f)
		{
			return f.rectanguls.Cast<Rectangul>().Select(r => r.dia + "." + r.index + " " + r.bru + " " + r.desde.ToString("HH:mm")
				+ "-" + r.hasta.ToString("HH:mm") + " " + r.rect).OrderBy(r => r).ToArray();
		}

		[Theory]
		[InlineData(2)]
		[InlineData(4)]
		public void ElRelojSeLeeTomaLaHoraDelPCYSeEscribe(int nodo)
		{
			using (Placa placa = new Placa("[Placa]\nReloj=" + nodo + "\n[Reloj]\n5=10\n6=30\n"))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					TextBox hora = Priv.Campo<TextBox>(f, "tb_Hora"), min = Priv.Campo<TextBox>(f, "tb_Min");
					Priv.Campo<TabControl>(f, "tabControl1").SelectedTab = Priv.Campo<TabPage>(f, "tb_Rangos");
					Assert.True(Ui.Esperar(() => hora.Text == "10" && min.Text == "30", 3000));
					string antes = DateTime.Now.ToString("HH:mm");
					Priv.Pulsar(f, "btn_ObtnHoraSist_Click");
					Ui.Esperar(() => hora.Text != "10", 3000);
					Assert.Contains(hora.Text + ":" + min.Text, new[] { antes, DateTime.Now.ToString("HH:mm") });
					// Escribir pone la hora de las cajas en la placa; leer la devuelve
					hora.Text = "07";
					min.Text = "45";
					Priv.Pulsar(f, "btn_EscrRTC_Click");
					hora.Text = min.Text = "";
					Priv.Pulsar(f, "btn_LeerRTC_Click");
					Assert.True(Ui.Esperar(() => hora.Text == "07" && min.Text == "45", 3000));
					Assert.Contains(placa.Lineas, l => l.StartsWith("<- 0500" + nodo.ToString("X2") + "09 [01 ") && l.Contains(" 07 2D 00]   escritura del reloj"));
					// Una hora vacía o fuera de 0..23 se avisa y no se escribe
					placa.Limpiar();
					Ui.Mensajes.Clear();
					hora.Text = "24";
					Priv.Pulsar(f, "btn_EscrRTC_Click");
					hora.Text = "";
					Priv.Pulsar(f, "btn_EscrRTC_Click");
					Ui.Pausa(300);
					Assert.Equal(2, Ui.Mensajes.Count(m => m.Contains(f.Textos[58])));
					Assert.DoesNotContain(placa.Lineas, l => l.Contains("escritura del reloj"));
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void LosRangosSeEditanEscribenYLeenDeLaPlaca()
		{
			using (Placa placa = new Placa())
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Anadir(f, "btn_NuevoLunes", 8, 15, 9, 30);
					Anadir(f, "btn_NuevoMartes", 12, 0, 14, 0, "rb_Test");
					Anadir(f, "btn_NuevoMartes", 16, 0, 17, 0);
					// Un clic en la franja edita el rango; en el diálogo, Borrar lo quita
					Dialogo(() => Priv.Llamar(f, "panel1_MouseUp", Priv.Campo<Panel>(f, "panel1"), new MouseEventArgs(MouseButtons.Left, 1, 260, 20, 0)), 6, 0, 9, 30, "rb_Locked");
					Dialogo(() => Priv.Llamar(f, "panel1_MouseUp", Priv.Campo<Panel>(f, "panel2"), new MouseEventArgs(MouseButtons.Left, 1, 500, 20, 0)), 0, 0, 0, 0, "rb_Auto", "btn_CancBorr");
					string[] rangos = { "0.1 1 06:00-09:30 {X=185,Y=10,Width=105,Height=15}", "1.1 3 12:00-14:00 {X=365,Y=10,Width=60,Height=15}" };
					Assert.Equal(rangos, Rangos(f));
					// Escribir manda cada rango con su código de día y hueco, y vacía los demás
					Priv.Pulsar(f, "btn_EscribirRangos_Click");
					Assert.True(Ui.Esperar(() => placa.Lineas.Count(l => l.Contains("escritura del rango")) == 35, 3000));
					Assert.Contains("<- 05000209 [0A 06 00 09 1E 01]   escritura del rango 10", placa.Lineas);
					Assert.Contains("<- 05000209 [14 0C 00 0E 00 03]   escritura del rango 20", placa.Lineas);
					Assert.Contains(f.Textos[95], Programa.Log(f));
					// Borrar todos y leerlos de la placa: vuelven con la misma forma
					Priv.Pulsar(f, "btn_BorrarRangos_Click");
					Assert.Empty(f.rectanguls);
					Priv.Pulsar(f, "button12_Click");
					Assert.True(Ui.Esperar(() => Programa.Log(f).Contains(f.Textos[64]), 3000));
					Assert.Equal(rangos, Rangos(f));
					Assert.True(f.indices[0, 1] && f.indices[1, 1] && !f.indices[1, 2]);
					// Sin rangos en la placa la lectura lo dice
					Priv.Pulsar(f, "btn_BorrarRangos_Click");
					Priv.Pulsar(f, "btn_EscribirRangos_Click");
					Priv.Pulsar(f, "button12_Click");
					Assert.True(Ui.Esperar(() => Programa.Log(f).Contains(f.Textos[65]), 3000));
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void ReglasDeLosRangos()
		{
			using (Placa placa = new Placa())
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					// Inicio después del final: se avisa y el diálogo sigue abierto; cancelar no añade nada
					Assert.True(Anadir(f, "btn_NuevoLunes", 9, 0, 8, 0));
					Assert.Contains(Ui.Mensajes, m => m.Contains("La hora inicial tiene que ser menor"));
					Anadir(f, "btn_NuevoLunes", 8, 0, 9, 0, "rb_Auto", "btn_CancBorr");
					Assert.Empty(f.rectanguls);
					// Cinco rangos al día como mucho
					for (int h = 0; h < 6; h++)
						Anadir(f, "btn_NuevoLunes", 2 * h, 0, 2 * h + 1, 0);
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[94]));
					Assert.Equal(new[] { "0.1", "0.2", "0.3", "0.4", "0.5" }, Rangos(f).Select(r => r.Substring(0, 3)));
					// Vaciar el día libera sus huecos
					Priv.Pulsar(f, "btn_BorrLunes_Click");
					Anadir(f, "btn_NuevoLunes", 1, 0, 2, 0);
					// Un rango que se solapa se rechaza y no gasta hueco
					Anadir(f, "btn_NuevoLunes", 1, 30, 3, 0);
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[91] + "1" + f.Textos[92] + "1:00"));
					Anadir(f, "btn_NuevoLunes", 2, 0, 3, 0);
					Assert.Equal(new[] { "0.1", "0.2" }, Rangos(f).Select(r => r.Substring(0, 3)));
					Programa.Cerrar(f);
				});
		}
	}
}
