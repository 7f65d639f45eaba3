/*
 * Reads and writes a 12-by-7 table of TeleSeñal words over CAN through cc.L_Hilo_CAN. The read
 * button empties the tree and the table, then sends a request. The write button sends only the
 * words flagged in mod_TeleSeñal.
 */
using System;
using System.Windows.Forms;

namespace Configurador_Valralin
{
    public partial class PPal : Form
    {
        private TreeView tv_TeleSeñal;
        public Control_CAN cc;
        private bool LecturaTS;

        private void btn_LeerTeleSeñal_Click(object sender, EventArgs e)
        {
            LecturaTS = true;
            // Shift binds tighter than OR, so the identifier works out to 0x03000510, and the
            // request carries no data bytes.
            int mensaje = 0x00000003 << 24 | 0x05 << 8 | 0x10;

            // Emptying the tree's child nodes and zeroing the table before the request keeps
            // values from an earlier read from showing.
            for (byte i = 0; i < tv_TeleSeñal.Nodes.Count; i++)
            {
                tv_TeleSeñal.Nodes[i].Nodes.Clear();
            }

            for (int i = 0; i < 12; i++)
            {
                for (int j = 0; j < 7; j++)
                {
                    TeleSeñal[i, j] = 0;
                }
            }

            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(mensaje, null, 0);
        }

        private void btn_EscrTeleseñal_Click(object sender, EventArgs e)
        {
            int mensaje = 0x00000005 << 24 | 0x05 << 8;

            // Every word marked in mod_TeleSeñal is sent as its 8 bytes; the low byte of the
            // identifier is (row + 1) << 4 | word, so row 0, word 2 goes to 0x05000512.
            for (int fila = 0; fila < 12; fila++)
                for (int bloque = 0; bloque < 7; bloque++)
                    if (mod_TeleSeñal[fila, bloque])
                    {
                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(mensaje | (fila + 1) << 4 | bloque, BitConverter.GetBytes(TeleSeñal[fila, bloque]), 8);
                        // Clearing the flag after each send means a later click resends only the
                        // words that were changed again.
                        mod_TeleSeñal[fila, bloque] = false;
                    }
        }
    }
}
