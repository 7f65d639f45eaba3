/*
 * Loads a saved configuration file into the form when button12 is clicked. The user picks an .ini
 * file, its folder is remembered in config.ini beside the executable, and its name without
 * extension goes to tb_nserie. The file's sections are then copied into the controls of the
 * matching tabs in a fixed order. For each section, the code walks a tab's controls, and the
 * controls inside its GroupBoxes, matching each control name against a prefix plus the number at
 * the start of each key. Numeric values are range-checked against each NumericUpDown, and most
 * ComboBox texts must already be items; anything else is reported in red through AgregarLog while
 * the control keeps its value. Flags such as hay_2Zero, hay_nparam2z, hay_J1939, hay_PnAnunc,
 * hay_TeleSeñal and haySelector decide which sections run, and the handler also updates shared
 * form state such as PLeidosTemp, hay_CSensor, nomProg, mod_nomProg, act_nomProg and progressBar1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace Configurador_Valralin
{
    public partial class PPal : System.Windows.Forms.Form
    {
        /// <summary>
        /// Everything runs inside this one handler, and only the TeleSeñal block has its own
        /// try/catch. A FormatException from Convert.ToDecimal or Convert.ToByte on a malformed key
        /// or value therefore ends the load part way. Sections handled before that point keep the
        /// values they already set, and later sections are not read.
        /// </summary>
        private void button12_Click_2(object sender, EventArgs e){
            // errorParseo is cleared again before each section and only decides whether that
            // section's black summary line is written. It never stops later sections or undoes
            // values already assigned.
            bool errorParseo = false;
            string readFile;
            // config.ini in the startup folder keeps the last used folder under Dirs/Cargar. It is
            // read here so the dialog opens there, and it is rewritten below once a file is
            // chosen.
            IniStructure iniData = IniStructure.ReadIni(Application.StartupPath + "\\config.ini");
            openFileDialog1.InitialDirectory = iniData.GetValue("Dirs", "Cargar");
            openFileDialog1.Filter = "ini files (*.ini)|*.ini";
            openFileDialog1.FilterIndex = 1;
            // RestoreDirectory puts the process's current directory back after the dialog closes,
            // so browsing to another folder does not shift later relative paths.
            openFileDialog1.RestoreDirectory = true;
            // Clearing FileName stops the previously chosen name from being offered again in the
            // dialog.
            openFileDialog1.FileName = "";
            // When the dialog is cancelled nothing else runs: config.ini, tb_nserie and every
            // control stay exactly as they were.
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if ((readFile = openFileDialog1.FileName) != null)
                {
                    // Stores the folder with its trailing separator (\ or /). For example "C:\cfg\A12.ini"
                    // stores "C:\cfg\".
                    iniData.ModifyValue("Dirs", "Cargar", openFileDialog1.FileName.Substring(0, openFileDialog1.FileName.LastIndexOfAny("\\/".ToCharArray()) + 1));
                    // The remembered folder is written back before the chosen file is parsed, so
                    // it is kept even if reading the sections later throws.
                    IniStructure.WriteIni(iniData, Application.StartupPath + "\\config.ini");
                    // Splitting on both kinds of separator leaves the bare file name as the last
                    // element: "C:\cfg\A12.ini" gives "A12.ini".
                    string[] filename = openFileDialog1.FileName.Split('\\', '/');
                    // Remove at the first dot keeps only the text before it, so "A12.ini" gives
                    // "A12" and "A.12.ini" gives "A". With no dot, IndexOf returns -1 and Remove
                    // throws ArgumentOutOfRangeException.
                    tb_nserie.Text = filename[filename.Length - 1].Remove(filename[filename.Length - 1].IndexOf('.'));

                    tabControl1.Focus();
                    // The chosen file goes into its own IniStructure, iniFile, while iniData stays
                    // bound to config.ini. Every section below reads only from iniFile.
                    IniStructure iniFile = IniStructure.ReadIni(readFile);
                    //Tiempos
                    string[] claves = new string[256];
                    // The Tiempos section is processed only when GetKeys returns a non-null,
                    // non-empty array; otherwise tb_Tiempos keeps its current values and no
                    // summary is written.
                    claves = iniFile.GetKeys("Tiempos");
                    if (claves != null && claves.Length > 0)
                    {

                        // Each control is compared with every key, so the work is controls × keys.
                        // The first two characters of a key are read as a number, so "05. xxx"
                        // becomes 5 and matches "tiempos5". The leading zero disappears, and a key
                        // whose first two characters are not numeric makes Convert.ToDecimal throw
                        // FormatException.
                        foreach (Control c in tb_Tiempos.Controls)
                        {
                            foreach (string clave in claves)
                            {
                                // A control whose name matches is cast to NumericUpDown, so every
                                // control on tb_Tiempos named tiempos<n> must be one, or the cast
                                // throws InvalidCastException.
                                if (c.Name == "tiempos" + Convert.ToDecimal(clave.Substring(0, 2)))
                                { // Valores tiempo
                                    // The value is checked against Minimum and Maximum before it
                                    // is assigned, because NumericUpDown.Value throws
                                    // ArgumentOutOfRangeException outside that range. For example,
                                    // 250 against a Maximum of 200 is logged and the control keeps
                                    // its old value.
                                    if (Convert.ToDecimal(iniFile.GetValue("Tiempos", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("Tiempos", clave)) <= ((NumericUpDown)c).Maximum)
                                        ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("Tiempos", clave));
                                    else
                                    {
                                        errorParseo = true;
                                        // The red message is assembled from Textos[0] to
                                        // Textos[4], with the rejected text, the key number, the
                                        // control's Minimum and its Maximum placed between them.
                                        AgregarLog(Textos[0] + iniFile.GetValue("Tiempos", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[2] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                    }
                                }
                            }
                        }
                        // The Tiempos summary is written only when no Tiempos value was rejected.
                        if (!errorParseo)
                            AgregarLog(Textos[5] + "\n", Color.Black);
                        // Only the Tiempos tab is switched to a bold font after a load, whatever
                        // happened to its individual values.
                        tb_Tiempos.Font = new Font(tb_Tiempos.Font, FontStyle.Bold);
                    }


                    //Medidas
                    errorParseo = false;
                    if (claves != null) claves.Initialize();
                    // claves is reused for every section, and each GetKeys call replaces the array
                    // held from the previous section.
                    claves = iniFile.GetKeys("Medidas");
                    if (claves != null && claves.Length > 0)
                    {

                        // Medidas boxes sit either directly on the tab or one level down inside a
                        // GroupBox. Both places are searched with the same rule: "mTb_Medidas"
                        // plus the number read from the key's first two characters.
                        foreach (Control c in tb_Medidas.Controls)
                        {
                            if (c is MaskedTextBox)
                            {
                                // Medidas texts are assigned exactly as read, with no range or
                                // item check, so this section never sets errorParseo.
                                foreach (string clave in claves)
                                {
                                    if (c.Name == "mTb_Medidas" + Convert.ToDecimal(clave.Substring(0, 2)))
                                        ((MaskedTextBox)c).Text = iniFile.GetValue("Medidas", clave); // Valores medidas
                                }
                            }
                            else if (c is GroupBox)
                            {
                                foreach (Control g in c.Controls)
                                {
                                    foreach (string clave in claves)
                                    {
                                        // Any control inside a GroupBox whose name matches is cast
                                        // to MaskedTextBox, so matching names there must belong to
                                        // MaskedTextBoxes.
                                        if (g.Name == "mTb_Medidas" + Convert.ToDecimal(clave.Substring(0, 2)))
                                            ((MaskedTextBox)g).Text = iniFile.GetValue("Medidas", clave); // Valores medidas
                                    }
                                }
                            }
                        }
                        // Because Medidas never records a rejection, this summary is written
                        // whenever the section has at least one key.
                        AgregarLog(Textos[6] + "\n", Color.Black);
                    }

                    // Regulaciones
                    errorParseo = false;
                    if (claves != null) claves.Initialize();
                    claves = iniFile.GetKeys("Regulaciones");
                    if (claves != null && claves.Length > 0)
                    {

                        // Regulaciones mixes MaskedTextBoxes, which take the text as it is, with
                        // ComboBoxes, which take it only when it is one of their items. Both kinds
                        // are named "regul" plus the two-character key number.
                        foreach (Control c in tb_Regulaciones.Controls)
                        {
                            if (c is MaskedTextBox)
                            {
                                foreach (string clave in claves)
                                {
                                    if (c.Name == "regul" + Convert.ToDecimal(clave.Substring(0, 2)))
                                        ((MaskedTextBox)c).Text = iniFile.GetValue("Regulaciones", clave); // Valores regulaciones
                                }
                            }
                            else if (c is ComboBox)
                            {
                                foreach (string clave in claves)
                                {
                                    if (c.Name == "regul" + Convert.ToDecimal(clave.Substring(0, 2)))
                                    {
                                        // Items.IndexOf returns -1 when the text is not an item.
                                        // SelectedIndex is set only for an index of 0 or more, so
                                        // an unknown text never clears the current selection.
                                        if (((ComboBox)c).Items.IndexOf(iniFile.GetValue("Regulaciones", clave)) >= 0)
                                            ((ComboBox)c).SelectedIndex = ((ComboBox)c).Items.IndexOf(iniFile.GetValue("Regulaciones", clave)); // Valores regulaciones
                                        else if (c.Name == "regul29")
                                        {
                                            // Only regul29 has a fallback, and only for texts
                                            // missing from its items: two specific literal texts
                                            // are mapped to indexes 0 and 1. Any other text is
                                            // rejected like it is for the other Regulaciones
                                            // ComboBoxes.
                                            if (iniFile.GetValue("Regulaciones", clave) == "VDO")
                                                ((ComboBox)c).SelectedIndex = 0;
                                            else if (iniFile.GetValue("Regulaciones", clave) == "SCANIA")
                                                ((ComboBox)c).SelectedIndex = 1;
                                            else
                                            {
                                                errorParseo = true;
                                                // Textos[7] and Textos[8] frame the rejected text
                                                // and key number, and Textos[9] closes the message.
                                                // The same [7]/[8] pair is reused by later sections,
                                                // each with its own closing text.
                                                AgregarLog(Textos[7] + iniFile.GetValue("Regulaciones", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[9] + "\n", Color.Red);
                                            }
                                        }
                                        else
                                        {
                                            errorParseo = true;
                                            AgregarLog(Textos[7] + iniFile.GetValue("Regulaciones", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[9] + "\n", Color.Red);
                                        }
                                    }
                                }
                            }
                        }
                        // This summary is suppressed if any Regulaciones ComboBox, regul29
                        // included, rejected its text.
                        if (!errorParseo)
                            AgregarLog(Textos[10] + "\n", Color.Black);
                    }
                    
                    //Alarmas
                    errorParseo = false;
                    if (claves != null) claves.Initialize();
                    claves = iniFile.GetKeys("Alarmas");
                    if (claves != null && claves.Length > 0)
                    {
                        // Alarm keys take their number from the text before the first dot rather
                        // than from two fixed characters. So "7.xxx" gives "alarma7" and "105.xxx"
                        // gives "alarma105". A key with no dot makes IndexOf return -1, and
                        // Substring then throws.
                        foreach (Control c in tab_alarmas1.Controls)
                        {
                            // Only controls inside GroupBoxes are searched on this page. An alarm
                            // control placed directly on the tab page is not reached.
                            if (c is GroupBox)
                            {
                                foreach (Control cb in c.Controls)
                                {
                                    if (cb is ComboBox)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                // The ComboBox rule is the same as in Regulaciones:
                                                // the text is selected only if it is already an
                                                // item, otherwise it is logged and the selection is
                                                // left alone.
                                                if (((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)) >= 0)
                                                    ((ComboBox)cb).SelectedIndex = ((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    // The log shows the alarm number as the matching
                                                    // reads it, the text before the first dot.
                                                    AgregarLog(Textos[7] + iniFile.GetValue("Alarmas", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[11] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                    else if (cb is NumericUpDown)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                // This is the same Minimum/Maximum guard as for
                                                // Tiempos, because an out-of-range Value would
                                                // throw. In the message, Textos[12] takes the place
                                                // of the Tiempos text Textos[2].
                                                if (Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) >= ((NumericUpDown)cb).Minimum && Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) <= ((NumericUpDown)cb).Maximum)
                                                    ((NumericUpDown)cb).Value = Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    AgregarLog(Textos[0] + iniFile.GetValue("Alarmas", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[12] + ((NumericUpDown)cb).Minimum + Textos[3] + ((NumericUpDown)cb).Maximum + Textos[4] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // tab_alarmas2 is searched with the same rules and the same key array. A
                        // key fills whichever alarm page holds the control with its name.
                        foreach (Control c in tab_alarmas2.Controls)
                        {
                            if (c is GroupBox)
                            {
                                foreach (Control cb in c.Controls)
                                {
                                    if (cb is ComboBox)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                if (((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)) >= 0)
                                                    ((ComboBox)cb).SelectedIndex = ((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    AgregarLog(Textos[7] + iniFile.GetValue("Alarmas", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[11] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                    else if (cb is NumericUpDown)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                if (Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) >= ((NumericUpDown)cb).Minimum && Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) <= ((NumericUpDown)cb).Maximum)
                                                    ((NumericUpDown)cb).Value = Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    AgregarLog(Textos[0] + iniFile.GetValue("Alarmas", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[12] + ((NumericUpDown)cb).Minimum + Textos[3] + ((NumericUpDown)cb).Maximum + Textos[4] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // tab_alarmas3 follows the same matching, range and item rules as the
                        // first two alarm pages.
                        foreach (Control c in tab_alarmas3.Controls)
                        {
                            if (c is GroupBox)
                            {
                                foreach (Control cb in c.Controls)
                                {
                                    if (cb is ComboBox)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                if (((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)) >= 0)
                                                    ((ComboBox)cb).SelectedIndex = ((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    AgregarLog(Textos[7] + iniFile.GetValue("Alarmas", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[11] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                    else if (cb is NumericUpDown)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                if (Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) >= ((NumericUpDown)cb).Minimum && Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) <= ((NumericUpDown)cb).Maximum)
                                                    ((NumericUpDown)cb).Value = Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    AgregarLog(Textos[0] + iniFile.GetValue("Alarmas", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[12] + ((NumericUpDown)cb).Minimum + Textos[3] + ((NumericUpDown)cb).Maximum + Textos[4] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Alarm controls on tp_AlProg are matched with the same "alarma" plus
                        // number-before-dot rule.
                        foreach (Control c in tp_AlProg.Controls)
                        {
                            if (c is GroupBox)
                            {
                                foreach (Control cb in c.Controls)
                                {
                                    if (cb is ComboBox)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                if (((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)) >= 0)
                                                    ((ComboBox)cb).SelectedIndex = ((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    AgregarLog(Textos[7] + iniFile.GetValue("Alarmas", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 3)) + Textos[11] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                    else if (cb is NumericUpDown)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                            {
                                                if (Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) >= ((NumericUpDown)cb).Minimum && Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) <= ((NumericUpDown)cb).Maximum)
                                                    ((NumericUpDown)cb).Value = Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                else
                                                {
                                                    errorParseo = true;
                                                    AgregarLog(Textos[0] + iniFile.GetValue("Alarmas", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[12] + ((NumericUpDown)cb).Minimum + Textos[3] + ((NumericUpDown)cb).Maximum + Textos[4] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Alarm controls on tb_2Zero are filled only when hay_2Zero is set.
                        // Without it, keys that name those controls find no match and are skipped
                        // without a message.
                        if (hay_2Zero)
                        {
                            foreach (Control c in tb_2Zero.Controls)
                            {
                                if (c is GroupBox)
                                {
                                    foreach (Control cb in c.Controls)
                                    {
                                        if (cb is ComboBox)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                                {
                                                    if (((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)) >= 0)
                                                        ((ComboBox)cb).SelectedIndex = ((ComboBox)cb).Items.IndexOf(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[7] + iniFile.GetValue("Alarmas", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 3)) + Textos[11] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                        else if (cb is NumericUpDown)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (cb.Name == "alarma" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                                {
                                                    if (Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) >= ((NumericUpDown)cb).Minimum && Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)) <= ((NumericUpDown)cb).Maximum)
                                                        ((NumericUpDown)cb).Value = Convert.ToDecimal(iniFile.GetValue("Alarmas", clave)); // Valores Alarmas
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[0] + iniFile.GetValue("Alarmas", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))) + Textos[12] + ((NumericUpDown)cb).Minimum + Textos[3] + ((NumericUpDown)cb).Maximum + Textos[4] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        
                        // One summary covers every alarm page, so a rejection on any page
                        // suppresses it.
                        if (!errorParseo)
                            AgregarLog(Textos[13] + "\n", Color.Black);
                    }

                    // Umbrales
                    errorParseo = false;
                    if (claves != null) claves.Initialize();
                    claves = iniFile.GetKeys("Umbrales");
                    if (claves != null && claves.Length > 0)
                    {
                        // Umbrales mixes ComboBoxes and NumericUpDowns on tb_Umbrales, both named
                        // "umbrales" plus the two-character key number. Controls inside GroupBoxes
                        // are not searched here.
                        foreach (Control c in tb_Umbrales.Controls)
                        {
                            if (c is ComboBox)
                            {
                                foreach (string clave in claves)
                                {
                                    if (c.Name == "umbrales" + Convert.ToDecimal(clave.Substring(0, 2)))
                                    {
                                        // Unknown texts are logged with Textos[14] as the closing
                                        // part, and the ComboBox keeps its selection.
                                        if (((ComboBox)c).Items.IndexOf(iniFile.GetValue("Umbrales", clave)) >= 0)
                                            ((ComboBox)c).SelectedIndex = ((ComboBox)c).Items.IndexOf(iniFile.GetValue("Umbrales", clave)); // Valores Umbrales
                                        else
                                        {
                                            errorParseo = true;
                                            AgregarLog(Textos[7] + iniFile.GetValue("Umbrales", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[14] + "\n", Color.Red);
                                        }
                                    }
                                }
                            }
                            else if (c is NumericUpDown)
                            {
                                foreach (string clave in claves)
                                {
                                    if (c.Name == "umbrales" + Convert.ToDecimal(clave.Substring(0, 2)))
                                    {
                                        // This is the range guard again, because an out-of-range
                                        // Value would throw; the message uses Textos[15].
                                        if (Convert.ToDecimal(iniFile.GetValue("Umbrales", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("Umbrales", clave)) <= ((NumericUpDown)c).Maximum)
                                            ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("Umbrales", clave)); // Valores Umbrales
                                        else
                                        {
                                            errorParseo = true;
                                            AgregarLog(Textos[0] + iniFile.GetValue("Umbrales", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[15] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                        }
                                    }
                                }

                            }
                        }
                        // The Umbrales summary is written only when neither a ComboBox nor a
                        // NumericUpDown rejected a value.
                        if (!errorParseo)
                            AgregarLog(Textos[16] + "\n", Color.Black);
                    }


                    //Ents/Sals
                    errorParseo = false;
                    if (claves != null) claves.Initialize();
                    claves = iniFile.GetKeys("Ent/Sal");
                    if (claves != null && claves.Length > 0)
                    {
                        // Ent/Sal ComboBoxes are looked for only inside the GroupBoxes of tb_ES,
                        // and are named "EntSal" plus the two-character key number.
                        foreach (Control c in tb_ES.Controls)
                        {
                            if (c is GroupBox)
                            {
                                foreach (Control g in c.Controls)
                                {
                                    if (g is ComboBox)
                                    {
                                        foreach (string clave in claves)
                                        {
                                            if (g.Name == "EntSal" + Convert.ToDecimal(clave.Substring(0, 2)))
                                            {
                                                if (((ComboBox)g).Items.IndexOf(iniFile.GetValue("Ent/Sal", clave)) >= 0)
                                                    ((ComboBox)g).SelectedIndex = ((ComboBox)g).Items.IndexOf(iniFile.GetValue("Ent/Sal", clave)); // Valores Ents/Sals
                                                else
                                                {
                                                    errorParseo = true;
                                                    // Textos[17] closes the message for an Ent/Sal text
                                                    // that is not among the ComboBox's items.
                                                    AgregarLog(Textos[7] + iniFile.GetValue("Ent/Sal", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[17] + "\n", Color.Red);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (!errorParseo)
                            AgregarLog(Textos[18] + "\n", Color.Black);
                    }
                    errorParseo = false;
                    // The 2ºCero section is read only when hay_2Zero is set, and only controls
                    // inside GroupBoxes on tb_2Zero are searched. Its ComboBoxes use the same
                    // "EntSal" prefix as tb_ES.
                    if (hay_2Zero){
                        if (claves != null) claves.Initialize();
                        claves = iniFile.GetKeys("2ºCero");
                        if (claves != null && claves.Length > 0){
                            foreach (Control c in tb_2Zero.Controls){
                                if (c is GroupBox){
                                    foreach (Control g in c.Controls){
                                        if (g is ComboBox){
                                            foreach (string clave in claves){
                                                if (g.Name == "EntSal" + Convert.ToDecimal(clave.Substring(0, 2))){
                                                    // The ComboBoxes here follow the same rule as
                                                    // Ent/Sal: the text is selected when it is an item,
                                                    // otherwise it is logged with Textos[17].
                                                    if (((ComboBox)g).Items.IndexOf(iniFile.GetValue("2ºCero", clave)) >= 0)
                                                        ((ComboBox)g).SelectedIndex = ((ComboBox)g).Items.IndexOf(iniFile.GetValue("2ºCero", clave));
                                                    else{
                                                        errorParseo = true;
                                                        AgregarLog(Textos[7] + iniFile.GetValue("2ºCero", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[17] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                        else if (g is NumericUpDown){
                                            foreach (string clave in claves){
                                                // NumericUpDowns on tb_2Zero are named "SegZ" plus
                                                // the text before the key's first dot, while the
                                                // ComboBoxes above use its first two characters.
                                                if (g.Name == "SegZ" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.')))){
                                                        if (Convert.ToDecimal(iniFile.GetValue("2ºCero", clave)) >= ((NumericUpDown)g).Minimum && Convert.ToDecimal(iniFile.GetValue("2ºCero", clave)) <= ((NumericUpDown)g).Maximum)
                                                            ((NumericUpDown)g).Value = Convert.ToDecimal(iniFile.GetValue("2ºCero", clave));
                                                        else{
                                                            errorParseo = true;
                                                            AgregarLog(Textos[0] + iniFile.GetValue("2ºCero", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[123] + ((NumericUpDown)g).Minimum + Textos[3] + ((NumericUpDown)g).Maximum + Textos[4] + "\n", Color.Red);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        // This summary sits inside the hay_2Zero block but outside the key check.
                        // It is written whenever hay_2Zero is set and nothing was rejected,
                        // including when the section has no keys.
                        if (!errorParseo)
                            AgregarLog(Textos[125] + "\n", Color.Black);
                    }

                    errorParseo = false;
                    // Sincronizador is applied only when hay_2Zero is set and ListConmutacion has
                    // at least one entry. Its NumericUpDowns and ComboBoxes on tb_2Zero are named
                    // "Sincr" plus the text before the key's first dot.
                    if (hay_2Zero && ListConmutacion.Count > 0)
                    {
                        if (claves != null) claves.Initialize();
                        claves = iniFile.GetKeys("Sincronizador");
                        if (claves != null && claves.Length > 0)
                        {
                            // 2ºCero
                            foreach (Control c in tb_2Zero.Controls)
                            {
                                if (c is GroupBox)
                                {
                                    foreach (Control g in c.Controls)
                                    {
                                        if (g is NumericUpDown)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (g.Name == "Sincr" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                                {
                                                    // This is the same range guard as the other
                                                    // NumericUpDown sections; rejected values are logged
                                                    // with Textos[130].
                                                    if (Convert.ToDecimal(iniFile.GetValue("Sincronizador", clave)) >= ((NumericUpDown)g).Minimum && Convert.ToDecimal(iniFile.GetValue("Sincronizador", clave)) <= ((NumericUpDown)g).Maximum)
                                                        ((NumericUpDown)g).Value = Convert.ToDecimal(iniFile.GetValue("Sincronizador", clave)); // Valores Sincronizador
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[0] + iniFile.GetValue("Sincronizador", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[130] + ((NumericUpDown)g).Minimum + Textos[3] + ((NumericUpDown)g).Maximum + Textos[4] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                        else if (g is ComboBox)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (g.Name == "Sincr" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                                {
                                                    // A Sincr ComboBox takes only texts that are already
                                                    // items; others are logged with Textos[131] and an
                                                    // extra blank line.
                                                    if (((ComboBox)g).Items.IndexOf(iniFile.GetValue("Sincronizador", clave)) >= 0)
                                                        ((ComboBox)g).SelectedIndex = ((ComboBox)g).Items.IndexOf(iniFile.GetValue("Sincronizador", clave)); // Valores Sincronizador
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[7] + iniFile.GetValue("Sincronizador", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[131] + "\n\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // This is written whenever the Sincronizador conditions hold and nothing
                        // was rejected, even if the section had no keys.
                        if (!errorParseo)
                            AgregarLog(Textos[132] + "\n", Color.Black);
                    }

                    // CSensores
                    errorParseo = false;
                    // CSensores needs hay_nparam2z. The two point counts are set first because
                    // they bound the loops below: only points 1 to count are filled.
                    if (hay_nparam2z) {
                        if (claves != null) claves.Initialize();
                        claves = iniFile.GetKeys("CSensores");
                        if (claves != null && claves.Length > 0)
                        {
                            // The counts are assigned as SelectedItem from the file's NPuntosTemp
                            // and NPuntosPres values. Later code reads them back through
                            // SelectedItem.
                            cb_NPuntos.SelectedItem = iniFile.GetValue("CSensores", "NPuntosTemp");
                            cb_NPuntosP.SelectedItem = iniFile.GetValue("CSensores", "NPuntosPres");

                            foreach (Control c in gb_Temperatura.Controls)
                            {
                                if (c is NumericUpDown)
                                {
                                    // Convert.ToByte of the selected item gives the count, and a
                                    // null item gives 0, so the loop does not run. With a count of
                                    // 3, i runs 1, 2, 3: temp1 to temp3 come from PuntoTemp1 to 3,
                                    // and restemp1 to 3 from PuntoResTemp1 to 3. Keys here are
                                    // compared as whole strings, not by a number prefix.
                                    for (byte i = 1; i < Convert.ToByte(cb_NPuntos.SelectedItem) + 1; i++)
                                    {
                                        if (c.Name == "temp" + i)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (clave == "PuntoTemp" + i)
                                                {
                                                    // Each temperature point gets the Minimum/Maximum
                                                    // guard before Value is set; a rejection is logged
                                                    // with the point number i and Textos[144].
                                                    if (Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) <= ((NumericUpDown)c).Maximum)
                                                        ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("CSensores", clave));
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[0] + iniFile.GetValue("CSensores", clave) + Textos[1] + i + Textos[144] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                        else if (c.Name == "restemp" + i)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (clave == "PuntoResTemp" + i)
                                                {
                                                    if (Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) <= ((NumericUpDown)c).Maximum)
                                                        ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("CSensores", clave));
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[0] + iniFile.GetValue("CSensores", clave) + Textos[1] + i + Textos[144] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Pressure points follow the same pattern on gb_Presion: pres<i> from
                            // PuntoPres<i> and respres<i> from PuntoResPres<i>, for i from 1 to
                            // the cb_NPuntosP count.
                            foreach (Control c in gb_Presion.Controls)
                            {
                                if (c is NumericUpDown)
                                {
                                    for (byte i = 1; i < Convert.ToByte(cb_NPuntosP.SelectedItem) + 1; i++)
                                    {
                                        if (c.Name == "pres" + i)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (clave == "PuntoPres" + i)
                                                {
                                                    if (Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) <= ((NumericUpDown)c).Maximum)
                                                        ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("CSensores", clave));
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[0] + iniFile.GetValue("CSensores", clave) + Textos[1] + i + Textos[144] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                        else if (c.Name == "respres" + i)
                                        {
                                            foreach (string clave in claves)
                                            {
                                                if (clave == "PuntoResPres" + i)
                                                {
                                                    if (Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("CSensores", clave)) <= ((NumericUpDown)c).Maximum)
                                                        ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("CSensores", clave));
                                                    else
                                                    {
                                                        errorParseo = true;
                                                        AgregarLog(Textos[0] + iniFile.GetValue("CSensores", clave) + Textos[1] + i + Textos[144] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            

                            // The CSensores summary is written before the counts are applied, so
                            // it reflects only the point values.
                            if (!errorParseo)
                                AgregarLog(Textos[146] + "\n", Color.Black);

                            errorParseo = false;
                            // A non-zero temperature count is stored in PLeidosTemp, sets
                            // hay_CSensor and repaints pn_GraphTemp. A count of 0 leaves
                            // PLeidosTemp and hay_CSensor as they were.
                            if (Convert.ToByte(cb_NPuntos.SelectedItem) > 0)
                            {
                                PLeidosTemp = Convert.ToByte(cb_NPuntos.SelectedItem);
                                hay_CSensor = true;
                                pn_GraphTemp.Refresh();
                            }
                            // Pressure works the same way: a non-zero count sets PLeidosPres and
                            // hay_CSensor and repaints pn_GraphPres, independently of the
                            // temperature count.
                            if (Convert.ToByte(cb_NPuntosP.SelectedItem) > 0)
                            {
                                PLeidosPres = Convert.ToByte(cb_NPuntosP.SelectedItem);
                                hay_CSensor = true;
                                pn_GraphPres.Refresh();
                            }
                        }
                    }

                    // J1939 is read only when hay_J1939 is set.
                    if (hay_J1939)
                    {
                        if (claves != null) claves.Initialize();
                        claves = iniFile.GetKeys("J1939");
                        if (claves != null && claves.Length > 0)
                        {
                            // J1939_1 is set from the engine-model key before the other J1939
                            // controls are visited. If the text is absent, IndexOf gives -1, which
                            // clears the selection instead of logging. The loop below then meets
                            // the same key again ("01" → 1 → "J1939_1").
                            J1939_1.SelectedIndex = J1939_1.Items.IndexOf(iniFile.GetValue("J1939", "01. Modelo de Motor"));
                            // J1939
                            foreach (Control c in tb_J1939.Controls)
                            {
                                if (c is ComboBox)
                                {
                                    foreach (string clave in claves)
                                    {
                                        // J1939 controls on tb_J1939 are named "J1939_" plus the
                                        // text before the key's first dot. ComboBoxes take known
                                        // items only, and NumericUpDowns are range-checked.
                                        if (c.Name == "J1939_" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                        {
                                            if (((ComboBox)c).Items.IndexOf(iniFile.GetValue("J1939", clave)) >= 0)
                                                ((ComboBox)c).SelectedIndex = ((ComboBox)c).Items.IndexOf(iniFile.GetValue("J1939", clave));
                                            else
                                            {
                                                errorParseo = true;
                                                AgregarLog(Textos[7] + iniFile.GetValue("J1939", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[138] + "\n\n", Color.Red);
                                            }
                                        }
                                    }
                                }
                                else if (c is NumericUpDown)
                                {
                                    foreach (string clave in claves)
                                    {
                                        if (c.Name == "J1939_" + Convert.ToDecimal(clave.Substring(0, clave.IndexOf('.'))))
                                        {
                                            if (Convert.ToDecimal(iniFile.GetValue("J1939", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("J1939", clave)) <= ((NumericUpDown)c).Maximum)
                                                ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("J1939", clave));
                                            else
                                            {
                                                errorParseo = true;
                                                AgregarLog(Textos[0] + iniFile.GetValue("J1939", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[137] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // This is checked after the key block, so with hay_J1939 set the summary
                        // appears even when the J1939 section is empty.
                        if (!errorParseo)
                            AgregarLog(Textos[139] + "\n", Color.Black);
                    }

                    errorParseo = false;
                    // PnAnunc is read only when hay_PnAnunc is set. Here the whole key is the
                    // number, so "3" and "03" both match "cb_PnAnunc3", and any non-numeric key
                    // throws.
                    if (hay_PnAnunc){
                        if (claves != null) claves.Initialize();
                        claves = iniFile.GetKeys("PnAnunc");
                        if (claves != null && claves.Length > 0){
                            foreach (Control c in tb_Panel.Controls){
                                if (c is ComboBox){
                                    foreach (string clave in claves){
                                        if (c.Name == "cb_PnAnunc" + Convert.ToDecimal(clave)){
                                            if (((ComboBox)c).Items.IndexOf(iniFile.GetValue("PnAnunc", clave)) >= 0)
                                                ((ComboBox)c).SelectedIndex = ((ComboBox)c).Items.IndexOf(iniFile.GetValue("PnAnunc", clave));
                                            else{
                                                errorParseo = true;
                                                // Messages for this section take their closing parts
                                                // from TxtAmpl16 instead of Textos.
                                                AgregarLog(Textos[7] + iniFile.GetValue("PnAnunc", clave) + Textos[8] + Convert.ToDecimal(clave) + TxtAmpl16[11] + " " + TxtAmpl16[16] + "\n", Color.Red);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (!errorParseo)
                            AgregarLog(TxtAmpl16[14] + "\n", Color.Black);
                    }

                    // Programables
                    errorParseo = false;
                    if (claves != null) claves.Initialize();
                    // Programables copies names into nomProg without any check or message. Keys
                    // "1" to "3" are always read, and "4" and "5" only with hay_nparam2z.
                    claves = iniFile.GetKeys("Programables");
                    if (claves != null && claves.Length > 0)
                    {
                        // The names are stored as GetValue returns them; the null checks below
                        // decide which mod_nomProg flags are raised.
                        nomProg[0] = iniFile.GetValue("Programables", "1");
                        nomProg[1] = iniFile.GetValue("Programables", "2");
                        nomProg[2] = iniFile.GetValue("Programables", "3");
                        if (hay_nparam2z){
                            nomProg[3] = iniFile.GetValue("Programables", "4");
                            nomProg[4] = iniFile.GetValue("Programables", "5");
                        }

                        // mod_nomProg marks which names were changed, each only when its name was
                        // present in the file. Column 1 is set as well only when ListConmutacion
                        // has entries.
                        if (nomProg[0] != null) mod_nomProg[0, 0] = true;
                        // Row i of mod_nomProg belongs to nomProg[i], so flags for names absent
                        // from the file stay as they were.
                        if (nomProg[1] != null) mod_nomProg[1, 0] = true;
                        if (nomProg[2] != null) mod_nomProg[2, 0] = true;
                        if (hay_nparam2z){
                            if (nomProg[3] != null) mod_nomProg[3, 0] = true;
                            if (nomProg[4] != null) mod_nomProg[4, 0] = true;
                        }

                        if (ListConmutacion.Count > 0){
                            mod_nomProg[0, 1] = true;
                            mod_nomProg[1, 1] = true;
                            mod_nomProg[2, 1] = true;
                            if (hay_nparam2z) {
                                if (nomProg[3] != null) mod_nomProg[3, 1] = true;
                                if (nomProg[4] != null) mod_nomProg[4, 1] = true;
                            }
                        }

                        // act_nomProg is raised whenever the Programables section has any key,
                        // even if none of the named keys was found.
                        act_nomProg = true;

                    }
                    errorParseo = false;

                    if (claves != null) claves.Initialize();
                    // TeleSeñal runs only when hay_TeleSeñal is set, inside a try block, so any
                    // failure here is logged and the later sections still load.
                    if (hay_TeleSeñal)
                    {
                        // TeleSeñal
                        try
                        {
                            // Before the file is read, every child node under the roots of
                            // tv_TeleSeñal is removed and the 12×7 TeleSeñal table is zeroed.
                            // Links from an earlier load therefore do not survive when the new
                            // file lists fewer.
                            for (byte t = 0; t < tv_TeleSeñal.Nodes.Count; t++)
                                tv_TeleSeñal.Nodes[t].Nodes.Clear();
                            for (int k = 0; k < 12; k++)
                            {
                                for (int j = 0; j < 7; j++)
                                {
                                    TeleSeñal[k, j] = 0;
                                }
                            }
                            // A null key array skips the loop but still reaches the tab-change
                            // call below, so the tree and table stay cleared.
                            claves = iniFile.GetKeys("TeleSeñal");
                            string last_ent = "";
                            if (claves != null){
                                foreach (string clave in claves)
                                {
                                    // A key holds an entry name before its first '-' and an output
                                    // name that starts three characters after that dash and ends
                                    // just before the first '_'. For "AB-xyS3_k", the dash is at 2
                                    // and '_' at 7, so ent is "AB" and sal is 7 − 2 − 3 = 2
                                    // characters from index 5, giving "S3". A key without '-' or
                                    // '_' gives a negative index or length and throws.
                                    string ent = clave.Substring(0, clave.IndexOf('-'));
                                    string sal = clave.Substring(clave.IndexOf('-') + 3, clave.IndexOf('_') - 1 - (clave.IndexOf('-') + 2));
                                    // The key's value is the text to look for among the CheckBox
                                    // captions on the output page.
                                    string numero = iniFile.GetValue("TeleSeñal", clave);

                                    // The entry tab whose Text equals ent is selected before its
                                    // output boxes are set; if no tab matches, the selection stays
                                    // where it was.
                                    foreach (TabPage tp in tbC_TeleSeñal.TabPages) {
                                        if (tp.Text == ent){
                                            tbC_TeleSeñal.SelectedTab = tp;
                                            break;
                                        }
                                    }

                                    // On the tb_TSSalidas page named sal, every CheckBox is
                                    // cleared and then only those whose Text equals the value are
                                    // ticked. A later key for the same page therefore replaces the
                                    // earlier tick.
                                    foreach (Control c in tb_TSSalidas.Controls) {
                                        if (c is TabPage && c.Text == sal){
                                            foreach (Control c2 in c.Controls){
                                                if (c2 is CheckBox){
                                                    // ResetCheck is raised only around the clearing, not
                                                    // around the ticking that follows.
                                                    ResetCheck = true;
                                                    ((CheckBox)c2).Checked = false;
                                                    ResetCheck = false;
                                                    if (c2.Text == numero)
                                                        ((CheckBox)c2).Checked = true;
                                                }
                                            }
                                        }
                                    }

                                    // The bar advances 10 for each run of keys with a new entry
                                    // name: entries A, A, B add 20. ProgressBar.Value throws
                                    // ArgumentOutOfRangeException above Maximum, and that
                                    // exception lands in the catch below.
                                    if (ent != last_ent)
                                        progressBar1.Value += 10;
                                    last_ent = ent;
                                }
                            }
                            // Once all keys are applied, the tab-change handler is called
                            // directly, with the tab control as sender and null event args.
                            tbC_TeleSeñal_SelectedIndexChanged(tbC_TeleSeñal, null);
                            
                        }catch (Exception tseñEx) {
                            errorParseo = true;
                            AgregarLog(Textos[98] + tseñEx.ToString() + Textos[99] + "\n", Color.Red);
                        }

                        // Success is reported only when the whole TeleSeñal block finished without
                        // an exception.
                        if(!errorParseo && hay_TeleSeñal)
                            AgregarLog(Textos[100] + "\n", Color.Black);
                    }

                    //Selector
                    errorParseo = false;
                    // Selector is read only when haySelector is set. Both gb_Juego1 and gb_Juego2
                    // are searched with the same keys, and controls are named "selector" plus the
                    // two-character key number.
                    if (haySelector)
                    {
                        if (claves != null) claves.Initialize();
                        claves = iniFile.GetKeys("Selector");
                        if (claves != null && claves.Length > 0)
                        {
                        
                            foreach (Control c in gb_Juego1.Controls)
                            {
                                if (c is ComboBox)
                                {
                                    foreach (string clave in claves)
                                    {
                                        if (c.Name == "selector" + Convert.ToDecimal(clave.Substring(0, 2)))
                                        {
                                            // Selector ComboBoxes accept only existing items;
                                            // other texts are logged with Textos[113].
                                            if (((ComboBox)c).Items.IndexOf(iniFile.GetValue("Selector", clave)) >= 0)
                                                ((ComboBox)c).SelectedIndex = ((ComboBox)c).Items.IndexOf(iniFile.GetValue("Selector", clave));
                                            else
                                            {
                                                errorParseo = true;
                                                AgregarLog(Textos[7] + iniFile.GetValue("Selector", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[113] + "\n", Color.Red);
                                            }
                                        }
                                    }
                                }
                                else if (c is NumericUpDown)
                                {
                                    foreach (string clave in claves)
                                    {
                                        if (c.Name == "selector" + Convert.ToDecimal(clave.Substring(0, 2)))
                                        {
                                            // Selector NumericUpDowns get the usual range guard,
                                            // and rejections are logged with Textos[112].
                                            if (Convert.ToDecimal(iniFile.GetValue("Selector", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("Selector", clave)) <= ((NumericUpDown)c).Maximum)
                                                ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("Selector", clave));
                                            else
                                            {
                                                errorParseo = true;
                                                AgregarLog(Textos[0] + iniFile.GetValue("Selector", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[112] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                            }
                                        }
                                    }
                                }
                            }
                            // gb_Juego2 is searched with exactly the same rules, so a key fills
                            // whichever group holds the control with its name.
                            foreach (Control c in gb_Juego2.Controls)
                            {
                                if (c is ComboBox)
                                {
                                    foreach (string clave in claves)
                                    {
                                        if (c.Name == "selector" + Convert.ToDecimal(clave.Substring(0, 2)))
                                        {
                                            if (((ComboBox)c).Items.IndexOf(iniFile.GetValue("Selector", clave)) >= 0)
                                                ((ComboBox)c).SelectedIndex = ((ComboBox)c).Items.IndexOf(iniFile.GetValue("Selector", clave));
                                            else
                                            {
                                                errorParseo = true;
                                                AgregarLog(Textos[7] + iniFile.GetValue("Selector", clave) + Textos[8] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[113] + "\n", Color.Red);
                                            }
                                        }
                                    }
                                }
                                else if (c is NumericUpDown)
                                {
                                    foreach (string clave in claves)
                                    {
                                        if (c.Name == "selector" + Convert.ToDecimal(clave.Substring(0, 2)))
                                        {
                                            if (Convert.ToDecimal(iniFile.GetValue("Selector", clave)) >= ((NumericUpDown)c).Minimum && Convert.ToDecimal(iniFile.GetValue("Selector", clave)) <= ((NumericUpDown)c).Maximum)
                                                ((NumericUpDown)c).Value = Convert.ToDecimal(iniFile.GetValue("Selector", clave));
                                            else
                                            {
                                                errorParseo = true;
                                                AgregarLog(Textos[0] + iniFile.GetValue("Selector", clave) + Textos[1] + Convert.ToDecimal(clave.Substring(0, 2)) + Textos[112] + ((NumericUpDown)c).Minimum + Textos[3] + ((NumericUpDown)c).Maximum + Textos[4] + "\n", Color.Red);
                                            }
                                        }
                                    }
                                }
                            }
                        
                            // One summary covers both selector groups and is suppressed by a
                            // rejection in either.
                            if (!errorParseo)
                                AgregarLog(Textos[114] + "\n", Color.Black);
                        }
                    }

                    // When the bar stands at exactly 120, for example after twelve entry-name
                    // changes of 10 each, the tab-change handler runs once more and the bar
                    // returns to 0. Any other value leaves the bar as it is.
                    if (progressBar1.Value == 120)
                    {
                        tbC_TeleSeñal_SelectedIndexChanged(tbC_TeleSeñal, null);
                        progressBar1.Value = 0;
                    }
                }
            }
        }
    }
}
