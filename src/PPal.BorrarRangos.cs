/*
 * Clears the stored rectanguls, sets every indices flag in rows 0–6 and columns 0–5 to false, then
 * repaints tb_Rangos to show the cleared state.
 */
using System;
using System.Windows.Forms;

namespace Configurador_Valralin
{
    public partial class PPal : System.Windows.Forms.Form
    {
        private void btn_BorrarRangos_Click(object sender, System.EventArgs e)
        {
            this.rectanguls.Clear();
            for (Byte l = 0; l < 7; l++)
            {
                for (Byte i = 0; i < 6; i++)
                {
                    this.indices[l, i] = false;
                }
            }
            // Update panel display
            this.tb_Rangos.Refresh();
        }
    }
}
