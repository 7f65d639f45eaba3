/*
 * Holds the state of the main configuration form and sets the form up for drawing. Most parameter
 * tables are kept as a bool array next to a value array of the same length, so one flag lines up
 * with each value by index. The constructor has to run InitializeComponent before anything else,
 * because every later step reads controls or sizes that it sets up. It then stores the identifier
 * filter and turns on double-buffered user painting. If the form is larger than the primary
 * monitor it enables scrolling, then creates the panel Graphics objects, zeroes TeleSeñal and sets
 * both RespOK flags. Dispose releases the designer components and then the base form.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

namespace Configurador_Valralin
{
	public partial class PPal : System.Windows.Forms.Form
	{
		/// <summary>
		/// Starts true; nothing in this class changes it.
		/// </summary>
		public bool primeraVez = true;

		/// <summary>
		/// Each mod_/dat_ pair below shares a length, so index k of one matches index k of the
		/// other. For example, Tiempos has 28 slots, indices 0..27. Resizing one array of a pair
		/// without the other would misalign them or throw IndexOutOfRangeException.
		/// </summary>
		public bool[] mod_Tiempos = new bool[28];
		public short[] dat_Tiempos = new short[28];
		public bool[] mod_Medidas = new bool[21];
		public short[] dat_Medidas = new short[21];
		public bool[] mod_Regul = new bool[31];
		public short[] dat_Regul = new short[31];
		public bool[] mod_Umbrales = new bool[36];
		public short[] dat_Umbrales = new short[36];
		public bool[] mod_Alarmas = new bool[120];
		public short[] dat_Alarmas = new short[120];
		public bool[] mod_EntSal = new bool[24];
		public short[] dat_EntSal = new short[24];
		public bool[] mod_Contadores = new bool[13];
		/// <summary>
		/// Uses int rather than short, so counter values above 32767 fit here while the other
		/// tables are limited to the short range.
		/// </summary>
		public int[] dat_Contadores = new int[13];
		public short[] ContProg = new short[3]; //0=Mín 1=h 2=día
		/// <summary>
		/// A 12 by 7 grid of unsigned 64-bit values, with mod_TeleSeñal matching its shape.
		/// </summary>
		public ulong[,] TeleSeñal = new ulong[12, 7];
		public bool[,] mod_TeleSeñal = new bool[12, 7];
		/// <summary>
		/// All five strings are null until something assigns them; mod_nomProg gives each string
		/// two flags rather than one.
		/// </summary>
		public string[] nomProg = new string[5];
		public bool[,] mod_nomProg = new bool[5, 2];
		public bool[] mod_Selector = new bool[15];
		public short[] dat_Selector = new short[15];
		public bool[] mod_2Zero = new bool[15];
		public short[] dat_2Zero = new short[15];
		public bool[] mod_Sincro = new bool[11];
		public short[] dat_Sincro = new short[11];
		/// <summary>
		/// Holds 32 unsigned 16-bit values (0..65535) and has no companion flag array.
		/// </summary>
		public UInt16[] dat_CSensor = new UInt16[32];
		public bool[] mod_J1939 = new bool[7];
		/// <summary>
		/// Byte storage limits each of the 7 J1939 values to 0..255.
		/// </summary>
		public byte[] dat_J1939 = new byte[7];
		
		/// <summary>
		/// These non-generic ArrayLists store elements as object, so readers must cast each element
		/// back to its real type.
		/// </summary>
		public ArrayList ListConmutacion = new ArrayList();
		public ArrayList ListGrupo = new ArrayList();
		public ArrayList ListVersiones = new ArrayList();
		public ArrayList ListDisplaysAsociados = new ArrayList();
		/// <summary>
		/// A non-generic first-in, first-out queue; items come out in the order they were enqueued.
		/// </summary>
		public Queue StringsProgramacion = new Queue();
		/// <summary>
		/// Starts at 10 until something else assigns it.
		/// </summary>
		public byte TipoCuadro = 10;
		public ArrayList rectanguls = new ArrayList();
		/// <summary>
		/// A 7 by 6 grid of flags, all false at construction.
		/// </summary>
		public bool[,] indices = new bool[7, 6];
		/// <summary>
		/// The constructor sets both flags to true.
		/// </summary>
		public bool[] RespOK = new bool[2];
		/// <summary>
		/// Starts as an empty string, not null.
		/// </summary>
		public string IdiomaActual = string.Empty;

		/// <summary>
		/// A one-pixel black pen shared by the form's drawing code.
		/// </summary>
		public Pen BlackPen = new Pen(Brushes.Black, 1);
		/// <summary>
		/// config.ini is read from the executable's folder when the form is constructed, before the
		/// constructor body runs.
		/// </summary>
		IniStructure IniFile = IniStructure.ReadIni(Application.StartupPath + @"\config.ini");
		/// <summary>
		/// A plain object kept only as a target for lock statements. The Mutex beside it is created
		/// with no arguments, so it is unnamed and not owned by any thread at first.
		/// </summary>
		public object LockThis = new object();
		public System.Threading.Mutex MiMutex = new System.Threading.Mutex();

		/// <summary>
		/// Both bytes start at 0.
		/// </summary>
		public byte[] IndCharAlProg = new byte[2];
		/// <summary>
		/// Fifteen flags, all false at construction.
		/// </summary>
		public bool[] MsgMostrado = new bool[15];
		public ArrayList NousParamsEntSal = new ArrayList();
		/// <summary>
		/// Five tooltip strings, all null until assigned.
		/// </summary>
		string[] ToolTipAuxStr = new string[5];

		/// <summary>
		/// These start at int.MaxValue, the largest int, so any real coordinate compared against
		/// them is lower and replaces the starting value.
		/// </summary>
		int minX = int.MaxValue, minY = int.MaxValue, minXP = int.MaxValue, minYP = int.MaxValue;

		/// <summary>
		/// Messages are looked up by position, and each entry's trailing comment gives its index,
		/// with the last at 154. Inserting or removing an entry shifts every later index and breaks
		/// the callers that rely on those indices. Many entries begin or end with a space or
		/// punctuation, so they read as pieces that get joined with values.
		/// </summary>
		public string[] Textos =
		{
			"Error. El valor ", //0
			" del parámetro ", //1
			" de la tabla de Tiempos está fuera del rango. El valor mínimo es ", //2
			" y el máximo es ", //3
			". No se modificará el valor. Compruebe el archivo cargado.", //4
			"Tabla de Tiempos cargada del archivo correctamente", //5
			"Tabla de Medidas cargada del archivo correctamente", //6
			"Error. La opción '", //7
			"' del parámetro ", //8
			" de la tabla de Regulaciones no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //9
			"Tabla de Regulaciones cargada del archivo correctamente", //10
			" de la tabla de Alamas no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //11
			" de la tabla de Alarmas está fuera del rango. El valor mínimo es ", //12
			"Tabla de Alarmas cargada del archivo correctamente", //13
			" de la tabla de Umbrales no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //14
			" de la tabla de Umbrales está fuera del rango. El valor mínimo es ", //15
			"Tabla de Umbrales cargada del archivo correctamente", //16
			" de la tabla de Ent/Sal no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //17
			"Tabla de Ent/Sal cargada del archivo correctamente", //18
			"Tabla de Contadores cargada del archivo correctamente", //19
			"No se cargaran los valores por defecto.", //20
			"Error", //21
			"El password se compone de 4 dígitos. Vuelva a introducirlo.", //22
			"Atención!", //23
			"Tienes permisos de Usuario", //24
			"Permisos USUARIO", //25
			"Tienes permisos de Mantenimiento", //26
			"Permisos MANTENIMIENTO", //27
			"Tienes permisos de Supervisor", //28
			"Permisos SUPERVISOR", //29
			"Tienes permisos de Administrador", //30
			"Permisos ADMINISTRADOR MIH",  //31
			"Permisos ADMINISTRADOR Torvilio", //32
			"Password incorrecto.",	//33
			"Permisos", //34
			"Se ha cambiado el password de Usuario a ", //35
			"Los dos password tienen que coincidir. Vuelva a introducirlos", //36
			"Se ha cambiado el password de Mantenimiento a ", //37
			"Se ha cambiado el password de Supervisor a ", //38
			"Torvilio S.A.L.", //39
			"Log parámetros", //40
			"Tiempos - Medidas", //41
			"Tiempos", //42
			"Medidas", //43
			"Regulaciones", //44
			"Umbrales - Ent. Sal.", //45
			"Umbrales", //46
			"Ent/Sal", //47
			"Alarmas", //48
			"Introduzca el nombre de la alarma.\nRecuerde: Max. 15 caráct.\nCaráct. admitidos: 0..9 - A.. Z  '  ' ", //49
			"\" ", //50
			"$ % & ' ( ) * + , - . /", //51
			"Alarma Programable 1", //52
			"Alarma Programable 2", //53
			"Alarma Programable 3", //54
			"La cadena no puede exceder los 15 carácteres", //55
			"Error!", //56
			"El carácter '", //57
			"' no está en el rango especificado. No se guardará el valor.", //58
			"A. P. 1 - ", //59
			"A. P. 2 - ", //60
			"A. P. 3 - ", //61
			"Errores:", //62
			"El envío de los datos de TeleSeñal se ha realizado correctamente", //63
			"La lectura del horario se ha realizado correctamente", //64
			"No hay ningún horario programado en la placa", //65
			"Datos de TeleSeñal leídos de la placa correctamente", //66
			". Compruebe los valores de la placa.", //67
			"El valor ", //68
			"El índice ", //69
			" de la tabla de Tiempos está fuera del rango. El valor máximo es ", //70
			"Los valores no han sido actualizados", //71
			"Tabla de Tiempos leída de la placa correctamente", //72
			"Tabla de Medidas leída de la placa correctamente", //73
			" de la tabla de Regulaciones está fuera del rango. El valor máximo es ", //74
			"Tabla de Regulaciones leída de la placa correctamente", //75
			" de la tabla de Umbrales está fuera del rango. El valor máximo es ", //76
			"Tabla de Umbrales leída de la placa correctamente", //77
			" de la tabla de Ent/Sal está fuera del rango. El valor máximo es ", //78
			"Tabla de Ent/Sal leída de la placa correctamente", //79
			" de la tabla de Alarmas está fuera del rango. El valor máximo es ", //80
			"Tabla de Alarmas leída de la placa correctamente", //81
			"Tabla de Contadores leída de la placa correctamente", //82
			"La Tabla de Medidas se ha enviado correctamente a la placa", //83
			"La Tabla de Tiempos se ha enviado correctamente a la placa", //84
			"La Tabla de Regulaciones se ha enviado correctamente a la placa", //85
			"La Tabla de Umbrales se ha enviado correctamente a la placa", //86
			"La Tabla de Alarmas se ha enviado correctamente a la placa", //87
			"La Tabla de Contadores se ha enviado correctamente a la placa", //88
			"La Tabla de Ent/Sal se ha enviado correctamente a la placa", //89
			"Debe introducir un valor numérico entre 1 y 10", //90
			"No se puede añadir el rango porque se solapa con el rango con índice ", //91
			" con hora de inicio ", //92
			" y hora de final ", //93
			"Cada día solo puede tener 5 rangos", //94
			"La escritura del Horario en la placa se ha realizado correctamente", //95
			"Introduzca el nº de serie de la placa por favor", //96
			"Configuración guardada correctamente", //97
			"Error Grave: ", //98
			" .Archivo Corrupto. Cree uno nuevo", //99
			"Datos de TeleSeñal cargados del archivo correctamente", //100
			"Informe generado correctamente", //101
			"Debe reiniciar la aplicación para que los cambios surtan efecto", //102
			"Atención!", //103
			"El Software de Gestión de Grupos no se encuentra en la ruta indicada en Config.ini. Revíselo por favor", //104
			"Informe", //105
			"Informe de programación", //106
			"Versiones de Firmware", //107
			"Tabla de Selector leída de la placa correctamente", //108
			" de la tabla de Selector está fuera del rango. El valor máximo es ", //109
			"La Tabla de Selector se ha enviado correctamente a la placa", //110
			"Selector", //111
			" de la tabla de Selector está fuera del rango. El valor mínimo es ", //112
			" de la tabla de Selector no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //113
			"Tabla de Selector cargada del archivo correctamente", //114
			"A. P. 4 - ", //115
			"A. P. 5 - ", //116
			"Alarma Programable 4", //117
			"Alarma Programable 5", //118
			"Tabla de 2º Cero leída de la placa correctamente", //119
			" de la tabla de 2º Cero está fuera del rango. El valor máximo es ", //120
			"La Tabla de 2º Cero se ha enviado correctamente a la placa", //121
			"2º Cero", //122
			" de la tabla de 2º Cero está fuera del rango. El valor mínimo es ", //123
			" de la tabla de 2º Cero no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //124
			"Tabla de 2º Cero cargada del archivo correctamente", //125
			"Tabla de Sincronizador leída de la placa correctamente", //126
			" de la tabla de Sincronizador está fuera del rango. El valor máximo es ", //127
			"La Tabla de Sincronizador se ha enviado correctamente a la placa", //128
			"Sincronizador", //129
			" de la tabla de Sincronizador está fuera del rango. El valor mínimo es ", //130
			" de la tabla de Sincronizador no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //131
			"Tabla de Sincronizador cargada del archivo correctamente", //132
			"Tabla de J1939 leída de la placa correctamente", //133
			" de la tabla de J1939 está fuera del rango. El valor máximo es ", //134
			"La Tabla de J1939 se ha enviado correctamente a la placa", //135
			"J1939", //136
			" de la tabla de J1939 está fuera del rango. El valor mínimo es ", //137
			" de la tabla de J1939 no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //138
			"Tabla de J1939 cargada del archivo correctamente", //139
			"Tabla de Curva de Sensores leída de la placa correctamente", //140
			" de la tabla de Curva de Sensores está fuera del rango. El valor máximo es ", //141
			"La Tabla de Curva de Sensores  se ha enviado correctamente a la placa", //142
			"Curva de Sensores", //143
			" de la tabla de Curva de Sensores está fuera del rango. El valor mínimo es ", //144
			" de la tabla de Curva de Sensores no está disponible. No se modificará el valor. Compruebe el archivo cargado.", //145
			"Tabla de Curva de Sensores cargada del archivo correctamente", //146
			"Alarmas Programables leídas de la placa correctamente", //147
			"Las Alarmas Programables se han enviado correctamente a la placa", //148
			"Alarmas Programables cargadas correctamente", //149
			"Hay errores en la Curva de Sensores. Compruebe los valores de la placa", //150
			"Val. Presión", //151
			"Val. Resistencia", //152
			"Val. Temperatura", //153
			"Protección Magnética", //154
		};

		/// <summary>
		/// Also read by position; the array holds 18 strings, and the last one sits at index 17.
		/// </summary>
		public string[] TxtAmpl16 = { "Alquiler", "Alta Tensión Batería", "Baja Tensión Batería en Arranque",
								"Sincronización", "(Conm)", "Motor estabilizado", "Señal de Grupo No Detectada",
								"Señal Fuera de Rango", "Señal Incorrecta", "Motor Parado",
								"No Programado",
								" de la tabla del Panel Anunciador no está disponible. No se modificará el valor.",
								"Compruebe los valores de la central.",
								"Tabla de Panel Anunciador leída de la placa correctamente",
								"Tabla de Panel Anunciador cargada del archivo correctamente",
								"La Tabla de Panel Anunciador se ha enviado correctamente a la placa", 
								"Compruebe el archivo cargado.",
								"Línea de Red" //18
								};

		/// <summary>
		/// Another paired table: 17 flags matching 17 values by index.
		/// </summary>
		public bool[] mod_PnAnunc = new bool[17];
		public short[] dat_PnAnunc = new short[17];

		/// <summary>
		/// The array reference passed in is stored as-is in FiltroIdents and is not copied, so
		/// later changes made by the caller to its elements show through here.
		/// </summary>
		public PPal(string[] Idents)
		{
			// Must come first, because every later step reads tabControl1, the panels, Width or
			// Height, and all of these are set up here.
			InitializeComponent();
			this.FiltroIdents = Idents;
			// Enable a more performance-oriented drawing approach
			SetStyle(ControlStyles.UserPaint, true);
			// With UserPaint set, AllPaintingInWmPaint skips the separate background-erase
			// message. OptimizedDoubleBuffer makes painting go through an off-screen buffer, and
			// together they reduce flicker.
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

			// byte is wide enough because the loops below stop at 12 and 7.
			byte i, j;

			// Nothing changes only when the form fits the primary monitor in both width and
			// height. For example, a 1300-pixel-wide form on a 1280-pixel screen takes the else
			// branch.
			if ((SystemInformation.PrimaryMonitorSize.Width >= this.Width) && (SystemInformation.PrimaryMonitorSize.Height >= this.Height))
			{
				//ok, no hace falta hacer nada
			}
			else
			{
				// Scrollbars let the user reach parts of the form that fall outside the screen.
				AutoScroll = true;
				// Each dimension shrinks by just one pixel. A 1300-wide form on a 1280 screen
				// becomes 1299, still wider than the screen, and AutoScroll covers the remaining
				// width.
				if (SystemInformation.PrimaryMonitorSize.Width < this.Width) this.Width -= 1;
				if (SystemInformation.PrimaryMonitorSize.Height < this.Height) this.Height -= 1;
			}
								
			// These Graphics objects are created once against the panels' current handles and kept
			// for the form's lifetime; anything drawn through them is not repainted by Paint and
			// is lost when the panel is invalidated.
			// Mono: la pestaña ha de tener ventana dentro del formulario antes de pedirle gráficos
			IntPtr hPagina = tabControl1.Handle; hPagina = tb_Rangos.Handle;
			dc1 = panel1.CreateGraphics();
			dc2 = panel2.CreateGraphics();
			dc3 = panel3.CreateGraphics();
			dc4 = panel4.CreateGraphics();
			dc5 = panel5.CreateGraphics();
			dc6 = panel6.CreateGraphics();
			dc7 = panel7.CreateGraphics();
			// This Graphics comes from the tab page itself rather than a panel, which is why the
			// tab page's handle is requested first.
			hor = tb_Rangos.CreateGraphics();
			
			// Visits all 84 cells (12 × 7) and sets each one to 0.
			for (i = 0; i < 12; i++)
			{
				for (j = 0; j < 7; j++)
				{
					TeleSeñal[i, j] = 0;
				}
			}
			// Both flags start true when the form is built.
			RespOK[0] = true;
			RespOK[1] = true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components is released only on an explicit Dispose (disposing true) and only when
			// the designer created it. Otherwise it stays null and is skipped.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Runs last, so the base form releases its window handle and child controls after the
			// components are gone.
			base.Dispose(disposing);
		}
	}
}
