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
            // The identifier packs 0x03 in the top byte, 0x05 in the second-lowest byte and 0x10
            // in the lowest byte, giving 0x03000510.
            int mensaje = 0x00000003 << 24 | 0x05 << 8 | 0x10;

            for (byte i = 0; i < tv_TeleSeñal.Nodes.Count; i++)
            {
                tv_TeleSeñal.Nodes[i].Nodes.Clear();
            }

            // TeleSeñal must be at least 12 by 7, or this loop throws.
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
            byte[] dato = new byte[8];

            // Only row 0, column 2 is sent, as two data bytes.
            dato[0] = (byte)leeValor(TeleSeñal[0, 2], 1, 0);
            dato[1] = (byte)leeValor(TeleSeñal[0, 2], 1, 1);

            // Setting the low byte makes the final identifier 0x05000512.
            mensaje |= 0x12;

            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(mensaje, dato, 2);
        }
    }
}
