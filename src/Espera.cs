using System;
using System.Drawing;
using System.Windows.Forms;

namespace Configurador_Valralin
{
	/// <summary>
	/// Ventana "Espere…" que se muestra mientras llegan las respuestas de la placa al arrancar.
	/// Se cierra sola pasados unos segundos, más en las conexiones lentas (TipoConexion 2 o 3).
	/// </summary>
	public class Espera : Form
	{
		private Timer tmr_Cierre = new Timer();

		public Espera(int TipoConexion)
		{
			this.Text = "Configurador Valralin";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.ControlBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ClientSize = new Size(220, 70);
			Label lb_Espere = new Label();
			lb_Espere.Text = "Espere…";
			lb_Espere.Dock = DockStyle.Fill;
			lb_Espere.TextAlign = ContentAlignment.MiddleCenter;
			this.Controls.Add(lb_Espere);

			tmr_Cierre.Interval = (TipoConexion == 2 || TipoConexion == 3) ? 8000 : 3000;
			// Un mensaje modal abierto impide cerrarla: se vuelve a intentar en el siguiente tic
			tmr_Cierre.Tick += delegate { Close(); tmr_Cierre.Enabled = !IsDisposed; };
			tmr_Cierre.Enabled = true;
		}
	}
}
