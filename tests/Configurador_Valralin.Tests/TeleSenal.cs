/*
 * Tests drive the main form against a simulated board seeded with the Salidas settings, whose
 * Lineas log records every frame exchanged. The first test reads the tele-signal table, checks the
 * boxes, tree and table that result, writes output 1, then opens a second session that reads the
 * same data back. The second test checks that each box maps to one bit of one block per output,
 * and that unchecking a box clears both the bit and its tree node.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Configurador_Valralin;
using Xunit;

namespace Configurador_Valralin.Tests
{
	public class TeleSenal
	{
		/// <summary>
		/// Row 1 block 2 is 0x103 (bits 0, 1 and 8), row 2 block 4 has its low 29 bits set, and row
		/// 2 block 5 has 8 bits set.
		/// </summary>
		const string Salidas = "[Placa]\nFilasTeleSenal=3\n[TeleSenal]\n1.2=0x103\n2.4=0x1FFFFFFF\n2.5=0xFF\n";

		static bool Marcada(PPal f, string casilla)
		{
			return Priv.Campo<CheckBox>(f, casilla).Checked;
		}

		[Fact]
		public void LaTeleSenalSeLeeMarcaYEscribe()
		{
			using (Placa placa = new Placa(Salidas))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Priv.Pulsar(f, "btn_LeerTeleSeñal_Click");
					// Polls for up to 5000 ms until the log holds text 66 and the first box is
					// set.
					Assert.True(Ui.Esperar(() => Programa.Log(f).Contains(f.Textos[66]) && Marcada(f, "cb_EE1"), 5000));
					Assert.True(Marcada(f, "cb_EE2") && Marcada(f, "cb_EE6") && !Marcada(f, "cb_EE3"));
					Assert.Equal(3, Priv.Campo<TreeView>(f, "tv_TeleSeñal").Nodes[0].Nodes["Estado entradas"].Nodes.Count);
					// The table's first index is zero-based, so [1, 4] holds row 2 block 4 from
					// the settings.
					Assert.Equal(0x1FFFFFFFUL, f.TeleSeñal[1, 4]);
					// En la salida 1: todas las alarmas y el relé 1; se escribe
					CheckBox todas = Priv.Campo<CheckBox>(f, "btn_AlarmaGeneral1");
					todas.Checked = true;
					Priv.Llamar(f, "btn_AlarmaGeneral_Click", todas, EventArgs.Empty);
					Priv.Campo<CheckBox>(f, "cb_ES1").Checked = true;
					Priv.Pulsar(f, "btn_EscrTeleseñal_Click");
					Assert.True(Ui.Esperar(() => Programa.Log(f).Contains(f.Textos[63]), 3000));
					// 0x1FFFFFFF travels little-endian as FF FF FF 1F.
					Assert.Contains("<- 05000514 [FF FF FF 1F 00 00 00 00]   escritura de TeleSeñal fila 1 bloque 4", placa.Lineas);
					Programa.Cerrar(f);
					// Otra sesión lee esa salida de la placa
					f = Programa.Abrir();
					Priv.Pulsar(f, "button12_Click_1");
					// The fresh session only has these boxes set if button12_Click_1 read them
					// from the board.
					Assert.True(Ui.Esperar(() => Marcada(f, "cb_AG29") && Marcada(f, "cb_ES1"), 3000));
					Assert.True(Marcada(f, "btn_AlarmaGeneral1") && Marcada(f, "cb_EE6"));
					Assert.Contains(placa.Lineas, l => l.StartsWith("<- 03000510 []"));
					Programa.Cerrar(f);
				});
		}

		[Fact]
		public void CadaCasillaEsUnBitDeSuPalabraYSalida()
		{
			using (Placa placa = new Placa(Salidas))
				Ui.Run(() =>
				{
					PPal f = Programa.Abrir();
					Priv.Campo<TabControl>(f, "tbC_TeleSeñal").SelectedIndex = 1;
					TreeNode salida2 = Priv.Campo<TreeView>(f, "tv_TeleSeñal").Nodes[1];
					CheckBox entrada1 = Priv.Campo<CheckBox>(f, "cb_EE6");
					entrada1.Checked = true;
					// Box cb_EE6 is bit 8, so checking it stores 0x100.
					Assert.Equal(1UL << 8, f.TeleSeñal[1, 2]);
					Assert.Equal("Entrada 1", salida2.Nodes["Estado entradas"].Nodes[0].Text);
					Priv.Pulsar(f, "btn_EscrTeleseñal_Click");
					// 0x100 little-endian gives the bytes 00 01.
					Assert.True(Ui.Esperar(() => placa.Lineas.Contains("<- 05000522 [00 01 00 00 00 00 00 00]   escritura de TeleSeñal fila 2 bloque 2"), 3000));
					// Desmarcar borra el bit y el nodo vacío
					entrada1.Checked = false;
					Assert.Equal(0UL, f.TeleSeñal[1, 2]);
					Assert.Empty(salida2.Nodes);
					// Los botones de alarma general siguen los 29 bits de alarmas y los 8 de la conmutación
					foreach (string casilla in Enumerable.Range(1, 28).Select(i => "cb_AG" + i).Concat(Enumerable.Range(1, 8).Select(i => "cb_AC" + i)))
						Priv.Campo<CheckBox>(f, casilla).Checked = true;
					// Checking 28 alarm boxes plus the 8 switching boxes still leaves the general
					// button off. It turns on only once the 29th alarm box is also set.
					Assert.False(Marcada(f, "btn_AlarmaGeneral1"));
					Priv.Campo<CheckBox>(f, "cb_AG29").Checked = true;
					Assert.True(Marcada(f, "btn_AlarmaGeneral1"));
					Programa.Cerrar(f);
				});
		}
	}
}
