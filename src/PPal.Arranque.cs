/*
 * Startup and language handling for the main configuration form. Load picks a CAN connection mode
 * from FiltroIdents, sends the initial read requests and disables the value boxes, then fills the
 * form's texts from the translation database. cargarIdioma and cambiaTexto walk the control tree
 * to swap captions by control name. CrearBD and insertaRecursivamente do the reverse, writing the
 * current captions to the database. Closing stops the protocol and, when the form was started with
 * identifiers or a modem, launches the program whose path is stored in the registry under
 * "Gestor".
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Media;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.Drawing;
using Microsoft.Win32;

namespace Configurador_Valralin
{
    public partial class PPal : Form
    {   
        /// <summary>
        /// Windows Forms needs a single-threaded apartment on the UI thread; the command-line
        /// arguments go straight to the PPal constructor.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new PPal(args));
        }

        /// <summary>
        /// The order matters here: communication starts first, then the boxes are disabled, then
        /// the language is loaded, and the panel combos are filled last so they copy captions that
        /// are already translated.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {

            #region Preparacion Parametros Iniciales

            // Id and M_ENV_CAN are reused for every request below; byte 0 stays 0x01 until the
            // last message overwrites it with 30.
            int Id;
            int CANInitRet = 0;
            byte[] M_ENV_CAN = new Byte[8];

            gb_ReprogramacionPlacas.Visible = false;
            button14.Visible = false; //  boton leer flash de los sensores
            button15.Visible = false; //  boton escribir flash de los sensores
            btn_Automatico.Visible = false;
            lb_noUsu.Visible = false;
            tb_noUsu.Visible = false;
            

            // Control_CAN gets the form itself, and every send below goes through its L_Hilo_CAN,
            // so this must run before any Enviar_Mensaje_CAN call.
            cc = new Control_CAN(this);

            #endregion


            #region Iniciar Comunicaciones

            // With no entries the default Iniciar_Protocolo overload is used; otherwise the first
            // entry selects TCP, modem or a plain numbered node.
            if (FiltroIdents.Length > 0)
            {
                // The TCP branch reads entries 1 and 2 as the two connection strings, so it needs
                // at least three entries; FiltroIdents is then emptied, so closing the form does
                // not launch the "Gestor" program.
                if (FiltroIdents[0] == "TCP")
                {
                    CANInitRet = cc.Iniciar_Protocolo(ref TipoConexion, Convert.ToString(FiltroIdents[1]), Convert.ToString(FiltroIdents[2]));
                    FiltroIdents = new string[0];
                }
                else
                {
                    // Any first entry other than "TCP" or "Modem" keeps FiltroIdents intact, which
                    // later makes cargarIdioma rebuild the title suffix from FiltroIdents[0] and
                    // makes closing launch the "Gestor" program.
                    if (FiltroIdents[0] != "Modem")
                    {
                        CANInitRet = cc.Iniciar_Protocolo(ref TipoConexion);
                        // "50" gets no " #" suffix; any other value, say "12", turns the title
                        // into "... #12".
                        if (FiltroIdents[0] != "50")
                            this.Text += " #" + FiltroIdents[0];
                    }
                    else
                    {
                        CANInitRet = cc.Iniciar_Protocolo(ref TipoConexion);
                        // With a second entry it is parsed as the modem id; Convert.ToByte throws
                        // for text that is not a number from 0 to 255.
                        if (FiltroIdents.Length > 1)
                        {
                            this.Text += " #" + FiltroIdents[1];
                            IdModem = Convert.ToByte(FiltroIdents[1]);
                            GestorModem = true;

                            // FiltroIdents is emptied in both modem cases, so from here on only
                            // GestorModem marks the modem mode for the title and for closing.
                            FiltroIdents = new string[0];
                            // Solicitar al gestor del modem en el que estamos metido para salir tanto del modem como de la transparencia
                            Id = 0x05000801;
                            byte[] M_ENV_CAN1 = new Byte[8];
                            M_ENV_CAN1[0] = 0x09;
                            M_ENV_CAN1[1] = IdModem;
                            // Two data bytes are sent: 0x09 followed by the modem id.
                            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN1, 2);
                        }
                        else
                        {
                            // Without an id the modem mode is still set, with IdModem 0 and no
                            // title suffix.
                            IdModem = 0;
                            GestorModem = true;
                            FiltroIdents = new string[0];
                        }
                    }
                }                       //else .. if (FiltroIdents[0] == "TCP")
            }
            else CANInitRet = cc.Iniciar_Protocolo(ref TipoConexion);
            // Iniciar_Protocolo signals a missing CAN device with 100; any other value goes on.
            if (CANInitRet == 100) // Error en la inicialiacion CAN: No hay dispositivo... etc.
            {
                MessageBox.Show("Error! No hay ningun dispositivo CAN disponible");
                // CerrarXErrorCAN makes Form1_FormClosing skip Detener_Protocolo and the launch of
                // the "Gestor" program, because nothing was started.
                CerrarXErrorCAN = true;
                Close();
                return;
            }

            // Connection types 2 and 3 get an 8000 ms presence interval; the others keep the
            // interval already set on the timer.
            if (TipoConexion == 2 || TipoConexion == 3) tmr_Presencia.Interval = 8000;
            tmr_Presencia.Enabled = true;


            // The wait form is shown before the requests go out, and it gets the connection type.
            FEsp = new Espera(TipoConexion);
            FEsp.Show();
            FEsp.BringToFront();

            // Each of these requests sends one byte, 0x01, and differs only in its identifier; the
            // replies arrive through the CAN thread and are not handled here.
            Id = 0x03000209;
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x03000409;
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x0000F500;                // LECTURA SENSORES
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x0000FF00;                // ENTR / SALIDAS
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x00000100;                // CONFIG PLACA LEGACY
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x0000F300;                // CONFIG CICLO
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x0000F800;                // Configuracion botones del panel
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x0000FF02;                // CONFIG HORARIOS
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x0000F202;                // CONFIG ANUNCIADORES
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            Id = 0x0000F402;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            // Only this last request sends 30 in byte 0, which is why the shared buffer is
            // rewritten just before it.
            Id = 0x03000302;
            M_ENV_CAN[0] = 30;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
            #endregion


            #region Bucles Habilitar y deshabilitar TB
            // Boxes are found by name and number: mTb_Medidas1 to 20, checked both directly on the
            // tab and one level down inside group boxes.
            foreach (Control tb in tb_Medidas.Controls)
            {
                if (tb is GroupBox)
                { 
                    foreach (Control auxTB in tb.Controls)
                    {
                        // Each control's name is compared with every number in the range; a
                        // control whose name has no match stays enabled.
                        for (byte n = 1; n < 21; n++)
                            if (auxTB.Name == "mTb_Medidas" + n.ToString())
                                auxTB.Enabled = false;
                    }
                }
                else
                {  
                    for (byte n = 1; n < 21; n++)
                        if (tb.Name == "mTb_Medidas" + n.ToString())
                            tb.Enabled = false;
                }
            }

            // Ranges below: regul1 to 30, tiempos1 to 27, umbrales1 to 35, contador1 to 12; only
            // direct children of each tab are searched.
            foreach (Control tb in tb_Regulaciones.Controls)
                for (byte n = 1; n < 31; n++)
                    if (tb.Name == "regul" + n.ToString())
                        tb.Enabled = false;

            foreach (Control tb in tb_Tiempos.Controls)
                for (byte n = 1; n < 28; n++)
                    if (tb.Name == "tiempos" + n.ToString())
                        tb.Enabled = false;


            foreach (Control tb in tb_Umbrales.Controls)
                for (byte n = 1; n < 36; n++)
                    if (tb.Name == "umbrales" + n.ToString())
                        tb.Enabled = false;

            foreach (Control tb in tb_Contadores.Controls)
                for (byte n = 1; n < 13; n++)
                    if (tb.Name == "contador" + n.ToString())
                        tb.Enabled = false;

            // The alarm tabs only look inside group boxes: alarma1 to 103 on the first two tabs
            // and alarma104 to 110 on the third.
            foreach (Control tab in tab_alarmas1.Controls)
                if (tab is GroupBox)
                    foreach (Control auxTB in tab.Controls)
                        for (byte n = 1; n < 104; n++)
                            if (auxTB.Name == "alarma" + n.ToString())
                                auxTB.Enabled = false;

            foreach (Control tab in tab_alarmas2.Controls)
                if (tab is GroupBox)
                    foreach (Control auxTB in tab.Controls)
                        for (byte n = 1; n < 104; n++)
                            if (auxTB.Name == "alarma" + n.ToString())
                                auxTB.Enabled = false;

            foreach (Control tab in tab_alarmas3.Controls)
                if (tab is GroupBox)
                    foreach (Control auxTB in tab.Controls)
                        for (byte n = 104; n < 111; n++)
                            if (auxTB.Name == "alarma" + n.ToString())
                                auxTB.Enabled = false;

            // Inputs and outputs share the EntSal1 to 17 names, so both groups are scanned with
            // the same range.
            foreach (Control tb in gb_Entradas.Controls)
                for (byte n = 1; n < 18; n++)
                    if (tb.Name == "EntSal" + n.ToString())
                        tb.Enabled = false;

            foreach (Control tb in gb_Salidas.Controls)
                for (byte n = 1; n < 18; n++)
                    if (tb.Name == "EntSal" + n.ToString())
                        tb.Enabled = false;
            #endregion

            // cargamos idioma por defecto segun fichero config
            // <Idioma> esta en el archivo Config.ini
            cargarIdioma(IniFile.GetValue("Opciones", "Idioma"));
            
            // Detecto que idiomas hay disponibles en la BD
            IdiomasDisp();

            //cargaremos el combo de textos del panel
            CargarTextosPanel();
            
            // This is appended after cargarIdioma, which may replace the whole title with its
            // translated value.
            this.Text += " v1.68";

            // Focus goes to tb_noUsu even though the field was hidden above.
            tb_noUsu.Focus();
        }

        #region Idiomas

        /// <summary>
        /// The 17 combos cb_PnAnunc1 to 17 each get the same list, built from the current captions
        /// of other controls and from the Textos and TxtAmpl16 strings, so the list is in whatever
        /// language is loaded when this runs.
        /// </summary>
        private void CargarTextosPanel()
        {
            // reviso todos los comboboxes de panel
            for (byte i = 1; i < 18; i++)
            {
                // localizo los combo
                foreach (Control control in tb_Panel.Controls)
                {
                    // The items are appended without clearing, so a second call would double each
                    // list.
                    if (control.Name == "cb_PnAnunc" + i.ToString())
                    {
                        // si lo encuentro cargo los textos y actualizo el DropDownWidth
                        ((ComboBox)control).Items.AddRange(new object[] { cb_EE3.Text, cb_EE2.Text, cb_EE5.Text, cb_AG4.Text, cb_AG5.Text, groupBox8.Text, cb_EE1.Text, cb_AG8.Text, cb_AG9.Text, cb_AG10.Text,
                            cb_AG11.Text, cb_AG12.Text, cb_AG13.Text, cb_AG14.Text, cb_AG15.Text, cb_AG16.Text, cb_AG17.Text, cb_AG18.Text, cb_AG19.Text, cb_AG20.Text, 
                            cb_AG21.Text, cb_AG22.Text, cb_AG23.Text, cb_AG24.Text, cb_AG25.Text, cb_AG26.Text, cb_AG27.Text, cb_AG28.Text, cb_AG29.Text, gb_FalloCommConm.Text,TxtAmpl16[0],
                            lb_mantenimiento.Text,Textos[117],Textos[118],gb_BattAux.Text,TxtAmpl16[1],TxtAmpl16[2], 
                            cb_AC1.Text, cb_AC2.Text, cb_AC3.Text, cb_AC4.Text, cb_AC5.Text, cb_AC6.Text, cb_AC7.Text, cb_AC8.Text, TxtAmpl16[3],
                            cb_AG11.Text + " " + TxtAmpl16[4], cb_AG21.Text + " " + TxtAmpl16[4],
                            cb_AG12.Text + " " + TxtAmpl16[4], cb_AG22.Text + " " + TxtAmpl16[4], cb_AG13.Text + " " + TxtAmpl16[4],
                            cb_AG14.Text + " " + TxtAmpl16[4], cb_AG26.Text + " " + TxtAmpl16[4], cb_EE5.Text + " " + TxtAmpl16[4],
                            cb_AG27.Text + " " + TxtAmpl16[4], cb_AG24.Text + " " + TxtAmpl16[4] ,
                            cb_EE6.Text, cb_EE7.Text, cb_EE8.Text, cb_EE9.Text, cb_EE10.Text, cb_EE11.Text, cb_EE12.Text, cb_EE13.Text,
                            cb_ES1.Text, cb_ES2.Text, cb_ES3.Text, cb_ES4.Text, cb_ES5.Text, cb_ES6.Text, cb_ES7.Text, cb_ES8.Text, cb_ES9.Text, cb_ES10.Text,
                            cb_ES11.Text, cb_ES12.Text, cb_ES13.Text,TxtAmpl16[5],TxtAmpl16[6],TxtAmpl16[7],TxtAmpl16[8],TxtAmpl16[9],
                            cb_EG4.Text,cb_EG5.Text,cb_EG3.Text,cb_EG6.Text, "NOT "+cb_EG4.Text, "NOT "+cb_EG5.Text, "NOT "+cb_EG3.Text, "NOT "+cb_EG6.Text,
                            TxtAmpl16[10]
                        }); 
                        ((ComboBox)control).DropDownWidth = CalcuMaxWithd(((ComboBox)control));
                        // CalcuMaxWithd can give any width, so the panel combos are capped at 380
                        // pixels; cambiaTexto applies no such cap.
                        if (((ComboBox)control).DropDownWidth > 380) ((ComboBox)control).DropDownWidth = 380;
                        // mod_PnAnunc is indexed from 0, so combo 1 resets entry 0 and combo 17
                        // resets entry 16.
                        mod_PnAnunc[i - 1] = false;
                    }
                }
            }
        }

        /// <summary>
        /// Fills cb_Idiomas with the Idioma column of the Idiomas table; those names are later used
        /// by cargarIdioma as table names.
        /// </summary>
        private void IdiomasDisp()
        {
            string dirApp = Application.StartupPath + "\\" + "ValralinTextos.mdb";
            string provider;
            try
            {
                if (!System.IO.File.Exists(dirApp))
                {
                    MessageBox.Show("No existe la base de datos de traducciones"); return;
                }
            }
            catch (Exception ex) { MessageBox.Show("ERROR: " + ex.Message + "\nSeguramente porque no existe la base de datos indicada"); return;}
                        
            // The database is looked up next to the executable and opened through the Jet OLE DB
            // provider; the shared conn and query fields are replaced on each call.
            provider = ("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + dirApp);
            conn = new OleDbConnection(provider);
            query = new OleDbCommand("SELECT Idioma FROM Idiomas", conn);
            query.CommandType = CommandType.Text;
            conn.Open();
            // Each row's first column is read as a string and added to the combo.
            OleDbDataReader dataReader = query.ExecuteReader();
            while (dataReader.Read()) cb_Idiomas.Items.Add(dataReader.GetString(0));
            conn.Close();
        }

        /// <summary>
        /// Rebuilds the ESPEntero table from the form as it is now: every Textos entry, the form
        /// title, then each captioned control and combo, with the original and translation columns
        /// set to the same text.
        /// </summary>
        private void CrearBD()
        {
            // Unlike the other methods, this path has no folder, so the file is resolved against
            // the current working directory.
            string dirApp = "ValralinTextos.mdb";
            string provider = ("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + dirApp);
            conn = new OleDbConnection(provider);
            short i = 0;

            // All rows are deleted first, so the table ends up holding only what this run inserts.
            query = new OleDbCommand("DELETE FROM ESPEntero", conn);

            s_qry = new OleDbCommand("INSERT INTO ESPEntero(NombreComp,Original,Traduccion) VALUES(@nombre,@texto,@trad)", conn);
            s_qry.Parameters.Add("@nombre", OleDbType.VarChar, 255);
            s_qry.Parameters.Add("@texto", OleDbType.VarChar, 255);
            s_qry.Parameters.Add("@trad", OleDbType.VarChar, 255);

            conn.Open();
            
            // The delete runs and the connection is closed before being reopened for the inserts.
            query.ExecuteNonQuery();
            conn.Close();

            conn.Open();
            // Each entry is keyed by its index, for example "Textos[12]", which is the key format
            // that cargarIdioma parses back; a failed insert is logged and the index still moves
            // on.
            foreach (string textoAux in Textos)
            {
                try
                {
                    s_qry.Parameters["@nombre"].Value = "Textos[" + i + "]";
                    s_qry.Parameters["@texto"].Value = Textos[i];
                    s_qry.Parameters["@trad"].Value = Textos[i];
                    s_qry.ExecuteNonQuery();
                }
                catch (OleDbException e)
                {
                    Console.Out.WriteLine("Error insercion: " + e.Message);
                }
                // i is a short, so it counts correctly only up to 32767 entries.
                i++;
            }
            try
            {
                // The form title is stored under the form's own name; cargarIdioma matches that
                // name to restore the title.
                s_qry.Parameters["@nombre"].Value = this.Name;
                s_qry.Parameters["@texto"].Value = this.Text;
                s_qry.Parameters["@trad"].Value = this.Text;
                s_qry.ExecuteNonQuery();
            }
            catch (OleDbException e)
            {
                Console.Out.WriteLine("Error insercion: " + e.Message);
            }

            // This needs s_qry to be prepared and the connection to be open, both of which are
            // done above.
            insertaRecursivamente(this);
            conn.Close();
        }

        /// <summary>
        /// Loads a language by joining Enlace with the table named after the language on the
        /// Original column, then routes each control name and translation either to a control
        /// caption or to one of the text arrays.
        /// </summary>
        public void cargarIdioma(string idioma)
        {
            string dirApp = Application.StartupPath + "\\" + "ValralinTextos.mdb";
            string provider;
            try
            {
                if (!System.IO.File.Exists(dirApp))
                {
                    MessageBox.Show("No existe la base de datos de traducciones"); return;
                }
            }
            catch (Exception ex) { MessageBox.Show("ERROR: " + ex.Message + "\nSeguramente porque no existe la base de datos indicada"); return;}

            // el nombre del idioma es un nombre de tabla: solo letras, digitos y '_'
            if (string.IsNullOrEmpty(idioma)) return;
            // A rejected name returns silently, without a message, and leaves IdiomaActual and
            // every text unchanged.
            foreach (char ch in idioma)
                if (!char.IsLetterOrDigit(ch) && ch != '_') return;
                        
            provider = ("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + dirApp);
            OleDbDataReader dataReader;
            string comprueba = "";
            conn = new OleDbConnection(provider);
            // The language name is part of the SQL as both a table name and a column prefix, which
            // is why it is checked character by character above.
            query = new OleDbCommand("SELECT Enlace.NombreComp," + idioma + ".Traduccion FROM Enlace," + idioma + " WHERE Enlace.Original = " + idioma + ".Original", conn);
            query.CommandType = CommandType.Text;
            conn.Open();
            try
            {
                // A language with no table fails here, and the current language stays in place.
                dataReader = query.ExecuteReader();
            }
            catch (OleDbException)
            {
                // Sin tabla para ese idioma se cierra la conexión y se queda el actual
                conn.Close();
                return;
            }
            // For each row, column 0 is the control or key name and column 1 is its translation.
            while (dataReader.Read())
            {
                // si es el combo de idioma paso el siguiente: sus elementos son los nombres de
                // las tablas de idiomas, que IdiomasDisp lee de la tabla Idiomas
                if (dataReader.GetString(0) != "cb_Idiomas")
                {
                    // cb_Idiomas is skipped so that its list of table names is never replaced by
                    // translated text.
                    cambiaTexto(dataReader.GetString(0), dataReader.GetString(1), this);
                }
                // For keys such as "Textos[12]" (length 10), Substring(7, 2) gives "12"; the
                // length limit of under 13 allows indexes of up to four digits. Translations
                // longer than 5 characters lose up to three trailing "\n" before they are stored.
                comprueba = dataReader.GetString(0);

                // Textos:
                if (comprueba.Length > 6 && comprueba.Length < 13 && comprueba.Substring(0, 6) == "Textos")
                {/* 06/07/15 Error controlado: Bug de control de caracteres doble salto de línea; 2 opciones habria
                 que averiguar porque se generan asi en el programa (solo pasaba con textos en catalá) , o tratar desde aqui la cadena */
                    if (dataReader.GetString(1).Length > 5)
                       if ( dataReader.GetString(1).Substring(dataReader.GetString(1).Length - 3, 3) == "\n\n\n")
                           Textos[Convert.ToInt16(comprueba.Substring(7, comprueba.Length - 8))]  = dataReader.GetString(1).Substring(0, dataReader.GetString(1).Length - 3);
                       else if ( dataReader.GetString(1).Substring(dataReader.GetString(1).Length - 2, 2) == "\n\n")
                           Textos[Convert.ToInt16(comprueba.Substring(7, comprueba.Length - 8))] = dataReader.GetString(1).Substring(0, dataReader.GetString(1).Length - 2);
                       else if (dataReader.GetString(1).Substring(dataReader.GetString(1).Length - 1, 1) == "\n")
                           Textos[Convert.ToInt16(comprueba.Substring(7, comprueba.Length - 8))] = dataReader.GetString(1).Substring(0, dataReader.GetString(1).Length - 1);
                       else
                           Textos[Convert.ToInt16(comprueba.Substring(7, comprueba.Length - 8))] = dataReader.GetString(1);
                    else
                        Textos[Convert.ToInt16(comprueba.Substring(7, comprueba.Length - 8))] = dataReader.GetString(1);
                }
                //Amplitudes (16 avisos)
                if (comprueba.Length > 9 && comprueba.Substring(0, 9) == "TxtAmpl16")
                {
                    // "TxtAmpl16[3]" gives Substring(10, 1) = "3"; the same index parsing as for
                    // Textos.
                    TxtAmpl16[Convert.ToInt16(comprueba.Substring(10, comprueba.Length - 11))] = dataReader.GetString(1);
                }
                // Teleseñalizacion
                if (comprueba == "nd_Salida1")
                {
                    // nd_SalidaN sets the text of node N-1, so nd_Salida1 to 12 map to the first
                    // twelve top-level nodes of tv_TeleSeñal.
                    tv_TeleSeñal.Nodes[0].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida2")
                {
                    tv_TeleSeñal.Nodes[1].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida3")
                {
                    tv_TeleSeñal.Nodes[2].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida4")
                {
                    tv_TeleSeñal.Nodes[3].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida5")
                {
                    tv_TeleSeñal.Nodes[4].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida6")
                {
                    tv_TeleSeñal.Nodes[5].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida7")
                {
                    tv_TeleSeñal.Nodes[6].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida8")
                {
                    tv_TeleSeñal.Nodes[7].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida9")
                {
                    tv_TeleSeñal.Nodes[8].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida10")
                {
                    tv_TeleSeñal.Nodes[9].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida11")
                {
                    tv_TeleSeñal.Nodes[10].Text = dataReader.GetString(1);
                }
                if (comprueba == "nd_Salida12")
                {
                    tv_TeleSeñal.Nodes[11].Text = dataReader.GetString(1);
                }
                // The row keyed by the form's name sets the title; when the title already has a "
                // #" suffix, the suffix is rebuilt from IdModem in modem mode, and otherwise from
                // FiltroIdents[0], which only keeps its entries in the plain numbered-node case.
                if (comprueba == this.Name)
                {

                    if (this.Text.Contains("#"))
                    {
                        if (GestorModem == true)
                            this.Text = dataReader.GetString(1) + " #" + IdModem.ToString();
                        else
                            this.Text = dataReader.GetString(1) + " #" + FiltroIdents[0];
                    }
                    else
                        this.Text = dataReader.GetString(1);
                }
                //Tabla sensores
                for (byte i = 0; i < 5; i++)
                {
                    // TablaSensores[0] to [4] feed the five ToolTipAuxStr entries.
                    if (comprueba == "TablaSensores["+i.ToString()+"]")
                    {
                        ToolTipAuxStr[i] = dataReader.GetString(1);
                    }
                }
                if (comprueba == "NousParamsEntSal")
                {
                    string[] tagABorrar ={ "@/" };
                    NousParamsEntSal.Clear();
                    // The list is cleared and refilled from the "@/"-separated text, with empty
                    // pieces dropped.
                    NousParamsEntSal.AddRange(dataReader.GetString(1).Split(tagABorrar, StringSplitOptions.RemoveEmptyEntries));
                }
            }
            // These labels are set from fixed Textos indexes after the loop, so they show the
            // translated values; two of the labels share index 152.
            lb_ValTemp.Text = Textos[153];
            lb_ValPres.Text = Textos[151];
            lb_ValResPres.Text = Textos[152];                
            lb_ValRes.Text = Textos[152];
            dataReader.Close();
            conn.Close();
            // IdiomaActual changes only when the query succeeded and every row was applied.
            IdiomaActual = idioma;
        }

        /// <summary>
        /// Searches the whole control tree under contenedor and gives every control whose name
        /// matches the translation, without stopping at the first match.
        /// </summary>
        private void cambiaTexto(string auxNombreComponente, string traduccion, Control contenedor)
        {
            string[] tagABorrar ={ "@/" };

            foreach (Control control in contenedor.Controls)
            {
                // A ComboBox's translation holds all its items joined by "@/", and they replace
                // the old items; other controls just take the text.
                if (control.Name == auxNombreComponente)
                {
                    if (control is ComboBox)
                    {
                        ((ComboBox)control).Items.Clear();
                        ((ComboBox)control).Items.AddRange(traduccion.Split(tagABorrar, StringSplitOptions.RemoveEmptyEntries));
                        ((ComboBox)control).DropDownWidth = CalcuMaxWithd(((ComboBox)control));
                    }
                    else control.Text = traduccion;
                }

                // The search goes into children whether or not the parent matched, so controls
                // nested at any depth are reached.
                if (control.HasChildren)
                {
                    cambiaTexto(auxNombreComponente, traduccion, control);
                }
            }
        }

        /// <summary>
        /// Returns the pixel width of the item with the most characters, measured in the combo's
        /// font; with equal lengths the first one wins, and an empty list measures the empty
        /// string.
        /// </summary>
        private int CalcuMaxWithd(ComboBox cb)
        {
            string Word = string.Empty;
            int dropDownWidth = 0;

            using (Graphics graphics = cb.CreateGraphics())
            {
                // calculate the size of each item in the comboBox
                foreach (string Item in cb.Items)
                {
                    // Items are chosen by character count, not by measured width, so a shorter
                    // string of wide letters can be drawn wider than the chosen one.
                    if (Item.Length > Word.Length)
                        Word = Item;
                }
                // The foreach casts each item to string, so a combo holding a non-string item
                // would throw before this line is reached.
                dropDownWidth = (int)graphics.MeasureString(Word, cb.Font).Width;
                // set the Drop Down width
                graphics.Dispose();
            }
            return dropDownWidth;
        }

        /// <summary>
        /// Writes each captioned control, and the item list of each combo, into ESPEntero under the
        /// control's name, recursing through the whole tree; this is the inverse of cambiaTexto.
        /// </summary>
        private void insertaRecursivamente(Control contenedor)
        {
            string Texto = string.Empty;
            foreach (Control control in contenedor.Controls)
            {
                // Only these six control types are stored, and only when their text is not empty.
                if (control is Label || control is Button || control is CheckBox || control is GroupBox || control is TabPage || control is TabControl)
                {
                    if (control.Text.Length > 0)
                    {
                        try
                        {
                            s_qry.Parameters["@nombre"].Value = control.Name;
                            s_qry.Parameters["@texto"].Value = control.Text;
                            s_qry.Parameters["@trad"].Value = control.Text;
                            s_qry.ExecuteNonQuery();
                        }
                        catch (OleDbException)
                        {
                            //si falla es porque la cadena está repetida
                        }
                    }
                }
                else if (control is ComboBox)
                {
                    Texto = string.Empty;
                    if (((ComboBox)control).Items.Count > 0)
                    {
                        foreach (string cadena in ((ComboBox)control).Items)
                        {
                            // Items are stored with a trailing separator, for example "A@/B@/";
                            // cambiaTexto's split with RemoveEmptyEntries turns that back into "A"
                            // and "B".
                            Texto += cadena + "@/";
                        }
                        try
                        {
                            s_qry.Parameters["@nombre"].Value = control.Name;
                            s_qry.Parameters["@texto"].Value = Texto;
                            s_qry.Parameters["@trad"].Value = Texto;
                            s_qry.ExecuteNonQuery();
                        }
                        catch (OleDbException)
                        {
                            //si falla es porque la cadena está repetida
                        }
                    }
                }
                // The recursion runs for every control with children, including ones whose own
                // text was not stored.
                if (control.HasChildren)
                {
                    insertaRecursivamente(control);
                }
            }
        }

        #endregion

        #region Envio CAN, Pruebas, leer valor, leer bytes
        /// <summary>
        /// Sends one fixed 8-byte frame, bytes 0x01 to 0x08, to a fixed identifier.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            int Id = 0;
            byte[] M_ENV_CAN = new Byte[8];

            Id = 0x01234567;
            M_ENV_CAN[0] = 0x01;
            M_ENV_CAN[1] = 0x02;
            M_ENV_CAN[2] = 0x03;
            M_ENV_CAN[3] = 0x04;
            M_ENV_CAN[4] = 0x05;
            M_ENV_CAN[5] = 0x06;
            M_ENV_CAN[6] = 0x07;
            M_ENV_CAN[7] = 0x08;

            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 8);

        }

        /// <summary>
        /// Does nothing when startup closed the form because no CAN device was found.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Si venimos de un programa que no esta el gestor no hago nada
            if (CerrarXErrorCAN == false)
            {
                // The protocol is stopped before any other program is launched.
                cc.Detener_Protocolo();         // Se desconecta todo lo de CAN

                // This is true when startup kept FiltroIdents (a plain numbered node) or set
                // GestorModem; TCP startup and startup without arguments skip the launch.
                if (FiltroIdents.Length > 0 || GestorModem == true)
                {
                    try
                    {
                        // The path is read from the "Gestor" value of the Dirs key under SOFTWARE
                        // in HKLM; a missing key or value throws, and the catch below reports it.
                        Microsoft.Win32.RegistryKey Root = Microsoft.Win32.Registry.LocalMachine;
                        Microsoft.Win32.RegistryKey Dirs = Root.OpenSubKey(@"SOFTWARE\Valralin S.L.\Dirs");
                        m_oProc = new Process();

                        // UseShellExecute is on so the stored path is started through the shell,
                        // with no redirected output.
                        ProcessStartInfo m_oStartInfo = new ProcessStartInfo(Dirs.GetValue("Gestor").ToString()); // path to your script or application
                        Dirs.Close();
                        Root.Close();

                        m_oStartInfo.UseShellExecute = true;
                        m_oStartInfo.RedirectStandardOutput = false;
                        m_oStartInfo.RedirectStandardError = false;
                        m_oProc.StartInfo = m_oStartInfo;
                        m_oProc.Start();
                    }
                    catch
                    {
                        // Any failure, from the registry lookup or from starting the process,
                        // shows Textos[104] with Textos[56] as the title.
                        MessageBox.Show(Textos[104], Textos[56], MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    }

                }
            }
        }

        #endregion

        #region Lectura de Flash
        /// <summary>
        /// All six flash-read buttons send the same one-byte request, 0x01, to the same identifier;
        /// they differ only in which button raises them.
        /// </summary>
        private void btn_leerMedidas_Click(object sender, EventArgs e)
        {
            int Id = 0x03000100;
            byte[] M_ENV_CAN = new Byte[8];
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);

        }

        private void btn_LeerTiempos_Click(object sender, EventArgs e)
        {
            int Id = 0x03000100;
            byte[] M_ENV_CAN = new Byte[8];
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);

        }

        private void btn_LeerRegul_Click(object sender, EventArgs e)
        {
            int Id = 0x03000100;
            byte[] M_ENV_CAN = new Byte[8];
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
        }

        private void btn_LeerUmbrales_Click(object sender, EventArgs e)
        {
            int Id = 0x03000100;
            byte[] M_ENV_CAN = new Byte[8];
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
        }

        private void btn_LeerAlarmas_Click(object sender, EventArgs e)
        {
            int Id = 0x03000100;
            byte[] M_ENV_CAN = new Byte[8];
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
        }

        private void btn_LeerContadores_Click(object sender, EventArgs e)
        {
            int Id = 0x03000100;
            byte[] M_ENV_CAN = new Byte[8];
            M_ENV_CAN[0] = 0x01;
            cc.L_Hilo_CAN.Enviar_Mensaje_CAN(Id, M_ENV_CAN, 1);
        }
        #endregion

        /// <summary>
        /// Puts together an int from num_bytes_a_leer consecutive bytes of datos, starting at byte
        /// desde_byte, with the lowest byte first.
        /// </summary>
        public int leeValor(ulong datos, int num_bytes_a_leer, int desde_byte)
        {
            int valor = 0;
            int desplazamiento;
            ulong val, val2;
            ulong auxULong = 0x00FF;

            // The mask starts on the first byte to read, and the shift that brings that byte down
            // to bit 0 stays fixed for the whole loop.
            auxULong = auxULong << (8 * desde_byte);
            desplazamiento = (8 * desde_byte);

            // Each pass masks the next higher byte and shifts it by the same fixed amount, so byte
            // i lands at bit 8*(i-desde_byte). Example: datos 0xABCD12, from byte 1 for 2 bytes:
            // 0xCD00>>8 gives 0xCD, 0xAB0000>>8 gives 0xAB00, result 0xABCD.
            for (int i = desde_byte; i <= (desde_byte + num_bytes_a_leer - 1); i++)
            {
                val = datos & auxULong;
                val2 = val >> desplazamiento;
                // The cast to int keeps only the low 32 bits, so four bytes with the top bit set
                // give a negative number and bytes past the fourth are lost.
                valor = valor | (int)val2;
                auxULong = auxULong << 8;
            }
            // A count of zero or less skips the loop and returns 0.
            return valor;
        }

    }
}
