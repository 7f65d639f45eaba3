// PlacaSim: sustituye a la placa controladora del grupo electrógeno, a la que el configurador llega
// por el bus CAN (a través de la pasarela CAN-Ethernet o del adaptador PCAN). Programa de consola:
//
//     mono PlacaSim.exe [puerto] [placa.ini]
//
// Escucha en 127.0.0.1 (puerto 5010 si no se indica) y atiende a un cliente cada vez. Cada trama CAN
// viaja como una línea SLCAN: "T" + 8 cifras hex de id + longitud + 2 cifras hex por byte + "\r"
// (también vale "\n"); las líneas que no empiezan por "T" se ignoran. Escribe en la consola cada
// trama que recibe ("<- id [datos]") y cada una que envía ("-> id [datos]"). Contesta solo con lo
// que tiene en su memoria, según el protocolo de la placa: la respuesta va en el id de la petición
// más 0x10000000.
//
// La memoria arranca del fichero INI dado; lo que el fichero no dice vale cero, y sin claves
// "Modulo" están presentes todos los módulos (01, 03, 05, 06, 09, 0B). Formato:
//
//   [Placa]
//   ModuloNN=vH vL fu tc    módulo NN (hex) presente; cuatro bytes hex de su identificación:
//                           versión alta, versión baja, funciones (bit 0 parámetros 2Z, bit 1
//                           selector en el grupo / conmutación externa en la 03) y tipo de cuadro
//   Reloj=2                 nodo del reloj y horario: 2, 4 ("Reloj SEE") o 0 sin reloj (defecto 2)
//   Clave1=1111 … Clave5=5555   claves de 4 cifras de los niveles 1 a 5 (defecto 0000)
//   FilasTeleSenal=12       filas de TeleSeñal de la placa, 1 a 12 (defecto 12)
//
//   Tablas, "item=valor" (decimal, o hex con 0x):
//   [Medidas] 1-20, [Tiempos] 1-27, [Regulaciones] 1-30, [Umbrales] 1-35, [Alarmas] 1-119,
//   [Contadores] 1-12 y Modo= (modo del contador 12), [EntSal] 1-23, [Selector] 1-14   (nodo 01)
//   [Conm.Medidas] … [Conm.EntSal] como las del nodo 01 (tablas 00-06), [Sincronizador] 1-10 (nodo 03)
//   [SegundoCero] 1-14 (nodo 09), [J1939] 1-6 (nodo 06), [PanelAnunciador] 0-16 (nodo 0B)
//   [CurvaSensor] 0-31: las 32 palabras de las curvas de los sensores
//   [Nombres] 1-5: nombres de las alarmas programables (texto)
//   [Reloj] 1=día de la semana (domingo 1), 2=día, 3=mes, 4=año-2000, 5=hora, 6=minuto
//   [Horario] código=hD mD hH mH modo   (código = (día + 1) * 10 + rango - 1, en decimal)
//   [TeleSenal] F.B=valor   fila F 1-12 y bloque B 0-6
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace PlacaSim
{
	/// <summary>Una tabla de parámetros de un módulo.</summary>
	class Tabla
	{
		public string Nombre;
		public int Primero;     // primer item: 0 en el panel anunciador, 1 en las demás
		public int Tipo;        // 0 valores de 16 bits, 1 contadores de 32 bits, 2 un byte (J1939)
		public int[] Valores;
		public int Modo;        // modo del contador 12

		public Tabla(string nombre, int primero, int ultimo, int tipo)
		{
			Nombre = nombre; Primero = primero; Tipo = tipo;
			Valores = new int[ultimo - primero + 1];
		}
	}

	class Program
	{
		static Dictionary<int, Tabla> tablas = new Dictionary<int, Tabla>();       // clave: nodo << 8 | tabla
		static Dictionary<int, byte[]> modulos = new Dictionary<int, byte[]>();    // nodo → vH, vL, funciones, tipo
		static int nodoReloj = 2;
		static byte[][] claves = new byte[6][];
		static int filasTS = 12;
		static ulong[,] teleSenal = new ulong[12, 7];
		static string[] nomProg = { "", "", "", "", "" };
		static byte[] reloj = new byte[6];
		static SortedDictionary<int, byte[]> horario = new SortedDictionary<int, byte[]>();
		static ushort[] curva = new ushort[32];
		static int fallosLogin;
		static NetworkStream red;

		static void Main(string[] args)
		{
			int puerto = args.Length > 0 ? int.Parse(args[0]) : 5010;
			string[] nombres = { "Medidas", "Tiempos", "Regulaciones", "Umbrales", "Alarmas", "Contadores", "EntSal" };
			int[] ultimos = { 20, 27, 30, 35, 119, 12, 23 };
			for (int t = 0; t < 7; t++)
			{
				tablas[0x0100 | t] = new Tabla(nombres[t], 1, ultimos[t], t == 5 ? 1 : 0);
				tablas[0x0300 | t] = new Tabla("Conm." + nombres[t], 1, ultimos[t], t == 5 ? 1 : 0);
			}
			tablas[0x0107] = new Tabla("Selector", 1, 14, 0);
			tablas[0x0308] = new Tabla("Sincronizador", 1, 10, 0);
			tablas[0x0908] = new Tabla("SegundoCero", 1, 14, 0);
			tablas[0x0600] = new Tabla("J1939", 1, 6, 2);
			tablas[0x0B01] = new Tabla("PanelAnunciador", 0, 16, 0);
			for (int n = 1; n < 6; n++)
				claves[n] = new byte[4];

			if (args.Length > 1)
				CargarIni(args[1]);
			if (modulos.Count == 0)
				foreach (int n in new int[] { 0x01, 0x03, 0x05, 0x06, 0x09, 0x0B })
					modulos[n] = new byte[4];

			TcpListener escucha = new TcpListener(IPAddress.Loopback, puerto);
			escucha.Start();
			Escribir("Placa escuchando en 127.0.0.1:" + puerto);
			while (true)
			{
				using (TcpClient cliente = escucha.AcceptTcpClient())
				{
					Escribir("Cliente conectado");
					red = cliente.GetStream();
					fallosLogin = 0;
					StringBuilder linea = new StringBuilder();
					byte[] buf = new byte[4096];
					int leidos;
					try
					{
						while ((leidos = red.Read(buf, 0, buf.Length)) > 0)
							for (int i = 0; i < leidos; i++)
							{
								char c = (char)buf[i];
								if (c != '\r' && c != '\n')
								{
									linea.Append(c);
									continue;
								}
								if (linea.Length > 0 && linea[0] == 'T')
									Tratar(linea.ToString());
								linea.Clear();
							}
					}
					catch (IOException) { }
					Escribir("Cliente desconectado");
				}
			}
		}

		/// <summary>Descompone una línea SLCAN, la escribe en la consola y contesta.</summary>
		static void Tratar(string linea)
		{
			int id;
			byte[] d;
			try
			{
				id = Convert.ToInt32(linea.Substring(1, 8), 16);
				d = new byte[linea[9] - '0'];
				for (int i = 0; i < d.Length; i++)
					d[i] = Convert.ToByte(linea.Substring(10 + 2 * i, 2), 16);
			}
			catch (Exception)
			{
				Escribir("<- " + linea + "   (línea no válida)");
				return;
			}
			List<KeyValuePair<int, byte[]>> respuestas = new List<KeyValuePair<int, byte[]>>();
			string nota = Atender(id, d, respuestas);
			Escribir("<- " + Trama(id, d) + (nota == null ? "" : "   " + nota));
			foreach (KeyValuePair<int, byte[]> r in respuestas)
			{
				byte[] l = Encoding.ASCII.GetBytes("T" + r.Key.ToString("X8") + r.Value.Length
					+ BitConverter.ToString(r.Value).Replace("-", "") + "\r");
				red.Write(l, 0, l.Length);
				Escribir("-> " + Trama(r.Key, r.Value));
			}
		}

		/// <summary>Atiende una trama con la memoria de la placa; deja las respuestas en resp y devuelve
		/// una nota para la consola.</summary>
		static string Atender(int id, byte[] d, List<KeyValuePair<int, byte[]>> resp)
		{
			int familia = id >> 24, nodo = (id >> 8) & 0xFF, tt = id & 0xFF, idResp = id | 0x10000000;
			Action<byte[]> enviar = b => resp.Add(new KeyValuePair<int, byte[]>(idResp, b));
			Tabla tabla;
			if (!tablas.TryGetValue(nodo << 8 | tt, out tabla) || !modulos.ContainsKey(nodo))
				tabla = null;

			if (id == 0x0000FF00)      // Identificación: contesta cada módulo presente
			{
				foreach (KeyValuePair<int, byte[]> m in modulos)
					resp.Add(new KeyValuePair<int, byte[]>(0x10000000 | m.Key << 8,
						new byte[] { (byte)m.Key, m.Value[0], m.Value[1], m.Value[2], m.Value[3] }));
				return "identificación";
			}
			if ((id == 0x010002B0 || id == 0x010004B0) && d.Length >= 4)      // Login
			{
				int nivel = 0;
				for (int n = 5; n > 0 && nivel == 0; n--)
					if (d[0] == claves[n][0] && d[1] == claves[n][1] && d[2] == claves[n][2] && d[3] == claves[n][3])
						nivel = n;
				fallosLogin = nivel == 0 ? fallosLogin + 1 : 0;
				if (fallosLogin >= 3)
				{
					nivel = 0xFF;
					fallosLogin = 0;
				}
				enviar(new byte[] { (byte)nivel });
				return "login";
			}

			if (familia == 0x03 && tabla != null)       // Lectura de tabla, desde el item pedido hasta el final
			{
				int cuenta = 0;
				for (int item = Math.Max(d.Length > 0 ? d[0] : 0, tabla.Primero); item < tabla.Primero + tabla.Valores.Length; item++, cuenta++)
				{
					int v = tabla.Valores[item - tabla.Primero];
					if (tabla.Tipo == 2)
						enviar(new byte[] { (byte)item, (byte)v });
					else if (tabla.Tipo == 0)
						enviar(new byte[] { (byte)item, (byte)v, (byte)(v >> 8) });
					else if (item == 12)
						enviar(new byte[] { (byte)item, (byte)v, (byte)(v >> 8), (byte)(v >> 16), (byte)(v >> 24), (byte)tabla.Modo });
					else
						enviar(new byte[] { (byte)item, (byte)v, (byte)(v >> 8), (byte)(v >> 16), (byte)(v >> 24) });
				}
				enviar(new byte[] { 0xFF, (byte)cuenta });
				return "lectura " + tabla.Nombre;
			}
			if (familia == 0x05 && tabla != null && d.Length >= 2
				&& d[0] >= tabla.Primero && d[0] < tabla.Primero + tabla.Valores.Length)      // Escritura de tabla
			{
				int i = d[0] - tabla.Primero;
				if (tabla.Tipo == 2)
					tabla.Valores[i] = d[1];
				else if (tabla.Tipo == 0)
					tabla.Valores[i] = (short)(d[1] | (d.Length > 2 ? d[2] : 0) << 8);
				else if (d[0] == 12 && d.Length == 4)
				{
					tabla.Valores[i] = d[1] | d[2] << 8;
					tabla.Modo = d[3];
				}
				else
				{
					int v = 0;
					for (int k = 1; k < d.Length && k < 5; k++)
						v |= d[k] << 8 * (k - 1);
					tabla.Valores[i] = v;
				}
				enviar(new byte[] { d[0], 0 });
				if (id == 0x05000100 && d.Length == 3 && d[1] == 0 && d[2] == 0 && (d[0] == 12 || d[0] == 13 || d[0] >= 17))
					return "escritura " + tabla.Nombre + " (también la orden " + (d[0] == 12 ? "Fijar vacío" : d[0] == 13 ? "Fijar lleno" : "del botón " + (d[0] - 16)) + ")";
				if (id == 0x05000102 && d[0] == 30 && d[1] == 1)
					return "escritura " + tabla.Nombre + " (también la orden Automático)";
				return "escritura " + tabla.Nombre;
			}

			if ((nodo == 2 || nodo == 4) && tt == 8)       // Nombres de alarmas programables y claves
			{
				if (familia == 0x03 && d.Length > 0 && d[0] >= 4)
				{
					int cuenta = 0;
					for (int i = d[0] - 4; i < ((modulos.ContainsKey(1) && (modulos[1][2] & 1) != 0) ? 5 : 3); i++, cuenta++)
						for (int off = 0; ; off += 6)
						{
							string trozo = nomProg[i].Substring(Math.Min(off, nomProg[i].Length));
							if (trozo.Length > 6)
								trozo = trozo.Substring(0, 6);
							byte[] b = new byte[Math.Min(2 + trozo.Length + 1, 8)];
							b[0] = (byte)(4 + i);
							b[1] = (byte)off;
							for (int k = 0; k < trozo.Length; k++)
								b[2 + k] = (byte)trozo[k];
							enviar(b);
							if (trozo.Length < 6)
								break;
						}
					enviar(new byte[] { 0xFF, (byte)cuenta });
					return "lectura de nombres";
				}
				if (familia == 0x05 && d.Length >= 5 && d[0] >= 1 && d[0] <= 3)
				{
					claves[d[0]] = new byte[] { d[1], d[2], d[3], d[4] };
					enviar(new byte[] { d[0], 0 });
					return "cambio de la clave del nivel " + d[0];
				}
				if (familia == 0x05 && d.Length >= 2 && d[0] >= 4 && d[0] <= 8)
				{
					StringBuilder s = new StringBuilder(nomProg[d[0] - 4].Substring(0, Math.Min(d[1], nomProg[d[0] - 4].Length)));
					for (int k = 2; k < d.Length && d[k] != 0; k++)
						s.Append((char)d[k]);
					nomProg[d[0] - 4] = s.ToString();
					enviar(new byte[] { d[0], d[1] });
					return "nombre " + (d[0] - 3) + " = \"" + nomProg[d[0] - 4] + "\"";
				}
			}

			if (nodo == nodoReloj && tt == 9 && d.Length > 0)      // Reloj y horario
			{
				if (familia == 0x03 && d[0] == 1)
				{
					enviar(new byte[] { 1, reloj[0], reloj[1], reloj[2], reloj[3], reloj[4], reloj[5] });
					return "lectura del reloj";
				}
				if (familia == 0x03 && d[0] == 2)
				{
					foreach (KeyValuePair<int, byte[]> r in horario)
						enviar(new byte[] { (byte)r.Key, r.Value[0], r.Value[1], r.Value[2], r.Value[3], r.Value[4] });
					enviar(new byte[] { 0xFF, (byte)horario.Count });
					return "lectura del horario";
				}
				if (familia == 0x05 && d[0] == 1 && d.Length >= 7)
				{
					Array.Copy(d, 1, reloj, 0, 6);
					enviar(new byte[] { 1, 0 });
					return "escritura del reloj";
				}
				if (familia == 0x05 && d[0] >= 10 && d.Length >= 6)
				{
					if ((d[1] | d[2] | d[3] | d[4] | d[5]) == 0)
						horario.Remove(d[0]);
					else
						horario[d[0]] = new byte[] { d[1], d[2], d[3], d[4], d[5] };
					enviar(new byte[] { d[0], 0 });
					return "escritura del rango " + d[0];
				}
			}

			if (nodo == 5 && modulos.ContainsKey(5) && (tt >> 4) >= 1 && (tt >> 4) <= 12)     // TeleSeñal
			{
				if (familia == 0x03 && (tt & 0x0F) == 0)
				{
					for (int r = (tt >> 4) - 1; r < filasTS; r++)
						for (int b = 0; b < 7; b++)
							resp.Add(new KeyValuePair<int, byte[]>(0x13000500 | (r + 1) << 4 | b, BitConverter.GetBytes(teleSenal[r, b])));
					resp.Add(new KeyValuePair<int, byte[]>(0x13000500, new byte[] { 0xFF, (byte)filasTS }));
					return "lectura de TeleSeñal";
				}
				if (familia == 0x05 && (tt & 0x0F) < 7)
				{
					ulong v = 0;
					for (int k = 0; k < d.Length; k++)
						v |= (ulong)d[k] << 8 * k;
					teleSenal[(tt >> 4) - 1, tt & 0x0F] = v;
					enviar(new byte[] { 0 });
					return "escritura de TeleSeñal fila " + (tt >> 4) + " bloque " + (tt & 0x0F);
				}
			}

			if (nodo == 1 && modulos.ContainsKey(1) && d.Length >= 2)       // Curvas de los sensores
			{
				if (id == 0x07000100 && d[0] == 0xC0)
				{
					for (int i = 0; i < 32; i++)
						enviar(new byte[] { (byte)i, (byte)curva[i], (byte)(curva[i] >> 8) });
					enviar(new byte[] { 0xFF, 32 });
					return "lectura de las curvas";
				}
				if (id == 0x07000103 && d[0] == 0xC0)
				{
					enviar(new byte[] { 0xC0, 0 });
					return "escritura de las curvas";
				}
				if (id == 0x07000103 && d[0] < 32 && d.Length >= 3)
				{
					curva[d[0]] = (ushort)(d[1] | d[2] << 8);
					return "punto " + d[0] + " de las curvas";
				}
			}
			return "(ignorada)";
		}

		/// <summary>Carga la memoria inicial del fichero INI (formato en la cabecera).</summary>
		static void CargarIni(string fichero)
		{
			string seccion = "";
			foreach (string bruta in File.ReadAllLines(fichero))
			{
				string l = bruta.Trim();
				int igual = l.IndexOf('=');
				if (l.StartsWith("["))
					seccion = l.Trim('[', ']');
				if (l.StartsWith(";") || igual < 1)
					continue;
				string clave = l.Substring(0, igual).Trim(), valor = l.Substring(igual + 1).Trim();

				if (seccion == "Placa")
				{
					if (clave.StartsWith("Modulo"))
						modulos[Convert.ToInt32(clave.Substring(6), 16)] = Bytes(valor, 4, 16);
					else if (clave.StartsWith("Clave"))
						for (int k = 0; k < 4; k++)
							claves[int.Parse(clave.Substring(5))][k] = (byte)(valor[k] - '0');
					else if (clave == "Reloj")
						nodoReloj = int.Parse(valor);
					else if (clave == "FilasTeleSenal")
						filasTS = int.Parse(valor);
				}
				else if (seccion == "Nombres")
					nomProg[int.Parse(clave) - 1] = valor;
				else if (seccion == "Reloj")
					reloj[int.Parse(clave) - 1] = (byte)Numero(valor);
				else if (seccion == "Horario")
					horario[int.Parse(clave)] = Bytes(valor, 5, 10);
				else if (seccion == "TeleSenal")
					teleSenal[int.Parse(clave.Split('.')[0]) - 1, int.Parse(clave.Split('.')[1])] = (ulong)Numero(valor);
				else if (seccion == "CurvaSensor")
					curva[int.Parse(clave)] = (ushort)Numero(valor);
				else
					foreach (Tabla t in tablas.Values)
						if (t.Nombre == seccion)
						{
							if (clave == "Modo")
								t.Modo = (int)Numero(valor);
							else
								t.Valores[int.Parse(clave) - t.Primero] = (int)Numero(valor);
						}
			}
		}

		/// <summary>Número decimal, o hexadecimal si empieza por 0x.</summary>
		static long Numero(string v)
		{
			return v.StartsWith("0x") ? Convert.ToInt64(v.Substring(2), 16) : long.Parse(v);
		}

		/// <summary>Los n primeros bytes de una lista separada por espacios, en la base dada.</summary>
		static byte[] Bytes(string v, int n, int b)
		{
			string[] partes = v.Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);
			byte[] r = new byte[n];
			for (int i = 0; i < n && i < partes.Length; i++)
				r[i] = Convert.ToByte(partes[i], b);
			return r;
		}

		static string Trama(int id, byte[] d)
		{
			return id.ToString("X8") + " [" + BitConverter.ToString(d).Replace("-", " ") + "]";
		}

		static void Escribir(string texto)
		{
			Console.WriteLine(texto);
			Console.Out.Flush();
		}
	}
}
