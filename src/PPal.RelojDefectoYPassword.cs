using System;
using System.Windows;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.XPath;
using System.Data;


namespace Configurador_Valralin
{
    public partial class PPal : Form
    {
        private void btn_ObtnHoraSist_Click(object sender, EventArgs e)
        {
            // This only stores the PC's hour and minute and raises act_Reloj. Nothing is sent to
            // the controller here.
            horaRTC = DateTime.Now.Hour;
            minRTC = DateTime.Now.Minute;
            act_Reloj = true;
        }

        private void btn_LeerRTC_Click(object sender, EventArgs e)
        {
            int id = 0;
            byte[] mensaje_can = new byte[8];
            id = (hay_Reloj == 2) ? 0x03000409 : 0x03000209;	// Reloj SEE
            mensaje_can[0] = 0x01;	// Orden

            // Only the first byte, the order, is sent (length 1). The other seven bytes of the
            // buffer are not transmitted.
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, mensaje_can, 1);
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Opening the ranges tab sends the same clock-read frame as btn_LeerRTC_Click, so the
            // clock is requested every time that tab is selected.
            if (tabControl1.SelectedTab == tb_Rangos)
            {
                int id = 0;
                byte[] mensaje_can = new byte[8];
                id = (hay_Reloj == 2) ? 0x03000409 : 0x03000209;	// Reloj SEE
                mensaje_can[0] = 0x01;	// Orden

                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, mensaje_can, 1);
            }
        }

        private void btn_EscrRTC_Click(object sender, EventArgs e)
        {
            int id = 0;
            byte[] mensaje_can = new byte[8];
            // The write uses ID 0x05000209 and the read uses 0x03000209 (0x…409 for the Reloj
            // SEE, hay_Reloj 2). The write sends all 8 bytes, and byte 7 is always zero.
            id = (hay_Reloj == 2) ? 0x05000409 : 0x05000209;
            mensaje_can[0] = 0x01;	// Orden
            // DayOfWeek is shifted by one, so Sunday (0) is sent as 1 and Saturday (6) as 7. The
            // cast back to DayOfWeek has no effect on the byte value.
            mensaje_can[1] = Convert.ToByte((DayOfWeek)((int)DateTime.Now.DayOfWeek + 1));
            mensaje_can[2] = Convert.ToByte(DateTime.Now.Day);
            mensaje_can[3] = Convert.ToByte(DateTime.Now.Month);
            // The year is sent as an offset from 2000 in one byte, for example 2024 gives 24.
            // Convert.ToByte throws for any year that falls outside 2000..2255.
            mensaje_can[4] = Convert.ToByte(DateTime.Now.Year - 2000);
            // Hour and minute come from the text boxes and not from the system clock.
            // btn_ObtnHoraSist_Click only sets horaRTC/minRTC and act_Reloj. An hour outside 0..23
            // or a minute outside 0..59, empty or not a number, is shown and nothing is sent.
            byte hora, min;
            if (!byte.TryParse(tb_Hora.Text, out hora) || hora > 23 || !byte.TryParse(tb_Min.Text, out min) || min > 59)
            {
                MessageBox.Show(Textos[68] + "'" + tb_Hora.Text + ":" + tb_Min.Text + Textos[58], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            mensaje_can[5] = hora;
            mensaje_can[6] = min;
            mensaje_can[7] = 0;

            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, mensaje_can, 8);
        }

        private void Log_TextChanged(object sender, EventArgs e)
        {

        }

        private void btn_Xdefecto_Click(object sender, EventArgs e)
        {
            // The defaults file is loaded only when the dialog reports modificado. Otherwise an
            // error box is shown. m is disposed on both paths.
            DataDef m = new DataDef(IdiomaActual);
            m.ShowDialog();

            if (m.modificado == true)	//se ha obtenido un archivo 
            {
                bool Flag_Fuera_de_Rango = false;
                tabControl1.Focus();
                // The INI path is fixed beside the executable, and every section below is read
                // from it. Each section is independent: a missing or empty section skips that tab
                // and its summary log line.
                IniStructure fileIni = IniStructure.ReadIni(Application.StartupPath + @"\defecto.ini");

                string[] keys = new string[0x100];
                //**********************************************  Ptab. TIEMPOS:  ***************************************
                keys = fileIni.GetKeys("Tiempos");
                if ((keys != null) && (keys.Length > 0))
                {
                    foreach (Control x in tb_Tiempos.Controls)
                    {
                        foreach (string y in keys)
                        {
                            // Keys are matched to controls by turning their first two characters
                            // into a number. "05..." becomes 5 and matches "tiempos5". A key
                            // shorter than two characters, or with non-numeric leading characters,
                            // throws. Every control is cast to NumericUpDown without a type check,
                            // so a control on this tab whose name matches but is of another type
                            // will throw.
                            if (x.Name == "tiempos" + Convert.ToDecimal(y.Substring(0, 2)))	//Queremos coger los valores únicamente de esos parámetros
                            {	//Recorremos todos los controles de la tabcontrol Tiempos y comparamos su nombre
                                //con el identificador del parámetro para decidir si almacenar la informacion o no

                                if ((Convert.ToDecimal(fileIni.GetValue("Tiempos", y)) >=
                                    ((NumericUpDown)x).Minimum) &&
                                       (Convert.ToDecimal(fileIni.GetValue("Tiempos", y)) <=
                                    ((NumericUpDown)x).Maximum))	//Comprobamos si el valor leido es válido
                                {
                                    // A control whose Tag is zero is range-checked but not
                                    // written. Tag must convert to a byte; a null Tag gives 0.
                                    if (Convert.ToByte(x.Tag) > 0)
                                    {
                                        ((NumericUpDown)x).Value = Convert.ToDecimal(fileIni.GetValue("Tiempos", y));
                                    }
                                }
                                else
                                {
                                    // Out-of-range values leave the control unchanged and are
                                    // logged in red. The green-light summary in Textos[5] is
                                    // logged only when no value in this section failed.
                                    Flag_Fuera_de_Rango = true;
                                    AgregarLog(Textos[0] + fileIni.GetValue("Tiempos", y) + Textos[1] +
                                                                Convert.ToDecimal(y.Substring(0, 2)) +
                                                                Textos[2] +
                                               ((NumericUpDown)x).Minimum + Textos[3] + ((NumericUpDown)x).Maximum + Textos[4] + "\n",
                                                                                                    System.Drawing.Color.Red);
                                }
                            }
                        }
                    }
                    if (Flag_Fuera_de_Rango == false)
                    {
                        AgregarLog(Textos[5] + "\n", System.Drawing.Color.Black);
                    }
                    // The tab caption is bolded whenever the section had keys, whether or not any
                    // values failed.
                    tb_Tiempos.Font = new Font(tb_Tiempos.Font, FontStyle.Bold);
                }

                //**********************************************  Ptab. MEDIDAS:  ***************************************
                Flag_Fuera_de_Rango = false;
                // Initialize on a string array does nothing to its contents. The next GetKeys call
                // replaces keys anyway.
                if (keys != null)
                    keys.Initialize();
                keys = fileIni.GetKeys("Medidas");
                if ((keys != null) && (keys.Length > 0))
                {
                    foreach (Control x in tb_Medidas.Controls)
                    {
                        if (x is MaskedTextBox)
                        {
                            foreach (string y in keys)
                            {
                                // Masked-text values are copied without any range check, so this
                                // section never sets Flag_Fuera_de_Rango and always logs
                                // Textos[6].
                                if (x.Name == "mTb_Medidas" + Convert.ToDecimal(y.Substring(0, 2)).ToString() && (Convert.ToByte(x.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                {	//Recorremos todos los controles de la tabcontrol Medidas y comparamos su nombre
                                    //con el identificador del parámetro para decidir si almacenar la informacion o no
                                    ((MaskedTextBox)x).Text = fileIni.GetValue("Medidas", y);
                                }
                            }
                        }
                        else if (x is GroupBox)
                        {
                            // Controls nested in group boxes are searched one level deep. Every
                            // match there is cast to MaskedTextBox without a type check.
                            foreach (Control y in x.Controls)
                            {
                                foreach (string z in keys)
                                {
                                    if (y.Name == "mTb_Medidas" + Convert.ToDecimal(z.Substring(0, 2)).ToString() && (Convert.ToByte(y.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                    {	//Recorremos todos los controles de la tabcontrol Medidas y comparamos su nombre
                                        //con el identificador del parámetro para decidir si almacenar la informacion o no
                                        ((MaskedTextBox)y).Text = fileIni.GetValue("Medidas", z);
                                    }
                                }
                            }
                        }
                    }
                    AgregarLog(Textos[6] + "\n", System.Drawing.Color.Black);
                }

                //**************************************  REGULACIONES  ************************************************
                Flag_Fuera_de_Rango = false;
                if (keys != null)
                    keys.Initialize();
                keys = fileIni.GetKeys("Regulaciones");
                if ((keys != null) && (keys.Length > 0))
                {

                    foreach (Control x in tb_Regulaciones.Controls)	//Recorremos todos los controles de la tabcontrol Regulaciones
                    {
                        if (x is MaskedTextBox)
                        {
                            foreach (string y in keys)
                            {
                                if (x.Name == "regul" + Convert.ToDecimal(y.Substring(0, 2)).ToString() && (Convert.ToByte(x.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                {	//Recorremos todos los MaskedTextBox de la tabcontrol Regulaciones y comparamos su nombre
                                    //con el identificador del parámetro para decidir si almacenar la informacion o no
                                    ((MaskedTextBox)x).Text = fileIni.GetValue("Regulaciones", y);
                                }
                            }
                        }
                        else if (x is ComboBox)	//coger los datos de los ComboBoxes
                        {
                            foreach (string y in keys)
                            {
                                // Combo values must match an existing item exactly. For combos the
                                // Tag check comes after the match, so an unknown value is logged
                                // even when Tag is zero.
                                if (x.Name == "regul" + Convert.ToDecimal(y.Substring(0, 2)).ToString())	//Queremos coger los valores únicamente de esos parámetros
                                {
                                    if (((ComboBox)x).Items.IndexOf(fileIni.GetValue("Regulaciones", y)) >= 0)
                                    {
                                        if (Convert.ToByte(x.Tag) > 0)
                                        {
                                            ((ComboBox)x).SelectedIndex = ((ComboBox)x).Items.IndexOf(fileIni.GetValue("Regulaciones", y));
                                        }
                                    }
                                    else
                                    {
                                        Flag_Fuera_de_Rango = true;
                                        AgregarLog(Textos[7] + fileIni.GetValue("Regulaciones", y) + Textos[8] +
                                                                                                Convert.ToDecimal(y.Substring(0, 2)).ToString() +
                                                               Textos[9] + "\n", System.Drawing.Color.Red);
                                    }
                                }
                            }
                        } //if ComboBox 
                    } // foreach control
                    if (Flag_Fuera_de_Rango == false)
                    {
                        AgregarLog(Textos[10] + "\n", System.Drawing.Color.Black);
                    }
                } // if != null

                //***************************************  Ptab ALARMAS:  *********************************************
                Flag_Fuera_de_Rango = false;
                if (keys != null)
                    keys.Initialize();
                keys = fileIni.GetKeys("Alarmas");
                if ((keys != null) && (keys.Length > 0))
                {
                    foreach (Control z in tab_alarmas1.Controls)
                    {
                        if (z is GroupBox)
                        {
                            foreach (Control x in z.Controls)
                            {
                                if (x is ComboBox)
                                {
                                    foreach (string y in keys)
                                    {
                                        // Alarm keys are numbered up to the first '.', so they may
                                        // have more than two digits, for example "112.x" matches
                                        // "alarma112". A key without '.' makes Substring throw.
                                        // Here the Tag check happens before validation, so
                                        // disabled alarm controls are never reported.
                                        if (x.Name == "alarma" + Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) && (Convert.ToByte(x.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                        {	//Recorremos todos los controles de la tab Alarmas y comparamos su nombre
                                            //con el identificador del parámetro para decidir si almacenar la informacion o no

                                            if (((ComboBox)x).Items.IndexOf(fileIni.GetValue("Alarmas", y)) >= 0)
                                            {
                                                ((ComboBox)x).SelectedIndex = ((ComboBox)x).Items.IndexOf(fileIni.GetValue("Alarmas", y));
                                            }
                                            else
                                            {
                                                Flag_Fuera_de_Rango = true;
                                                AgregarLog(Textos[7] + fileIni.GetValue("Alarmas", y) + Textos[8] +
                                                                        Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) +
                                                                        Textos[11] + "\n", System.Drawing.Color.Red);
                                            }
                                        }
                                    }
                                } //if ComboBox 
                                else if (x is NumericUpDown)
                                {
                                    foreach (string y in keys)
                                    {
                                        if (x.Name == "alarma" + Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) && (Convert.ToByte(x.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                        {	//Recorremos todos los controles de la tab Alarmas y comparamos su nombre
                                            //con el identificador del parámetro para decidir si almacenar la informacion o no

                                            if ((Convert.ToDecimal(fileIni.GetValue("Alarmas", y)) >= ((NumericUpDown)x).Minimum) &&
                                                (Convert.ToDecimal(fileIni.GetValue("Alarmas", y)) <= ((NumericUpDown)x).Maximum))	//Comprobamos si el valor leido es válido
                                            {
                                                ((NumericUpDown)x).Value = Convert.ToDecimal(fileIni.GetValue("Alarmas", y));
                                            }
                                            else
                                            {
                                                Flag_Fuera_de_Rango = true;
                                                // The error message takes the number from the text
                                                // before '.', as the matching does.
                                                AgregarLog(Textos[0] + fileIni.GetValue("Alarmas", y) + Textos[1] +
                                                         Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) +
                                                                         Textos[12] +
                                                        ((NumericUpDown)x).Minimum + Textos[3] + ((NumericUpDown)x).Maximum + Textos[4] + "\n",
                                                                                             System.Drawing.Color.Red);
                                            }
                                        }
                                    }
                                } //if NumericUpDown
                            }
                        } //if GrupBox 
                    }

                    // The second alarm tab is read from the same "Alarmas" section. Its failures
                    // share the flag with the first tab, so one summary covers both.
                    foreach (Control z in tab_alarmas2.Controls)
                    {
                        if (z is GroupBox)
                        {
                            foreach (Control x in z.Controls)
                            {
                                if (x is ComboBox)
                                {
                                    foreach (string y in keys)
                                    {
                                        if (x.Name == "alarma" + Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) && (Convert.ToByte(x.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                        {	//Recorremos todos los controles de la tab Alarmas2 y comparamos su nombre
                                            //con el identificador del parámetro para decidir si almacenar la informacion o no

                                            if (((ComboBox)x).Items.IndexOf(fileIni.GetValue("Alarmas", y)) >= 0)
                                            {
                                                ((ComboBox)x).SelectedIndex = ((ComboBox)x).Items.IndexOf(fileIni.GetValue("Alarmas", y));
                                            }
                                            else
                                            {
                                                Flag_Fuera_de_Rango = true;
                                                AgregarLog(Textos[7] + fileIni.GetValue("Alarmas", y) + Textos[8] +
                                                                        Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) +
                                                                    Textos[11] + "\n", System.Drawing.Color.Red);
                                            }
                                        }
                                    }
                                } //if ComboBox 
                                else if (x is NumericUpDown)
                                {
                                    foreach (string y in keys)
                                    {
                                        if (x.Name == "alarma" + Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) && (Convert.ToByte(x.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                        {	//Recorremos todos los controles de la tab Alarmas2 y comparamos su nombre
                                            //con el identificador del parámetro para decidir si almacenar la informacion o no

                                            if ((Convert.ToDecimal(fileIni.GetValue("Alarmas", y)) >=
                                                ((NumericUpDown)x).Minimum) &&
                                                   (Convert.ToDecimal(fileIni.GetValue("Alarmas", y)) <=
                                                ((NumericUpDown)x).Maximum))	//Comprobamos si el valor leido es válido
                                            {
                                                ((NumericUpDown)x).Value = Convert.ToDecimal(fileIni.GetValue("Alarmas", y));
                                            }
                                            else
                                            {
                                                Flag_Fuera_de_Rango = true;
                                                AgregarLog(Textos[0] + fileIni.GetValue("Alarmas", y) + Textos[1] +
                                                                         Convert.ToDecimal(y.Substring(0, y.IndexOf('.'))) +
                                                                         Textos[12] +
                                                        ((NumericUpDown)x).Minimum + Textos[3] + ((NumericUpDown)x).Maximum + Textos[4] + "\n",
                                                                                            System.Drawing.Color.Red);
                                            }
                                        }
                                    }
                                } //if NumericUpDown
                            }
                        }
                    }
                    if (Flag_Fuera_de_Rango == false)
                    {
                        AgregarLog(Textos[13] + "\n", System.Drawing.Color.Black);
                    }
                } // if != null

                //*********************************************  Ptab UMBRALES:  *****************************************
                Flag_Fuera_de_Rango = false;
                if (keys != null)
                    keys.Initialize();
                keys = fileIni.GetKeys("Umbrales");
                if ((keys != null) && (keys.Length > 0))
                {
                    foreach (Control x in tb_Umbrales.Controls)
                    {
                        if (x is ComboBox)
                        {
                            foreach (string y in keys)
                            {
                                // As in Tiempos, the Tag check follows validation, so out-of-range
                                // values are logged even for disabled threshold controls.
                                if (x.Name == "umbrales" + Convert.ToDecimal(y.Substring(0, 2)))	//Queremos coger los valores únicamente de esos parámetros
                                {	//Recorremos todos los controles de la tabcontrol Umbrales y comparamos su nombre
                                    //con el identificador del parámetro para decidir si almacenar la informacion o no

                                    if (((ComboBox)x).Items.IndexOf(fileIni.GetValue("Umbrales", y)) >= 0)
                                    {
                                        if (Convert.ToByte(x.Tag) > 0)
                                        {
                                            ((ComboBox)x).SelectedIndex = ((ComboBox)x).Items.IndexOf(fileIni.GetValue("Umbrales", y));
                                        }
                                    }
                                    else
                                    {
                                        Flag_Fuera_de_Rango = true;
                                        AgregarLog(Textos[7] + fileIni.GetValue("Umbrales", y) + Textos[8] +
                                                                Convert.ToDecimal(y.Substring(0, 2)) +
                                                            Textos[14] + "\n", System.Drawing.Color.Red);
                                    }
                                }
                            }
                        } //if ComboBox 
                        else if (x is NumericUpDown)
                        {
                            foreach (string y in keys)
                            {
                                if (x.Name == "umbrales" + Convert.ToDecimal(y.Substring(0, 2)))	//Queremos coger los valores únicamente de esos parámetros
                                {	//Recorremos todos los controles de la tabcontrol Umbrales y comparamos su nombre
                                    //con el identificador del parámetro para decidir si almacenar la informacion o no

                                    if ((Convert.ToDecimal(fileIni.GetValue("Umbrales", y)) >=
                                        ((NumericUpDown)x).Minimum) &&
                                           (Convert.ToDecimal(fileIni.GetValue("Umbrales", y)) <=
                                        ((NumericUpDown)x).Maximum))	//Comprobamos si el valor leido es válido
                                    {
                                        if (Convert.ToByte(x.Tag) > 0)
                                        {
                                            ((NumericUpDown)x).Value = Convert.ToDecimal(fileIni.GetValue("Umbrales", y));
                                        }
                                    }
                                    else
                                    {
                                        Flag_Fuera_de_Rango = true;
                                        AgregarLog(Textos[0] + fileIni.GetValue("Umbrales", y) + Textos[1] +
                                                                Convert.ToDecimal(y.Substring(0, 2)) +
                                                                Textos[15] +
                                                ((NumericUpDown)x).Minimum + Textos[3] + ((NumericUpDown)x).Maximum + Textos[4] + "\n",
                                                                                        System.Drawing.Color.Red);
                                    }
                                }
                            }
                        } //if NumericUpDown
                    }
                    if (Flag_Fuera_de_Rango == false)
                    {
                        AgregarLog(Textos[16] + "\n", System.Drawing.Color.Black);
                    }
                }

                //*********************************************  Ptab ENT/SAL:  *****************************************
                Flag_Fuera_de_Rango = false;
                if (keys != null)
                    keys.Initialize();
                keys = fileIni.GetKeys("Ent/Sal");
                if ((keys != null) && (keys.Length > 0))
                {
                    // Only combo boxes inside group boxes on the I/O tab are filled. Other control
                    // types and controls placed directly on the tab are ignored.
                    foreach (Control z in tb_ES.Controls)
                    {
                        if (z is GroupBox)
                        {
                            foreach (Control x in z.Controls)
                            {
                                if (x is ComboBox)
                                {
                                    foreach (string y in keys)
                                    {
                                        if (x.Name == "EntSal" + Convert.ToDecimal(y.Substring(0, 2)))	//Queremos coger los valores únicamente de esos parámetros
                                        {	//Recorremos todos los controles de la tabcontrol Ent/Sal y comparamos su nombre
                                            //con el identificador del parámetro para decidir si almacenar la informacion o no

                                            if (((ComboBox)x).Items.IndexOf(fileIni.GetValue("Ent/Sal", y)) >= 0)
                                            {
                                                if (Convert.ToByte(x.Tag) > 0)
                                                {
                                                    ((ComboBox)x).SelectedIndex = ((ComboBox)x).Items.IndexOf(fileIni.GetValue("Ent/Sal", y));
                                                }
                                            }
                                            else
                                            {
                                                Flag_Fuera_de_Rango = true;
                                                AgregarLog(Textos[7] + fileIni.GetValue("Ent/Sal", y) + Textos[8] +
                                                                        Convert.ToDecimal(y.Substring(0, 2)) +
                                                           Textos[17] + "\n", System.Drawing.Color.Red);
                                            }
                                        }
                                    }
                                } //if ComboBox 
                            }
                        }
                    }
                    if (Flag_Fuera_de_Rango == false)
                    {
                        AgregarLog(Textos[18] + "\n", System.Drawing.Color.Black);
                    }
                }

                //***************************************  Ptab CONTADORES:  *********************************************
                Flag_Fuera_de_Rango = false;
                if (keys != null)
                    keys.Initialize();
                keys = fileIni.GetKeys("Contadores");
                if ((keys != null) && (keys.Length > 0))
                {
                    foreach (Control x in tb_Contadores.Controls)
                    {
                        if (x is MaskedTextBox)
                        {
                            foreach (string y in keys)
                            {
                                // Counter values are copied without validation, so Textos[19] is
                                // always logged when the section has keys.
                                if (x.Name == "contador" + Convert.ToDecimal(y.Substring(0, 2)) && (Convert.ToByte(x.Tag) > 0))	//Queremos coger los valores únicamente de esos parámetros
                                {	//Recorremos todos los controles de la tabcontrol Contadores y comparamos su nombre
                                    //con el identificador del parámetro para decidir si almacenar la informacion o no
                                    ((MaskedTextBox)x).Text = fileIni.GetValue("Contadores", y);
                                }
                            }
                        }
                    }

                    AgregarLog(Textos[19] + "\n", System.Drawing.Color.Black);
                }

                // The telesignal tab and progress bar are reset only when the bar is exactly at
                // 120.
                if (progressBar1.Value == 120)
                {
                    tbC_TeleSeñal.SelectedIndex = 0;
                    progressBar1.Value = 0;
                }

                // These thresholds are set from the dialog's reference data after the INI pass, so
                // they overwrite any INI values for the same controls. Fases is used directly as
                // the combo index.
                umbrales1.SelectedIndex = m.datref.Fases;
                // The thresholds are set to ±10% of nominal, for example 230 V gives 253 and 207,
                // and 50 Hz gives 55 and 45. NumericUpDown.Value throws if a result falls outside
                // the control's Minimum/Maximum, and these values are not range-checked the way
                // the INI ones are.
                umbrales2.Value = Convert.ToDecimal((double)m.datref.Tension + (double)m.datref.Tension * 0.1);
                umbrales3.Value = Convert.ToDecimal((double)m.datref.Tension - (double)m.datref.Tension * 0.1);
                umbrales5.Value = Convert.ToDecimal((double)m.datref.Frec + (double)m.datref.Frec * 0.1);
                umbrales6.Value = Convert.ToDecimal((double)m.datref.Frec - (double)m.datref.Frec * 0.1);
                umbrales13.Value = Convert.ToDecimal((double)m.datref.Tension + (double)m.datref.Tension * 0.1);
                umbrales14.Value = Convert.ToDecimal((double)m.datref.Tension - (double)m.datref.Tension * 0.1);
                umbrales15.Value = Convert.ToDecimal((double)m.datref.Frec + (double)m.datref.Frec * 0.1);
                umbrales16.Value = Convert.ToDecimal((double)m.datref.Frec - (double)m.datref.Frec * 0.1);
            }
            else
            {
                MessageBox.Show(Textos[20], Textos[21], MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand);
            }

            m.Dispose();
        }


        private void button13_Click(object sender, EventArgs e)
        {
        }
        
        private void btn_pass_Click(object sender, EventArgs e)
        {
            string passEntry = tb_pass.Text;

            int id = 0x010002B0;
            byte[] pass = new byte[4];
            bool res = false;

            // The password frame ID depends on which list holds controllers. With no group entries
            // and at least one switching entry, ID 0x010004B0 replaces the default 0x010002B0. In
            // every other case, including both lists empty, the default ID is kept.
            if ((ListGrupo.Count == 0) && (ListConmutacion.Count > 0))
            {// Generador
                id = 0x010004B0;
            }
                try
                {
                    // Each character of the password is turned into its digit by subtracting '0',
                    // so "1234" becomes bytes 1,2,3,4. A password that is not four digits
                    // (shorter, longer or with another character) lands in the catch.
                    pass[0] = (byte)(passEntry[0] - '0');
                    pass[1] = (byte)(passEntry[1] - '0');
                    pass[2] = (byte)(passEntry[2] - '0');
                    pass[3] = (byte)(passEntry[3] - '0');
                    if (passEntry.Length != 4 || pass[0] > 9 || pass[1] > 9 || pass[2] > 9 || pass[3] > 9)
                        throw new FormatException();
                }
                catch (Exception)
                {
                    MessageBox.Show(Textos[22], Textos[23], MessageBoxButtons.OK,
                                            MessageBoxIcon.Asterisk);
                    tb_pass.Clear();
                    res = true;
                }
            
              // res is set only by the catch, so the frame is sent only when all four characters
              // could be read. The message length is 4, matching the size of pass.
              if(!res)
                  cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, pass, 4);
        }
    }
}
