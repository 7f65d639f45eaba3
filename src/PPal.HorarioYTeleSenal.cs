/*
 * Draws daily time-range bars on three panels and, through cc.L_Hilo_CAN, sends CAN frames that
 * clear, write or request those ranges and other settings. The shared rectanguls list feeds both
 * the painters and btn_EscribirRangos_Click, which turns each entry into one six-byte frame.
 * Telesignal checkboxes keep bitmask words in TeleSeñal, with matching dirty flags in
 * mod_TeleSeñal and a tree view in tv_TeleSeñal, per tab of tbC_TeleSeñal. The nohepulsado and
 * ResetCheck flags stop handlers from acting while other code changes checkbox state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Configurador_Valralin
{
    public partial class PPal : System.Windows.Forms.Form
    {
        /// <summary>
        /// Paints the ranges whose dia is 4, drawing through the dc5 field rather than e.Graphics.
        /// The black axis runs from x=5 to x=725 at y=25, with 25 ticks 30 px apart, which gives 24
        /// equal divisions.
        /// </summary>
        private void panel5_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            dc5.DrawLine(BlackPen, 5, 25, 725, 25);
            for (byte a = 0; a < 25; a++)
                dc5.DrawLine(BlackPen, 30 * a + 5, 28, 30 * a + 5, 23);
            // Every range is scanned on each paint, and only those for this panel's day are drawn,
            // so a day with no ranges shows just the axis.
            for (int i = 0; i < rectanguls.Count; i++)
            {
                Rectangul r = (Rectangul)rectanguls[i];
                if (r.dia == 4)
                {
                    // A gradient brush cannot be built on a zero-width rectangle, so an empty
                    // range is widened to 1 px before it is filled.
                    if (r.rect.Width == 0) r.rect.Width += 1;
                    // bru picks the colour scheme: 2 is blue, 3 is red to gold and 1 is green. Any
                    // other value gets no fill or border, but its number is still drawn.
                    if (r.bru == 2)
                    {
                        // The 90° gradient runs top to bottom; the lighter top and left edges and
                        // darker right and bottom edges give the bar a raised look.
                        dc5.FillRectangle(new LinearGradientBrush(r.rect, Color.DarkBlue, Color.SteelBlue, 90.0F), r.rect);
                        dc5.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc5.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc5.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc5.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    else if (r.bru == 3)
                    {
                        dc5.FillRectangle(new LinearGradientBrush(r.rect, Color.Red, Color.Gold, 90.0F), r.rect);
                        dc5.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc5.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc5.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc5.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    else if (r.bru == 1)
                    {
                        dc5.FillRectangle(new LinearGradientBrush(r.rect, Color.Green, Color.SpringGreen, 90.0F), r.rect);
                        dc5.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc5.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc5.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc5.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    // The range's index is centred in white on the bar, both horizontally and
                    // vertically.
                    StringFormat strFormat = new StringFormat();
                    strFormat.Alignment = System.Drawing.StringAlignment.Center;
                    strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                    dc5.DrawString(r.index.ToString(), new Font("Arial", 10, FontStyle.Regular), Brushes.White, r.rect, strFormat);
                }
            }
        }

        /// <summary>
        /// Same drawing as panel5_Paint, through dc6, for ranges whose dia is 5.
        /// </summary>
        private void panel6_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            dc6.DrawLine(BlackPen, 5, 25, 725, 25);
            for (byte a = 0; a < 25; a++)
                dc6.DrawLine(BlackPen, 30 * a + 5, 28, 30 * a + 5, 23);
            for (int i = 0; i < rectanguls.Count; i++)
            {
                Rectangul r = (Rectangul)rectanguls[i];
                if (r.dia == 5)
                {
                    if (r.rect.Width == 0) r.rect.Width += 1;
                    if (r.bru == 2)
                    {
                        dc6.FillRectangle(new LinearGradientBrush(r.rect, Color.DarkBlue, Color.SteelBlue, 90.0F), r.rect);
                        dc6.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc6.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc6.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc6.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    else if (r.bru == 3)
                    {
                        dc6.FillRectangle(new LinearGradientBrush(r.rect, Color.Red, Color.Gold, 90.0F), r.rect);
                        dc6.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc6.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc6.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc6.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    else if (r.bru == 1)
                    {
                        dc6.FillRectangle(new LinearGradientBrush(r.rect, Color.Green, Color.SpringGreen, 90.0F), r.rect);
                        dc6.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc6.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc6.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc6.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    StringFormat strFormat = new StringFormat();
                    strFormat.Alignment = System.Drawing.StringAlignment.Center;
                    strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                    dc6.DrawString(r.index.ToString(), new Font("Arial", 10, FontStyle.Regular), Brushes.White, r.rect, strFormat);
                }
            }
        }
        
        /// <summary>
        /// Same drawing as panel5_Paint, through dc7, for ranges whose dia is 6.
        /// </summary>
        private void panel7_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            dc7.DrawLine(BlackPen, 5, 25, 725, 25);
            for (byte a = 0; a < 25; a++)
                dc7.DrawLine(BlackPen, 30 * a + 5, 28, 30 * a + 5, 23);
            for (int i = 0; i < rectanguls.Count; i++)
            {
                Rectangul r = (Rectangul)rectanguls[i];
                if (r.dia == 6)
                {
                    if (r.rect.Width == 0) r.rect.Width += 1;
                    if (r.bru == 2)
                    {
                        dc7.FillRectangle(new LinearGradientBrush(r.rect, Color.DarkBlue, Color.SteelBlue, 90.0F), r.rect);
                        dc7.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc7.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc7.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc7.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    else if (r.bru == 3)
                    {
                        dc7.FillRectangle(new LinearGradientBrush(r.rect, Color.Red, Color.Gold, 90.0F), r.rect);
                        dc7.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc7.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc7.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc7.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    else if (r.bru == 1)
                    {
                        dc7.FillRectangle(new LinearGradientBrush(r.rect, Color.Green, Color.SpringGreen, 90.0F), r.rect);
                        dc7.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
                        dc7.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
                        dc7.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                        dc7.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
                    }
                    StringFormat strFormat = new StringFormat();
                    strFormat.Alignment = System.Drawing.StringAlignment.Center;
                    strFormat.LineAlignment = System.Drawing.StringAlignment.Center;
                    dc7.DrawString(r.index.ToString(), new Font("Arial", 10, FontStyle.Regular), Brushes.White, r.rect, strFormat);
                }
            }
        }

        //Botones
        #region Botones
        private void button12_Click(object sender, System.EventArgs e)//Eliminar rangos
        {
            // The local list is emptied before the command is sent, so the panels lose their
            // ranges whatever the CAN send does.
            rectanguls.Clear();
            // The identifier depends on the clock type: 0x3000409 when hay_Reloj is 2, otherwise
            // 0x3000209. Command byte 0x02 goes out with a length argument of 1.
            int ID = 0x3000209;
            if (hay_Reloj == 2)//Reloj SEE
                ID = 0x3000409;
            byte[] Datos = new byte[8];
            Datos[0] = 0x02;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(ID, Datos, 1);
        }

        private void btn_EscribirRangos_Click(object sender, System.EventArgs e)
        {
            // Every range of the seven days is sent, one frame each.
            int ID = 0x5000209;
            // Same clock-type choice as for deleting ranges, with the 0x5000… identifiers.
            if (hay_Reloj == 2)//Reloj SEE
                ID = 0x5000409;
            byte[] Datos = new byte[8];
            // Bit mask of the slots written, one bit per day and range index (dia·5 + index − 1).
            // It is used afterwards to blank every slot that got no range.
            long dias_escritos = 0x00;
            for (int i = 0; i < rectanguls.Count; i++)
            {
                Rectangul r = (Rectangul)rectanguls[i];
                {
                    // Slot code example: dia 2, index 3 gives (2+1)·10 + 2 = 32, and the mask bit
                    // is 2·5 + 3 − 1 = 12.
                    Datos[0] = (byte)(((r.dia + 1) * 10) + (r.index - 1));
                    // Bytes 1 to 4 carry the start and end hour and minute, and byte 5 the
                    // colour/type value bru that the painters also use.
                    Datos[1] = (byte)(r.desde.Hour);
                    Datos[2] = (byte)(r.desde.Minute);
                    Datos[3] = (byte)(r.hasta.Hour);
                    Datos[4] = (byte)(r.hasta.Minute);
                    Datos[5] = r.bru;
                    dias_escritos |= 1L << (r.dia * 5 + r.index - 1);
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(ID, Datos, 6);
                    // Each frame advances the progress bar by 120 / Count in integer steps; seven
                    // ranges give 17 each. With no ranges the loop body never runs, so there is no
                    // division by zero.
                    progressBar1.Value += (120 / rectanguls.Count);
                }
            }
            // Slots that received no range get an all-zero frame (code (dia + 1)·10 + index − 1),
            // so stale ranges on the controller are overwritten.
            for (int i = 0; i < 35; i++)
            {
                if ((dias_escritos & (1L << i)) == 0)
                {
                    // Rebuilds the slot code from the mask bit: i = 12 gives (12/5 + 1)·10 + 12%5
                    // = 32, the same code that dia 2, index 3 produced above.
                    Datos[0] = (byte)((i / 5 + 1) * 10 + i % 5);
                    Datos[1] = 0;
                    Datos[2] = 0;
                    Datos[3] = 0;
                    Datos[4] = 0;
                    Datos[5] = 0;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(ID, Datos, 6);
                }
            }
            // The bar is reset only after every frame, blanks included, has been handed to the
            // sender. Textos[95] is then logged.
            progressBar1.Value = 0;
            AgregarLog(Textos[95] + "\n", Color.Black);
        }

        private void btn_EscrES_Click(object sender, System.EventArgs e)
        {
        }

        private void btn_LeerES_Click(object sender, System.EventArgs e)
        {
            // 50331904 equals 0x3000100, the identifier btn_LeerParametros_Click uses when
            // ListGrupo is not empty. Request byte 1 goes out with a length argument of 1.
            int ID = 50331904;
            byte[] Datos = new byte[8];
            Datos[0] = 1;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(ID, Datos, 1);
        }
        #endregion

        #region ManejoInterfaz
        /// <summary>
        /// Shared handler for the EntSal combo boxes. The index is the name from character 6 on, so
        /// "EntSal3" marks mod_EntSal[3]. A suffix that is not a number from 0 to 255 makes
        /// Convert.ToByte throw.
        /// </summary>
        private void EntSal1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            byte a = Convert.ToByte(((ComboBox)sender).Name.ToString().Substring(6));
            mod_EntSal[a] = true;
        }

        /// <summary>
        /// A single panel, pn_Teleseñal, is moved between tabs. It is removed from the page at
        /// TabActual and added to the newly selected page, and act_TeleSeñal is set.
        /// </summary>
        private void tbC_TeleSeñal_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            act_TeleSeñal = true;
            tbC_TeleSeñal.TabPages[TabActual].Controls.Remove(pn_Teleseñal);
            tbC_TeleSeñal.TabPages[((TabControl)sender).SelectedIndex].Controls.Add(pn_Teleseñal);
        }

        private void button12_Click_1(object sender, System.EventArgs e)
        {
            // The selected tab goes into bits 4 and up: tab 0 gives 0x3000510 and tab 2 gives
            // 0x3000530. The frame carries no data.
            int ID = 0x3000500;
            ID |= ((tbC_TeleSeñal.SelectedIndex + 1) << 4);
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(ID, null, 0);
        }

        private void cb_EM1_CheckedChanged(object sender, System.EventArgs e)
        {
            // Marks column 1 of mod_TeleSeñal for the current tab, without changing any TeleSeñal
            // word.
            mod_TeleSeñal[tbC_TeleSeñal.SelectedIndex, 1] = true;
        }

        private void cb_Salida1_CheckedChanged(object sender, System.EventArgs e)
        {
            // Marks column 0 of mod_TeleSeñal for the current tab.
            mod_TeleSeñal[tbC_TeleSeñal.SelectedIndex, 0] = true;
        }

        /// <summary>
        /// Shared handler for the telesignal checkboxes. It mirrors the checked boxes in
        /// tv_TeleSeñal and sets or clears one bit in a TeleSeñal word. Nothing happens while
        /// ResetCheck is true.
        /// </summary>
        private void cb_AG1_CheckedChanged(object sender, System.EventArgs e)
        {
            bool Todos = true;
            if (!ResetCheck)
            {
                // Tree layout: a root node per tab index, a child keyed by the parent TabPage's
                // text, and a grandchild keyed by the checkbox text. ContainsKey keeps repeated
                // checks from adding duplicates. The parent cast requires each box to sit directly
                // on a TabPage.
                if (((CheckBox)sender).Checked)
                {
                    if (!tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes.ContainsKey(((TabPage)((CheckBox)sender).Parent).Text))
                        tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes.Add(((TabPage)((CheckBox)sender).Parent).Text, ((TabPage)((CheckBox)sender).Parent).Text);
                    int Indice = tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes.IndexOfKey(((TabPage)((CheckBox)sender).Parent).Text);
                    if (!tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes[Indice].Nodes.ContainsKey(((CheckBox)sender).Text))
                        tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes[Indice].Nodes.Add(((CheckBox)sender).Text, ((CheckBox)sender).Text);
                }
                else
                {
                    // On uncheck the leaf is removed, then its page node too once it has no
                    // children left. A page node that is missing (Indice −1) is skipped.
                    int Indice = tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes.IndexOfKey(((TabPage)((CheckBox)sender).Parent).Text);
                    if (Indice >= 0)
                    {
                        if (tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes[Indice].Nodes.ContainsKey(((CheckBox)sender).Text))
                            tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes[Indice].Nodes.RemoveByKey(((CheckBox)sender).Text);
                        if (tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes.ContainsKey(((TabPage)((CheckBox)sender).Parent).Text))
                            if (tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes[((TabPage)((CheckBox)sender).Parent).Text].Nodes.Count == 0)
                                tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes.RemoveByKey(((TabPage)((CheckBox)sender).Parent).Text);
                    }
                }
                // The number after the five-character prefix picks the bit, so "cb_AG12" gives 12,
                // and the prefix picks the word: EE→2, ES→3, AG→4, AC→5, EG→6.
                byte Indice_TeleSeñal = System.Convert.ToByte(((CheckBox)sender).Name.Substring(5, ((CheckBox)sender).Name.Length - 5));
                if (((CheckBox)sender).Name.Substring(0, 5) == "cb_EE")
                {
                    // EE boxes 1 to 5 map to bits 0 to 4, and boxes from 6 up map to index + 2 (6
                    // → bit 8), so no EE box reaches bits 5 to 7.
                    if (Indice_TeleSeñal > 5)
                    {
                        if(((CheckBox)sender).Checked)
                            TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2] |= System.Convert.ToUInt32(1 << (Indice_TeleSeñal + 2));
                        else if (System.Convert.ToUInt64((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2] >> (Indice_TeleSeñal + 2)) & 0x1) == 0x1)
                                TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2] -= System.Convert.ToUInt32(1 << (Indice_TeleSeñal + 2));
                    }
                    else
                    {
                        if (((CheckBox)sender).Checked)
                            TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2] |= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                        else if (System.Convert.ToUInt64((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2] >> (Indice_TeleSeñal - 1)) & 0x1) == 0x1)
                            TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2] -= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    }
                    // Each branch flags its own word in mod_TeleSeñal, so only the changed word is
                    // marked for the current tab.
                    mod_TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2] = true;
                }
                else if (((CheckBox)sender).Name.Substring(0, 5) == "cb_ES")
                {
                    if (((CheckBox)sender).Checked)
                        TeleSeñal[tbC_TeleSeñal.SelectedIndex, 3] |= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    else if (System.Convert.ToUInt64((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 3] >> (Indice_TeleSeñal - 1)) & 0x1) == 0x1)
                        TeleSeñal[tbC_TeleSeñal.SelectedIndex, 3] -= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    mod_TeleSeñal[tbC_TeleSeñal.SelectedIndex, 3] = true;
                }
                else if (((CheckBox)sender).Name.Substring(0, 5) == "cb_AG")
                {
                    if (((CheckBox)sender).Checked)
                        TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4] |= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    else if (System.Convert.ToUInt64((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4] >> (Indice_TeleSeñal - 1)) & 0x1) == 0x1)
                        TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4] -= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    mod_TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4] = true;
                    // The general-alarm buttons show checked only when all 29 bits of word 4 and
                    // all 8 bits of word 5 are set.
                    for (byte i = 0; i < 29; i++)
                    {
                        if ((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4] >> i & 1) == 0) Todos = false;
                    }
                    for (byte i = 0; i < 8; i++)
                    {
                        if ((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5] >> i & 1) == 0) Todos = false;
                    }
                    // nohepulsado is raised only for these three assignments, and
                    // btn_AlarmaGeneral_Click does nothing while it is true.
                    nohepulsado = true;
                    btn_AlarmaGeneral1.Checked = Todos;
                    btn_AlarmaGeneral2.Checked = Todos;
                    btn_AlarmaGeneral3.Checked = Todos;
                    nohepulsado = false;
                }
                else if (((CheckBox)sender).Name.Substring(0, 5) == "cb_AC")
                {
                    if (((CheckBox)sender).Checked)
                        TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5] |= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    else if (System.Convert.ToUInt64((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5] >> (Indice_TeleSeñal - 1)) & 0x1) == 0x1)
                            TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5] -= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    mod_TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5] = true;
                    // Same all-set test as the AG branch, because an AC change can also complete
                    // or break the full set.
                    for (byte i = 0; i < 29; i++)
                    {
                        if ((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4] >> i & 1) == 0) Todos = false;
                    }
                    for (byte i = 0; i < 8; i++)
                    {
                        if ((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5] >> i & 1) == 0) Todos = false;
                    }
                    nohepulsado = true;
                    btn_AlarmaGeneral1.Checked = Todos;
                    btn_AlarmaGeneral2.Checked = Todos;
                    btn_AlarmaGeneral3.Checked = Todos;
                    nohepulsado = false;
                }
                else if (((CheckBox)sender).Name.Substring(0, 5) == "cb_EG")
                {
                    if (((CheckBox)sender).Checked)
                        TeleSeñal[tbC_TeleSeñal.SelectedIndex, 6] |= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    else if (System.Convert.ToUInt64((TeleSeñal[tbC_TeleSeñal.SelectedIndex, 6] >> (Indice_TeleSeñal - 1)) & 0x1) == 0x1)
                        TeleSeñal[tbC_TeleSeñal.SelectedIndex, 6] -= System.Convert.ToUInt32(1 << (Indice_TeleSeñal - 1));
                    // EG bits map directly, index − 1, with no all-set test.
                    mod_TeleSeñal[tbC_TeleSeñal.SelectedIndex, 6] = true;
                }
            }
        }

        /// <summary>
        /// Checks or unchecks every cb_AG1–29 box on tb_TSAMotor and tb_TSAGrupo and every cb_AC1–8
        /// box on tb_TSARed and tb_TSAGrupo. Each box changed this way raises its own
        /// CheckedChanged. Returns at once while nohepulsado is true.
        /// </summary>
        private void btn_AlarmaGeneral_Click(object sender, System.EventArgs e)
        {
            if (!nohepulsado)
            {
                if (((CheckBox)sender).Checked)
                {
                    // Each control's name is compared with every candidate name, and controls that
                    // do not match are left as they are.
                    foreach (Control c in tb_TSAMotor.Controls)
                    {
                        for (byte i = 1; i < 30; i++)
                        {
                            if (c.Name == "cb_AG" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = true;
                            }
                        }
                    }
                    foreach (Control c in tb_TSAGrupo.Controls)
                    {
                        for (byte i = 1; i < 30; i++)
                        {
                            if (c.Name == "cb_AG" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = true;
                            }
                        }
                    }
                    foreach (Control c in tb_TSARed.Controls)
                    {
                        for (byte i = 1; i < 9; i++)
                        {
                            if (c.Name == "cb_AC" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = true;
                            }
                        }
                    }
                    foreach (Control c in tb_TSAGrupo.Controls)
                    {
                        for (byte i = 1; i < 9; i++)
                        {
                            if (c.Name == "cb_AC" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = true;
                            }
                        }
                    }
                    // All three general-alarm buttons are set together so the tabs stay in step
                    // with the one that was clicked.
                    btn_AlarmaGeneral1.Checked = true;
                    btn_AlarmaGeneral2.Checked = true;
                    btn_AlarmaGeneral3.Checked = true;
                }
                else
                {
                    // Unchecking mirrors the branch above, with false in place of true.
                    foreach (Control c in tb_TSAMotor.Controls)
                    {
                        for (byte i = 1; i < 30; i++)
                        {
                            if (c.Name == "cb_AG" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = false;
                            }
                        }
                    }
                    foreach (Control c in tb_TSAGrupo.Controls)
                    {
                        for (byte i = 1; i < 30; i++)
                        {
                            if (c.Name == "cb_AG" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = false;
                            }
                        }
                    }
                    foreach (Control c in tb_TSARed.Controls)
                    {
                        for (byte i = 1; i < 9; i++)
                        {
                            if (c.Name == "cb_AC" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = false;
                            }
                        }
                    }
                    foreach (Control c in tb_TSAGrupo.Controls)
                    {
                        for (byte i = 1; i < 9; i++)
                        {
                            if (c.Name == "cb_AC" + (i.ToString()))
                            {
                                ((CheckBox)c).Checked = false;
                            }
                        }
                    }
                    btn_AlarmaGeneral1.Checked = false;
                    btn_AlarmaGeneral2.Checked = false;
                    btn_AlarmaGeneral3.Checked = false;
                }
            }
        }

        private void guardarConfiguraciónToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            
        }

        private void cargarConfiguraciónToolStripMenuItem_Click(object sender, System.EventArgs e)
        {

        }
        #endregion
        //Enviar Configuración
        #region Enviar Configuración
        private void btn_LeerParametros_Click(object sender, System.EventArgs e)
        {
            // ArregloLlegint is set before the request, and the identifier depends on whether
            // ListGrupo has entries: 0x3000100 if it does, otherwise 0x3000300. Either way command
            // byte 0x01 goes out with a length argument of 1.
            ArregloLlegint = true;
            int ID;
            if (ListGrupo.Count > 0)
            {
                ID = 0x3000100;
                byte[] Datos = new byte[8];
                Datos[0] = 0x01;
                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(ID, Datos, 1);
            }
            else
            {
                ID = 0x3000300;
                byte[] Datos = new byte[8];
                Datos[0] = 0x01;
                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(ID, Datos, 1);
            }
            // Any nonzero hay_Reloj, not only 2, disables the schedule buttons. The telesignal
            // buttons are disabled only when hay_TeleSeñal is true, and neither set is re-enabled
            // here.
            if (hay_Reloj > 0)
            {
                btn_LeerHorario.Enabled = false;
                btn_EscribirHorario.Enabled = false;
            }
            if (hay_TeleSeñal)
            {
                btn_LeerTeleSeñal.Enabled = false;
                btn_EscrTeleseñal.Enabled = false;
            }
        }

        private void btn_EscrParametros_Click(object sender, System.EventArgs e)
        {
            // No frame is sent here. sigEscritura is set to 1 while MiMutex is held, and
            // hayEscritura is raised only after the mutex is released.
            ArregloLlegint = true;
            MiMutex.WaitOne();
            sigEscritura = 1;
            MiMutex.ReleaseMutex();
            hayEscritura = true;
        }

        #endregion
    }
}
