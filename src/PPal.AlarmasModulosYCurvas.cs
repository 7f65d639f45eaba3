using System;
using System.Drawing;
using System.Windows.Forms;
using Peak.Can.Basic;
using TPCANHandle = System.UInt16;

namespace Configurador_Valralin
{
    public partial class PPal : System.Windows.Forms.Form
    {
        #region Código sin modificar
        /// <summary>
        /// Lets the user rename program slot 0. The handlers up to pictureBox139_Click repeat the
        /// same steps for slots 0 to 4. They differ only in the dialog title text, the group box
        /// they relabel and the nomProg and mod_nomProg index they write.
        /// </summary>
        private void pictureBox38_Click(object sender, System.EventArgs e)
        {
            string str_nombreLeido = string.Empty;
            byte caracter = 0;

            // The dialog opens filled with the current name. An empty reply leaves the name, the
            // label and the flags untouched.
            str_nombreLeido = InputBox.ShowInputBox(Textos[49] + Textos[50] + Textos[51], Textos[52], nomProg[0]);
            if(str_nombreLeido != string.Empty )
            {
                str_nombreLeido = str_nombreLeido.ToUpper();
                // A name over 15 characters is refused. caracter then stays 0, which cannot equal
                // the length, so the save step below is skipped as well.
                if (str_nombreLeido.ToUpper().Length > 15)
                {
                    MessageBox.Show(Textos[55], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    for (caracter=0; caracter < str_nombreLeido.Length; caracter++)
                    {
                        // Accepted characters are ASCII 32 to 57 (space, punctuation and digits)
                        // and 65 to 90 (capital letters). The input was upper-cased first, so
                        // lower-case letters typed by the user pass as capitals.
                        if (str_nombreLeido[caracter] < 32 || str_nombreLeido[caracter] > 57)
                        {
                            if (str_nombreLeido[caracter] < 65 || str_nombreLeido[caracter] > 90)
                            {
                                // The break leaves caracter on the rejected character, below the
                                // length, which blocks the save. For example, in "AB_1" the '_' is
                                // 95, so the loop stops at index 2.
                                MessageBox.Show(Textos[57] + str_nombreLeido[caracter] + Textos[58], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            }
                        }
                    }
                }
                // caracter reaches the length only when every character passed. A byte counter is
                // enough because names longer than 15 never enter the loop.
                if (caracter == str_nombreLeido.Length)
                {
                    gb_AlProg1.Text = Textos[59] + str_nombreLeido;
                    nomProg[0] = str_nombreLeido;
                    // Column 0 flags this slot's name as changed. Column 1 is flagged only while
                    // ListConmutacion holds entries.
                    mod_nomProg[0, 0] = true;
                    if (ListConmutacion.Count > 0)
                    {
                        mod_nomProg[0, 1] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as pictureBox38_Click for slot 1, relabelling gb_AlProg2.
        /// </summary>
        private void pictureBox39_Click(object sender, System.EventArgs e)
        {
            string str_nombreLeido = string.Empty;
            byte caracter = 0;

            str_nombreLeido = InputBox.ShowInputBox(Textos[49] + Textos[50] + Textos[51], Textos[53], nomProg[1]);
            if (str_nombreLeido != string.Empty)
            {
                str_nombreLeido = str_nombreLeido.ToUpper();
                if (str_nombreLeido.ToUpper().Length > 15)
                {
                    MessageBox.Show(Textos[55], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    for (caracter = 0; caracter < str_nombreLeido.Length; caracter++)
                    {
                        if (str_nombreLeido[caracter] < 32 || str_nombreLeido[caracter] > 57)
                        {
                            if (str_nombreLeido[caracter] < 65 || str_nombreLeido[caracter] > 90)
                            {
                                MessageBox.Show(Textos[57] + str_nombreLeido[caracter] + Textos[58], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            }
                        }
                    }
                }
                if (caracter == str_nombreLeido.Length)
                {
                    gb_AlProg2.Text = Textos[60] + str_nombreLeido;
                    nomProg[1] = str_nombreLeido;
                    mod_nomProg[1, 0] = true;
                    if (ListConmutacion.Count > 0)
                    {
                        mod_nomProg[1, 1] = true;
                    }

                }
            }
        }

        /// <summary>
        /// Same steps for slot 2, relabelling gb_AlProg3.
        /// </summary>
        private void pictureBox40_Click(object sender, System.EventArgs e)
        {
            string str_nombreLeido = string.Empty;
            byte caracter = 0;

            str_nombreLeido = InputBox.ShowInputBox(Textos[49] + Textos[50] + Textos[51], Textos[54], nomProg[2]);
            if (str_nombreLeido != string.Empty)
            {
                str_nombreLeido = str_nombreLeido.ToUpper();
                if (str_nombreLeido.ToUpper().Length > 15)
                {
                    MessageBox.Show(Textos[55], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    for (caracter = 0; caracter < str_nombreLeido.Length; caracter++)
                    {
                        if (str_nombreLeido[caracter] < 32 || str_nombreLeido[caracter] > 57)
                        {
                            if (str_nombreLeido[caracter] < 65 || str_nombreLeido[caracter] > 90)
                            {
                                MessageBox.Show(Textos[57] + str_nombreLeido[caracter] + Textos[58], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            }
                        }
                    }
                }
                if (caracter == str_nombreLeido.Length)
                {
                    gb_AlProg3.Text = Textos[61] + str_nombreLeido;
                    nomProg[2] = str_nombreLeido;
                    mod_nomProg[2, 0] = true;
                    if (ListConmutacion.Count > 0)
                    {
                        mod_nomProg[2, 1] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for slot 3, relabelling gb_AlProg4 with Textos[115].
        /// </summary>
        private void pictureBox130_Click(object sender, System.EventArgs e)
        {
            string str_nombreLeido = string.Empty;
            byte caracter = 0;

            str_nombreLeido = InputBox.ShowInputBox(Textos[49] + Textos[50] + Textos[51], Textos[117], nomProg[3]);
            if (str_nombreLeido != string.Empty)
            {
                str_nombreLeido = str_nombreLeido.ToUpper();
                if (str_nombreLeido.ToUpper().Length > 15)
                {
                    MessageBox.Show(Textos[55], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    for (caracter = 0; caracter < str_nombreLeido.Length; caracter++)
                    {
                        if (str_nombreLeido[caracter] < 32 || str_nombreLeido[caracter] > 57)
                        {
                            if (str_nombreLeido[caracter] < 65 || str_nombreLeido[caracter] > 90)
                            {
                                MessageBox.Show(Textos[57] + str_nombreLeido[caracter] + Textos[58], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            }
                        }
                    }
                }
                if (caracter == str_nombreLeido.Length)
                {
                    gb_AlProg4.Text = Textos[115] + str_nombreLeido;
                    nomProg[3] = str_nombreLeido;
                    mod_nomProg[3, 0] = true;
                    if (ListConmutacion.Count > 0)
                    {
                        mod_nomProg[3, 1] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for slot 4, relabelling gb_AlProg5 with Textos[116].
        /// </summary>
        private void pictureBox139_Click(object sender, System.EventArgs e)
        {
            string str_nombreLeido = string.Empty;
            byte caracter = 0;

            str_nombreLeido = InputBox.ShowInputBox(Textos[49] + Textos[50] + Textos[51], Textos[118], nomProg[4]);
            if (str_nombreLeido != string.Empty)
            {
                str_nombreLeido = str_nombreLeido.ToUpper();
                if (str_nombreLeido.ToUpper().Length > 15)
                {
                    MessageBox.Show(Textos[55], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                else
                {
                    for (caracter = 0; caracter < str_nombreLeido.Length; caracter++)
                    {
                        if (str_nombreLeido[caracter] < 32 || str_nombreLeido[caracter] > 57)
                        {
                            if (str_nombreLeido[caracter] < 65 || str_nombreLeido[caracter] > 90)
                            {
                                MessageBox.Show(Textos[57] + str_nombreLeido[caracter] + Textos[58], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            }
                        }
                    }
                }
                if (caracter == str_nombreLeido.Length)
                {
                    gb_AlProg5.Text = Textos[116] + str_nombreLeido;
                    nomProg[4] = str_nombreLeido;
                    mod_nomProg[4, 0] = true;
                    if (ListConmutacion.Count > 0)
                    {
                        mod_nomProg[4, 1] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sends a three-byte frame to CAN id 0x05000100 whose first byte is 12. btn_FixLleno_Click
        /// sends the same frame with 13, so the two buttons differ only in that byte.
        /// </summary>
        private void btn_FixVacio_Click(object sender, EventArgs e)
        {
            int canId = 0x05000100;
            byte[] dat = new byte[3];

            dat[0] = 12; dat[1] = 0; dat[2] = 0;

            // The last argument is the count of data bytes sent, matching the three set in dat.
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 3);
        }

        private void btn_FixLleno_Click(object sender, EventArgs e)
        {
            int canId = 0x05000100;
            byte[] dat = new byte[3];

            dat[0] = 13; dat[1] = 0; dat[2] = 0;

            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 3);
        }

        /// <summary>
        /// Stores the chosen language under Opciones/Idioma. The old value is deleted first so the
        /// key appears once. The whole ini structure is then written to config.ini in the
        /// application's start folder, and only after that is notice Textos[102] shown.
        /// </summary>
        private void cb_Idiomas_SelectedIndexChanged(object sender, EventArgs e)
        {
            IniFile.DeleteValue("Opciones", "Idioma");
            IniFile.AddValue("Opciones", "Idioma", (string)cb_Idiomas.Items[cb_Idiomas.SelectedIndex]);
            IniStructure.WriteIni(IniFile, Application.StartupPath + "\\config.ini");

            MessageBox.Show(Textos[102], Textos[103], MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// When the form first appears, opens the options tab and brings FEsp to the front if it is
        /// not null.
        /// </summary>
        private void PPal_Shown(object sender, EventArgs e)
        {
            this.tabControl1.SelectedTab = this.tb_Opciones;
            this.FEsp?.BringToFront();
        }

        /// <summary>
        /// Starts a fresh scan of the bus. The group, switching, version and programming lists and
        /// the tele-signal and CCRS flags are reset before any request goes out. Then six one-byte
        /// frames are sent and tmr_Presencia is started.
        /// </summary>
        private void button14_Click(object sender, EventArgs e)
        {
            int canId = 0;
            // One eight-byte buffer is reused for every request. Because the length argument is 1,
            // only dat[0], set to 1, is ever sent.
            byte[] dat = new byte[8];

            ListGrupo.Clear();
            ListConmutacion.Clear();
            ListVersiones.Clear();
            StringsProgramacion.Clear();

            hay_TeleSeñal = false;
            hayCCRS = false;

            //Envio señal para avisar que estoy conectado
            canId = 0x3000209;
            dat[0] = 0x01;

            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 1);

            //Envio orden de preguntar la versión a los módulos de control
            canId = 0x500;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 1);

            canId = 0xFF00;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 1);

            //Envio la petición de codigos de error a todos los módulos de control
            canId = 0x00000100;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 1);

            canId = 0x0000F300;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 1);

            canId = 0x0000F800;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 1);

            // The presence timer is enabled only after all six frames have been sent.
            tmr_Presencia.Enabled = true;
        }


        private void button15_Click(object sender, EventArgs e)
        {
        }

        private void tb_Tiempos_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Key code 13 is Enter. With a user name present, it runs button15_Click as if that button
        /// had been pressed.
        /// </summary>
        private void tb_nserie_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13 && tb_noUsu.Text != string.Empty)
            {
                this.button15_Click(null, null);
            }
        }

        /// <summary>
        /// Enter in the user name box moves focus to the serial number box. The two Enter handlers
        /// thus chain user name, serial number, then button15_Click.
        /// </summary>
        private void tb_noUsu_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == 13)
            {
                this.tb_nserie.Focus();
            }
        }


        #endregion
        #region Código archivo "Automáticos".cs
        /// <summary>
        /// Marks counter 10 as changed. The next handlers do the same for 11 and 12. Both the text
        /// box and the list for counter 12 set the same flag.
        /// </summary>
        private void contador10p_TextChanged(object sender, EventArgs e)
        {
            mod_Contadores[10] = true;
        }

        private void contador11p_TextChanged(object sender, EventArgs e)
        {
            mod_Contadores[11] = true;
        }

        private void contador12p_TextChanged(object sender, EventArgs e)
        {
            mod_Contadores[12] = true;
        }

        private void contador12m_SelectedIndexChanged(object sender, EventArgs e)
        {
            mod_Contadores[12] = true;
        }

        /// <summary>
        /// Sends the three bytes 0x1E, 0x01, 0x00 to CAN id 0x5000102.
        /// </summary>
        private void btn_Automatico_Click(object sender, System.EventArgs e)
        {
            int canId = 0x5000102;
            byte[] dat = new byte[3];
                 
            dat[0] = 0x1E;
            dat[1] = 0x01;
            dat[2] = 0x00;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(canId, dat, 3);
        }
        #endregion

        #region Código archivo"PuestaEnMarcha".cs

        /// <summary>
        /// Shared by the selector combo boxes. The digits after the eight characters of "selector"
        /// give the index, so "selector12" flags mod_Selector[12]. A name without a numeric tail
        /// makes Convert.ToByte throw.
        /// </summary>
        private void selector1_SelectedIndexChanged(object sender, EventArgs e)
        {
            byte cod_Selector = Convert.ToByte(((ComboBox)sender).Name.ToString().Substring(8));
            mod_Selector[cod_Selector] = true;
        }

        /// <summary>
        /// Same name-to-index lookup for selector controls that are numeric up-downs.
        /// </summary>
        private void selector2_ValueChanged(object sender, EventArgs e)
        {
            byte cod_Selector = Convert.ToByte(((NumericUpDown)sender).Name.ToString().Substring(8));
            mod_Selector[cod_Selector] = true;
        }

        #endregion

        #region Código archivo "Seguridades".cs
        /// <summary>
        /// The index is the number after the four characters of "SegZ". For example, "SegZ3" flags
        /// mod_2Zero[3].
        /// </summary>
        private void SegZ1_ValueChanged(object sender, EventArgs e)
        {
            byte cod_2Zero = Convert.ToByte(((NumericUpDown)sender).Name.ToString().Substring(4));
            mod_2Zero[cod_2Zero] = true;
        }
        #endregion

        #region Codigo archivo "Sincro".cs
        private void Sincr1_ValueChanged(object sender, EventArgs e)
        {
            // The index follows the five characters of "Sincr". The sender is read as a plain
            // Control, so controls of any type named this way can share the handler.
            byte cod_Sincro = Convert.ToByte(((Control)sender).Name.ToString().Substring(5));
            mod_Sincro[cod_Sincro] = true;
        }

        #endregion

        #region Codigo archivo "J1939".cs
        private void J1939_1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // El índice es el número tras "J1939_" (6 caracteres)
            byte cod_J1939 = Convert.ToByte(((Control)sender).Name.ToString().Substring(6));
            mod_J1939[cod_J1939] = true;
        }
        #endregion

        #region Codigo archivo "PanelAnunciador".cs
        private void cb_PnAnunc1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // El número tras "cb_PnAnunc" (10 caracteres) empieza en 1 y mod_PnAnunc en 0
            byte cod_PnAnunc = Convert.ToByte(((ComboBox)sender).Name.ToString().Substring(10));
            mod_PnAnunc[cod_PnAnunc - 1] = true;
        }
        #endregion

        #region Codigo archivo "Temperatura".cs
        /// <summary>
        /// Draws the temperature panel. The fixed 11-tick axes and alternating bands come first.
        /// When the guard below passes, the scaled points, axis labels and the line through them
        /// follow. Every vertical position is measured up from the panel bottom, so the plot stays
        /// anchored there if the height changes.
        /// </summary>
        private void pn_GraphTemp_Paint(object sender, PaintEventArgs e)
        {
            // Y-axis ticks sit 27 px apart, starting 25 px above the bottom, so the eleventh is
            // 295 px up.
            for (byte neje = 0; neje < 11; neje++)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(23, pn_GraphTemp.Height - (25 + (27 * neje))), 
                            new Point(27, pn_GraphTemp.Height - (25 + (27 * neje))));
            }

            // X-axis ticks sit 44 px apart from x = 25, so the eleventh is at x = 465, the end of
            // the axis line.
            for (byte neje = 0; neje < 11; neje++)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(25 + (44 * neje), 
                                    pn_GraphTemp.Height - 23), new Point(25 + (44 * neje), 
                                    pn_GraphTemp.Height - 27));
            }

            // Light-grey bands start 54 px up and repeat every 54 px. The off-white loop below
            // fills the 27 px gaps between them, so ten bands cover the 270 px between the first
            // and last tick.
            for (byte neje = 1; neje < 6; neje++)
            {
                Rectangle r1 = new Rectangle(25, pn_GraphTemp.Height - (25 + (54 * neje)), 440, 27);
                e.Graphics.DrawRectangle(new Pen(Brushes.LightGray, 1f), r1);
                e.Graphics.FillRectangle(Brushes.LightGray, r1);
            }

            for (byte neje = 0; neje < 5; neje++)
            {
                Rectangle r1 = new Rectangle(25, pn_GraphTemp.Height - (52 + (54 * neje)), 440, 27);
                e.Graphics.DrawRectangle(new Pen(Brushes.WhiteSmoke, 1f), r1);
                e.Graphics.FillRectangle(Brushes.WhiteSmoke, r1);
            }

            //--------------- Fondos ---------------
            e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(25, pn_GraphTemp.Height - 25),
                                new Point(465, pn_GraphTemp.Height - 25));
            // The axes are drawn after the bands so the filled bands do not cover them.
            e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(25, pn_GraphTemp.Height - 25),
                                new Point(25, pn_GraphTemp.Height - 295));



            // The curve is drawn only when a sensor is present, at least two points are selected and
            // point data has been read.
            if (hay_CSensor == true && cb_NPuntos.Text != "0" && cb_NPuntos.Text != "1" && PLeidosTemp > 0)
            {
                
                // vPuntos holds raw (resistance, temperature) pairs and vPuntosG their panel
                // positions. Both are sized to the selected point count.
                Point[] vPuntos = new Point[Convert.ToByte(cb_NPuntos.Text)];
                Point[] vPuntosG = new Point[Convert.ToByte(cb_NPuntos.Text)];


                // maxX, minX, maxY and minY are fields that pn_GraphTemp_MouseMove also reads, so
                // the cursor readout uses the range from the last paint. Max starts at 0 and min
                // at int.MaxValue, so the scan sets min from the first point.
                maxX = maxY = 0;
                minX = minY = int.MaxValue;
                for (byte i = 0; i < Convert.ToByte(cb_NPuntos.Text); i++)
                {
                    // Odd slots of dat_CSensor hold resistances, used as X. Even slots hold
                    // temperatures, used as Y. The Int16 cast turns the stored ushort back into a
                    // signed value.
                    vPuntos[i] = new Point(Convert.ToInt16((Int16)dat_CSensor[i * 2 + 1]), Convert.ToInt16((Int16)dat_CSensor[i * 2]));
                    if (vPuntos[i].X > maxX)
                        maxX = vPuntos[i].X;
                    if (vPuntos[i].Y > maxY)
                        maxY = vPuntos[i].Y;
                    if (vPuntos[i].X < minX)
                        minX = vPuntos[i].X;
                    if (vPuntos[i].Y < minY)
                        minY = vPuntos[i].Y;
                }


                float div;
                float relacion;

                for (byte i = 0; i < Convert.ToByte(cb_NPuntos.Text); i++)
                {
                    div = 0;
                    relacion = 0;
                    // X minus minX/(maxX-minX)*(maxX-X) equals maxX*(X-minX)/(maxX-minX). For
                    // example, with minX 100, maxX 500 and X 300, relacion is 100/400*200 = 50 and
                    // ValRelX is 250.
                    if (maxX > minX)
                    {
                        div = maxX - vPuntos[i].X;
                        relacion = (float)minX / (maxX - minX);
                        relacion = relacion * div;
                    }
                    else
                    {
                        // With all X equal, div is 0, so relacion is 0 and ValRelX is just X. The
                        // ternary below still places the point at 35.
                        div = maxX - vPuntos[i].X;
                        relacion = (float)((float)minX / (1));
                        relacion = relacion * div;
                    }
                    // Scaling ValRelX by 430/maxX gives (X-minX)*430/(maxX-minX). In the example,
                    // 250*430/500 = 215, plus the 35 px origin, is 250. So minX lands at 35 and
                    // maxX at 465, the last tick.
                    ValRelX = Convert.ToInt32(vPuntos[i].X - relacion);

                    // The arithmetic is integer, so the fraction is truncated. An axis whose
                    // values are all equal has no range: its points sit at the origin, 35 px.
                    vPuntosG[i].X = (maxX > minX) ? ValRelX * 430 / maxX + 35 : 35;

                    // Example: with temperatures from -20 to 100, a point at 40 gives
                    // (40+20)*260/120 = 130, plus 35, so it sits 165 px above the bottom. minY
                    // sits 35 px up and maxY 295 px up, at the top tick.
                    if (maxY > minY)
                    {
                        // Y is scaled by its range directly, since a scaling through maxY has no
                        // value when maxY is 0.
                        vPuntosG[i].Y = pn_GraphTemp.Height - ((vPuntos[i].Y - minY) * 260 / (maxY - minY) + 35);
                    }
                    else
                    {
                        vPuntosG[i].Y = pn_GraphTemp.Height - 35;
                    }


                }



                // relTokX and relTokY are data units per pixel over the 430 px and 260 px spans
                // that the points use.
                float relTokX = (float)((maxX - minX) / 430.0f);
                float relTokY = (maxY - minY) / 260.0f;

                for (byte neje = 0; neje < 11; neje++)
                {
                    // Tick n sits at x = 25+44n, 10 px left of the data origin at 35, so its label
                    // is minX + (44n-10)*relTokX. With minX 100 and maxX 530, relTokX is 1 and the
                    // labels run from 90 to 530.
                    e.Graphics.DrawString(Math.Round(relTokX * 44.0f * neje + minX - 10.0f * relTokX).ToString(), 
                                          new Font("Arial Narrow", 11, FontStyle.Regular, GraphicsUnit.Pixel), 
                                          Brushes.Black, new PointF(18 + neje*44, pn_GraphTemp.Height - 25));
                }

                
                for (byte neje = 0; neje < 11; neje++)
                {
                    // Same rule on Y. Tick n is 27n-10 px from the origin at 35 px up, so its
                    // label is minY + (27n-10)*relTokY.
                    e.Graphics.DrawString(Math.Round(relTokY * 27.0f * neje + minY - (10.0f * relTokY)).ToString(), 
                                          new Font("Arial Narrow", 11, FontStyle.Regular, GraphicsUnit.Pixel), 
                                          Brushes.Black, new PointF(5, pn_GraphTemp.Height - (33 + neje * 27)));
                }

                // Each point gets a blue dot 4 px across, centred on its position.
                for (byte neje = 0; neje < Convert.ToByte(cb_NPuntos.Text); neje++)
                {
                    Rectangle r1 = new Rectangle(vPuntosG[neje].X - 2, vPuntosG[neje].Y - 2, 4, 4);
                    e.Graphics.DrawEllipse(new Pen(Brushes.Blue), r1);
                    e.Graphics.FillEllipse(Brushes.Blue, r1);
                }

                // DrawLines needs at least two points, which the guard above ensures by rejecting
                // the counts "0" and "1".
                e.Graphics.DrawLines(new Pen(Brushes.Blue, 1), vPuntosG);
            }
        }

        /// <summary>
        /// Applies a new temperature point count N. It shows only the controls for points 1 to N,
        /// copies their values and the end marker into dat_CSensor, and repaints when a sensor
        /// curve is present.
        /// </summary>
        private void cb_NPuntos_SelectedIndexChanged(object sender, EventArgs e)
        {
            Control r1;
            NPuntosTemp = Convert.ToByte(cb_NPuntos.SelectedItem);

            //Si el contador min está por debajo del máximo, lo igualo
            foreach (Control c in gb_Temperatura.Controls)
            {
                // Raises restemp1 to restemp(N-1) to at least 8-i. With N 4, restemp1 becomes at
                // least 7, restemp2 at least 6 and restemp3 at least 5. This fits the strictly
                // falling resistances that restemp1_ValueChanged enforces, with room left down to
                // the last point.
                for (byte 
                    i = 1; i < this.NPuntosTemp; i++)
                {
                    if (c.Name == "restemp" + i.ToString() && ((NumericUpDown)c).Value < 8 - i)
                    {
                        ((NumericUpDown)c).Value =  8 - i;
                    }
                }
            }

            //Codigo para que solo se vea los componentes de un punto en concreto
            if (Convert.ToInt16(cb_NPuntos.SelectedItem) == 0)
            {
                // With zero points, every temp, restemp and lb_Punto control in the group is
                // hidden.
                foreach (Control c in gb_Temperatura.Controls)
                {
                    if (c.Name.Substring(0, 4) == "temp" ||
                        c.Name.Substring(0, 7) == "restemp" ||
                        c.Name.Substring(0, 8) == "lb_Punto")
                    {
                        c.Visible = false;
                    }
                }
                // The end marker goes into slot 0, so the stored curve starts with its terminator.
                // escr_CSensor is set, as every edit of the curve data here does.
                dat_CSensor[0] = 0xFFFF;
                escr_CSensor = true;
            }
            else
            {
                // With 8 points all sixteen slots are used and no marker follows. With N 3, the
                // marker lands in slot 6, right after the pair in slots 4 and 5.
                if (NPuntosTemp < 8) dat_CSensor[NPuntosTemp * 2] = 0xFFFF;     // Fin de la curva tras el último punto
                foreach (Control c in gb_Temperatura.Controls)
                {
                    r1 = c;
                    // A matching control is hidden on every i that is not its own number. On its
                    // own number it is shown and the break ends the loop. So controls numbered 1
                    // to N end visible and those above N end hidden.
                    if (r1.Name.Substring(0, 4) == "temp" || r1.Name.Substring(0, 7) == "restemp")
                    {
                        for (byte i = 1; i < Convert.ToInt16(cb_NPuntos.SelectedItem) + 1; i++)
                        {
                            if (r1.Name == "temp" + i.ToString() || r1.Name == "restemp" + i.ToString())
                            {
                                r1.Visible = true;
                                if (r1.Name == "temp" + i.ToString())
                                {
                                    foreach (Control n1 in gb_Temperatura.Controls)
                                    {
                                        if (n1.Name == "lb_Punto" + i.ToString())
                                        {
                                            n1.Visible = true;
                                        }
                                    }
                                    // Calling the value handler directly copies each visible
                                    // point's current value into dat_CSensor, since changing the
                                    // count does not fire it.
                                    temp1_ValueChanged(r1, null);
                                    break;
                                }
                                else
                                {
                                    //Si Pleidos == 0 significa que no se ha recibido la información en tiempo real
                                    //y no se o debo recibir
                                    if (i > PLeidosTemp)
                                    {
                                        ((NumericUpDown)r1).Value = 8 - i;
                                    }
                                    // Before this call, points numbered above PLeidosTemp, which
                                    // no reading has filled, were reset to 8-i. The call then
                                    // stores the value and applies the ordering rule against the
                                    // visible neighbours.
                                    restemp1_ValueChanged(r1, null);

                                    break;
                                }
                            }
                            else
                            {
                                r1.Visible = false;
                            }
                        }


                    }
                    // Labels for points N+1 to 8 are found by name in the group and hidden. The
                    // lookup runs when the loop reaches the matching temp control.
                    for (byte i = (byte)(Convert.ToByte(cb_NPuntos.SelectedItem) + 1); i < 9 ; i++)
                    {
                        if (r1.Name == "temp" + i.ToString())
                        {
                            foreach (Control n1 in gb_Temperatura.Controls)
                            {
                                if (n1.Name == "lb_Punto" + i.ToString())
                                {
                                    n1.Visible = false;
                                }
                            }

                        }
                    }
                }
            }
            // The graph is redrawn only when a sensor curve is present, because the curve is drawn
            // only then.
            if (hay_CSensor)
            {
                pn_GraphTemp.Refresh();
            }
        }

        /// <summary>
        /// Shows the resistance and temperature under the cursor by inverting the paint scaling. It
        /// uses the min and max fields left by the last paint.
        /// </summary>
        private void pn_GraphTemp_MouseMove(object sender, MouseEventArgs e)
        {
            float relTokX;
            float relTokY;

            if (hay_CSensor == true && cb_NPuntos.Text != "0" && PLeidosTemp > 0)
            {
                relTokX = (float)((maxX - minX) / 430.0f);
                relTokY = (maxY - minY) / 260.0f;

                if (e.X > 25 && e.Y < (pn_GraphTemp.Height - 25))
                {
                    // x = 35 maps to minX. For example, with minX 100 and relTokX 1, a cursor at x
                    // 135 is 100 px in and reads 200 Ω.
                    lb_ValRes.Text = Textos[152] + " " + (minX + (Math.Round((e.X - 35) * relTokX))).ToString() + "Ω";
                }
                else
                {
                    // Left of the Y axis or below the X axis, dashes replace the resistance value.
                    lb_ValRes.Text = Textos[152] + " --" + " Ω";
                }

                if (e.X > 25 && e.Y < (pn_GraphTemp.Height - 25))
                {
                    // The Height and minY terms cancel to minY + round((Height - e.Y - 35) *
                    // relTokY). This is the inverse of the Y placement in pn_GraphTemp_Paint.
                    lb_ValTemp.Text = Textos[153] + " " +
                        ((pn_GraphTemp.Height - minY + (Math.Round((pn_GraphTemp.Height - e.Y - 35) * relTokY))) - pn_GraphTemp.Height + (minY*2)).ToString() + "ºC";
                }
                else
                {
                    lb_ValTemp.Text = Textos[153] + " --" + " ºC";
                }
            }
        }

        /// <summary>
        /// Takes the point number from the single character after "temp", so only points 1 to 9
        /// fit. The temperature goes to even slot (k-1)*2; for example, temp3 goes to slot 4.
        /// </summary>
        private void temp1_ValueChanged(object sender, EventArgs e)
        {
            byte cod;

            cod = Convert.ToByte(((NumericUpDown)sender).Name.Substring(4, 1));
            Int16 value = Convert.ToInt16(((NumericUpDown)sender).Value);

            // Going through Int16 to ushort keeps a negative temperature as its two's-complement
            // pattern. For example, -10 is stored as 65526, and the paint handler's Int16 cast
            // reads it back as -10.
            dat_CSensor[(cod - 1) * 2] = (ushort)value;

            if (hay_CSensor && cb_NPuntos.Text != "0")
            {
                pn_GraphTemp.Refresh();
            }
            escr_CSensor = true;
        }

        

        /// <summary>
        /// Stores resistance k in odd slot (k-1)*2+1, then keeps the visible resistances strictly
        /// falling from point 1 upward.
        /// </summary>
        private void restemp1_ValueChanged(object sender, EventArgs e)
        {
            // Any exception, such as a Value outside the control's Minimum and Maximum, is caught
            // and ignored. The redraw and escr_CSensor are then skipped for this call.
            try
            {
                byte cod;
                cod = Convert.ToByte(((NumericUpDown)sender).Name.Substring(7, 1));

                // The value is stored before the ordering check. If the check moves it, setting
                // Value raises ValueChanged again, and the nested call stores the adjusted value.
                dat_CSensor[(cod - 1) * 2 + 1] = Convert.ToUInt16(((NumericUpDown)sender).Value);
                foreach (Control c in gb_Temperatura.Controls)
                {

                    // If the previous visible point is not higher, this one drops to one below it.
                    // For example, with restemp1 at 100, entering 100 in restemp2 turns it into
                    // 99.
                    if ((c.Name == "restemp" + (cod - 1).ToString()) && 
                        Convert.ToInt16(((NumericUpDown)sender).Value) >= ((NumericUpDown)c).Value &&
                        c.Visible == true)
                    {
                        ((NumericUpDown)sender).Value = ((NumericUpDown)c).Value - 1;

                    }
                    // If the next visible point is not lower, this one rises to one above it. For
                    // example, with restemp3 at 50, entering 40 in restemp2 turns it into 51.
                    if ((c.Name == "restemp" + (cod + 1).ToString()) && 
                        Convert.ToInt16(((NumericUpDown)sender).Value) <= ((NumericUpDown)c).Value &&
                        c.Visible == true)
                    {
                        ((NumericUpDown)sender).Value = ((NumericUpDown)c).Value + 1;

                    }
                }

                if (hay_CSensor && cb_NPuntos.Text != "0")
                {
                    pn_GraphTemp.Refresh();
                }
                escr_CSensor = true;
            }
            catch(Exception){}
            
        }

        #endregion

        #region Codigo archivo "Presion".cs
        /// <summary>
        /// Draws the pressure panel with the same ticks, bands and axes as the temperature panel.
        /// Its curve is read from slot 16 of dat_CSensor onward.
        /// </summary>
        private void pn_GraphPres_Paint(object sender, PaintEventArgs e)
        {
            for (byte neje = 0; neje < 11; neje++)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(23, pn_GraphPres.Height - (25 + (27 * neje))),
                            new Point(27, pn_GraphPres.Height - (25 + (27 * neje))));
            }

            for (byte neje = 0; neje < 11; neje++)
            {
                e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(25 + (44 * neje),
                                    pn_GraphPres.Height - 23), new Point(25 + (44 * neje),
                                    pn_GraphPres.Height - 27));
            }

            for (byte neje = 1; neje < 6; neje++)
            {
                Rectangle r1 = new Rectangle(25, pn_GraphPres.Height - (25 + (54 * neje)), 440, 27);
                e.Graphics.DrawRectangle(new Pen(Brushes.LightGray, 1f), r1);
                e.Graphics.FillRectangle(Brushes.LightGray, r1);
            }

            for (byte neje = 0; neje < 5; neje++)
            {
                Rectangle r1 = new Rectangle(25, pn_GraphPres.Height - (52 + (54 * neje)), 440, 27);
                e.Graphics.DrawRectangle(new Pen(Brushes.WhiteSmoke, 1f), r1);
                e.Graphics.FillRectangle(Brushes.WhiteSmoke, r1);
            }

            //--------------- Fondos ---------------

            e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(25, pn_GraphPres.Height - 25),
                                new Point(465, pn_GraphPres.Height - 25));
            e.Graphics.DrawLine(new Pen(Brushes.Black, 0.5f), new Point(25, pn_GraphPres.Height - 25),
                                new Point(25, pn_GraphPres.Height - 295));



            // Same guard as for temperature, using the pressure point count and PLeidosPres.
            if (hay_CSensor == true && cb_NPuntosP.Text != "0" && cb_NPuntosP.Text != "1" && PLeidosPres > 0)
            {

                Point[] vPuntos = new Point[Convert.ToByte(cb_NPuntosP.Text)];
                Point[] vPuntosG = new Point[Convert.ToByte(cb_NPuntosP.Text)];


                // maxXP, minXP, maxYP and minYP are fields that pn_GraphPres_MouseMove reads, so
                // its readout uses the range from this paint.
                maxXP = maxYP = 0;
                minXP = minYP = int.MaxValue;
                for (byte i = 0; i < Convert.ToByte(cb_NPuntosP.Text); i++)
                {
                    // The pressure curve starts at slot 16. Resistances in odd slots from 17 give
                    // X, and pressures in even slots from 16 give Y.
                    vPuntos[i] = new Point(Convert.ToInt16((Int16)dat_CSensor[i * 2 + 17]), Convert.ToInt16((Int16)dat_CSensor[i * 2 + 16]));
                    if (vPuntos[i].X > maxXP)
                        maxXP = vPuntos[i].X;
                    if (vPuntos[i].Y > maxYP)
                        maxYP = vPuntos[i].Y;
                    if (vPuntos[i].X < minXP)
                        minXP = vPuntos[i].X;
                    if (vPuntos[i].Y < minYP)
                        minYP = vPuntos[i].Y;
                }

                float div;
                float relacion;

                for (byte i = 0; i < Convert.ToByte(cb_NPuntosP.Text); i++)
                {
                    div = 0;
                    relacion = 0;
                    if (maxXP > minXP)
                    {
                        div = maxXP - vPuntos[i].X;
                        relacion = (float)minXP / (maxXP - minXP);
                        relacion = relacion * div;
                    }
                    else
                    {
                        div = maxXP - vPuntos[i].X;
                        relacion = (float)((float)minXP / (1));
                        relacion = relacion * div;
                    }

                    // Same algebra as for temperature: ValRelXP equals
                    // maxXP*(X-minXP)/(maxXP-minXP).
                    ValRelXP = Convert.ToInt32(vPuntos[i].X - relacion);

                    // As with temperature, the point lands at (X-min)*430/(max-min)+35, or at
                    // the origin when all X values are equal.
                    vPuntosG[i].X = (maxXP > minXP) ? ValRelXP * 430 / maxXP + 35 : 35;

                    // Y uses the X algebra too. For example, with minYP 50, maxYP 250 and Y 150,
                    // relacion is 50/200*100 = 25 and ValRelYP is 125. Then 125*260/250 = 130,
                    // plus 35, so the point sits 165 px up.
                    if (maxYP > minYP)
                    {
                        div = maxYP - vPuntos[i].Y;
                        relacion = (float)minYP / (maxYP - minYP);
                        relacion = relacion * div;
                        ValRelYP = Convert.ToInt32(vPuntos[i].Y - relacion);
                        vPuntosG[i].Y = pn_GraphPres.Height - (ValRelYP * 260 / maxYP + 35);
                    }
                    else
                    {
                        // With all pressures equal, every point sits on the bottom line of the
                        // plot, 35 px up.
                        vPuntosG[i].Y = pn_GraphPres.Height - 35;
                    }


                }



                float relTokX = (float)((maxXP - minXP) / 430.0f);
                float relTokY = (maxYP - minYP) / 260.0f;

                // X labels follow the temperature rule: minXP + (44n-10)*relTokX for tick n.
                for (byte neje = 0; neje < 11; neje++)
                {
                    e.Graphics.DrawString(Math.Round(relTokX * 44.0f * neje + minXP - 10.0f * relTokX).ToString(),
                                          new Font("Arial Narrow", 11, FontStyle.Regular, GraphicsUnit.Pixel),
                                          Brushes.Black, new PointF(18 + neje * 44, pn_GraphPres.Height - 25));
                }

                for (byte neje = 0; neje < 11; neje++)
                {
                    // Y labels follow the temperature rule: minYP + (27n-10)*relTokY for tick n.
                    e.Graphics.DrawString(Math.Round(relTokY * 27.0f * neje + minYP - 10.0f * relTokY).ToString(),
                                          new Font("Arial Narrow", 11, FontStyle.Regular, GraphicsUnit.Pixel),
                                          Brushes.Black, new PointF(5, pn_GraphPres.Height - (33 + neje * 27)));
                }

                for (byte neje = 0; neje < Convert.ToByte(cb_NPuntosP.Text); neje++)
                {
                    Rectangle r1 = new Rectangle(vPuntosG[neje].X - 2, vPuntosG[neje].Y - 2, 4, 4);
                    e.Graphics.DrawEllipse(new Pen(Brushes.Blue), r1);
                    e.Graphics.FillEllipse(Brushes.Blue, r1);
                }

                e.Graphics.DrawLines(new Pen(Brushes.Blue, 1), vPuntosG);
            }
        }

        private void pn_GraphPres_MouseMove(object sender, MouseEventArgs e)
        {
            float relTokX;
            float relTokY;

            if (hay_CSensor == true && cb_NPuntosP.Text != "0" && PLeidosPres > 0)
            {
                relTokX = (float)((maxXP - minXP) / 430.0f);
                relTokY = (maxYP - minYP) / 260.0f;

                if (e.X > 25 && e.Y < (pn_GraphPres.Height - 25))
                {
                    // As on the temperature panel, x = 35 maps to minXP.
                    lb_ValResPres.Text = Textos[152] + " " + (minXP + (Math.Round((e.X - 35) * relTokX))).ToString() + "Ω";
                }
                else
                {
                    lb_ValResPres.Text = Textos[152] + " --" + " Ω";
                }

                if (e.X > 25 && e.Y < (pn_GraphPres.Height - 25))
                {
                    // The Height and minYP terms cancel to minYP + round((Height - e.Y - 35) *
                    // relTokY).
                    lb_ValPres.Text = Textos[151] + " " +
                        ((pn_GraphPres.Height - minYP + (Math.Round((pn_GraphPres.Height - e.Y - 35) * relTokY))) - pn_GraphPres.Height + (minYP * 2)).ToString() + "KPa";
                }
                else
                {
                    lb_ValPres.Text = Textos[151] + " --" + " KPa";
                }
            }
        }

        /// <summary>
        /// Applies a new pressure point count N in one pass. Each pres, respres and lb_PuntoPres
        /// control numbered 1 to 8 becomes visible exactly when its number is at most N.
        /// </summary>
        private void cb_NPuntosP_SelectedIndexChanged(object sender, EventArgs e)
        {
            NPuntosPres = Convert.ToByte(cb_NPuntosP.SelectedItem);

            //Codigo para que solo se vean los componentes de los puntos seleccionados
            foreach (Control c in gb_Presion.Controls)
            {
                // Names are compared whole, so "pres1" does not match "respres1" or
                // "lb_PuntoPres1".
                for (byte i = 1; i < 9; i++)
                {
                    if (c.Name == "pres" + i || c.Name == "respres" + i || c.Name == "lb_PuntoPres" + i)
                    {
                        c.Visible = i <= NPuntosPres;
                        // Los valores de cada punto visible pasan a dat_CSensor
                        if (c.Visible && c.Name == "pres" + i)
                            pres1_ValueChanged(c, null);
                        else if (c.Visible && c.Name == "respres" + i)
                            respres1_ValueChanged(c, null);
                    }
                }
            }
            // The end marker follows the last pressure pair. For example, with N 3 it lands in
            // slot 16+6 = 22. With 8 points all slots up to 31 are used and no marker is written.
            if (NPuntosPres < 8) dat_CSensor[16 + NPuntosPres * 2] = 0xFFFF;     // Fin de la curva tras el último punto
            escr_CSensor = true;
            if (hay_CSensor)
            {
                pn_GraphPres.Refresh();
            }
        }

        /// <summary>
        /// Takes the point number from the single character after "pres", so only points 1 to 9
        /// fit.
        /// </summary>
        private void pres1_ValueChanged(object sender, EventArgs e)
        {
            // Las presiones van a los huecos pares desde el 16: el punto 1 al 16, el 2 al 18
            byte cod = Convert.ToByte(((NumericUpDown)sender).Name.Substring(4, 1));
            dat_CSensor[16 + (cod - 1) * 2] = Convert.ToUInt16(((NumericUpDown)sender).Value);

            if (hay_CSensor && cb_NPuntosP.Text != "0")
            {
                pn_GraphPres.Refresh();
            }
            escr_CSensor = true;
        }

        /// <summary>
        /// Unlike restemp1_ValueChanged, no ordering between neighbouring resistances is enforced
        /// here. For example, respres2 goes to slot 19.
        /// </summary>
        private void respres1_ValueChanged(object sender, EventArgs e)
        {
            // Las resistencias van a los huecos impares desde el 17
            byte cod = Convert.ToByte(((NumericUpDown)sender).Name.Substring(7, 1));
            dat_CSensor[17 + (cod - 1) * 2] = Convert.ToUInt16(((NumericUpDown)sender).Value);

            if (hay_CSensor && cb_NPuntosP.Text != "0")
            {
                pn_GraphPres.Refresh();
            }
            escr_CSensor = true;
        }
        #endregion
    }
}
