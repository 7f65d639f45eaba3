/*
 * These tests check the password access levels of the main form PPal against the simulated board.
 * Each test starts a Placa process whose ini holds the codes, runs its steps on the single
 * interface thread through Ui.Run, and opens the form with Programa.Abrir. Each test then checks
 * two things: the lines the board prints, and the message boxes that Ui captures into Ui.Mensajes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Configurador_Valralin;
using Xunit;

namespace Configurador_Valralin.Tests
{
	public class Acceso
	{
		/// <summary>
		/// Board ini with five codes, Clave1 to Clave5; the tests type these values as passwords.
		/// </summary>
		const string Claves = "[Placa]\nClave1=1111\nClave2=2222\nClave3=3333\nClave4=4444\nClave5=5555\n";

		[Fact]
		public void ElPasswordDaSuNivelYDesbloqueaLasCajas()
		{
			using (Placa placa = new Placa(Claves))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					// Before any login tiempos1 is disabled, so its later Enabled state can only
					// come from the password.
					Assert.False(Priv.Campo<Control>(f, "tiempos1").Enabled);
					Programa.Entrar(f, "1111");
					Assert.Contains(placa.Lineas, l => l.StartsWith("<- 010002B0 [01 01 01 01]"));
					Assert.Equal(1, f.NivelPass);
					// Captured messages are the caption, then "|", then the box's strings, so
					// StartsWith matches the caption and Contains matches the body.
					Assert.Contains(Ui.Mensajes, m => m.StartsWith(f.Textos[25] + "|") && m.Contains(f.Textos[24]));
					Assert.True(Priv.Campo<Control>(f, "tiempos1").Enabled);
					// Level 1 does not show button14; only the 4444 login below makes it visible.
					Assert.False(Priv.Campo<Control>(f, "button14").Visible);
					// Los administradores ven además lo oculto; el 5 con su propio título
					Programa.Entrar(f, "4444");
					Assert.Contains(Ui.Mensajes, m => m.StartsWith(f.Textos[31] + "|") && m.Contains(f.Textos[30]));
					Assert.True(Priv.Campo<Control>(f, "button14").Visible);
					Programa.Entrar(f, "5555");
					// 5555 gets the same body text as 4444, Textos[30], under its own caption,
					// Textos[32].
					Assert.Contains(Ui.Mensajes, m => m.StartsWith(f.Textos[32] + "|") && m.Contains(f.Textos[30]));
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void PasswordCortoOIncorrectoYTresFallosCierranLaSesion()
		{
			using (Placa placa = new Placa(Claves))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					// Menos de 4 cifras: el mensaje del código y no sale ninguna trama
					Programa.Entrar(f, "12");
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[22]));
					Assert.DoesNotContain(placa.Lineas, l => l.Contains("010002B0"));
					Programa.Entrar(f, "9999");
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[33]));
					// A wrong password empties tb_pass.
					Assert.Equal("", Priv.Campo<TextBox>(f, "tb_pass").Text);
					Programa.Entrar(f, "9998");
					Programa.Entrar(f, "9997");
					// Entrar may return on the third failure's first message, so this waits up to
					// 3 s for the form to be disposed.
					Ui.Esperar(() => f.IsDisposed, 3000);
					Assert.Contains(placa.Lineas, l => l.StartsWith("-> 110002B0 [FF]"));
					Assert.Contains(Ui.Mensajes, m => m.Contains("Connection closed remotely"));
					Assert.True(f.IsDisposed);
				});
		}

		[Fact]
		public void LosCodigosNuevosDanSuNivel()
		{
			using (Placa placa = new Placa(Claves))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					string[] cajas = { "usuario", "mantenimiento", "supervisor" };
					int[] avisos = { 35, 37, 38 };
					for (int nivel = 1; nivel <= 3; nivel++)
					{
						// For nivel 2 the code is "70" + 2 + "9" = "7029".
						string codigo = "70" + nivel + "9";
						Ui.Mensajes.Clear();
						Priv.Campo<TextBox>(f, "tb_" + cajas[nivel - 1] + "1").Text = codigo;
						Priv.Campo<TextBox>(f, "tb_" + cajas[nivel - 1] + "2").Text = codigo;
						Priv.Pulsar(f, "btn_" + cajas[nivel - 1] + "_Click");
						// The confirmation must be Textos[35], 37 or 38 followed by the new code.
						Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[avisos[nivel - 1]] + codigo));
						Programa.Entrar(f, codigo);
						// Logging in with the new code must give exactly that level, so the change
						// took effect on the board.
						Assert.Equal(nivel, f.NivelPass);
					}
					Assert.Contains("<- 05000208 [02 07 00 02 09]   cambio de la clave del nivel 2", placa.Lineas);
					// Dos cajas distintas: el mensaje del código y no se envía nada
					placa.Limpiar();
					Ui.Mensajes.Clear();
					Priv.Campo<TextBox>(f, "tb_usuario1").Text = "1234";
					Priv.Campo<TextBox>(f, "tb_usuario2").Text = "1235";
					Priv.Pulsar(f, "btn_usuario_Click");
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[36]));
					// Pumping messages for 300 ms gives any wrongly sent frame time to arrive
					// before its absence is asserted.
					Ui.Pausa(300);
					Assert.DoesNotContain(placa.Lineas, l => l.Contains("05000208"));
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void BuscarModulosLosIdentificaDeNuevo()
		{
			using (Placa placa = new Placa(Claves))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Programa.Entrar(f, "4444");
					Assert.True(Priv.Campo<Control>(f, "button14").Visible);
					// A stray 7 and a false flag are planted, so the exact lists below show that
					// the search rebuilt the data instead of appending to it.
					f.ListGrupo.Add(7);
					f.hay_TeleSeñal = false;
					placa.Limpiar();
					Priv.Pulsar(f, "button14_Click");
					// The search is only known to be finished when hay_TeleSeñal turns true again.
					Ui.Esperar(() => f.hay_TeleSeñal, 3000);
					Assert.Equal(new object[] { 1 }, f.ListGrupo.ToArray());
					Assert.Equal(new object[] { 3 }, f.ListConmutacion.ToArray());
					Assert.Contains(placa.Lineas, l => l.StartsWith("<- 0000FF00"));
					Programa.Cerrar(f);
				});
		}
	}
}
