/*
 * These tests cover startup: module identification over the default link and over TCP, what
 * happens on close, and how the form ends when no CAN adapter answers. FicherosIni tests
 * IniStructure by itself, with no board or form, through temporary files. These tests show that
 * missing data reads as null and that add and modify never overwrite each other's cases.
 */
using System;
using System.IO;
using System.Linq;
using Configurador_Valralin;
using Xunit;

namespace Configurador_Valralin.Tests
{
	public class Arranque
	{
		/// <summary>
		/// The four module entries the simulated board reports; every expectation in
		/// IdentificaLosModulosDeLaPlaca follows from this set.
		/// </summary>
		const string Modulos = "[Placa]\nModulo01=01 05 03 01\nModulo03=01 02 02 00\nModulo05=01 00 00 00\nModulo09=01 00 00 00\n";

		[Fact]
		public void IdentificaLosModulosDeLaPlaca()
		{
			using (Placa placa = new Placa(Modulos))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Assert.Equal(new object[] { 1 }, f.ListGrupo.ToArray());
					Assert.Equal(new object[] { 3 }, f.ListConmutacion.ToArray());
					// The test expects 0x0105, the same two bytes that open Modulo01.
					Assert.Equal(0x0105, f.VerMedG);
					Assert.Equal(1, f.TipoCuadro);
					Assert.True(f.hay_nparam2z && f.haySelector && f.ConmExtern && f.hay_TeleSeñal && f.hay_2Zero);
					Assert.False(f.hay_nparam2ZConm || f.hay_J1939 || f.hay_PnAnunc);
					// Identification also appends the version to the window title.
					Assert.EndsWith(" v1.68", f.Text);
					Programa.Cerrar(f);
					// The board has logged a line starting with "<- 0000FF00" by the end of the
					// session.
					Assert.Contains(placa.Lineas, l => l.StartsWith("<- 0000FF00"));
				});
		}

		[Fact]
		public void PorTcpIdentificaIgual()
		{
			using (Placa placa = new Placa(Modulos))
				Ui.Run(() =>
				{
					// The extra arguments select TCP to the board's own port; the form records
					// this as TipoConexion 3.
					PPal f = Programa.Abrir("TCP", "127.0.0.1", placa.Puerto.ToString());
					Assert.Equal(3, f.TipoConexion);
					Assert.Single(f.ListGrupo);
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void AlCerrarDetieneElEnlaceYBuscaElGestor()
		{
			using (Placa placa = new Placa(Modulos))
				Ui.Run(() =>
				{
					Ui.Mensajes.Clear();
					PPal f = Programa.Abrir("7");
					// A single argument "7" shows in the title as " #7".
					Assert.Contains(" #7", f.Text);
					Programa.Cerrar(f);
					// The board prints "Cliente desconectado" only after the form has dropped the
					// link, so this waits for it.
					Ui.Esperar(() => placa.Lineas.Contains("Cliente desconectado"), 3000);
					Assert.Contains("Cliente desconectado", placa.Lineas);
					// Sin el registro del programa gestor se avisa con Textos[104]
					Assert.Contains(Ui.Mensajes, m => m.Contains(f.Textos[104]));
				});
		}

		[Fact]
		public void SinAdaptadorAvisaYTermina()
		{
			// The board is killed at once, but PCAN_STUB still points at its port, so the form
			// finds no device there.
			using (Placa placa = new Placa()) { }
			Ui.Run(() =>
			{
				Ui.Mensajes.Clear();
				PPal f = Programa.Abrir();
				Ui.Esperar(() => f.IsDisposed, 3000);
				Assert.True(f.IsDisposed);
				// CerrarXErrorCAN marks that the form closed because of the CAN error, not because
				// of the user.
				Assert.True(f.CerrarXErrorCAN);
				Assert.Contains(Ui.Mensajes, m => m.Contains("No hay ningun dispositivo CAN disponible"));
			});
		}
	}

	public class FicherosIni
	{
		[Fact]
		public void ClavesYSeccionesQueFaltanDanNull()
		{
			string fichero = Path.GetTempFileName();
			// The content covers a comment line, a section name with a slash, spaces around "=",
			// and a key with dots and spaces.
			File.WriteAllText(fichero, "; comentario\n[Opciones]\nIdioma = Castellano\n[Ent/Sal]\n01. Entrada 1=No programada\n");
			IniStructure ini = IniStructure.ReadIni(fichero);
			// The spaces around "=" are not part of the value.
			Assert.Equal("Castellano", ini.GetValue("Opciones", "Idioma"));
			Assert.Equal("No programada", ini.GetValue("Ent/Sal", "01. Entrada 1"));
			// A missing key, a missing section, a missing section's keys and a missing file all
			// give null.
			Assert.Null(ini.GetValue("Opciones", "Otra"));
			Assert.Null(ini.GetValue("Dirs", "Config"));
			Assert.Null(ini.GetKeys("Dirs"));
			Assert.Null(IniStructure.ReadIni(fichero + ".no"));
		}

		[Fact]
		public void AnadirNoSobrescribeYModificarNoCrea()
		{
			IniStructure ini = new IniStructure();
			// AddValue fails until its section exists.
			Assert.False(ini.AddValue("Tiempos", "01. T", "5"));
			ini.AddCategory("Tiempos");
			Assert.True(ini.AddValue("Tiempos", "01. T", "5"));
			// A second AddValue for an existing key returns false and keeps "5".
			Assert.False(ini.AddValue("Tiempos", "01. T", "6"));
			// ModifyValue only changes existing keys; it never creates one.
			Assert.False(ini.ModifyValue("Tiempos", "02. T", "7"));
			Assert.True(ini.ModifyValue("Tiempos", "01. T", "8"));
			Assert.False(ini.DeleteValue("Tiempos", "02. T"));
			// The value holds an "=", and after the round trip it must still read "a=b".
			ini.AddValue("Tiempos", "10. T", "a=b");
			string fichero = Path.GetTempFileName();
			Assert.True(IniStructure.WriteIni(ini, fichero));
			IniStructure leido = IniStructure.ReadIni(fichero);
			// Keys come back in the order they were added.
			Assert.Equal(new[] { "01. T", "10. T" }, leido.GetKeys("Tiempos"));
			Assert.Equal("8", leido.GetValue("Tiempos", "01. T"));
			Assert.Equal("a=b", leido.GetValue("Tiempos", "10. T"));
		}
	}
}
