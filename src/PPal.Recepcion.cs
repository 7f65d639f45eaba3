using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using System.Runtime.InteropServices;  //Para usar la libreria FindWindow
using System.Diagnostics;

namespace Configurador_Valralin
{
    public partial class PPal : Form
    {
        /// <summary>
        /// Runs once per timer tick on the UI thread. It polls flags set elsewhere. Each act_*
        /// block copies one parameter block already received from the panel into its controls,
        /// checks it against the control limits, clears its own flag and asks the panel for the
        /// next block. While hayEscritura is set, it sends at most one edited parameter per tick
        /// and returns early, so the rest of the write resumes on a later tick.
        /// </summary>
        private void tmr_Actualiza_Tick(object sender, EventArgs e)
        {
            // Header for the error text of this tick. Each block later tests textoErr.Length > 20
            // to decide whether anything was added, so that test only works while this header plus
            // its newline stays at 20 characters or fewer.
            string textoErr = Textos[62] + "\n"; // Errores recogidos en este tick

            // Reused by every block for the identifier of the next request or write. It is only
            // meaningful right after it is assigned.
            int CANid;                      // Identificador de los mensajes que se envían por el CAN
            // Starts true and is cleared by any alarm bit read as 0 in blocks 4 and 5. Only those
            // blocks touch it, so the three general alarm buttons end up checked only when every
            // mapped alarm bit is set.
            bool hayAlarma = true;          // Indica que todas las alarmas de telesañalización están activas
            // One 8-byte payload shared by every send in this tick. Each send passes its own
            // length, so bytes left over from an earlier fill beyond that length are not
            // transmitted.
            byte[] CANmsg = new byte[8];    // Dato del mensaje que se envía por el CAN

            // The timer is stopped before the modal message box, so no further tick runs while the
            // box waits for the user.
            if (CerrarxPassInc)
            {
                tmr_Actualiza.Enabled = false;
                MessageBox.Show("Connection closed remotely" + "\n", Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Error);
                Close();
                return;
            }

            if (passRec)
            {
                ComprobarPass();
            }

            // The clock boxes are refreshed only while the range tab is visible. The act_Reloj
            // flag stays set until that tab is shown.
            if (tabControl1.SelectedTab == tb_Rangos && act_Reloj)
            {
                tb_Hora.Text = String.Format("{0:00}", horaRTC);
                tb_Min.Text = String.Format("{0:00}", minRTC);
                act_Reloj = false;
            }

            // During a write the bar is driven directly by the write sections, so EstadoBarra is
            // applied only while reading.
            if (!hayEscritura)
            {
                // Values above 120 are not applied; the bar shows 0 instead. The read blocks add
                // 10, 17 or 5 to EstadoBarra per step, so the value can pass 120 on long
                // sequences.
                if (EstadoBarra <= 120)
                {
                    progressBar1.Value = EstadoBarra;
                }
                else
                {
                    progressBar1.Value = 0;
                }
            }

            if (EnvioTSOK)
            {
                EnvioTSOK = false;
                this.AgregarLog(Textos[63] + "\n", Color.Black);

                // The external program is started only when both the user and serial number boxes
                // hold text. Otherwise only the log line is written.
                if ((tb_noUsu.Text != string.Empty) && (tb_nserie.Text != string.Empty))
                {
                    // Lanza aplicación externa
                    cc.Detener_Protocolo();
                    // Arguments are joined with two spaces. None of them may contain a space, or
                    // the receiving side would split it.
                    string Emp1 = this.tb_noUsu.Text;
                    string Emp2 = this.tb_nserie.Text;
                    string Emp3 = EntSal5.Text;
                    string Emp4 = EntSal6.Text;
                    // The text "No programada" contains a space. It is replaced by a single token
                    // so it stays one argument.
                    if (Emp3 == "No programada")
                        Emp3 = "NOP";   // NOP = NO CONFIGURADA
                    if (Emp4 == "No programada")
                        Emp4 = "NOP";   // NOP = NO CONFIGURADA
                    cc.Detener_Protocolo();                 // Cierro la conexión del CAN
                    Process proceso = new Process();
                    // The last argument is this window's handle, passed as a number so the started
                    // process can address this form.
                    proceso.StartInfo = new ProcessStartInfo("C:\\Projectes\\VALRALIN\\Cuadro Proves\\Test Cuadros CE6\\Test Cuadros CE6\\bin\\Release\\Test Cuadros CE6.exe", Emp1 + "  " + Emp2 + "  " + Emp3 + "  " + Emp4 + "  " + regul1.SelectedIndex + "  " + this.Handle);
                    // UseShellExecute must be false for the output and error redirection below to
                    // be allowed.
                    proceso.StartInfo.UseShellExecute = false;
                    proceso.StartInfo.RedirectStandardOutput = true;
                    proceso.StartInfo.RedirectStandardError = true;
                    proceso.Start();
                }
            }

            if (LecturaRangosOK)
            {
                LecturaRangosOK = false;
                this.AgregarLog(Textos[64] + "\n", Color.Black);
            }
            else if (LecturaRangosNo)
            {
                LecturaRangosNo = false;
                this.AgregarLog(Textos[65] + "\n", Color.Black);
            }

            // After refrescar is set, the schedule tab and its day strips are repainted on the
            // tenth tick, and the counter restarts at 0.
            if (refrescar)
            {
                contrefrescar++;
                if (contrefrescar == 10)
                {
                    tb_Rangos.Refresh();
                    refrescar = false;
                    contrefrescar = 0;
                }
            }

            // Telesseñalización
            if (act_TeleSeñal)
            {
                // Only the child nodes of the tree entry for the currently selected telesignal tab
                // are cleared. The other tabs keep their nodes.
                tv_TeleSeñal.Nodes[tbC_TeleSeñal.SelectedIndex].Nodes.Clear();
                // Only cases 2 to 6 have work. Blocks 0 and 1 match no case and are skipped.
                for (int cont_g = 0; cont_g < 7; cont_g++)  // Leo los 7 bloques
                {
                    switch (cont_g)
                    {
                        case 2:
                            foreach (Control ctrgrup in tb_TSEEntradas.Controls)
                            {
                                // Bits 1 to 16 of the word are mapped onto controls named cb_EE.
                                // Bits 6 to 8 fall in neither branch, so they never reach a
                                // control.
                                for (byte TS_indctrl = 1; TS_indctrl < 17; TS_indctrl++)
                                {
                                    // Bits 9 to 16 map to cb_EE6 to cb_EE13 (index minus 3). For
                                    // example, TS_indctrl 9 tests bit 8 and drives cb_EE6.
                                    if (TS_indctrl > 8)
                                    {
                                        if (ctrgrup.Name == "cb_EE" + (TS_indctrl - 3))
                                        {
                                            // ResetCheck is true only while the box is forced to
                                            // unchecked. It is back to false before the real bit
                                            // is applied, so code watching it can tell the reset
                                            // apart from the loaded value.
                                            ResetCheck = true;
                                            ((CheckBox)ctrgrup).Checked = false;
                                            ResetCheck = false;
                                            // The word is shifted by TS_indctrl - 1, so control n
                                            // reflects bit n-1. For example, a word of 0x0009
                                            // checks the controls for indexes 1 and 4.
                                            if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2], 2, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                            {
                                                ((CheckBox)ctrgrup).Checked = true;
                                            }
                                            else
                                            {
                                                ((CheckBox)ctrgrup).Checked = false;
                                            }
                                        }
                                    }
                                    else if (TS_indctrl > 0 && TS_indctrl < 6)
                                    {
                                        // Bits 1 to 5 map one-to-one to cb_EE1 to cb_EE5.
                                        if (ctrgrup.Name == "cb_EE" + TS_indctrl)
                                        {
                                            ResetCheck = true;
                                            ((CheckBox)ctrgrup).Checked = false;
                                            ResetCheck = false;
                                            if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 2], 2, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                            {
                                                ((CheckBox)ctrgrup).Checked = true;
                                            }
                                            else
                                            {
                                                ((CheckBox)ctrgrup).Checked = false;
                                            }
                                        }
                                    }
                                }
                            }
                            break;

                        case 3:
                            foreach (Control ctrgrup in tb_TSESalidas.Controls)
                            {
                                // Block 3 maps bits 0 to 12 onto cb_ES1 to cb_ES13 in order.
                                for (byte TS_indctrl = 1; TS_indctrl < 14; TS_indctrl++)
                                {
                                    if (ctrgrup.Name == "cb_ES" + TS_indctrl)
                                    {
                                        ResetCheck = true;
                                        ((CheckBox)ctrgrup).Checked = false;
                                        ResetCheck = false;
                                        if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 3], 2, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                        {
                                            ((CheckBox)ctrgrup).Checked = true;
                                        }
                                        else
                                        {
                                            ((CheckBox)ctrgrup).Checked = false;
                                        }
                                    }
                                }
                            }
                            break;

                        case 4:
                            foreach (Control ctrgrup in tb_TSAGrupo.Controls)
                            {
                                // Block 4 maps up to 29 bits onto cb_AG1 to cb_AG29, read with
                                // width 4.
                                for (byte TS_indctrl = 1; TS_indctrl < 30; TS_indctrl++)
                                {
                                    if (ctrgrup.Name == "cb_AG" + TS_indctrl)
                                    {
                                        ResetCheck = true;
                                        ((CheckBox)ctrgrup).Checked = false;
                                        ResetCheck = false;
                                        if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4], 4, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                        {
                                            ((CheckBox)ctrgrup).Checked = true;
                                        }
                                        else
                                        {
                                            ((CheckBox)ctrgrup).Checked = false;
                                            // Any cleared alarm bit turns off the general alarm
                                            // flag for the whole tick.
                                            hayAlarma = false;
                                        }
                                    }
                                }
                            }
                            // The motor page is matched against the same cb_AG names and the same
                            // word as the group page, so a control there mirrors the bit of the
                            // same number.
                            foreach (Control ctrgrup in tb_TSAMotor.Controls)
                            {
                                for (byte TS_indctrl = 1; TS_indctrl < 30; TS_indctrl++)
                                {
                                    if (ctrgrup.Name == "cb_AG" + TS_indctrl)
                                    {
                                        ResetCheck = true;
                                        ((CheckBox)ctrgrup).Checked = false;
                                        ResetCheck = false;
                                        if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 4], 4, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                        {
                                            ((CheckBox)ctrgrup).Checked = true;
                                        }
                                        else
                                        {
                                            ((CheckBox)ctrgrup).Checked = false;
                                            hayAlarma = false;
                                        }
                                    }
                                }
                            }
                            break;

                        case 5:
                            foreach (Control ctrgrup in tb_TSAGrupo.Controls)
                            {
                                // Block 5 maps bits 0 to 7 onto cb_AC1 to cb_AC8.
                                for (byte TS_indctrl = 1; TS_indctrl < 9; TS_indctrl++)
                                {
                                    if (ctrgrup.Name == "cb_AC" + TS_indctrl)
                                    {
                                        ResetCheck = true;
                                        ((CheckBox)ctrgrup).Checked = false;
                                        ResetCheck = false;
                                        if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5], 4, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                        {
                                            ((CheckBox)ctrgrup).Checked = true;
                                        }
                                        else
                                        {
                                            ((CheckBox)ctrgrup).Checked = false;
                                            hayAlarma = false;
                                        }
                                    }
                                }
                            }
                            foreach (Control ctrgrup in tb_TSARed.Controls)
                            {
                                for (byte TS_indctrl = 1; TS_indctrl < 9; TS_indctrl++)
                                {
                                    if (ctrgrup.Name == "cb_AC" + TS_indctrl)
                                    {
                                        ResetCheck = true;
                                        ((CheckBox)ctrgrup).Checked = false;
                                        ResetCheck = false;
                                        // This read uses width 1 where the group page above uses
                                        // width 4 for the same block, so the two pages can read
                                        // different words.
                                        if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 5], 1, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                        {
                                            ((CheckBox)ctrgrup).Checked = true;
                                        }
                                        else
                                        {
                                            ((CheckBox)ctrgrup).Checked = false;
                                            hayAlarma = false;
                                        }
                                    }
                                }
                            }
                            break;

                        case 6:
                            foreach (Control ctrgrup in tb_TSEGrupo.Controls)
                            {
                                // Block 6 maps bits 0 to 5 onto cb_EG1 to cb_EG6. It does not
                                // affect hayAlarma.
                                for (byte TS_indctrl = 1; TS_indctrl < 7; TS_indctrl++)
                                {
                                    if (ctrgrup.Name == "cb_EG" + TS_indctrl)
                                    {
                                        ResetCheck = true;
                                        ((CheckBox)ctrgrup).Checked = false;
                                        ResetCheck = false;
                                        if ((((leeValor(TeleSeñal[tbC_TeleSeñal.SelectedIndex, 6], 2, 0) >> (TS_indctrl - 1)) & 0x01) == 0x01))
                                        {
                                            ((CheckBox)ctrgrup).Checked = true;
                                        }
                                        else
                                        {
                                            ((CheckBox)ctrgrup).Checked = false;
                                        }
                                    }
                                }
                            }
                            break;
                    }
                }

                // nohepulsado is true only while the three buttons are set from code. Handlers
                // reading it can ignore these changes as user clicks.
                nohepulsado = true;
                if (hayAlarma)
                {
                    btn_AlarmaGeneral1.Checked = true;
                    btn_AlarmaGeneral2.Checked = true;
                    btn_AlarmaGeneral3.Checked = true;
                }
                else
                {
                    btn_AlarmaGeneral1.Checked = false;
                    btn_AlarmaGeneral2.Checked = false;
                    btn_AlarmaGeneral3.Checked = false;
                }
                nohepulsado = false;

                // During a telesignal read, act_TeleSeñal stays set and the tab advances, so the
                // next tick fills the next tab once its data is selected.
                if (LecturaTS == true)
                {
                    // The tab advances while it is not the last one, and each step adds 10 to the
                    // bar. With three tabs, indexes 0 and 1 advance and index 2 ends the read.
                    if (tbC_TeleSeñal.SelectedIndex <= tbC_TeleSeñal.TabCount - 2)     // Bloque 0 y 1 (TeleSeñalG1, TeleSeñalG2)
                    {
                        tbC_TeleSeñal.SelectedIndex++;
                        EstadoBarra += 10;
                    }
                    else
                    {
                        LecturaTS = false;
                        this.AgregarLog(Textos[66] + "\n", Color.Black);
                        // Each tab except the last is selected in turn before returning to tab 0.
                        // Each assignment of SelectedIndex raises the tab-change event for that
                        // tab.
                        for (byte cont_TS = 0; cont_TS < tbC_TeleSeñal.TabCount - 1; cont_TS++)
                        {
                            tbC_TeleSeñal.SelectedIndex = cont_TS;
                        }
                        tbC_TeleSeñal.SelectedIndex = 0;
                        EstadoBarra = 0;
                    }
                }
                else
                {
                    // Outside a read sequence, one pass is enough and the flag is cleared.
                    act_TeleSeñal = false;
                }
            }

            if (act_Tiempos)
            {
                // Every control on the page is compared against every name "tiempos1" to
                // "tiempos25". Only controls whose Tag converts to a byte above 0 are filled. A
                // null Tag converts to 0 and is skipped; a non-numeric Tag throws.
                foreach (Control ctrTiemp in tb_Tiempos.Controls)
                {
                    //Convierto los bytes en valores legibles y los asigno al valor del NUD
                    for (byte indTiempo = 1; indTiempo < 26; indTiempo++)
                    {
                        if (ctrTiemp.Name == "tiempos" + indTiempo && Convert.ToByte(ctrTiemp.Tag) > 0)
                        {
                            if (ctrTiemp is NumericUpDown)
                            {
                                // Del 15 al 25, el texto del cuadro es el valor en bytes / 10
                                if (indTiempo >= 15 && indTiempo <= 25)
                                {
                                    // The range test uses integer division, so a raw 125 is
                                    // checked as 12 while 12.5 is assigned. A value whose tenths
                                    // lie just past Maximum can pass the test.
                                    if ((dat_Tiempos[indTiempo - 1] / 10) >= ((NumericUpDown)ctrTiemp).Minimum && (dat_Tiempos[indTiempo - 1] / 10) <= ((NumericUpDown)ctrTiemp).Maximum)
                                    {
                                        ((NumericUpDown)ctrTiemp).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Tiempos[indTiempo - 1]) / 10);
                                    }
                                    else
                                    {
                                        textoErr += Textos[0] + (dat_Tiempos[indTiempo - 1] / 10) + Textos[1] + indTiempo + Textos[2] + ((NumericUpDown)ctrTiemp).Minimum + Textos[3] + ((NumericUpDown)ctrTiemp).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                                else
                                {
                                    // The other items are shown as stored, and are accepted only
                                    // when they lie within the control's Minimum and Maximum.
                                    if (dat_Tiempos[indTiempo - 1] >= ((NumericUpDown)ctrTiemp).Minimum && dat_Tiempos[indTiempo - 1] <= ((NumericUpDown)ctrTiemp).Maximum)
                                    {
                                        ((NumericUpDown)ctrTiemp).Value = dat_Tiempos[indTiempo - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Tiempos[indTiempo - 1] + Textos[1] + indTiempo + Textos[2] + ((NumericUpDown)ctrTiemp).Minimum + Textos[3] + ((NumericUpDown)ctrTiemp).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                            }

                            // En el caso de los ComboBox, el valor leído tiene que existir
                            else if (ctrTiemp is ComboBox)
                            {
                                // A stored value is accepted as an index only when it is below
                                // Items.Count. Otherwise it is reported and the previous selection
                                // stays.
                                if (dat_Tiempos[indTiempo - 1] <= ((ComboBox)ctrTiemp).Items.Count - 1)
                                {
                                    ((ComboBox)ctrTiemp).SelectedIndex = dat_Tiempos[indTiempo - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_Tiempos[indTiempo - 1] + Textos[1] + indTiempo + Textos[70] + (((ComboBox)ctrTiemp).Items.Count - 1) + Textos[67] + "\n\n";
                                }
                            }
                        }
                    }

                    // Items 26 and 27 exist only on panels with hay_nparam2z. They are always
                    // plain values, because the tenths branch covers only 15 to 25.
                    if (hay_nparam2z)
                    {
                        for (byte indTiempo = 26; indTiempo < 28; indTiempo++)
                        {
                            if (ctrTiemp.Name == "tiempos" + indTiempo && Convert.ToByte(ctrTiemp.Tag) > 0 && ctrTiemp is NumericUpDown)
                            {
                                // Del 15 al 25, el texto del cuadro es el valor en bytes / 10
                                if (indTiempo >= 15 && indTiempo <= 25)
                                {
                                    if ((dat_Tiempos[indTiempo - 1] / 10) >= ((NumericUpDown)ctrTiemp).Minimum && (dat_Tiempos[indTiempo - 1] / 10) <= ((NumericUpDown)ctrTiemp).Maximum)
                                    {
                                        ((NumericUpDown)ctrTiemp).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Tiempos[indTiempo - 1]) / 10);
                                    }
                                    else
                                    {
                                        textoErr += Textos[0] + (dat_Tiempos[indTiempo - 1] / 10) + Textos[1] + indTiempo + Textos[2] + ((NumericUpDown)ctrTiemp).Minimum + Textos[3] + ((NumericUpDown)ctrTiemp).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                                else
                                {
                                    if (dat_Tiempos[indTiempo - 1] >= ((NumericUpDown)ctrTiemp).Minimum && dat_Tiempos[indTiempo - 1] <= ((NumericUpDown)ctrTiemp).Maximum)
                                    {
                                        ((NumericUpDown)ctrTiemp).Value = dat_Tiempos[indTiempo - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Tiempos[indTiempo - 1] + Textos[1] + indTiempo + Textos[2] + ((NumericUpDown)ctrTiemp).Minimum + Textos[3] + ((NumericUpDown)ctrTiemp).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }

                    // With hay_nparam2ZConm, item 27 is filled again by the same rule. On a panel
                    // with both flags it is written twice with the same result.
                    if (hay_nparam2ZConm)
                    {
                        for (byte indTiempo = 27; indTiempo < 28; indTiempo++)
                        {
                            if (ctrTiemp.Name == "tiempos" + indTiempo && Convert.ToByte(ctrTiemp.Tag) > 0 && ctrTiemp is NumericUpDown)
                            {
                                // Del 15 al 25, el texto del cuadro es el valor en bytes / 10
                                if (indTiempo >= 15 && indTiempo <= 25)
                                {
                                    if ((dat_Tiempos[indTiempo - 1] / 10) >= ((NumericUpDown)ctrTiemp).Minimum && (dat_Tiempos[indTiempo - 1] / 10) <= ((NumericUpDown)ctrTiemp).Maximum)
                                    {
                                        ((NumericUpDown)ctrTiemp).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Tiempos[indTiempo - 1]) / 10);
                                    }
                                    else
                                    {
                                        textoErr += Textos[0] + (dat_Tiempos[indTiempo - 1] / 10) + Textos[1] + indTiempo + Textos[2] + ((NumericUpDown)ctrTiemp).Minimum + Textos[3] + ((NumericUpDown)ctrTiemp).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                                else
                                {
                                    if (dat_Tiempos[indTiempo - 1] >= ((NumericUpDown)ctrTiemp).Minimum && dat_Tiempos[indTiempo - 1] <= ((NumericUpDown)ctrTiemp).Maximum)
                                    {
                                        ((NumericUpDown)ctrTiemp).Value = dat_Tiempos[indTiempo - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Tiempos[indTiempo - 1] + Textos[1] + indTiempo + Textos[2] + ((NumericUpDown)ctrTiemp).Minimum + Textos[3] + ((NumericUpDown)ctrTiemp).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }
                }

                // The flag is cleared before the next request is sent, so the reply to that
                // request cannot be mistaken for this block.
                act_Tiempos = false;
                // Indexes 1 to 27 are used as item numbers, so slot 0 of mod_Tiempos is never
                // touched. Clearing these after loading means freshly read values are not sent
                // back in a later write.
                for (byte indTiempo = 1; indTiempo < 28; indTiempo++)
                {
                    mod_Tiempos[indTiempo] = false;
                }
                // Any text added past the header makes the log red and resets the header for the
                // next block in this tick.
                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[72] + "\n", Color.Black);
                }
                // Each completed read block adds 17 to the bar.
                EstadoBarra += 17;

                // Solicito el siguiente parámetro
                if (ListGrupo.Count > 0)
                {
                    CANid = 0x3000102;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    CANid = 0x3000302;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
            }

            if (act_Medidas)
            {
                foreach (Control ctrMeasures in tb_Medidas.Controls)
                {
                    // Measurement boxes are spread over five containers. Each container is scanned
                    // for the same names mTb_Medidas1 to mTb_Medidas16 and filled without a range
                    // check.
                    for (byte indMedida = 1; indMedida < 17; indMedida++)
                    {
                        if (ctrMeasures.Name == "mTb_Medidas" + indMedida && Convert.ToByte(ctrMeasures.Tag) > 0)
                        {
                            ((MaskedTextBox)ctrMeasures).Text = dat_Medidas[indMedida - 1].ToString();
                        }
                    }
                }
                foreach (Control ctrMeasures in gb_Intens.Controls)
                {
                    for (byte indMedida = 1; indMedida < 17; indMedida++)
                    {
                        if (ctrMeasures.Name == "mTb_Medidas" + indMedida && Convert.ToByte(ctrMeasures.Tag) > 0)
                        {
                            ((MaskedTextBox)ctrMeasures).Text = dat_Medidas[indMedida - 1].ToString();
                        }
                    }
                }

                foreach (Control ctrMeasures in gb_NC.Controls)
                {
                    for (byte indMedida = 1; indMedida < 17; indMedida++)
                    {
                        if (ctrMeasures.Name == "mTb_Medidas" + indMedida && Convert.ToByte(ctrMeasures.Tag) > 0)
                        {
                            ((MaskedTextBox)ctrMeasures).Text = dat_Medidas[indMedida - 1].ToString();
                        }
                    }
                }

                foreach (Control ctrMeasures in gb_TGrupo.Controls)
                {
                    for (byte indMedida = 1; indMedida < 17; indMedida++)
                    {
                        if (ctrMeasures.Name == "mTb_Medidas" + indMedida && Convert.ToByte(ctrMeasures.Tag) > 0)
                        {
                            ((MaskedTextBox)ctrMeasures).Text = dat_Medidas[indMedida - 1].ToString();
                        }
                    }
                }

                foreach (Control ctrMeasures in gb_TRed.Controls)
                {
                    for (byte indMedida = 1; indMedida < 17; indMedida++)
                    {
                        if (ctrMeasures.Name == "mTb_Medidas" + indMedida && Convert.ToByte(ctrMeasures.Tag) > 0)
                        {
                            ((MaskedTextBox)ctrMeasures).Text = dat_Medidas[indMedida - 1].ToString();
                        }
                    }
                }

                act_Medidas = false;
                // Measurement flags are cleared for indexes 1 to 20, although only 1 to 16 are
                // filled here. The write side scans 1 to 20.
                for (byte indMedida = 1; indMedida < 21; indMedida++)
                {
                    mod_Medidas[indMedida] = false;
                }
                EstadoBarra += 17;
                this.AgregarLog(Textos[73] + "\n", Color.Black);

                // Solicito el siguiente parámetro
                if (ListGrupo.Count > 0)
                {
                    CANid = 0x3000101;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    CANid = 0x3000301;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
            }

            if (act_Regul)
            {
                foreach (Control ctrRegul in tb_Regulaciones.Controls)
                {
                    for (byte indRegul = 1; indRegul < 31; indRegul++)
                    {
                        if (ctrRegul.Name == "regul" + indRegul && Convert.ToByte(ctrRegul.Tag) > 0)
                        {
                            if (ctrRegul is ComboBox)
                            {
                                // Item 30 is handled apart because its stored value 2 is shown as
                                // the second entry.
                                if (indRegul != 30)
                                {
                                    // On hay_nparam2z panels, item 29 is selected by matching the
                                    // item text to the number, not by position. The list therefore
                                    // holds numeric strings.
                                    if (indRegul == 29 && hay_nparam2z)
                                    {
                                        try
                                        {
                                            ((ComboBox)ctrRegul).SelectedItem = Convert.ToString(dat_Regul[indRegul - 1]);
                                        }
                                        catch (Exception)
                                        {
                                            textoErr += Textos[69] + dat_Regul[indRegul - 1] + Textos[1] + indRegul + Textos[74] + (((ComboBox)ctrRegul).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_Regul[indRegul - 1] <= ((ComboBox)ctrRegul).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrRegul).SelectedIndex = dat_Regul[indRegul - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + dat_Regul[indRegul - 1] + Textos[1] + indRegul + Textos[74] + (((ComboBox)ctrRegul).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                                else
                                {
                                    // Stored 2 is shown as index 1. The write path at item 30
                                    // turns 1 back into 2 when there is no group, so the two sides
                                    // stay paired.
                                    if (dat_Regul[indRegul - 1] == 2)
                                        dat_Regul[indRegul - 1] = 1;

                                    if (dat_Regul[indRegul - 1] <= ((ComboBox)ctrRegul).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrRegul).SelectedIndex = dat_Regul[indRegul - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + dat_Regul[indRegul - 1] + Textos[1] + indRegul + Textos[74] + (((ComboBox)ctrRegul).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                            }

                            else if (ctrRegul is MaskedTextBox)
                            {
                                ((MaskedTextBox)ctrRegul).Text = dat_Regul[indRegul - 1].ToString();
                            }
                        }
                    }
                }

                act_Regul = false;
                for (byte indRegul = 1; indRegul < 31; indRegul++)
                {
                    mod_Regul[indRegul] = false;
                }
                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[75] + "\n", Color.Black);
                }
                EstadoBarra += 17;

                if (ListGrupo.Count > 0)
                {
                    CANid = 0x3000103;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    CANid = 0x3000303;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
            }

            if (act_Umbrales)
            {
                // In the threshold page, a control can be tested as both ComboBox and
                // NumericUpDown, because the second test is not an else-if. Only one of them can
                // match a given control.
                foreach (Control ctrUmbr in tb_Umbrales.Controls)
                {
                    for (byte indUmbr = 1; indUmbr < 31; indUmbr++)
                    {
                        if (ctrUmbr.Name == "umbrales" + indUmbr && Convert.ToByte(ctrUmbr.Tag) > 0)
                        {
                            if (ctrUmbr is ComboBox)
                            {
                                if (dat_Umbrales[indUmbr - 1] <= ((ComboBox)ctrUmbr).Items.Count - 1)
                                {
                                    ((ComboBox)ctrUmbr).SelectedIndex = dat_Umbrales[indUmbr - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_Umbrales[indUmbr - 1] + Textos[1] + indUmbr + Textos[76] + (((ComboBox)ctrUmbr).Items.Count - 1) + Textos[67] + "\n\n";
                                }
                            }

                            if (ctrUmbr is NumericUpDown)
                            {
                                // El 26 me lleva un punto decimal
                                if (indUmbr == 26)
                                {
                                    if ((dat_Umbrales[indUmbr - 1] / 10) >= ((NumericUpDown)ctrUmbr).Minimum && (dat_Umbrales[indUmbr - 1] / 10) <= ((NumericUpDown)ctrUmbr).Maximum)
                                    {
                                        ((NumericUpDown)ctrUmbr).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Umbrales[indUmbr - 1]) / 10);
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Umbrales[indUmbr - 1] / 10 + Textos[1] + indUmbr + Textos[15] + ((NumericUpDown)ctrUmbr).Minimum + Textos[3] + ((NumericUpDown)ctrUmbr).Maximum + Textos[67] + "\n";
                                    }
                                }
                                else
                                {
                                    if (dat_Umbrales[indUmbr - 1] >= ((NumericUpDown)ctrUmbr).Minimum && dat_Umbrales[indUmbr - 1] <= ((NumericUpDown)ctrUmbr).Maximum)
                                    {
                                        ((NumericUpDown)ctrUmbr).Value = dat_Umbrales[indUmbr - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Umbrales[indUmbr - 1] + Textos[1] + indUmbr + Textos[15] + ((NumericUpDown)ctrUmbr).Minimum + Textos[3] + ((NumericUpDown)ctrUmbr).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }
                    // Items 31 to 35 exist only with hay_nparam2z. The tenths rule never applies
                    // in this range.
                    if (hay_nparam2z)
                    {
                        for (byte indUmbr = 31; indUmbr < 36; indUmbr++)
                        {
                            if (ctrUmbr.Name == "umbrales" + indUmbr && Convert.ToByte(ctrUmbr.Tag) > 0 && ctrUmbr is NumericUpDown)
                            {
                                // El 26 me lleva un punto decimal
                                if (indUmbr == 26)
                                {
                                    if ((dat_Umbrales[indUmbr - 1] / 10) >= ((NumericUpDown)ctrUmbr).Minimum && (dat_Umbrales[indUmbr - 1] / 10) <= ((NumericUpDown)ctrUmbr).Maximum)
                                    {
                                        ((NumericUpDown)ctrUmbr).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Umbrales[indUmbr - 1]) / 10);
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Umbrales[indUmbr - 1] / 10 + Textos[1] + indUmbr + Textos[15] + ((NumericUpDown)ctrUmbr).Minimum + Textos[3] + ((NumericUpDown)ctrUmbr).Maximum + Textos[67] + "\n";
                                    }
                                }
                                else
                                {
                                    if (dat_Umbrales[indUmbr - 1] >= ((NumericUpDown)ctrUmbr).Minimum && dat_Umbrales[indUmbr - 1] <= ((NumericUpDown)ctrUmbr).Maximum)
                                    {
                                        ((NumericUpDown)ctrUmbr).Value = dat_Umbrales[indUmbr - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Umbrales[indUmbr - 1] + Textos[1] + indUmbr + Textos[15] + ((NumericUpDown)ctrUmbr).Minimum + Textos[3] + ((NumericUpDown)ctrUmbr).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }
                    // With hay_nparam2ZConm, only items 34 and 35 are loaded, by the same plain
                    // rule.
                    if (hay_nparam2ZConm)
                    {
                        for (byte indUmbr = 34; indUmbr < 36; indUmbr++)
                        {
                            if (ctrUmbr.Name == "umbrales" + indUmbr && Convert.ToByte(ctrUmbr.Tag) > 0 && ctrUmbr is NumericUpDown)
                            {
                                // El 26 me lleva un punto decimal
                                if (indUmbr == 26)
                                {
                                    if ((dat_Umbrales[indUmbr - 1] / 10) >= ((NumericUpDown)ctrUmbr).Minimum && (dat_Umbrales[indUmbr - 1] / 10) <= ((NumericUpDown)ctrUmbr).Maximum)
                                    {
                                        ((NumericUpDown)ctrUmbr).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Umbrales[indUmbr - 1]) / 10);
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Umbrales[indUmbr - 1] / 10 + Textos[1] + indUmbr + Textos[15] + ((NumericUpDown)ctrUmbr).Minimum + Textos[3] + ((NumericUpDown)ctrUmbr).Maximum + Textos[67] + "\n";
                                    }
                                }
                                else
                                {
                                    if (dat_Umbrales[indUmbr - 1] >= ((NumericUpDown)ctrUmbr).Minimum && dat_Umbrales[indUmbr - 1] <= ((NumericUpDown)ctrUmbr).Maximum)
                                    {
                                        ((NumericUpDown)ctrUmbr).Value = dat_Umbrales[indUmbr - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[68] + dat_Umbrales[indUmbr - 1] + Textos[1] + indUmbr + Textos[15] + ((NumericUpDown)ctrUmbr).Minimum + Textos[3] + ((NumericUpDown)ctrUmbr).Maximum + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }
                }

                act_Umbrales = false;
                // Threshold flags 1 to 35 are cleared after loading.
                for (byte indUmbr = 1; indUmbr < 36; indUmbr++)
                {
                    mod_Umbrales[indUmbr] = false;
                }
                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[77] + "\n", Color.Black);
                }
                // 17 is added here. The threshold block is the fourth read step of the chain.
                EstadoBarra += 17;

                if (ListGrupo.Count > 0)
                {
                    CANid = 0x3000104;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    CANid = 0x3000304;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
            }

            if (act_EntSal)
            {
                // The input/output layout depends on the selector option and on the 2Zero option.
                // Inputs are stored with a gap in the numbering and mapped to combo positions as
                // follows. Raw 0 maps to index 0. Raw 5 or 6 maps to index 1 or 2. Other values
                // map to raw minus 5 (for example, raw 8 gives index 3). Where the extended range
                // is present, values above 16 map to raw minus 11 (for example, raw 20 gives index
                // 9).
                if (haySelector)
                {
                    if (hay_2Zero == false)
                    {
                        foreach (Control ctrES in gb_Entradas.Controls)
                        {
                            // With a selector, items 1 to 17 are inputs and outputs. Without one,
                            // items 1 to 15 are.
                            for (byte indMedida = 1; indMedida < 18; indMedida++)
                            {
                                if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                {
                                    if (dat_EntSal[indMedida - 1] == 0)
                                    {
                                        if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                    {
                                        if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else
                                    {
                                        if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                }
                            }
                        }
                        // Items 18 to 23 are extra inputs that exist only with hay_nparam2z.
                        if (hay_nparam2z)
                        {
                            foreach (Control ctrES in gb_Entradas.Controls)
                            {
                                for (byte indMedida = 18; indMedida < 24; indMedida++)
                                {
                                    if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                    {
                                        if (dat_EntSal[indMedida - 1] == 0)
                                        {
                                            if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                        else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                        {
                                            if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                        else if (dat_EntSal[indMedida - 1] > 16)
                                        {
                                            if (dat_EntSal[indMedida - 1] - 11 <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 11;
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 11) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                        else
                                        {
                                            if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Outputs are stored as the combo index directly, without the input
                        // offsets.
                        foreach (Control ctrES in gb_Salidas.Controls)
                        {
                            for (byte indMedida = 1; indMedida < 18; indMedida++)
                            {
                                if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                {
                                    if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }

                    else
                    {
                        foreach (Control ctrES in gb_Entradas.Controls)
                        {
                            for (byte indMedida = 1; indMedida < 18; indMedida++)
                            {
                                if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                {
                                    if (dat_EntSal[indMedida - 1] == 0)
                                    {
                                        if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                    {
                                        if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_EntSal[indMedida - 1] > 16)
                                    {
                                        if (dat_EntSal[indMedida - 1] - 11 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 11;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 11) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else
                                    {
                                        if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                }
                            }
                        }

                        if (hay_nparam2z)
                        {
                            foreach (Control ctrES in gb_Entradas.Controls)
                            {
                                for (byte indMedida = 18; indMedida < 24; indMedida++)
                                {
                                    if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                    {
                                        if (dat_EntSal[indMedida - 1] == 0)
                                        {
                                            if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                        else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                        {
                                            if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                        else if (dat_EntSal[indMedida - 1] > 16)
                                        {
                                            if (dat_EntSal[indMedida - 1] - 11 <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 11;
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 11) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                        else
                                        {
                                            if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                            {
                                                ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        foreach (Control ctrES in gb_Salidas.Controls)
                        {
                            for (byte indMedida = 1; indMedida < 18; indMedida++)
                            {
                                if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                {
                                    if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }

                        // With the 2Zero option, items 18 to 23 are looked for among the 2Zero
                        // outputs as well. A name sits in only one container, so each item lands
                        // in one place.
                        foreach (Control ctrES in gb_Sal2Zero.Controls)
                        {
                            for (byte indMedida = 18; indMedida < 24; indMedida++)
                            {
                                if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                {
                                    if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }
                }

                else if (hay_2Zero == false)
                {
                    foreach (Control ctrES in gb_Entradas.Controls)
                    {
                        for (byte indMedida = 1; indMedida < 16; indMedida++)
                        {
                            if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                            {
                                if (dat_EntSal[indMedida - 1] == 0)
                                {
                                    if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                                else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                {
                                    if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                                else
                                {
                                    if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }
                    if (hay_nparam2z)
                    {
                        foreach (Control ctrES in gb_Entradas.Controls)
                        {
                            for (byte indMedida = 18; indMedida < 24; indMedida++)
                            {
                                if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                {
                                    if (dat_EntSal[indMedida - 1] == 0)
                                    {
                                        if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                    {
                                        if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_EntSal[indMedida - 1] > 16)
                                    {
                                        if (dat_EntSal[indMedida - 1] - 11 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 11;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 11) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else
                                    {
                                        if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (Control ctrES in gb_Salidas.Controls)
                    {
                        for (byte indMedida = 1; indMedida < 16; indMedida++)
                        {
                            if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                            {
                                if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                {
                                    ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (Control ctrES in gb_Entradas.Controls)
                    {
                        for (byte indMedida = 1; indMedida < 16; indMedida++)
                        {
                            if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                            {
                                if (dat_EntSal[indMedida - 1] == 0)
                                {
                                    if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                                else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                {
                                    if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                                else if (dat_EntSal[indMedida - 1] > 16)
                                {
                                    if (dat_EntSal[indMedida - 1] - 11 <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 11;
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 11) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                                else
                                {
                                    if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                    {
                                        ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                    }
                                    else
                                    {
                                        textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                    }
                                }
                            }
                        }
                    }
                    if (hay_nparam2z)
                    {
                        foreach (Control ctrES in gb_Entradas.Controls)
                        {
                            for (byte indMedida = 18; indMedida < 24; indMedida++)
                            {
                                if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                                {
                                    if (dat_EntSal[indMedida - 1] == 0)
                                    {
                                        if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_EntSal[indMedida - 1] == 5 || dat_EntSal[indMedida - 1] == 6)
                                    {
                                        if (dat_EntSal[indMedida - 1] - 4 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 4;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 4) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else if (dat_EntSal[indMedida - 1] > 16)
                                    {
                                        if (dat_EntSal[indMedida - 1] - 11 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 11;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 11) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                    else
                                    {
                                        if (dat_EntSal[indMedida - 1] - 5 <= ((ComboBox)ctrES).Items.Count - 1)
                                        {
                                            ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1] - 5;
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + (dat_EntSal[indMedida - 1] - 5) + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                    foreach (Control ctrES in gb_Salidas.Controls)
                    {
                        for (byte indMedida = 1; indMedida < 16; indMedida++)
                        {
                            if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                            {
                                if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                {
                                    ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                }
                            }
                        }
                    }
                    foreach (Control ctrES in gb_Sal2Zero.Controls)
                    {
                        for (byte indMedida = 18; indMedida < 24; indMedida++)
                        {
                            if (ctrES.Name == "EntSal" + indMedida && Convert.ToByte(ctrES.Tag) > 0 && ctrES is ComboBox)
                            {
                                if (dat_EntSal[indMedida - 1] <= ((ComboBox)ctrES).Items.Count - 1)
                                {
                                    ((ComboBox)ctrES).SelectedIndex = dat_EntSal[indMedida - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_EntSal[indMedida - 1] + Textos[1] + indMedida + Textos[78] + (((ComboBox)ctrES).Items.Count - 1) + Textos[67] + "\n\n";
                                }
                            }
                        }
                    }
                }
                // Only 5 is added here, against 17 for the other blocks.
                EstadoBarra += 5;


                act_EntSal = false;
                // Flags 1 to 23 are cleared, which covers the base and extended ranges.
                for (byte indMedida = 1; indMedida < 24; indMedida++)
                {
                    mod_EntSal[indMedida] = false;
                }

                // The next request depends on the options present, in this priority order:
                // selector, then 2Zero, then hay_nparam2z, then J1939, then the annunciator panel,
                // then alarm names (group only). Without any of these, the read ends here.
                if (haySelector)
                {
                    CANid = 0x3000107;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else if (hay_2Zero)
                {
                    CANid = 0x3000908;
                    CANmsg[0] = 1;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    if (hay_nparam2z)
                    {
                        CANid = 0x7000100;
                        // This 2-byte request uses a different identifier family and payload from
                        // the one-byte block requests.
                        CANmsg[0] = 0xC0;
                        CANmsg[1] = 0x02;
                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                    }
                    else
                    {
                        if (hay_J1939)
                        {
                            CANid = 0x3000600;
                            CANmsg[0] = 0x01;
                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                        }
                        else
                        {
                            if (hay_PnAnunc)
                            {
                                CANid = 0x3000B01;
                                CANmsg[0] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                            }
                            else
                            {
                                if (ListGrupo.Count > 0)
                                {
                                    CANid = 0x3000208;           // Alarmas
                                    CANmsg[0] = 0x04;
                                    CANmsg[1] = 0x00;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                                }
                                else
                                {
                                    // End of the read sequence. The bar returns to 0, and the
                                    // clock and telesignal buttons are enabled only for panels
                                    // that have those features.
                                    EstadoBarra = 0;
                                    ArregloLlegint = false;
                                    if (hay_Reloj > 0)
                                    {
                                        btn_LeerHorario.Enabled = true;
                                        btn_EscribirHorario.Enabled = true;
                                    }
                                    if (hay_TeleSeñal)
                                    {
                                        btn_LeerTeleSeñal.Enabled = true;
                                        btn_EscrTeleseñal.Enabled = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[79] + "\n", Color.Black);
                }
            }

            if (act_Selector)
            {
                // Selector items are split over two groups by name. Combo items take the stored
                // index; numeric items take the raw value without a range check, so a value
                // outside Minimum or Maximum throws from the control.
                foreach (Control ctrselect in gb_Juego1.Controls)
                {
                    for (byte indMedida = 1; indMedida < 15; indMedida++)
                    {
                        if (ctrselect.Name == "selector" + indMedida && Convert.ToByte(ctrselect.Tag) > 0)
                        {
                            if (ctrselect is ComboBox)
                            {
                                if (dat_Selector[indMedida - 1] <= ((ComboBox)ctrselect).Items.Count - 1)
                                {
                                    ((ComboBox)ctrselect).SelectedIndex = dat_Selector[indMedida - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_Selector[indMedida - 1] + Textos[1] + indMedida + Textos[109] + (((ComboBox)ctrselect).Items.Count - 1) + Textos[67] + "\n\n";
                                }
                            }

                            else if (ctrselect is NumericUpDown)
                            {
                                ((NumericUpDown)ctrselect).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Selector[indMedida - 1]));
                            }
                        }
                    }
                }

                foreach (Control ctrselect in gb_Juego2.Controls)
                {
                    for (byte indMedida = 1; indMedida < 15; indMedida++)
                    {
                        if (ctrselect.Name == "selector" + indMedida && Convert.ToByte(ctrselect.Tag) > 0)
                        {
                            if (ctrselect is ComboBox)
                            {
                                if (dat_Selector[indMedida - 1] <= ((ComboBox)ctrselect).Items.Count - 1)
                                {
                                    ((ComboBox)ctrselect).SelectedIndex = dat_Selector[indMedida - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_Selector[indMedida - 1] + Textos[1] + indMedida + Textos[109] + (((ComboBox)ctrselect).Items.Count - 1) + Textos[67] + "\n\n";
                                }
                            }

                            else if (ctrselect is NumericUpDown)
                            {
                                ((NumericUpDown)ctrselect).Value = Convert.ToDecimal(Convert.ToDecimal(dat_Selector[indMedida - 1]));
                            }
                        }
                    }
                }

                act_Selector = false;
                for (byte indMedida = 1; indMedida < 15; indMedida++)
                {
                    mod_Selector[indMedida] = false;
                }

                // After the selector, a 2Zero block comes next if present. Otherwise the same
                // chain as after inputs and outputs is followed.
                if (hay_2Zero)
                {
                    CANid = 0x3000908;
                    CANmsg[0] = 0x01;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    if (hay_nparam2z)
                    {
                        CANid = 0x7000100;
                        CANmsg[0] = 0xC0;
                        CANmsg[1] = 0x02;
                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                    }
                    else
                    {
                        if (hay_J1939)
                        {
                            CANid = 0x3000600;
                            CANmsg[0] = 0x01;
                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                        }
                        else
                        {
                            if (hay_PnAnunc)
                            {
                                CANid = 0x3000B01;
                                CANmsg[0] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                            }
                            else
                            {
                                CANid = 0x3000208;           // Alarmas
                                CANmsg[0] = 0x04;
                                CANmsg[1] = 0x00;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                            }
                        }
                    }
                }

                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[108] + "\n", Color.Black);
                }
            }

            if (act_2Zero)
            {
                foreach (Control ctr2cero in gb_Ampl.Controls)
                {
                    for (byte cont_2cero = 1; cont_2cero < 15; cont_2cero++)
                    {
                        if (ctr2cero.Name == "SegZ" + cont_2cero && Convert.ToByte(ctr2cero.Tag) > 0 && ctr2cero is NumericUpDown)
                        {
                            // Values are compared as decimals against the control limits. Rejected
                            // values are reported and leave the control unchanged.
                            if ((dat_2Zero[cont_2cero - 1] >= ((NumericUpDown)ctr2cero).Minimum) && (dat_2Zero[cont_2cero - 1] <= ((NumericUpDown)ctr2cero).Maximum))
                            {
                                ((NumericUpDown)ctr2cero).Value = Convert.ToDecimal(dat_2Zero[cont_2cero - 1]);
                            }
                            else
                            {
                                textoErr += Textos[68] + dat_2Zero[cont_2cero - 1] + Textos[1] + cont_2cero + Textos[123] + ((NumericUpDown)ctr2cero).Minimum + Textos[3] + ((NumericUpDown)ctr2cero).Maximum + Textos[67] + "\n\n";
                            }
                        }
                    }
                }

                foreach (Control ctr2cero in gb_Frec.Controls)
                {
                    for (byte cont_2cero = 1; cont_2cero < 15; cont_2cero++)
                    {
                        if (ctr2cero.Name == "SegZ" + cont_2cero && Convert.ToByte(ctr2cero.Tag) > 0 && ctr2cero is NumericUpDown)
                        {
                            if ((dat_2Zero[cont_2cero - 1] >= ((NumericUpDown)ctr2cero).Minimum) && (dat_2Zero[cont_2cero - 1] <= ((NumericUpDown)ctr2cero).Maximum))
                            {
                                ((NumericUpDown)ctr2cero).Value = Convert.ToDecimal(dat_2Zero[cont_2cero - 1]);
                            }
                            else
                            {
                                textoErr += Textos[68] + dat_2Zero[cont_2cero - 1] + Textos[1] + cont_2cero + Textos[123] + ((NumericUpDown)ctr2cero).Minimum + Textos[3] + ((NumericUpDown)ctr2cero).Maximum + Textos[67] + "\n\n";
                            }
                        }
                    }
                }

                act_2Zero = false;
                for (byte indMedida = 1; indMedida < 15; indMedida++)
                {
                    mod_2Zero[indMedida] = false;
                }

                // The synchronizer block is requested only when a switching unit is present.
                // Otherwise the chain goes on to the remaining options.
                if (ListConmutacion.Count > 0)
                {
                    CANid = 0x3000308;
                    CANmsg[0] = 0x01;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    if (hay_nparam2z)
                    {
                        CANid = 0x7000100;
                        CANmsg[0] = 0xC0;
                        CANmsg[1] = 0x02;
                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                    }
                    else
                    {
                        if (hay_J1939)
                        {
                            CANid = 0x3000600;
                            CANmsg[0] = 0x01;
                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                        }
                        else
                        {
                            if (hay_PnAnunc)
                            {
                                CANid = 0x3000B01;
                                CANmsg[0] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                            }
                            else
                            {
                                if (ListGrupo.Count > 0)
                                {
                                    CANid = 0x3000208;           // Alarmas
                                    CANmsg[0] = 0x04;
                                    CANmsg[1] = 0x00;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                                }
                                else
                                {
                                    EstadoBarra = 0;
                                    ArregloLlegint = false;
                                    if (hay_Reloj > 0)
                                    {
                                        btn_LeerHorario.Enabled = true;
                                        btn_EscribirHorario.Enabled = true;
                                    }
                                    if (hay_TeleSeñal)
                                    {
                                        btn_LeerTeleSeñal.Enabled = true;
                                        btn_EscrTeleseñal.Enabled = true;
                                    }
                                }
                            }
                        }
                    }
                }

                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[119] + "\n", Color.Black);
                }
            }

            if (act_Sincro)
            {
                foreach (Control ctrsinc in gb_Sincronizador.Controls)
                {
                    for (byte cont_sinc = 1; cont_sinc < 11; cont_sinc++)
                    {
                        if (ctrsinc.Name == "Sincr" + cont_sinc && Convert.ToByte(ctrsinc.Tag) > 0)
                        {
                            // Synchronizer items are range checked for numeric controls and index
                            // checked for combos. The combo error text does not include the limit.
                            if (ctrsinc is NumericUpDown)
                            {
                                if ((dat_Sincro[cont_sinc - 1] >= ((NumericUpDown)ctrsinc).Minimum) && (dat_Sincro[cont_sinc - 1] <= ((NumericUpDown)ctrsinc).Maximum))
                                {
                                    ((NumericUpDown)ctrsinc).Value = Convert.ToDecimal(dat_Sincro[cont_sinc - 1]);
                                }
                                else
                                {
                                    textoErr += Textos[68] + dat_Sincro[cont_sinc - 1] + Textos[1] + cont_sinc + Textos[130] + ((NumericUpDown)ctrsinc).Minimum + Textos[3] + ((NumericUpDown)ctrsinc).Maximum + Textos[67] + "\n\n";
                                }
                            }
                            else if (ctrsinc is ComboBox)
                            {
                                if (dat_Sincro[cont_sinc - 1] <= ((ComboBox)ctrsinc).Items.Count - 1)
                                {
                                    ((ComboBox)ctrsinc).SelectedIndex = dat_Sincro[cont_sinc - 1];
                                }
                                else
                                {
                                    textoErr += Textos[69] + dat_Sincro[cont_sinc - 1] + Textos[1] + cont_sinc + Textos[131] + "\n\n";
                                }
                            }
                        }
                    }
                }

                act_Sincro = false;
                for (byte indMedida = 1; indMedida < 11; indMedida++)
                {
                    mod_Sincro[indMedida] = false;
                }

                if (hay_nparam2z)
                {
                    CANid = 0x7000100;
                    CANmsg[0] = 0xC0;
                    CANmsg[1] = 0x02;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                }
                else
                {
                    if (hay_J1939)
                    {
                        CANid = 0x3000600;
                        CANmsg[0] = 0x01;
                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                    }
                    else
                    {
                        if (hay_PnAnunc)
                        {
                            CANid = 0x3000B01;
                            CANmsg[0] = 0;
                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                        }
                        else
                        {
                            if (ListGrupo.Count > 0)
                            {
                                CANid = 0x3000208;           // Alarmas
                                CANmsg[0] = 0x04;
                                CANmsg[1] = 0x00;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                            }
                            else
                            {
                                EstadoBarra = 0;
                                ArregloLlegint = false;
                                if (hay_Reloj > 0)
                                {
                                    btn_LeerHorario.Enabled = true;
                                    btn_EscribirHorario.Enabled = true;
                                }
                                if (hay_TeleSeñal)
                                {
                                    btn_LeerTeleSeñal.Enabled = true;
                                    btn_EscrTeleseñal.Enabled = true;
                                }
                            }
                        }
                    }
                }

                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[126] + "\n", Color.Black);
                }
            }

            if (act_CSensor)
            {
                // num_canales counts valid pairs. It is reset between the temperature and pressure
                // halves and feeds the point count of each chart.
                int num_canales = 0;
                bool errode = false;

                // Any exception inside either half, such as a value outside a control's limits,
                // stops the load at that point. Channels already counted are kept and drawn.
                try
                {
                    // Each channel is a pair: value then resistance, in consecutive words.
                    // Temperature uses pairs 0 to 7, which are words 0 to 15.
                    for (byte cont_t = 0; cont_t < 8; cont_t++)  // Voy por pares
                    {
                        // Salgo del bucle si me encuentro con un 0xFFFF
                        if ((dat_CSensor[cont_t * 2] == 0xFFFF) || (dat_CSensor[cont_t * 2 + 1] == 0xFFFF))
                        {
                            break;
                        }

                        // ASIGNACIÓN TEMP

                        foreach (Control ctrtemper in gb_Temperatura.Controls)
                        {
                            // Paso de ushort a short
                            if (ctrtemper.Name == "temp" + (cont_t + 1))
                            {
                                ((NumericUpDown)ctrtemper).Value = (System.Int16)dat_CSensor[cont_t * 2];
                            }
                            else if (ctrtemper.Name == "restemp" + (cont_t + 1))
                            {
                                ((NumericUpDown)ctrtemper).Value = (dat_CSensor[cont_t * 2 + 1]);
                            }
                        }
                        num_canales++;
                    }

                    // Dibujar gráfica
                    PLeidosTemp = num_canales;
                    // Invalidate only schedules a repaint. The chart reads PLeidosTemp when it
                    // paints.
                    pn_GraphTemp.Invalidate();

                    cb_NPuntos.Text = num_canales.ToString();
                    num_canales = 0;

                    // ASIGNACIÓN PRES
                    for (byte cont_t = 8; cont_t < 16; cont_t++)  // Voy por pares
                    {
                        // Salgo del bucle si me encuentro con un 0xFFFF
                        if ((dat_CSensor[cont_t * 2] == 0xFFFF) || (dat_CSensor[cont_t * 2 + 1] == 0xFFFF))
                        {
                            break;
                        }

                        foreach (Control ctrpress in gb_Presion.Controls)
                        {
                            // Atención: el control va de 1 a 8 y cont_t de 8 a 15
                            if (ctrpress.Name == "pres" + (cont_t - 8 + 1))
                            {
                                ((NumericUpDown)ctrpress).Value = (dat_CSensor[cont_t * 2]);
                            }
                            else if (ctrpress.Name == "respres" + (cont_t - 8 + 1))
                            {
                                ((NumericUpDown)ctrpress).Value = (dat_CSensor[cont_t * 2 + 1]);
                            }
                        }
                        num_canales++;
                    }
                }
                catch (Exception e_i)
                {
                    // A caught exception is never null here, so this branch always logs the error
                    // and sets errode.
                    if (e_i == null)
                    {
                        errode = false;
                    }
                    else
                    {
                        this.AgregarLog(Textos[150] + "\n", Color.Red);
                        errode = true;
                    }
                }

                // Dibujar gráfica
                PLeidosPres = num_canales;
                pn_GraphPres.Invalidate();

                cb_NPuntosP.Text = num_canales.ToString();
                // hay_CSensor is set even after a failed load.
                hay_CSensor = true;
                act_CSensor = false;
                if (errode == false)
                {
                    this.AgregarLog(Textos[140] + "\n", Color.Black);
                }
                // Clearing escr_CSensor stops the write path from sending its one-shot sensor
                // request after a read.
                escr_CSensor = false;

                if (hay_J1939)
                {
                    CANid = 0x3000600;
                    CANmsg[0] = 0x01;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    if (hay_PnAnunc)
                    {
                        CANid = 0x3000B01;
                        CANmsg[0] = 0;
                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                    }
                    else
                    {
                        if (ListGrupo.Count > 0)
                        {
                            CANid = 0x3000208;           // Alarmas
                            CANmsg[0] = 0x04;
                            CANmsg[1] = 0x00;
                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                        }
                        else
                        {
                            EstadoBarra = 0;
                            ArregloLlegint = false;
                            if (hay_Reloj > 0)
                            {
                                btn_LeerHorario.Enabled = true;
                                btn_EscribirHorario.Enabled = true;
                            }
                            if (hay_TeleSeñal)
                            {
                                btn_LeerTeleSeñal.Enabled = true;
                                btn_EscrTeleseñal.Enabled = true;
                            }
                        }
                    }
                }
            }

            if (act_J1939)
            {
                // cont_J stays 0 when the code is not in the table. The J1939_1 selection is then
                // left as it was, and the 0 layout is applied.
                byte cont_J = 0;
                bool errorPais = false;
                // The first byte is a type code mapped to a list position: 0x11–0x13 give 1–3,
                // 0x21–0x22 give 4–5, 0x30 gives 6 and 0xA0 gives 0. The write path at item 1
                // applies the reverse mapping.
                switch (dat_J1939[0])
                {
                    case 0x11:
                        J1939_1.SelectedIndex = cont_J = 1;
                        break;

                    case 0x12:
                        J1939_1.SelectedIndex = cont_J = 2;
                        break;

                    case 0x13:
                        J1939_1.SelectedIndex = cont_J = 3;
                        break;

                    case 0x21:
                        J1939_1.SelectedIndex = cont_J = 4;
                        break;

                    case 0x22:
                        J1939_1.SelectedIndex = cont_J = 5;
                        break;

                    case 0x30:
                        J1939_1.SelectedIndex = cont_J = 6;
                        break;

                    case 0xA0:
                        J1939_1.SelectedIndex = cont_J = 0;
                        break;
                }
                switch (cont_J)
                {
                    case 0:
                        // The second byte is matched as text against the list items. An absent
                        // value is logged and errorPais suppresses the success line.
                        if (J1939_2.Items.IndexOf(dat_J1939[1].ToString()) >= 0)
                        {
                            J1939_2.SelectedIndex = J1939_2.Items.IndexOf(dat_J1939[1].ToString());
                        }
                        else
                        {
                            errorPais = true;
                            this.AgregarLog(Textos[7] + dat_J1939[1].ToString() + Textos[8] + "2" + Textos[138] + "\n\n", Color.Red);
                        }
                        // For type 0, the third item list starts at stored value 1, so the index
                        // is the value minus 1. A stored 0 is shown as index 0. The write path
                        // adds 1 back for type 0.
                        if (dat_J1939[2] == 0)
                            J1939_3.SelectedIndex = 0;
                        else
                            J1939_3.SelectedIndex = dat_J1939[2] - 1;
                        J1939_4.Value = dat_J1939[3];
                        J1939_5.SelectedIndex = dat_J1939[4];
                        // The sixth byte is in tenths. For example, 25 shows as 2.5. These
                        // assignments are not range checked, so an out-of-range value throws from
                        // the control.
                        J1939_6.Value = ((decimal)dat_J1939[5]) / 10;
                        break;

                    case 1:
                    case 2:
                    case 3:
                        if (J1939_2.Items.IndexOf(dat_J1939[1].ToString()) >= 0)
                        {
                            J1939_2.SelectedIndex = J1939_2.Items.IndexOf(dat_J1939[1].ToString());
                        }
                        else
                        {
                            errorPais = true;
                            this.AgregarLog(Textos[7] + dat_J1939[1].ToString() + Textos[8] + "2" + Textos[138] + "\n\n", Color.Red);
                        }
                        J1939_3.SelectedIndex = dat_J1939[2];
                        J1939_4.Value = dat_J1939[3];
                        J1939_5.SelectedIndex = dat_J1939[4];
                        J1939_6.Value = ((decimal)dat_J1939[5]) / 10;
                        break;

                    // Types 4 and 5 have no second item, so J1939_2 keeps its previous selection.
                    case 4:
                    case 5:
                        J1939_3.SelectedIndex = dat_J1939[2];
                        J1939_4.Value = dat_J1939[3];
                        J1939_5.SelectedIndex = dat_J1939[4];
                        J1939_6.Value = ((decimal)dat_J1939[5]) / 10;
                        break;

                    case 6:
                        if (J1939_2.Items.IndexOf(dat_J1939[1].ToString()) >= 0)
                        {
                            J1939_2.SelectedIndex = J1939_2.Items.IndexOf(dat_J1939[1].ToString());
                        }
                        else
                        {
                            errorPais = true;
                            this.AgregarLog(Textos[7] + dat_J1939[1].ToString() + Textos[8] + "2" + Textos[138] + "\n\n", Color.Red);
                        }
                        J1939_3.SelectedIndex = dat_J1939[2];
                        J1939_4.Value = dat_J1939[3];
                        J1939_5.SelectedIndex = dat_J1939[4];
                        J1939_6.Value = ((decimal)dat_J1939[5]) / 10;
                        break;
                }

                act_J1939 = false;
                for (byte cont_x = 1; cont_x < 7; cont_x++)
                {
                    mod_J1939[cont_x] = false;
                }

                if (!errorPais)
                    this.AgregarLog(Textos[133] + "\n", Color.Black);

                if (hay_PnAnunc)
                {
                    CANid = 0x3000B01;
                    CANmsg[0] = 0x00;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    if (ListGrupo.Count > 0)
                    {
                        CANid = 0x3000208;           // Alarmas
                        CANmsg[0] = 0x04;
                        CANmsg[1] = 0x00;
                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                    }
                    else
                    {
                        EstadoBarra = 0;
                        ArregloLlegint = false;
                        if (hay_Reloj > 0)
                        {
                            btn_LeerHorario.Enabled = true;
                            btn_EscribirHorario.Enabled = true;
                        }
                        if (hay_TeleSeñal)
                        {
                            btn_LeerTeleSeñal.Enabled = true;
                            btn_EscrTeleseñal.Enabled = true;
                        }
                    }
                }
            }

            if (act_PnAnunc)
            {
                foreach (Control ctrPnAnunc in tb_Panel.Controls)
                {
                    for (byte cont_X = 1; cont_X < 18; cont_X++)
                    {
                        if (ctrPnAnunc.Name == "cb_PnAnunc" + cont_X && Convert.ToByte(ctrPnAnunc.Tag) > 0 && ctrPnAnunc is ComboBox)
                        {
                            try
                            {
                                // A stored 255 selects the last list entry. The write path sends
                                // 0xFF for that entry.
                                if (dat_PnAnunc[cont_X - 1] != 255)
                                    ((ComboBox)ctrPnAnunc).SelectedIndex = dat_PnAnunc[cont_X - 1];
                                else
                                    ((ComboBox)ctrPnAnunc).SelectedIndex = ((ComboBox)ctrPnAnunc).Items.Count - 1;
                            }
                            catch (Exception)
                            {
                                textoErr += Textos[69] + dat_PnAnunc[cont_X - 1] + Textos[1] + cont_X + TxtAmpl16[11] + TxtAmpl16[12] + "\n\n";
                            }
                        }
                    }
                }

                act_PnAnunc = false;
                // The flags are indexed 0 to 16 by the write path (item minus 1).
                for (byte cont_y = 0; cont_y < 17; cont_y++)
                {
                    mod_PnAnunc[cont_y] = false;
                }

                if (ListGrupo.Count > 0)
                {
                    CANid = 0x3000208;           // Alarmas
                    CANmsg[0] = 0x04;
                    CANmsg[1] = 0x00;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                }
                else
                {
                    EstadoBarra = 0;
                    ArregloLlegint = false;
                    if (hay_Reloj > 0)
                    {
                        btn_LeerHorario.Enabled = true;
                        btn_EscribirHorario.Enabled = true;
                    }
                    if (hay_TeleSeñal)
                    {
                        btn_LeerTeleSeñal.Enabled = true;
                        btn_EscrTeleseñal.Enabled = true;
                    }
                }

                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(TxtAmpl16[13] + "\n", Color.Black);
                }
            }

            if (act_nomProg)
            {
                this.AgregarLog(Textos[149] + "\n", Color.Black);
                // The three program alarm captions always get a name. The fourth and fifth are
                // used only on hay_nparam2z panels.
                gb_AlProg1.Text = Textos[59] + nomProg[0];
                gb_AlProg2.Text = Textos[60] + nomProg[1];
                gb_AlProg3.Text = Textos[61] + nomProg[2];
                if (hay_nparam2z)
                {
                    gb_AlProg4.Text = Textos[115] + nomProg[3];
                    gb_AlProg5.Text = Textos[116] + nomProg[4];
                }

                // This is the last step of a read that reached the names, so the bar and
                // write-enabling buttons are reset here.
                EstadoBarra = 0;

                if (hay_Reloj > 0)
                {
                    btn_LeerHorario.Enabled = true;
                    btn_EscribirHorario.Enabled = true;
                }

                if (hay_TeleSeñal)
                {
                    btn_LeerTeleSeñal.Enabled = true;
                    btn_EscrTeleseñal.Enabled = true;
                }

                ArregloLlegint = false;
                act_nomProg = false;
            }

            if (act_Alarmas)
            {
                foreach (Control ctrAl1 in tab_alarmas1.Controls)
                {
                    if (ctrAl1 is GroupBox)
                    {
                        foreach (Control ctrAlarm in ctrAl1.Controls)
                        {
                            // Every alarm page is scanned for names alarma1 to alarma103. A name
                            // lives on only one page, so the same item is not filled twice.
                            for (byte cont_X = 1; cont_X < 104; cont_X++)
                            {
                                if (ctrAlarm.Name == "alarma" + cont_X && Convert.ToByte(ctrAlarm.Tag) > 0)
                                {

                                    if (ctrAlarm is ComboBox)
                                    {
                                        // For alarms the combo test uses < Count, which is
                                        // equivalent to <= Count - 1 used elsewhere.
                                        if (dat_Alarmas[cont_X - 1] < ((ComboBox)ctrAlarm).Items.Count)
                                        {
                                            ((ComboBox)ctrAlarm).SelectedIndex = dat_Alarmas[cont_X - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[80] + (((ComboBox)ctrAlarm).Items.Count - 1) + Textos[67] + "\n";
                                        }
                                    }
                                    else if (ctrAlarm is NumericUpDown)
                                    {
                                        if (dat_Alarmas[cont_X - 1] >= ((NumericUpDown)ctrAlarm).Minimum && dat_Alarmas[cont_X - 1] <= ((NumericUpDown)ctrAlarm).Maximum)
                                        {
                                            ((NumericUpDown)ctrAlarm).Value = dat_Alarmas[cont_X - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[68] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[12] + ((NumericUpDown)ctrAlarm).Minimum + Textos[3] + ((NumericUpDown)ctrAlarm).Maximum + Textos[67] + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (Control ctrAl2 in tab_alarmas2.Controls)
                {
                    if (ctrAl2 is GroupBox)
                    {
                        foreach (Control ctrAlarm in ctrAl2.Controls)
                        {
                            for (byte cont_X = 1; cont_X < 104; cont_X++)
                            {
                                if (ctrAlarm.Name == "alarma" + cont_X && Convert.ToByte(ctrAlarm.Tag) > 0)
                                {

                                    if (ctrAlarm is ComboBox)
                                    {
                                        if (dat_Alarmas[cont_X - 1] < ((ComboBox)ctrAlarm).Items.Count)
                                        {
                                            ((ComboBox)ctrAlarm).SelectedIndex = dat_Alarmas[cont_X - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[80] + (((ComboBox)ctrAlarm).Items.Count - 1) + Textos[67] + "\n";
                                        }
                                    }
                                    else if (ctrAlarm is NumericUpDown)
                                    {
                                        if (dat_Alarmas[cont_X - 1] >= ((NumericUpDown)ctrAlarm).Minimum && dat_Alarmas[cont_X - 1] <= ((NumericUpDown)ctrAlarm).Maximum)
                                        {
                                            ((NumericUpDown)ctrAlarm).Value = dat_Alarmas[cont_X - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[68] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[12] + ((NumericUpDown)ctrAlarm).Minimum + Textos[3] + ((NumericUpDown)ctrAlarm).Maximum + Textos[67] + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                foreach (Control ctrAl3 in tp_AlProg.Controls)
                {
                    if (ctrAl3 is GroupBox)
                    {
                        foreach (Control ctrAlarm in ctrAl3.Controls)
                        {
                            for (byte cont_X = 1; cont_X < 104; cont_X++)
                            {
                                if (ctrAlarm.Name == "alarma" + cont_X && Convert.ToByte(ctrAlarm.Tag) > 0)
                                {

                                    if (ctrAlarm is ComboBox)
                                    {
                                        if (dat_Alarmas[cont_X - 1] < ((ComboBox)ctrAlarm).Items.Count)
                                        {
                                            ((ComboBox)ctrAlarm).SelectedIndex = dat_Alarmas[cont_X - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[80] + (((ComboBox)ctrAlarm).Items.Count - 1) + Textos[67] + "\n";
                                        }
                                    }
                                    else if (ctrAlarm is NumericUpDown)
                                    {
                                        if (dat_Alarmas[cont_X - 1] >= ((NumericUpDown)ctrAlarm).Minimum && dat_Alarmas[cont_X - 1] <= ((NumericUpDown)ctrAlarm).Maximum)
                                        {
                                            ((NumericUpDown)ctrAlarm).Value = dat_Alarmas[cont_X - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[68] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[12] + ((NumericUpDown)ctrAlarm).Minimum + Textos[3] + ((NumericUpDown)ctrAlarm).Maximum + Textos[67] + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // With a group, page 3 holds only items 104 to 111, all combos. Without a group,
                // the page is scanned from 31 upward, with numeric items too.
                if (ListGrupo.Count > 0)
                {
                    foreach (Control ctrAl3 in tab_alarmas3.Controls)
                    {
                        if (ctrAl3 is GroupBox)
                        {
                            foreach (Control ctrAlarm in ctrAl3.Controls)
                            {
                                for (byte cont_X = 104; cont_X < 112; cont_X++)
                                {
                                    if (ctrAlarm.Name == "alarma" + cont_X && Convert.ToByte(ctrAlarm.Tag) > 0 && ctrAlarm is ComboBox)
                                    {
                                        if (dat_Alarmas[cont_X - 1] < ((ComboBox)ctrAlarm).Items.Count)
                                        {
                                            ((ComboBox)ctrAlarm).SelectedIndex = dat_Alarmas[cont_X - 1];
                                        }
                                        else
                                        {
                                            textoErr += Textos[69] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[80] + (((ComboBox)ctrAlarm).Items.Count - 1) + Textos[67] + "\n";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (Control ctrAl3 in tab_alarmas3.Controls)
                    {
                        if (ctrAl3 is GroupBox)
                        {
                            foreach (Control ctrAlarm in ctrAl3.Controls)
                            {
                                for (byte cont_X = 31; cont_X < 112; cont_X++)
                                {
                                    if (ctrAlarm.Name == "alarma" + cont_X && Convert.ToByte(ctrAlarm.Tag) > 0)
                                    {
                                        if (ctrAlarm is ComboBox)
                                        {
                                            if (dat_Alarmas[cont_X - 1] < ((ComboBox)ctrAlarm).Items.Count)
                                            {
                                                ((ComboBox)ctrAlarm).SelectedIndex = dat_Alarmas[cont_X - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[80] + (((ComboBox)ctrAlarm).Items.Count - 1) + Textos[67] + "\n";
                                            }
                                        }
                                        else if (ctrAlarm is NumericUpDown)
                                        {
                                            if (dat_Alarmas[cont_X - 1] >= ((NumericUpDown)ctrAlarm).Minimum && dat_Alarmas[cont_X - 1] <= ((NumericUpDown)ctrAlarm).Maximum)
                                            {
                                                ((NumericUpDown)ctrAlarm).Value = dat_Alarmas[cont_X - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[68] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[12] + ((NumericUpDown)ctrAlarm).Minimum + Textos[3] + ((NumericUpDown)ctrAlarm).Maximum + Textos[67] + "\n";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Items 111 to 119 exist only with hay_nparam2z. Items 117 to 119 sit on the 2Zero
                // page and 111 to 116 on the program page.
                if (hay_nparam2z)
                {
                    foreach (Control ctrAl3 in tb_2Zero.Controls)
                    {
                        if (ctrAl3 is GroupBox)
                        {
                            foreach (Control ctrAlarm in ctrAl3.Controls)
                            {
                                for (byte cont_X = 117; cont_X < 120; cont_X++)
                                {
                                    if (ctrAlarm.Name == "alarma" + cont_X && Convert.ToByte(ctrAlarm.Tag) > 0)
                                    {
                                        if (ctrAlarm is ComboBox)
                                        {
                                            if (dat_Alarmas[cont_X - 1] < ((ComboBox)ctrAlarm).Items.Count)
                                            {
                                                ((ComboBox)ctrAlarm).SelectedIndex = dat_Alarmas[cont_X - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[80] + (((ComboBox)ctrAlarm).Items.Count - 1) + Textos[67] + "\n";
                                            }
                                        }
                                        else if (ctrAlarm is NumericUpDown)
                                        {
                                            if (dat_Alarmas[cont_X - 1] >= ((NumericUpDown)ctrAlarm).Minimum && dat_Alarmas[cont_X - 1] <= ((NumericUpDown)ctrAlarm).Maximum)
                                            {
                                                ((NumericUpDown)ctrAlarm).Value = dat_Alarmas[cont_X - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[68] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[12] + ((NumericUpDown)ctrAlarm).Minimum + Textos[3] + ((NumericUpDown)ctrAlarm).Maximum + Textos[67] + "\n";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    foreach (Control ctrAl3 in tp_AlProg.Controls)
                    {
                        if (ctrAl3 is GroupBox)
                        {
                            foreach (Control ctrAlarm in ctrAl3.Controls)
                            {
                                for (byte cont_X = 111; cont_X < 117; cont_X++)
                                {
                                    if (ctrAlarm.Name == "alarma" + cont_X && Convert.ToByte(ctrAlarm.Tag) > 0)
                                    {
                                        if (ctrAlarm is ComboBox)
                                        {
                                            if (dat_Alarmas[cont_X - 1] < ((ComboBox)ctrAlarm).Items.Count)
                                            {
                                                ((ComboBox)ctrAlarm).SelectedIndex = dat_Alarmas[cont_X - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[69] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[80] + (((ComboBox)ctrAlarm).Items.Count - 1) + Textos[67] + "\n";
                                            }
                                        }
                                        else if (ctrAlarm is NumericUpDown)
                                        {
                                            if (dat_Alarmas[cont_X - 1] >= ((NumericUpDown)ctrAlarm).Minimum && dat_Alarmas[cont_X - 1] <= ((NumericUpDown)ctrAlarm).Maximum)
                                            {
                                                ((NumericUpDown)ctrAlarm).Value = dat_Alarmas[cont_X - 1];
                                            }
                                            else
                                            {
                                                textoErr += Textos[68] + dat_Alarmas[cont_X - 1] + Textos[1] + cont_X + Textos[12] + ((NumericUpDown)ctrAlarm).Minimum + Textos[3] + ((NumericUpDown)ctrAlarm).Maximum + Textos[67] + "\n";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                act_Alarmas = false;
                // Flags 1 to 119 are cleared, which covers every alarm range loaded above.
                for (byte cont_X = 1; cont_X < 120; cont_X++)
                {
                    mod_Alarmas[cont_X] = false;
                }
                if (textoErr.Length > 20)
                {
                    textoErr += Textos[71] + "\n";
                    this.AgregarLog(textoErr, Color.Red);
                    textoErr = Textos[62] + "\n";
                }
                else
                {
                    this.AgregarLog(Textos[81] + "\n", Color.Black);
                }
                EstadoBarra += 17;

                // Without a group, the counters block is not read, so its 17 is added here as
                // well. The next request then skips ahead to 0x3000306.
                if (ListGrupo.Count > 0)
                {
                    CANid = 0x3000105;
                    CANmsg[0] = 0x01;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    EstadoBarra += 17;
                    CANid = 0x3000306;
                    CANmsg[0] = 0x01;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
            }

            if (act_Contadores)
            {
                foreach (Control ctrCont in tb_Contadores.Controls)
                {
                    for (byte cont_X = 1; cont_X < 13; cont_X++)
                    {
                        if (ctrCont.Name == "contador" + cont_X && Convert.ToByte(ctrCont.Tag) > 0 && ctrCont is MaskedTextBox)
                        {
                            // Counters 1 and 2 hold minutes and are shown as hours:minutes. For
                            // example, 125 becomes "0002:05".
                            if (cont_X == 1 || cont_X == 2)
                            {
                                ((MaskedTextBox)ctrCont).Text = String.Format("{0:0000}", dat_Contadores[cont_X-1]/60) + ":" + String.Format("{0:00}", dat_Contadores[cont_X - 1] % 60);
                            }
                            else if (cont_X == 10 || cont_X == 11 || cont_X == 12)
                            {
                                ((MaskedTextBox)ctrCont).Text = String.Format("{0:0000}", dat_Contadores[cont_X - 1] / 60) + ":" + String.Format("{0:00}", dat_Contadores[cont_X - 1] % 60);
                                // Counters 10 to 12 are also shown as whole hours in separate
                                // boxes. Those boxes, not the masked field, are what the write
                                // path sends.
                                if (cont_X == 10)
                                    contador10p.Text = (dat_Contadores[cont_X - 1] / 60).ToString();
                                else if (cont_X == 11)
                                    contador11p.Text = (dat_Contadores[cont_X - 1] / 60).ToString();
                                else if (cont_X == 12)
                                {
                                    contador12p.Text = (dat_Contadores[cont_X - 1] / 60).ToString();
                                    // The mode of counter 12 comes from ContMod, not from
                                    // dat_Contadores.
                                    contador12m.SelectedIndex = ContMod;
                                }
                            }
                            else if (cont_X == 5 || cont_X == 6)
                            {
                                ((MaskedTextBox)ctrCont).Text = (dat_Contadores[cont_X - 1] / (VerMedG < 0x106 ? 1000 : 1)).ToString();
                            }
                            else
                            {
                                ((MaskedTextBox)ctrCont).Text = dat_Contadores[cont_X - 1].ToString();
                            }
                        }
                    }
                }

                act_Contadores = false;
                for (byte cont_X = 1; cont_X < 13; cont_X++)
                {
                    mod_Contadores[cont_X] = false;
                }

                this.AgregarLog(Textos[82] + "\n", Color.Black);
                EstadoBarra += 17;

                if (ListGrupo.Count > 0)
                {
                    CANid = 0x3000106;
                    CANmsg[0] = 0x01;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }
                else
                {
                    CANid = 0x3000306;
                    CANmsg[0] = 0x01;
                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 1);
                }

            }

            // Write phase. sigEscritura is reset to 0 under MiMutex after every send. Each section
            // is entered while sigEscritura is below its number, so after a send the scan restarts
            // from the first section on a later tick. Flags already sent are cleared, so the scan
            // moves past them. A section is finished when its loop runs to the end without
            // sending. Only then does control fall through to the next section.
            if (hayEscritura)
            {
                int posel = 0;
                bool hayenvio = false;

                // Nothing is sent until sigEscritura has been raised above 0 (outside this method)
                // and both RespOK entries are true. That acts as the go-ahead for the next
                // message.
                if ((sigEscritura > 0) && RespOK[0] && RespOK[1])
                {
                    if (sigEscritura < 2)
                    {
                        // Only one edited item is sent per tick. The first flagged item whose
                        // control is visible and enabled is sent, then the loop breaks.
                        for (posel = 1; posel < 21; posel++)
                        {
                            if (mod_Medidas[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control ctrMesur in tb_Medidas.Controls)
                                {
                                    // A black background or a disabled control marks an item the
                                    // panel does not use. Its flag is then left set and no message
                                    // is sent.
                                    if (ctrMesur.Name == "mTb_Medidas" + posel && ctrMesur.BackColor != Color.Black && ctrMesur.Enabled)
                                    {
                                        // Values are sent as 16-bit little endian after the item
                                        // number. For example, 300 gives bytes 0x2C, 0x01.
                                        Int16 val = Convert.ToInt16(((MaskedTextBox)ctrMesur).Text);
                                        CANmsg[1] = (byte)(val & 0xFF);
                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                        // The same message is sent to the switching unit and to
                                        // the group when both exist.
                                        if (ListConmutacion.Count > 0)
                                        {
                                            CANid = 0x5000300;
                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                        }
                                        if (ListGrupo.Count > 0)
                                        {
                                            CANid = 0x5000100;
                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                        }
                                        hayenvio = true;
                                        mod_Medidas[posel] = false;
                                        MiMutex.WaitOne();
                                        sigEscritura = 0;
                                        MiMutex.ReleaseMutex();
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        // posel stops below 21 only through the break after a send, so the section
                        // resumes on the next tick.
                        if (posel <= 20)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }
                        else
                        {
                            // The bar gets 17 per finished section. The test keeps it at or below
                            // 120.
                            if (progressBar1.Value <= 103)
                            {
                                progressBar1.Value += 17;
                            }
                            // MsgMostrado makes each section log its completion once per write,
                            // even though the section is passed again on later ticks.
                            if (MsgMostrado[0] == false)
                            {
                                this.AgregarLog(Textos[83] + "\n", Color.Black);
                                MsgMostrado[0] = true;
                            }
                        }
                    }


                    if (sigEscritura < 3)
                    {
                        hayenvio = false;
                        for (posel = 1; posel < 28; posel++)
                        {
                            if (mod_Tiempos[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control ctrTiempo in tb_Tiempos.Controls)
                                {
                                    if (ctrTiempo.Name == "tiempos" + posel && ctrTiempo.BackColor != Color.Black && ctrTiempo.Enabled)
                                    {
                                        if (posel >= 15 && posel <= 25)
                                        {
                                            // Items 15 to 25 are sent in tenths. For example, 12.5
                                            // gives 125.
                                            Int16 val = Convert.ToInt16(((NumericUpDown)ctrTiempo).Value * 10);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000301;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000101;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            hayenvio = true;
                                            mod_Tiempos[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                        else
                                        {
                                            Int16 val = Convert.ToInt16(((NumericUpDown)ctrTiempo).Value);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000301;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000101;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            hayenvio = true;
                                            mod_Tiempos[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        // Without hay_nparam2z, the time section ends after item 25. Items 26 and
                        // 27 are scanned but do not hold it open.
                        if (!hay_nparam2z && posel <= 25)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }

                        // With either extended flag, the section stays open until the loop reaches
                        // 28.
                        if (hay_nparam2z || hay_nparam2ZConm)
                        {
                            if (posel <= 27)
                            {
                                return;
                            }
                        }

                        if (MsgMostrado[1] == false)
                        {
                            this.AgregarLog(Textos[84] + "\n", Color.Black);
                            MsgMostrado[1] = true;
                        }
                        if (progressBar1.Value <= 103)
                        {
                            progressBar1.Value += 17;
                        }
                    }

                    if (sigEscritura < 4)
                    {
                        hayenvio = false;
                        for (posel = 1; posel < 31; posel++)
                        {
                            if (mod_Regul[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                //  Combobox  //
                                foreach (Control ctrRegul in tb_Regulaciones.Controls)
                                {
                                    if (ctrRegul.Name == "regul" + posel && ctrRegul.BackColor != Color.Black && ctrRegul.Enabled)
                                    {
                                        if (ctrRegul is ComboBox)
                                        {
                                            Int16 val;
                                            // On hay_nparam2z panels, item 29 sends the numeric
                                            // text of the selected entry, matching how it was
                                            // loaded.
                                            if (posel == 29 && hay_nparam2z)
                                            {
                                                val = Convert.ToInt16(((ComboBox)ctrRegul).SelectedItem);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            }
                                            else
                                            {
                                                val = Convert.ToInt16(((ComboBox)ctrRegul).SelectedIndex);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            }

                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000302;
                                                // Item 30 follows its own rule below. Other items go
                                                // to the switching unit as is, except items 12 and
                                                // 13.
                                                if (posel != 30)
                                                {
                                                    // On a type 1 panel with a group, items 12 and 13
                                                    // are not sent to the switching unit while inputs 5
                                                    // or 6 select list positions 3 or 4. They are still
                                                    // sent to the group further down.
                                                    if (posel == 12 || posel == 13)
                                                    {
                                                        if (ListGrupo.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (posel == 12)
                                                            {
                                                                if (EntSal5.SelectedIndex != 3 && EntSal5.SelectedIndex != 4)
                                                                {
                                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                                }
                                                            }
                                                            else if (posel == 13)
                                                            {
                                                                if (EntSal6.SelectedIndex != 3 && EntSal6.SelectedIndex != 4)
                                                                {
                                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                else
                                                {
                                                    // For the switching unit, item 30 is sent only when
                                                    // there is no group. With a group it goes to the
                                                    // group alone.
                                                    if (ListGrupo.Count == 0)       // Existe el Monofásico
                                                    {
                                                        // No existe el modo DOS FASES, si es 1, lo paso a 2
                                                        if (val == 1)               // 1F+N + Sin Grupo = 3F+N
                                                        {
                                                            val = 2;                // PASO A 3F+N
                                                            CANmsg[1] = (byte)(val & 0xFF);
                                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                }
                                            }
                                            if (ListGrupo.Count > 0)        // Existe Grupo
                                            {
                                                CANid = 0x5000102;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }

                                            hayenvio = true;
                                            mod_Regul[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                        else if (ctrRegul is MaskedTextBox)     // PARA EL CASO 30
                                        {
                                            Int16 val = Convert.ToInt16(((MaskedTextBox)ctrRegul).Text);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            hayenvio = true;

                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000302;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)        // Existe Grupo
                                            {
                                                CANid = 0x5000102;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }

                                            mod_Regul[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        if (posel <= 30)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }
                        else
                        {
                            if (MsgMostrado[2] == false)
                            {
                                this.AgregarLog(Textos[85] + "\n", Color.Black);
                                MsgMostrado[2] = true;
                            }

                            if (progressBar1.Value <= 103)
                            {
                                progressBar1.Value += 17;
                            }
                        }
                    }

                    if (sigEscritura < 5)
                    {
                        hayenvio = false;
                        for (posel = 1; posel < 36; posel++)
                        {
                            if (mod_Umbrales[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control ctrUmbr in tb_Umbrales.Controls)
                                {
                                    if (ctrUmbr.Name == "umbrales" + posel && ctrUmbr.BackColor != Color.Black && ctrUmbr.Enabled)
                                    {
                                        if (ctrUmbr is ComboBox)
                                        {
                                            Int16 val = Convert.ToInt16(((ComboBox)ctrUmbr).SelectedIndex);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000303;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000103;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            hayenvio = true;
                                            mod_Umbrales[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }

                                        else if (ctrUmbr is NumericUpDown)
                                        {
                                            Int16 val = 0;
                                            if (posel == 26)
                                            {
                                                // Threshold 26 is sent in tenths, parsed from the
                                                // control text. For example, "23.5" gives 235.
                                                val = Convert.ToInt16((Convert.ToDecimal(((NumericUpDown)ctrUmbr).Text)) * 10);
                                            }
                                            else
                                            {
                                                val = Convert.ToInt16(((NumericUpDown)ctrUmbr).Text);
                                            }
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000303;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000103;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            hayenvio = true;
                                            mod_Umbrales[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        // Without hay_nparam2z, the threshold section ends after item 30.
                        if (!hay_nparam2z && posel <= 30)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }

                        if (hay_nparam2z || hay_nparam2ZConm)
                        {
                            if (posel <= 35)
                            {
                                return;
                            }
                        }

                        if (MsgMostrado[3] == false)
                        {
                            this.AgregarLog(Textos[86] + "\n", Color.Black);
                            MsgMostrado[3] = true;
                        }

                        if (progressBar1.Value <= 103)
                        {
                            progressBar1.Value += 17;
                        }
                    }

                    if (sigEscritura < 6)
                    {
                        hayenvio = false;
                        // Alarms 1 to 110 are looked up on the three alarm pages and the program
                        // page, using the first flagged item found.
                        for (posel = 1; posel < 111; posel++)
                        {
                            if (mod_Alarmas[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control ctrAlUmbrales in tab_alarmas1.Controls)
                                {
                                    if (ctrAlUmbrales is GroupBox)
                                    {
                                        foreach (Control ctrAlarm in ctrAlUmbrales.Controls)
                                        {
                                            if (ctrAlarm.Name == "alarma" + posel)
                                            {
                                                // On page 1, the color and enabled tests apply only
                                                // to combos. Numeric alarms there are sent even when
                                                // disabled.
                                                if (ctrAlarm is ComboBox && ctrAlarm.BackColor != Color.Black && ctrAlarm.Enabled)
                                                {
                                                    Int16 val = Convert.ToInt16(((ComboBox)ctrAlarm).SelectedIndex);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000104;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                                else if (ctrAlarm is NumericUpDown)
                                                {
                                                    Int16 val = Convert.ToInt16(((NumericUpDown)ctrAlarm).Text);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000104;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                            }
                                        }
                                    }
                                }

                                foreach (Control ctrAlSobre in tab_alarmas2.Controls)
                                {
                                    if (ctrAlSobre is GroupBox)
                                    {
                                        foreach (Control ctrAlarm in ctrAlSobre.Controls)
                                        {
                                            if (ctrAlarm.Name == "alarma" + posel && ctrAlarm.BackColor != Color.Black && ctrAlarm.Enabled)
                                            {
                                                if (ctrAlarm is ComboBox)
                                                {
                                                    Int16 val = Convert.ToInt16(((ComboBox)ctrAlarm).SelectedIndex);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000104;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                                else if (ctrAlarm is NumericUpDown)
                                                {
                                                    Int16 val = Convert.ToInt16(((NumericUpDown)ctrAlarm).Text);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000104;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                            }
                                        }
                                    }
                                }

                                foreach (Control ctrAlDer in tab_alarmas3.Controls)
                                {
                                    if (ctrAlDer is GroupBox)
                                    {
                                        foreach (Control ctrAlarm in ctrAlDer.Controls)
                                        {
                                            if (ctrAlarm.Name == "alarma" + posel && ctrAlarm.BackColor != Color.Black && ctrAlarm.Enabled)
                                            {
                                                if (ctrAlarm is ComboBox)
                                                {
                                                    Int16 val = Convert.ToInt16(((ComboBox)ctrAlarm).SelectedIndex);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    // Items on page 3 go to the switching unit only. The
                                                    // group identifier is not used for this page.
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                                else if (ctrAlarm is NumericUpDown)
                                                {
                                                    Int16 val = Convert.ToInt16(((NumericUpDown)ctrAlarm).Text);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                            }
                                        }
                                    }
                                }

                                foreach (Control ctrAlLeft in tp_AlProg.Controls)
                                {
                                    if (ctrAlLeft is GroupBox)
                                    {
                                        foreach (Control ctrAlarm in ctrAlLeft.Controls)
                                        {
                                            if (ctrAlarm.Name == "alarma" + posel && ctrAlarm.BackColor != Color.Black && ctrAlarm.Enabled)
                                            {
                                                if (ctrAlarm is ComboBox)
                                                {
                                                    Int16 val = Convert.ToInt16(((ComboBox)ctrAlarm).SelectedIndex);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000104;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                                else if (ctrAlarm is NumericUpDown)
                                                {
                                                    Int16 val = Convert.ToInt16(((NumericUpDown)ctrAlarm).Text);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000304;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000104;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    hayenvio = true;
                                                    mod_Alarmas[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                            }
                                        }
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        // Alarms 111 to 116 are scanned only when nothing was sent above. They go
                        // to the group only.
                        if (hay_nparam2z && !hayenvio)
                        {
                            for (posel = 111; posel < 117; posel++)
                            {
                                if (mod_Alarmas[posel])
                                {
                                    CANmsg[0] = (byte)posel;
                                    foreach (Control ctrAlLeft in tp_AlProg.Controls)
                                    {
                                        if (ctrAlLeft is GroupBox)
                                        {
                                            foreach (Control ctrAlarm in ctrAlLeft.Controls)
                                            {
                                                if (ctrAlarm.Name == "alarma" + posel && ctrAlarm.BackColor != Color.Black && ctrAlarm.Enabled)
                                                {
                                                    if (ctrAlarm is ComboBox)
                                                    {
                                                        Int16 val = Convert.ToInt16(((ComboBox)ctrAlarm).SelectedIndex);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000104;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        hayenvio = true;
                                                        mod_Alarmas[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }
                                                    else if (ctrAlarm is NumericUpDown)
                                                    {
                                                        Int16 val = Convert.ToInt16(((NumericUpDown)ctrAlarm).Text);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000104;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        hayenvio = true;
                                                        mod_Alarmas[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (hayenvio)   // En el ID del Tx existe el TextBox
                                    {
                                        break;      // Me salgo del bucle y envío el mensaje
                                    }
                                }
                            }
                        }

                        // Alarms 117 to 119 on the 2Zero page follow the same rule and also go to
                        // the group only.
                        if (hay_2Zero && !hayenvio)
                        {
                            for (posel = 117; posel < 120; posel++)
                            {
                                if (mod_Alarmas[posel])
                                {
                                    CANmsg[0] = (byte)posel;
                                    foreach (Control ctrAlLeft in tb_2Zero.Controls)
                                    {
                                        if (ctrAlLeft is GroupBox)
                                        {
                                            foreach (Control ctrAlarm in ctrAlLeft.Controls)
                                            {
                                                if (ctrAlarm.Name == "alarma" + posel && ctrAlarm.BackColor != Color.Black && ctrAlarm.Enabled)
                                                {
                                                    if (ctrAlarm is ComboBox)
                                                    {
                                                        Int16 val = Convert.ToInt16(((ComboBox)ctrAlarm).SelectedIndex);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000104;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        hayenvio = true;
                                                        mod_Alarmas[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }
                                                    else if (ctrAlarm is NumericUpDown)
                                                    {
                                                        Int16 val = Convert.ToInt16(((NumericUpDown)ctrAlarm).Text);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000104;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        hayenvio = true;
                                                        mod_Alarmas[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    if (hayenvio)   // En el ID del Tx existe el TextBox
                                    {
                                        break;      // Me salgo del bucle y envío el mensaje
                                    }
                                }
                            }
                        }

                        // Completion thresholds depend on the panel. For type 0, or type 1 without
                        // switching, the section ends after alarm 103. Otherwise it ends after
                        // 110, or after 116 or 119 for the extended ranges.
                        if (!hay_nparam2z)
                        {
                            if (posel <= 103)
                            {
                                if (TipoCuadro == 0 || ((TipoCuadro == 1) && (ListConmutacion.Count == 0)))
                                {
                                    return;
                                }
                            }
                            if (posel <= 110 && ((TipoCuadro == 1) && (ListConmutacion.Count > 0)))
                            {
                                return;
                            }
                            if (posel <= 110 && (ListGrupo.Count == 0) && ListConmutacion.Count > 0)
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (!hay_2Zero)
                            {
                                if (posel <= 116)
                                {
                                    return;
                                }
                            }
                            else
                            {
                                if (posel <= 119)
                                {
                                    return;
                                }
                            }
                        }

                        if (MsgMostrado[4] == false)
                        {
                            this.AgregarLog(Textos[87] + "\n", Color.Black);
                            MsgMostrado[4] = true;
                        }

                        if (progressBar1.Value <= 103)
                        {
                            progressBar1.Value += 17;
                        }
                    }

                    if (sigEscritura < 7)
                    {
                        hayenvio = false;
                        for (posel = 1; posel < 13; posel++)
                        {
                            if (mod_Contadores[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control ctrCont in tb_Contadores.Controls)
                                {
                                    if (ctrCont.Name == "contador" + posel && ctrCont.BackColor != Color.Black && ctrCont.Enabled)
                                    {
                                        if (posel == 1 || posel == 2)
                                        {
                                            // El 4 es el tamaño de la cadena de las horas para hacer el SubString
                                            Int32 val = Convert.ToInt32(((MaskedTextBox)ctrCont).Text.Substring(0, 4));
                                            Int32 val1 = Convert.ToInt32(((MaskedTextBox)ctrCont).Text.Substring(4));
                                            Int32 val3 = (val*60) + val1;
                                            // Minutes are sent in three bytes with the fourth byte
                                            // zero, so values from 2^24 minutes upward do not fit.
                                            CANmsg[1] = (byte)(val3 & 0xFF);
                                            CANmsg[2] = (byte)((val3 >> 8) & 0xFF);
                                            CANmsg[3] = (byte)((val3 >> 16) & 0xFF);
                                            CANmsg[4] = 0x00;
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000305;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 5);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000105;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 5);
                                            }
                                            hayenvio = true;
                                            mod_Contadores[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                        else if (posel == 5 || posel == 6)
                                        {
                                            Int32 val = 0;
                                            // Firmware below 0x106 takes counters 5 and 6 in
                                            // units. The displayed thousands are then scaled back:
                                            // 12 becomes 12000. Newer firmware receives the number
                                            // as typed.
                                            if (VerMedG < 0x106)
                                            {
                                                val = Convert.ToInt32(((MaskedTextBox)ctrCont).Text) * 1000;
                                            }
                                            else
                                            {
                                                val = Convert.ToInt32(((MaskedTextBox)ctrCont).Text);
                                            }
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            CANmsg[3] = (byte)((val >> 16) & 0xFF);
                                            // The cast to uint makes the shift fill with zeros, so
                                            // the top byte is the plain high byte of the 32-bit
                                            // value.
                                            CANmsg[4] = (byte)(((uint)val >> 24) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000305;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 5);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000105;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 5);
                                            }
                                            hayenvio = true;
                                            mod_Contadores[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                        else
                                        {
                                            // Counters 10 to 12 send the hour box in minutes, as the
                                            // read shows them, rather than the masked field. Only two
                                            // bytes are sent, so values above 65535 lose their high part.
                                            if (posel > 9 && posel < 13)  // EN EL CASO ESPECIAL DE CONTADOR 10,11,12
                                            {
                                                switch (posel)
                                                {
                                                    case 10:
                                                        Int32 valc1 = Convert.ToInt32(contador10p.Text) * 60;
                                                        CANmsg[1] = (byte)(valc1 & 0xFF);
                                                        CANmsg[2] = (byte)((valc1 >> 8) & 0xFF);
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000305;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000105;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        hayenvio = true;
                                                        mod_Contadores[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                        break;

                                                    case 11:
                                                        Int32 valc2 = Convert.ToInt32(contador11p.Text) * 60;
                                                        CANmsg[1] = (byte)(valc2 & 0xFF);
                                                        CANmsg[2] = (byte)((valc2 >> 8) & 0xFF);
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000305;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000105;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        hayenvio = true;
                                                        mod_Contadores[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                        break;

                                                    case 12:
                                                        Int32 valc3 = Convert.ToInt32(contador12p.Text) * 60;
                                                        CANmsg[1] = (byte)(valc3 & 0xFF);
                                                        CANmsg[2] = (byte)((valc3 >> 8) & 0xFF);
                                                        // Counter 12 adds its mode index as a fourth byte,
                                                        // which is why its length is 4.
                                                        CANmsg[3] = (byte)contador12m.SelectedIndex;
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000305;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 4);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000105;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 4);
                                                        }
                                                        hayenvio = true;
                                                        mod_Contadores[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                Int32 val = Convert.ToInt32(((MaskedTextBox)ctrCont).Text);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                CANmsg[3] = (byte)((val >> 16) & 0xFF);
                                                CANmsg[4] = (byte)(((uint)val >> 24) & 0xFF);
                                                if (ListConmutacion.Count > 0)
                                                {
                                                    CANid = 0x5000305;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 5);
                                                }
                                                if (ListGrupo.Count > 0)
                                                {
                                                    CANid = 0x5000105;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 5);
                                                }
                                                hayenvio = true;
                                                mod_Contadores[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }
                                        }
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        // posel stops at 12 or below only through the break, which keeps this
                        // section open.
                        if (posel <= 12)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }
                        else
                        {
                            if (MsgMostrado[5] == false)
                            {
                                this.AgregarLog(Textos[88] + "\n", Color.Black);
                                MsgMostrado[5] = true;
                            }

                            if (progressBar1.Value <= 103)
                            {
                                progressBar1.Value += 17;
                            }
                        }
                    }

                    if (sigEscritura < 8)
                    {
                        // With a selector, outputs are sent as plain indexes. Inputs are sent with
                        // the reverse of the load mapping: index 0 gives 0, 1 or 2 gives plus 4,
                        // and other indexes give plus 5.
                        if (haySelector)
                        {
                            hayenvio = false;
                            if (!hay_2Zero)
                            {
                                for (posel = 1; posel < 18; posel++)
                                {
                                    if (mod_EntSal[posel])
                                    {
                                        CANmsg[0] = (byte)posel;
                                        foreach (Control ctrEsalida in gb_Salidas.Controls)
                                        {
                                            if (ctrEsalida.Name == "EntSal" + posel && ctrEsalida.BackColor != Color.Black && ctrEsalida.Enabled)
                                            {
                                                Int16 val = Convert.ToInt16(((ComboBox)ctrEsalida).SelectedIndex);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListConmutacion.Count > 0)
                                                {
                                                    CANid = 0x5000306;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                }
                                                if (ListGrupo.Count > 0)
                                                {
                                                    CANid = 0x5000106;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                }
                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }
                                        }

                                        // An item found among the outputs is not looked for among
                                        // the inputs.
                                        if (hayenvio)               // Ya he hallado el posel
                                            break;

                                        foreach (Control ctrEntrada in gb_Entradas.Controls)
                                        {
                                            if (ctrEntrada.Name == "EntSal" + posel && ctrEntrada.BackColor != Color.Black && ctrEntrada.Enabled)
                                            {
                                                // Si en "Entradas" ha escogido OFF, en el CAN me van en orden distinto
                                                if (((ComboBox)ctrEntrada).SelectedIndex == 0)
                                                {
                                                    Int16 val = Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex);
                                                    val = 0;
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    // On a type 1 panel with both a group and switching,
                                                    // inputs 5 and 6 go only to the switching unit and
                                                    // all other inputs only to the group. Otherwise each
                                                    // input goes to every unit present.
                                                    if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                    {
                                                        if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }

                                                    hayenvio = true;
                                                    mod_EntSal[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }

                                                // ", 1"
                                                else if (((ComboBox)ctrEntrada).SelectedIndex == 1 ||
                                                     ((ComboBox)ctrEntrada).SelectedIndex == 2)           // 1
                                                {
                                                    // Index 1 gives 5, index 2 gives 6.
                                                    Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 4);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                    {
                                                        if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    hayenvio = true;
                                                    mod_EntSal[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }

                                                // EL RESTO CON ", 2"
                                                else
                                                {
                                                    // For example, index 3 gives 8.
                                                    Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 5);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                    {
                                                        if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    hayenvio = true;
                                                    mod_EntSal[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                            }
                                        }

                                        if (hayenvio)               // Ya he hallado el posel
                                            break;
                                    }
                                }

                                // Aún queda un trozo de entradas
                                if (hay_nparam2z && !hayenvio)
                                {
                                    // The extended inputs resent here are only 22 and 23. Items 18
                                    // to 21 are not covered in this branch.
                                    for (posel = 22; posel < 24; posel++)
                                    {
                                        if (mod_EntSal[posel])
                                        {
                                            CANmsg[0] = (byte)posel;
                                            foreach (Control ctrEntrada in gb_Entradas.Controls)
                                            {
                                                if (ctrEntrada.Name == "EntSal" + posel && ctrEntrada.BackColor != Color.Black && ctrEntrada.Enabled)
                                                {
                                                    // Si en "Entradas" ha escogido OFF, en el CAN me van en orden distinto
                                                    if (((ComboBox)ctrEntrada).SelectedIndex == 0)
                                                    {
                                                        Int16 val = Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex);
                                                        val = 0;
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            else
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (ListConmutacion.Count > 0)
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            if (ListGrupo.Count > 0)
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }

                                                        hayenvio = true;
                                                        mod_EntSal[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }

                                                    // ", 1"
                                                    else if (((ComboBox)ctrEntrada).SelectedIndex == 1 ||
                                                         ((ComboBox)ctrEntrada).SelectedIndex == 2)           // 1
                                                    {
                                                        Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 4);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            else
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (ListConmutacion.Count > 0)
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            if (ListGrupo.Count > 0)
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        hayenvio = true;
                                                        mod_EntSal[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }

                                                    // RESTO
                                                    else if (((ComboBox)ctrEntrada).SelectedIndex > 5)           // De 16 a 34
                                                    {
                                                        Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 11);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            else
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (ListConmutacion.Count > 0)
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            if (ListGrupo.Count > 0)
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        hayenvio = true;
                                                        mod_EntSal[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }

                                                    // EL RESTO CON ", 2"
                                                    else
                                                    {
                                                        Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 5);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            else
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (ListConmutacion.Count > 0)
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            if (ListGrupo.Count > 0)
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        hayenvio = true;
                                                        mod_EntSal[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }
                                                }
                                            }

                                            if (hayenvio)               // Ya he hallado el posel
                                                break;
                                        }
                                    }
                                }
                            }

                            else
                            {
                                // With the selector and 2Zero options, items 1 to 23 are searched
                                // among the outputs, the 2Zero outputs and the inputs.
                                for (posel = 1; posel < 24; posel++)
                                {
                                    if (mod_EntSal[posel])
                                    {
                                        CANmsg[0] = (byte)posel;
                                        foreach (Control ctrEsalida in gb_Salidas.Controls)
                                        {
                                            if (ctrEsalida.Name == "EntSal" + posel && ctrEsalida.BackColor != Color.Black && ctrEsalida.Enabled)
                                            {
                                                Int16 val = Convert.ToInt16(((ComboBox)ctrEsalida).SelectedIndex);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListConmutacion.Count > 0)
                                                {
                                                    CANid = 0x5000306;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                }
                                                if (ListGrupo.Count > 0)
                                                {
                                                    CANid = 0x5000106;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                }
                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }
                                        }

                                        foreach (Control ctrEsalida in gb_Sal2Zero.Controls)
                                        {
                                            if (ctrEsalida.Name == "EntSal" + posel && ctrEsalida.BackColor != Color.Black && ctrEsalida.Enabled)
                                            {
                                                Int16 val = Convert.ToInt16(((ComboBox)ctrEsalida).SelectedIndex);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListConmutacion.Count > 0)
                                                {
                                                    CANid = 0x5000306;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                }
                                                if (ListGrupo.Count > 0)
                                                {
                                                    CANid = 0x5000106;
                                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                }
                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }
                                        }

                                        foreach (Control ctrEntrada in gb_Entradas.Controls)
                                        {
                                            if (ctrEntrada.Name == "EntSal" + posel && ctrEntrada.BackColor != Color.Black && ctrEntrada.Enabled)
                                            {
                                                // Si en "Entradas" ha escogido OFF, en el CAN me van en orden distinto
                                                if (((ComboBox)ctrEntrada).SelectedIndex == 0)
                                                {
                                                    Int16 val = Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex);
                                                    val = 0;
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                    {
                                                        if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }

                                                    hayenvio = true;
                                                    mod_EntSal[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }

                                                // ", 1"
                                                else if (((ComboBox)ctrEntrada).SelectedIndex == 1 ||
                                                     ((ComboBox)ctrEntrada).SelectedIndex == 2)           // 1
                                                {
                                                    Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 4);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                    {
                                                        if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    hayenvio = true;
                                                    mod_EntSal[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }

                                                // RESTO
                                                else if (((ComboBox)ctrEntrada).SelectedIndex > 5)           // De 16 a 34
                                                {
                                                    Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 11);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                    {
                                                        if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    hayenvio = true;
                                                    mod_EntSal[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }

                                                // EL RESTO CON ", 2"
                                                else
                                                {
                                                    Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 5);
                                                    CANmsg[1] = (byte)(val & 0xFF);
                                                    CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                    if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                    {
                                                        if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        else
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (ListConmutacion.Count > 0)
                                                        {
                                                            CANid = 0x5000306;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                        if (ListGrupo.Count > 0)
                                                        {
                                                            CANid = 0x5000106;
                                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                        }
                                                    }
                                                    hayenvio = true;
                                                    mod_EntSal[posel] = false;
                                                    MiMutex.WaitOne();
                                                    sigEscritura = 0;
                                                    MiMutex.ReleaseMutex();
                                                }
                                            }
                                        }

                                        if (hayenvio)               // Ya he hallado el posel
                                            break;
                                    }
                                }
                            }
                        }
                        else if (hay_2Zero)
                        {
                            hayenvio = false;
                            for (posel = 1; posel < 24; posel++)
                            {
                                // With 2Zero and no selector, items 16 and 17 are never sent.
                                if (mod_EntSal[posel] && posel != 16 && posel != 17)
                                {
                                    CANmsg[0] = (byte)posel;
                                    foreach (Control ctrEsalida in gb_Salidas.Controls)
                                    {
                                        if (ctrEsalida.Name == "EntSal" + posel && ctrEsalida.BackColor != Color.Black && ctrEsalida.Enabled)
                                        {
                                            Int16 val = Convert.ToInt16(((ComboBox)ctrEsalida).SelectedIndex);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000306;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000106;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            hayenvio = true;
                                            mod_EntSal[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }

                                    foreach (Control ctrEsalida in gb_Sal2Zero.Controls)
                                    {
                                        if (ctrEsalida.Name == "EntSal" + posel && ctrEsalida.BackColor != Color.Black && ctrEsalida.Enabled)
                                        {
                                            Int16 val = Convert.ToInt16(((ComboBox)ctrEsalida).SelectedIndex);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000306;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000106;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            hayenvio = true;
                                            mod_EntSal[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }

                                    foreach (Control ctrEntrada in gb_Entradas.Controls)
                                    {
                                        if (ctrEntrada.Name == "EntSal" + posel && ctrEntrada.BackColor != Color.Black && ctrEntrada.Enabled)
                                        {
                                            // Si en "Entradas" ha escogido OFF, en el CAN me van en orden distinto
                                            if (((ComboBox)ctrEntrada).SelectedIndex == 0)
                                            {
                                                Int16 val = Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex);
                                                val = 0;
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                {
                                                    if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    else
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }

                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }

                                            // ", 1"
                                            else if (((ComboBox)ctrEntrada).SelectedIndex == 1 ||
                                                 ((ComboBox)ctrEntrada).SelectedIndex == 2)           // 1
                                            {
                                                Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 4);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                {
                                                    if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    else
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }

                                            // EL RESTO CON ", 2"
                                            else
                                            {
                                                Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 5);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                {
                                                    if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    else
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }
                                        }
                                    }

                                    if (hayenvio)               // Ya he hallado el posel
                                        break;
                                    else
                                    {
                                        // The extended input lookup runs only when nothing was
                                        // sent above. It checks the same item number again.
                                        if (hay_nparam2z)
                                        {
                                            foreach (Control ctrEntrada in gb_Entradas.Controls)
                                            {
                                                if (ctrEntrada.Name == "EntSal" + posel && ctrEntrada.BackColor != Color.Black && ctrEntrada.Enabled)
                                                {
                                                    // Si en "Entradas" ha escogido OFF, en el CAN me van en orden distinto
                                                    if (((ComboBox)ctrEntrada).SelectedIndex == 0)
                                                    {
                                                        Int16 val = Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex);
                                                        val = 0;
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            else
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (ListConmutacion.Count > 0)
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            if (ListGrupo.Count > 0)
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }

                                                        hayenvio = true;
                                                        mod_EntSal[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }

                                                    // ", 1"
                                                    else if (((ComboBox)ctrEntrada).SelectedIndex == 1 ||
                                                         ((ComboBox)ctrEntrada).SelectedIndex == 2)           // 1
                                                    {
                                                        Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 4);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            else
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (ListConmutacion.Count > 0)
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            if (ListGrupo.Count > 0)
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        hayenvio = true;
                                                        mod_EntSal[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }

                                                    // EL RESTO CON ", 2"
                                                    else
                                                    {
                                                        Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 5);
                                                        CANmsg[1] = (byte)(val & 0xFF);
                                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                        if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                        {
                                                            if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            else
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            if (ListConmutacion.Count > 0)
                                                            {
                                                                CANid = 0x5000306;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                            if (ListGrupo.Count > 0)
                                                            {
                                                                CANid = 0x5000106;
                                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                            }
                                                        }
                                                        hayenvio = true;
                                                        mod_EntSal[posel] = false;
                                                        MiMutex.WaitOne();
                                                        sigEscritura = 0;
                                                        MiMutex.ReleaseMutex();
                                                    }
                                                }
                                            }

                                            if (hayenvio)               // Ya he hallado el posel
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            hayenvio = false;
                            for (posel = 1; posel < 24; posel++)
                            {
                                if (mod_EntSal[posel])
                                {
                                    CANmsg[0] = (byte)posel;
                                    foreach (Control ctrEsalida in gb_Salidas.Controls)
                                    {
                                        if (ctrEsalida.Name == "EntSal" + posel && ctrEsalida.BackColor != Color.Black && ctrEsalida.Enabled)
                                        {
                                            Int16 val = Convert.ToInt16(((ComboBox)ctrEsalida).SelectedIndex);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            if (ListConmutacion.Count > 0)
                                            {
                                                CANid = 0x5000306;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            if (ListGrupo.Count > 0)
                                            {
                                                CANid = 0x5000106;
                                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            }
                                            hayenvio = true;
                                            mod_EntSal[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }

                                    foreach (Control ctrEntrada in gb_Entradas.Controls)
                                    {

                                        if (ctrEntrada.Name == "EntSal" + posel && ctrEntrada.BackColor != Color.Black && ctrEntrada.Enabled)
                                        {
                                            // Si en "Entradas" ha escogido OFF, en el CAN me van en orden distinto
                                            if (((ComboBox)ctrEntrada).SelectedIndex == 0)
                                            {
                                                Int16 val = Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex);
                                                val = 0;
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                {
                                                    if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    else
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }

                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }

                                            // ", 1"
                                            else if (((ComboBox)ctrEntrada).SelectedIndex == 1 ||
                                                 ((ComboBox)ctrEntrada).SelectedIndex == 2)           // 1
                                            {
                                                Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 4);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                {
                                                    if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    else
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }

                                            // EL RESTO CON ", 2"
                                            else
                                            {
                                                Int16 val = (Int16)(Convert.ToInt16(((ComboBox)ctrEntrada).SelectedIndex) + 5);
                                                CANmsg[1] = (byte)(val & 0xFF);
                                                CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                                if (ListGrupo.Count > 0 && ListConmutacion.Count > 0 && TipoCuadro == 1)
                                                {
                                                    if (ctrEntrada.Name == "EntSal5" || ctrEntrada.Name == "EntSal6")
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    else
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                else
                                                {
                                                    if (ListConmutacion.Count > 0)
                                                    {
                                                        CANid = 0x5000306;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                    if (ListGrupo.Count > 0)
                                                    {
                                                        CANid = 0x5000106;
                                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                                    }
                                                }
                                                hayenvio = true;
                                                mod_EntSal[posel] = false;
                                                MiMutex.WaitOne();
                                                sigEscritura = 0;
                                                MiMutex.ReleaseMutex();
                                            }
                                        }
                                    }

                                    if (hayenvio)               // Ya he hallado el posel
                                        break;
                                }
                            }
                        }

                        // End points match the ranges scanned: 23 with an extended or 2Zero
                        // layout, otherwise 15, or 17 with a selector.
                        if (!hay_2Zero)
                        {
                            if (hay_nparam2z)
                            {
                                if (posel <= 23)     // Si no ha llegado al final, sigo en el siguiente tick
                                {
                                    return;
                                }
                            }
                            else
                            {
                                if (!haySelector)
                                {
                                    if (posel <= 15)     // Si no ha llegado al final, sigo en el siguiente tick
                                    {
                                        return;
                                    }
                                }
                                else
                                {
                                    if (posel <= 17)     // Si no ha llegado al final, sigo en el siguiente tick
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (posel <= 23)     // Si no ha llegado al final, sigo en el siguiente tick
                            {
                                return;
                            }
                        }
                        if (MsgMostrado[6] == false)
                        {
                            this.AgregarLog(Textos[89] + "\n", Color.Black);
                            MsgMostrado[6] = true;
                        }

                    }

                    if (haySelector && sigEscritura < 9)
                    {
                        // VAMOS CON SELECTORES

                        for (posel = 1; posel < 15; posel++)
                        {
                            if (mod_Selector[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control ctrSel in gb_Juego1.Controls)
                                {
                                    if (ctrSel.Name == "selector" + posel && ctrSel.Enabled)
                                    {
                                        // In the first selector group, item 1 is a combo and the
                                        // rest are numeric. In the second group, items above 8 are
                                        // numeric.
                                        if (posel > 1)
                                        {
                                            Int16 val = Convert.ToInt16(((NumericUpDown)ctrSel).Value);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            CANid = 0x5000107;
                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            hayenvio = true;
                                            mod_Selector[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                        else
                                        {
                                            Int16 val = Convert.ToInt16(((ComboBox)ctrSel).SelectedIndex);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            CANid = 0x5000107;
                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            hayenvio = true;
                                            mod_Selector[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }
                                }

                                foreach (Control crtSel in gb_Juego2.Controls)
                                {
                                    if (crtSel.Name == "selector" + posel && crtSel.Enabled)
                                    {
                                        if (posel > 8)
                                        {
                                            Int16 val = Convert.ToInt16(((NumericUpDown)crtSel).Value);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            CANid = 0x5000107;
                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            hayenvio = true;
                                            mod_Selector[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                        else
                                        {
                                            Int16 val = Convert.ToInt16(((ComboBox)crtSel).SelectedIndex);
                                            CANmsg[1] = (byte)(val & 0xFF);
                                            CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                            CANid = 0x5000107;
                                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                            hayenvio = true;
                                            mod_Selector[posel] = false;
                                            MiMutex.WaitOne();
                                            sigEscritura = 0;
                                            MiMutex.ReleaseMutex();
                                        }
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        if (posel <= 14)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }
                        else
                        {
                            if (MsgMostrado[7] == false)
                            {
                                this.AgregarLog(Textos[110] + "\n", Color.Black);
                                MsgMostrado[7] = true;
                            }
                        }

                    }

                    // The 2Zero plateaus are numeric only and are sent to a single identifier.
                    if (hay_2Zero && sigEscritura < 10)
                    {
                        // VAMOS CON MESETAS DE AMPLIFICADORES

                        for (posel = 1; posel < 15; posel++)
                        {
                            if (mod_2Zero[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control cr2Zero in gb_Ampl.Controls)
                                {
                                    if (cr2Zero.Name == "SegZ" + posel && cr2Zero.Enabled)
                                    {
                                        Int16 val = Convert.ToInt16(((NumericUpDown)cr2Zero).Value);
                                        CANmsg[1] = (byte)(val & 0xFF);
                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                        CANid = 0x5000908;
                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                        hayenvio = true;
                                        mod_2Zero[posel] = false;
                                        MiMutex.WaitOne();
                                        sigEscritura = 0;
                                        MiMutex.ReleaseMutex();
                                    }
                                }

                                foreach (Control cr2Zero in gb_Frec.Controls)
                                {
                                    if (cr2Zero.Name == "SegZ" + posel && cr2Zero.Enabled)
                                    {
                                        Int16 val = Convert.ToInt16(((NumericUpDown)cr2Zero).Value);
                                        CANmsg[1] = (byte)(val & 0xFF);
                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                        CANid = 0x5000908;
                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                        hayenvio = true;
                                        mod_2Zero[posel] = false;
                                        MiMutex.WaitOne();
                                        sigEscritura = 0;
                                        MiMutex.ReleaseMutex();
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        if (posel <= 14)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }
                        else
                        {
                            if (MsgMostrado[8] == false)
                            {
                                this.AgregarLog(Textos[121] + "\n", Color.Black);
                                MsgMostrado[8] = true;
                            }
                        }
                    }

                    // The synchronizer is written only when 2Zero and a switching unit are both
                    // present, matching when it was read.
                    if (hay_2Zero && ListConmutacion.Count > 0 && sigEscritura < 11)
                    {
                        for (posel = 1; posel < 11; posel++)
                        {
                            if (mod_Sincro[posel])
                            {
                                CANmsg[0] = (byte)posel;
                                foreach (Control crSinc in gb_Sincronizador.Controls)
                                {
                                    if (crSinc.Name == "Sincr" + posel && crSinc.Enabled)
                                    {
                                        Int16 val = 0;
                                        if (crSinc is NumericUpDown)
                                        {
                                            val = Convert.ToInt16(((NumericUpDown)crSinc).Value);
                                        }
                                        else
                                        {
                                            val = Convert.ToInt16(((ComboBox)crSinc).SelectedIndex);
                                        }
                                        CANmsg[1] = (byte)(val & 0xFF);
                                        CANmsg[2] = (byte)((val >> 8) & 0xFF);
                                        CANid = 0x5000308;
                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                        hayenvio = true;
                                        mod_Sincro[posel] = false;
                                        MiMutex.WaitOne();
                                        sigEscritura = 0;
                                        MiMutex.ReleaseMutex();
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        if (posel <= 10)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }
                        else
                        {
                            if (MsgMostrado[9] == false)
                            {
                                this.AgregarLog(Textos[128] + "\n", Color.Black);
                                MsgMostrado[9] = true;
                            }
                        }
                    }

                    if (hay_nparam2z)
                    {
                        // The sensor request is sent once per write and ends the tick. Clearing
                        // the flag first keeps it from repeating.
                        if (escr_CSensor)
                        {
                            CANid = 0x7000103;
                            CANmsg[0] = 0xC0;
                            CANmsg[1] = 0x02;
                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                            escr_CSensor = false;
                            return;
                        }
                    }

                    if (hay_J1939)
                    {
                        // One J1939 item is sent per tick, and the tick ends right after it. Items
                        // 2 and 4 have no case, so their data byte stays 0.
                        for (byte cont_v = 1; cont_v < 7; cont_v++)
                        {
                            // Item 6 exists only from J1939 version 0x71 upward.
                            if (cont_v < 6 || ((cont_v == 6) && verJ1939 >= 0x71))
                            {
                                if (mod_J1939[cont_v])
                                {
                                    CANid = 0x5000600;
                                    // A fresh 2-byte buffer is made so that no stale bytes remain
                                    // for this two-byte message.
                                    CANmsg = new byte[2];
                                    switch (cont_v)
                                    {
                                        case 1:
                                            switch (J1939_1.SelectedIndex)
                                            {
                                                case 0:
                                                    CANmsg[1] = 0xA0;
                                                    break;
                                                case 1:
                                                case 2:
                                                case 3:
                                                    // This is the reverse of the load table. For
                                                    // example, index 5 gives 0x20 + 2 = 0x22, and index
                                                    // 0 gives 0xA0.
                                                    CANmsg[1] = (byte)(0x10 + J1939_1.SelectedIndex);
                                                    break;
                                                case 4:
                                                case 5:
                                                    CANmsg[1] = (byte)(0x20 + (J1939_1.SelectedIndex - 3));
                                                    break;
                                                case 6:
                                                    CANmsg[1] = 0x30;
                                                    break;
                                            }
                                            break;

                                        case 3:
                                            // For type 0 the list is shifted by one, so 1 is added
                                            // back.
                                            if (J1939_1.SelectedIndex == 0)
                                                CANmsg[1] = (byte)(J1939_3.SelectedIndex + 1);
                                            else
                                                CANmsg[1] = (byte)(J1939_3.SelectedIndex);
                                            break;

                                        case 5:
                                            CANmsg[1] = (byte)(J1939_5.SelectedIndex);
                                            break;

                                        case 6:
                                            if (verJ1939 >= 0x71)
                                                CANmsg[1] = (byte)(J1939_6.Value * 10);
                                            break;
                                    }
                                    CANmsg[0] = cont_v;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 2);
                                    if (MsgMostrado[11] == false)
                                    {
                                        this.AgregarLog(Textos[135] + "\n", Color.Black);
                                        MsgMostrado[11] = true;
                                    }
                                    mod_J1939[cont_v] = false;
                                    return;
                                }
                            }
                        }
                    }

                    if (hay_PnAnunc && sigEscritura < 12)
                    {
                        for (posel = 1; posel < 18; posel++)
                        {
                            // Panel flags and the item byte are zero-based, while the control
                            // names start at 1.
                            if (mod_PnAnunc[posel - 1])
                            {
                                CANmsg[0] = (byte)(posel - 1);
                                foreach (Control crl in tb_Panel.Controls)
                                {
                                    if (crl.Name == "cb_PnAnunc" + posel && crl.Enabled)
                                    {
                                        // The last list entry is sent as 0xFF, matching the 255
                                        // read back on load.
                                        if (((ComboBox)crl).SelectedIndex != ((ComboBox)crl).Items.Count - 1)
                                        {
                                            CANmsg[1] = (byte)(((ComboBox)crl).SelectedIndex);
                                            CANmsg[2] = 0x00;
                                        }
                                        else
                                        {
                                            CANmsg[1] = 0xFF;
                                            CANmsg[2] = 0x00;
                                        }
                                        CANid = 0x5000B01;
                                        cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 3);
                                        hayenvio = true;
                                        mod_PnAnunc[posel - 1] = false;
                                        MiMutex.WaitOne();
                                        sigEscritura = 0;
                                        MiMutex.ReleaseMutex();
                                    }
                                }

                                if (hayenvio)   // En el ID del Tx existe el TextBox
                                {
                                    break;      // Me salgo del bucle y envío el mensaje
                                }
                            }
                        }

                        if (posel <= 17)     // Si no ha llegado al final, sigo en el siguiente tick
                        {
                            return;
                        }
                        else
                        {
                            if (MsgMostrado[10] == false)
                            {
                                this.AgregarLog(TxtAmpl16[15] + "\n", Color.Black);
                                MsgMostrado[10] = true;
                            }
                        }
                    }

                    // All sections are done, so the once-per-write log markers are reset for the
                    // next write.
                    for (byte cont_t = 0; cont_t < MsgMostrado.Length; cont_t++)
                    {
                        MsgMostrado[cont_t] = false;
                        ArregloLlegint = false;
                    }

                    // Envío los nombres de los grupos
                    if (RespOK[0] && RespOK[1])
                    {
                        // Primera alarma programada
                        if (ListGrupo.Count > 0 && mod_nomProg[0, 0] && !TratandoNombreAlarma)
                        {
                            ArregloLlegint = true;
                            TratandoNombreAlarma = true;
                            // For the first two names, exactly six characters take the loop path,
                            // which then adds no terminator. The later names use >= 6 and take the
                            // fixed path.
                            if (nomProg[0].Length > 6)
                            {
                                CANid = 0x5000208;
                                CANmsg[0] = 0x04;
                                CANmsg[1] = 0x00;
                                // Characters are cut to their low byte, so only single-byte
                                // characters keep their value.
                                CANmsg[2] = (byte)nomProg[0][0];
                                CANmsg[3] = (byte)nomProg[0][1];
                                CANmsg[4] = (byte)nomProg[0][2];
                                CANmsg[5] = (byte)nomProg[0][3];
                                CANmsg[6] = (byte)nomProg[0][4];
                                CANmsg[7] = (byte)nomProg[0][5];
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                                // IndCharAlProg is set back to the start for this name.
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                            }
                            else
                            {
                                byte i;
                                CANid = 0x5000208;
                                CANmsg[0] = 0x04;
                                CANmsg[1] = 0x00;
                                // A shorter name is copied and then ended with 0. For example,
                                // "ABC" gives 'A', 'B', 'C', 0. An empty name sends just the 0.
                                for (i = 0; i < nomProg[0].Length; i++)
                                {
                                    CANmsg[2 + i] = (byte)nomProg[0][i];
                                }
                                if (i < 6)
                                {
                                    CANmsg[2 + i] = 0x00;
                                }
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                            }
                        }
                        // Segunda alarma programada
                        else if (ListGrupo.Count > 0 && !mod_nomProg[0, 0] && mod_nomProg[1, 0] && !TratandoNombreAlarma)
                        {
                            ArregloLlegint = true;
                            TratandoNombreAlarma = true;
                            if (nomProg[1].Length > 6)
                            {
                                CANid = 0x5000208;
                                CANmsg[0] = 0x05;
                                CANmsg[1] = 0x00;
                                CANmsg[2] = (byte)nomProg[1][0];
                                CANmsg[3] = (byte)nomProg[1][1];
                                CANmsg[4] = (byte)nomProg[1][2];
                                CANmsg[5] = (byte)nomProg[1][3];
                                CANmsg[6] = (byte)nomProg[1][4];
                                CANmsg[7] = (byte)nomProg[1][5];
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }
                            else
                            {
                                byte i;
                                CANid = 0x5000208;
                                CANmsg[0] = 0x05;
                                CANmsg[1] = 0x00;
                                for (i = 0; i < nomProg[1].Length; i++)
                                {
                                    CANmsg[2 + i] = (byte)nomProg[1][i];
                                }
                                if (i < 6)
                                {
                                    CANmsg[2 + i] = 0x00;
                                }
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }
                        }
                        // Tercera alarma programada
                        else if (ListGrupo.Count > 0 && !mod_nomProg[0, 0] && !mod_nomProg[1, 0] && mod_nomProg[2, 0] && !TratandoNombreAlarma)
                        {
                            ArregloLlegint = true;
                            TratandoNombreAlarma = true;
                            if (nomProg[2].Length >= 6)
                            {
                                CANid = 0x5000208;
                                CANmsg[0] = 0x06;
                                CANmsg[1] = 0x00;
                                CANmsg[2] = (byte)nomProg[2][0];
                                CANmsg[3] = (byte)nomProg[2][1];
                                CANmsg[4] = (byte)nomProg[2][2];
                                CANmsg[5] = (byte)nomProg[2][3];
                                CANmsg[6] = (byte)nomProg[2][4];
                                CANmsg[7] = (byte)nomProg[2][5];
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }
                            else
                            {
                                byte i;
                                CANid = 0x5000208;
                                CANmsg[0] = 0x06;
                                CANmsg[1] = 0x00;
                                for (i = 0; i < nomProg[2].Length; i++)
                                {
                                    CANmsg[2 + i] = (byte)nomProg[2][i];
                                }
                                if (i < 6)
                                {
                                    CANmsg[2 + i] = 0x00;
                                }
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                // For short third to fifth names, the wait flag is cleared at
                                // once, so the next name can go on a later tick. For the first
                                // two, it stays set.
                                TratandoNombreAlarma = false;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }
                        }
                        // Cuarta alarma programada
                        else if (ListGrupo.Count > 0 && !mod_nomProg[0, 0] && !mod_nomProg[1, 0] && !mod_nomProg[2, 0] && mod_nomProg[3, 0] && !TratandoNombreAlarma)
                        {
                            ArregloLlegint = true;
                            TratandoNombreAlarma = true;
                            if (nomProg[3].Length >= 6)
                            {
                                CANid = 0x5000208;
                                CANmsg[0] = 0x07;
                                CANmsg[1] = 0x00;
                                CANmsg[2] = (byte)nomProg[3][0];
                                CANmsg[3] = (byte)nomProg[3][1];
                                CANmsg[4] = (byte)nomProg[3][2];
                                CANmsg[5] = (byte)nomProg[3][3];
                                CANmsg[6] = (byte)nomProg[3][4];
                                CANmsg[7] = (byte)nomProg[3][5];
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }
                            else
                            {
                                byte i;
                                CANid = 0x5000208;
                                CANmsg[0] = 0x07;
                                CANmsg[1] = 0x00;
                                for (i = 0; i < nomProg[3].Length; i++)
                                {
                                    CANmsg[2 + i] = (byte)nomProg[3][i];
                                }
                                if (i < 6)
                                {
                                    CANmsg[2 + i] = 0x00;
                                }
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                TratandoNombreAlarma = false;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }

                        }
                        // Quinta alarma programada
                        else if (ListGrupo.Count > 0 && !mod_nomProg[0, 0] && !mod_nomProg[1, 0] && !mod_nomProg[2, 0] && !mod_nomProg[3, 0] && mod_nomProg[4, 0] && !TratandoNombreAlarma)
                        {
                            ArregloLlegint = true;
                            TratandoNombreAlarma = true;
                            if (nomProg[4].Length >= 6)
                            {
                                CANid = 0x5000208;
                                CANmsg[0] = 0x08;
                                CANmsg[1] = 0x00;
                                CANmsg[2] = (byte)nomProg[4][0];
                                CANmsg[3] = (byte)nomProg[4][1];
                                CANmsg[4] = (byte)nomProg[4][2];
                                CANmsg[5] = (byte)nomProg[4][3];
                                CANmsg[6] = (byte)nomProg[4][4];
                                CANmsg[7] = (byte)nomProg[4][5];
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }
                            else
                            {
                                byte i;
                                CANid = 0x5000208;
                                CANmsg[0] = 0x08;
                                CANmsg[1] = 0x00;
                                for (i = 0; i < nomProg[4].Length; i++)
                                {
                                    CANmsg[2 + i] = (byte)nomProg[4][i];
                                }
                                if (i < 6)
                                {
                                    CANmsg[2 + i] = 0x00;
                                }
                                IndCharAlProg[0] = 0;
                                IndCharAlProg[1] = 0;
                                TratandoNombreAlarma = false;
                                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                if (ListConmutacion.Count > 0)
                                {
                                    CANid = 0x5000408;
                                    cc.L_Hilo_CAN.Enviar_Mensaje_CAN(CANid, CANmsg, 8);
                                }
                            }
                        }
                        else if (!TratandoNombreAlarma)
                        {
                            progressBar1.Value = 0;
                            hayEscritura = false;
                            // With both the serial number and user boxes filled, empTest starts
                            // the external program elsewhere.
                            if ((tb_nserie.Text != string.Empty) && (tb_noUsu.Text != string.Empty))
                            {
                                // El poner esta variable a TRUE me lanza la aplicación EXTERNA
                                empTest = true;

                            }
                        }
                    }
                    // sigEscritura is reset on every pass that reaches here, so the next pass
                    // again waits for it to be raised.
                    MiMutex.WaitOne();
                    sigEscritura = 0;
                    MiMutex.ReleaseMutex();
                }  // FIN HAY ESCRITURA
            }  // FIN ACTUALIZACIÓN PARÁMETROS
        }
    }
}
