using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data.OleDb;

namespace Configurador_Valralin
{
	public partial class PPal
	{
		// Argumentos de arranque y conexión
		public string[] FiltroIdents;
		public int TipoConexion;
		public byte IdModem;
		public bool GestorModem;
		public bool CerrarXErrorCAN;
		public System.Diagnostics.Process m_oProc;
		public Espera FEsp;

		// Base de datos de traducciones
		public OleDbConnection conn;
		public OleDbCommand query;
		public OleDbCommand s_qry;

		// Gráficos de las franjas del horario
		public Graphics dc1, dc2, dc3, dc4, dc5, dc6, dc7, hor;

		// Lectura y escritura de parámetros
		public int EstadoBarra;
		public int sigEscritura;
		public bool hayEscritura;
		public bool ArregloLlegint;
		public bool act_Tiempos, act_Medidas, act_Regul, act_Umbrales, act_EntSal, act_Selector, act_2Zero, act_Sincro;
		public bool act_CSensor, act_J1939, act_PnAnunc, act_Alarmas, act_Contadores, act_nomProg, act_TeleSeñal, act_Reloj;

		// Módulos presentes y sus versiones
		public bool haySelector, hay_2Zero, hay_J1939, hay_PnAnunc, hay_nparam2z, hay_nparam2ZConm, hay_TeleSeñal, hayCCRS, ConmExtern;
		public byte hay_Reloj;
		public int VerMedG;
		public byte verJ1939;
		public int ContMod;

		// Reloj
		public int horaRTC, minRTC;

		// Curvas de los sensores
		public bool hay_CSensor, escr_CSensor;
		public byte NPuntosTemp, NPuntosPres;
		public int PLeidosTemp, PLeidosPres;
		int maxX, maxY, maxXP, maxYP;
		int ValRelX, ValRelXP, ValRelYP;

		// Estado de la pantalla y de las respuestas de la placa
		public bool ResetCheck;
		public bool nohepulsado;
		public int TabActual;
		public bool TratandoNombreAlarma;
		public bool empTest;
		public bool EnvioTSOK;
		public bool LecturaRangosOK, LecturaRangosNo;
		public bool refrescar;
		public int contrefrescar;
		public bool passRec, CerrarxPassInc;
		/// <summary>
		/// Nivel de acceso de la última respuesta al password: 0 incorrecto, 1 usuario,
		/// 2 mantenimiento, 3 supervisor, 4 administrador MIH, 5 administrador Torvilio.
		/// </summary>
		public int NivelPass;

		/// <summary>
		/// Trata la respuesta al password: muestra el nivel, y con un nivel válido habilita las
		/// cajas de valores que Form1_Load deshabilitó; los administradores ven además lo oculto.
		/// </summary>
		private void ComprobarPass()
		{
			passRec = false;
			if (NivelPass < 1 || NivelPass > 5)
			{
				tb_pass.Clear();
				MessageBox.Show(Textos[33], Textos[34], MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			foreach (Control cont in new Control[] { tb_Medidas, tb_Regulaciones, tb_Tiempos, tb_Umbrales, tb_Contadores, tab_alarmas1, tab_alarmas2, tab_alarmas3, gb_Entradas, gb_Salidas })
				foreach (Control c in cont.Controls)
				{
					HabilitarCaja(c);
					if (c is GroupBox)
						foreach (Control aux in c.Controls)
							HabilitarCaja(aux);
				}

			if (NivelPass >= 4)
			{
				gb_ReprogramacionPlacas.Visible = true;
				button14.Visible = true;
				button15.Visible = true;
				btn_Automatico.Visible = true;
				lb_noUsu.Visible = true;
				tb_noUsu.Visible = true;
			}
			int n = (NivelPass == 5) ? 30 : 22 + 2 * NivelPass;
			MessageBox.Show(Textos[n], Textos[NivelPass == 5 ? 32 : n + 1], MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		// Habilita una caja de valores de las que Form1_Load deshabilita por su nombre
		private void HabilitarCaja(Control c)
		{
			foreach (string prefijo in new string[] { "mTb_Medidas", "regul", "tiempos", "umbrales", "contador", "alarma", "EntSal" })
				if (c.Name.StartsWith(prefijo) && c.Name.Length > prefijo.Length && char.IsDigit(c.Name[prefijo.Length]))
					c.Enabled = true;
		}
	}
}
