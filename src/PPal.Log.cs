/*
 * Puts each timestamped activity message at the top of the Log control, in the given color.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Configurador_Valralin
{
	public partial class PPal : System.Windows.Forms.Form
	{
		#region Rutina de Log de Actividades
        public void AgregarLog ( string s, Color c )
		{
			string m = System.DateTime.Now.ToString();
			
			// Moving the caret to the start puts the newest entry above older ones.
			Log.Select(0,0);
			
			m = m + ": " + s;
            Log.SelectedText = m;
            // Selects only the inserted text, so the color applies just to this entry.
            Log.Select(0,m.Length);
            Log.SelectionColor = c;
            
            Log.Select(0,0);			
		}
		#endregion
	}
}
