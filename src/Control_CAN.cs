using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Peak.Can.Basic;

namespace Configurador_Valralin
{
	/// <summary>
	/// Enlace con el bus CAN de la placa: el adaptador local PCAN-USB o una pasarela CAN-Ethernet
	/// por TCP que habla líneas SLCAN. Toda la lógica de envío y recepción vive en L_Hilo_CAN.
	/// </summary>
	public class Control_CAN
	{
		public Hilo_CAN L_Hilo_CAN;

		public Control_CAN(PPal ppal)
		{
			L_Hilo_CAN = new Hilo_CAN(ppal);
		}

		/// <summary>
		/// Abre el adaptador PCAN-USB (canal 1, 125 kbit/s). Devuelve 100 si no hay adaptador.
		/// </summary>
		public int Iniciar_Protocolo(ref int TipoConexion)
		{
			TipoConexion = 1;
			return L_Hilo_CAN.AbrirPCAN() ? 0 : 100;
		}

		/// <summary>
		/// Abre la conexión TCP con una pasarela CAN-Ethernet. Devuelve 100 si no se puede conectar.
		/// </summary>
		public int Iniciar_Protocolo(ref int TipoConexion, string host, string puerto)
		{
			TipoConexion = 3;
			return L_Hilo_CAN.AbrirTCP(host, puerto) ? 0 : 100;
		}

		/// <summary>
		/// Para el hilo de recepción y cierra el enlace. Se puede llamar más de una vez.
		/// </summary>
		public void Detener_Protocolo()
		{
			L_Hilo_CAN.Cerrar();
		}
	}

	/// <summary>
	/// Envía tramas extendidas (29 bits) y, en un hilo propio, recibe las respuestas de la placa y
	/// las descodifica. El hilo no toca ningún control: rellena los campos de PPal y levanta los
	/// indicadores que lee tmr_Actualiza_Tick.
	/// </summary>
	public class Hilo_CAN
	{
		PPal f;
		TcpClient tcp;                  // Pasarela CAN-Ethernet (null con el adaptador PCAN)
		bool pcan;                      // Adaptador PCAN abierto
		volatile bool activo;
		Thread hilo;
		readonly object cerrojoEnvio = new object();

		// Primer item de la respuesta en curso de cada identificador de lectura
		Dictionary<int, int> inicio = new Dictionary<int, int>();
		// Rangos del horario recibidos hasta la trama de fin
		List<byte[]> rangos = new List<byte[]>();

		public Hilo_CAN(PPal ppal)
		{
			f = ppal;
		}

		#region Enlace

		internal bool AbrirPCAN()
		{
			if (PCANBasic.Initialize(PCANBasic.PCAN_USBBUS1, TPCANBaudrate.PCAN_BAUD_125K) != TPCANStatus.PCAN_ERROR_OK)
				return false;
			pcan = true;
			Arrancar(RecibirPCAN);
			return true;
		}

		internal bool AbrirTCP(string host, string puerto)
		{
			try
			{
				tcp = new TcpClient(host, Convert.ToInt32(puerto));
			}
			catch (Exception)
			{
				return false;
			}
			Arrancar(RecibirTCP);
			return true;
		}

		void Arrancar(ThreadStart bucle)
		{
			activo = true;
			hilo = new Thread(bucle);
			hilo.IsBackground = true;
			hilo.Start();
		}

		internal void Cerrar()
		{
			activo = false;
			lock (cerrojoEnvio)
			{
				if (tcp != null)
				{
					tcp.Close();        // Desbloquea la lectura del hilo
					tcp = null;
				}
			}
			if (hilo != null)
			{
				hilo.Join(1000);
				hilo = null;
			}
			if (pcan)
			{
				lock (cerrojoEnvio) pcan = false;
				PCANBasic.Uninitialize(PCANBasic.PCAN_USBBUS1);
			}
		}

		/// <summary>
		/// Envía una trama extendida. data puede ser null cuando length es 0.
		/// </summary>
		public void Enviar_Mensaje_CAN(int id, byte[] data, int length)
		{
			lock (cerrojoEnvio)
			{
				if (pcan)
				{
					TPCANMsg msg = new TPCANMsg();
					msg.ID = (uint)id;
					msg.MSGTYPE = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
					msg.LEN = (byte)length;
					msg.DATA = new byte[8];
					if (length > 0)
						Array.Copy(data, msg.DATA, length);
					PCANBasic.Write(PCANBasic.PCAN_USBBUS1, ref msg);
				}
				else if (tcp != null)
				{
					// Línea SLCAN: T, 8 cifras de id, la longitud y 2 cifras por byte
					StringBuilder linea = new StringBuilder("T" + id.ToString("X8") + length);
					for (int i = 0; i < length; i++)
						linea.Append(data[i].ToString("X2"));
					byte[] b = Encoding.ASCII.GetBytes(linea.Append('\r').ToString());
					try
					{
						tcp.GetStream().Write(b, 0, b.Length);
					}
					catch (Exception) { }
				}
			}
		}

		void RecibirPCAN()
		{
			TPCANMsg msg;
			TPCANTimestamp marca;
			while (activo)
			{
				if (PCANBasic.Read(PCANBasic.PCAN_USBBUS1, out msg, out marca) == TPCANStatus.PCAN_ERROR_OK)
				{
					byte[] d = new byte[8];
					Array.Copy(msg.DATA, d, msg.LEN);
					Descodificar((int)msg.ID, d, msg.LEN);
				}
				else
					Thread.Sleep(2);    // Cola vacía
			}
		}

		void RecibirTCP()
		{
			NetworkStream red = tcp.GetStream();
			byte[] buf = new byte[256];
			StringBuilder linea = new StringBuilder();
			int n;
			try
			{
				while (activo && (n = red.Read(buf, 0, buf.Length)) > 0)
				{
					for (int i = 0; i < n; i++)
					{
						char c = (char)buf[i];
						if (c != '\r')
						{
							if (c != '\n') linea.Append(c);
							continue;
						}
						string s = linea.ToString();
						linea.Length = 0;
						// Sólo cuentan las tramas extendidas: T iiiiiiii l dd...
						if (s.Length < 10 || s[0] != 'T') continue;
						int len = s[9] - '0';
						byte[] d = new byte[8];
						for (int k = 0; k < len; k++)
							d[k] = Convert.ToByte(s.Substring(10 + 2 * k, 2), 16);
						Descodificar(Convert.ToInt32(s.Substring(1, 8), 16), d, len);
					}
				}
			}
			catch (System.IO.IOException)
			{
				// Conexión cerrada
			}
			catch (ObjectDisposedException)
			{
			}
		}

		#endregion

		#region Descodificador

		// Tablas de parámetros según nodo y tabla del identificador: 0 Medidas, 1 Tiempos,
		// 2 Regulaciones, 3 Umbrales, 4 Alarmas, 5 Contadores, 6 Ent/Sal (nodos 01 y 03),
		// 7 Selector, 8 2º Cero, 9 Sincronizador, 10 J1939, 11 Panel anunciador; -1 ninguna.
		static int Tabla(int nodo, int tt)
		{
			if ((nodo == 0x01 || nodo == 0x03) && tt <= 0x06) return tt;
			if (nodo == 0x01 && tt == 0x07) return 7;
			if (nodo == 0x09 && tt == 0x08) return 8;
			if (nodo == 0x03 && tt == 0x08) return 9;
			if (nodo == 0x06 && tt == 0x00) return 10;
			if (nodo == 0x0B && tt == 0x01) return 11;
			return -1;
		}

		short[] Datos(int tabla)
		{
			switch (tabla)
			{
				case 0: return f.dat_Medidas;
				case 1: return f.dat_Tiempos;
				case 2: return f.dat_Regul;
				case 3: return f.dat_Umbrales;
				case 4: return f.dat_Alarmas;
				case 6: return f.dat_EntSal;
				case 7: return f.dat_Selector;
				case 8: return f.dat_2Zero;
				case 9: return f.dat_Sincro;
				default: return f.dat_PnAnunc;
			}
		}

		// Tabla 12: curvas de sensores; 13: nombres de las alarmas programables
		void Activar(int tabla)
		{
			switch (tabla)
			{
				case 0: f.act_Medidas = true; break;
				case 1: f.act_Tiempos = true; break;
				case 2: f.act_Regul = true; break;
				case 3: f.act_Umbrales = true; break;
				case 4: f.act_Alarmas = true; break;
				case 5: f.act_Contadores = true; break;
				case 6: f.act_EntSal = true; break;
				case 7: f.act_Selector = true; break;
				case 8: f.act_2Zero = true; break;
				case 9: f.act_Sincro = true; break;
				case 10: f.act_J1939 = true; break;
				case 11: f.act_PnAnunc = true; break;
				case 12: f.act_CSensor = true; break;
				case 13: f.act_nomProg = true; break;
			}
		}

		/// <summary>
		/// Trata una trama recibida. d tiene siempre 8 bytes (a cero más allá de len).
		/// </summary>
		void Descodificar(int id, byte[] d, int len)
		{
			int nodo = (id >> 8) & 0xFF, tt = id & 0xFF;
			switch (id >> 24)
			{
				case 0x10:                          // Identificación de los módulos
					if (tt == 0x00) Identificacion(nodo, d);
					break;
				case 0x11:                          // Respuesta al password
					if (tt != 0xB0 || len == 0) break;
					if (d[0] == 0xFF)
						f.CerrarxPassInc = true;
					else
					{
						f.NivelPass = d[0];
						f.passRec = true;
					}
					break;
				case 0x13:                          // Lecturas
					if (nodo == 0x05)
						TeleSenal(tt, d);
					else if ((nodo == 0x02 || nodo == 0x04) && tt == 0x09)
						RelojHorario(nodo, d);
					else if ((nodo == 0x02 || nodo == 0x04) && tt == 0x08)
						Lectura(id, 13, d, len);
					else if (Tabla(nodo, tt) >= 0)
						Lectura(id, Tabla(nodo, tt), d, len);
					break;
				case 0x15:                          // Respuestas a escrituras
					if (nodo == 0x05)
						f.EnvioTSOK = true;
					else if ((nodo == 0x02 || nodo == 0x04) && tt == 0x08)
					{
						if (d[0] >= 4 && d[0] <= 8) SeguirNombre(nodo, d);
					}
					else if (Tabla(nodo, tt) >= 0 && Tabla(nodo, tt) != 10 && f.hayEscritura)
						SiguienteEscritura();
					break;
				case 0x17:                          // Curvas de los sensores
					if (nodo != 0x01) break;
					if (tt == 0x00)
						Lectura(id, 12, d, len);
					else if (tt == 0x03 && d[0] == 0xC0)
					{
						// Cabecera aceptada: van las 32 palabras de la curva
						for (int k = 0; k < 32; k++)
							Enviar_Mensaje_CAN(0x07000103, new byte[] { (byte)k, (byte)f.dat_CSensor[k], (byte)(f.dat_CSensor[k] >> 8) }, 3);
					}
					break;
			}
		}

		// [NN, verHi, verLo, rasgos, tipoCuadro]
		void Identificacion(int nodo, byte[] d)
		{
			switch (nodo)
			{
				case 0x01:
					if (f.ListGrupo.Contains(nodo)) break;
					f.ListGrupo.Add(nodo);
					f.VerMedG = d[1] << 8 | d[2];
					f.TipoCuadro = d[4];
					f.hay_nparam2z = (d[3] & 1) != 0;
					f.haySelector = (d[3] & 2) != 0;
					break;
				case 0x03:
					if (f.ListConmutacion.Contains(nodo)) break;
					f.ListConmutacion.Add(nodo);
					if (f.ListGrupo.Count == 0) f.TipoCuadro = d[4];
					f.hay_nparam2ZConm = (d[3] & 1) != 0;
					f.ConmExtern = (d[3] & 2) != 0;
					break;
				case 0x05: f.hay_TeleSeñal = true; break;
				case 0x06: f.hay_J1939 = true; f.verJ1939 = d[2]; break;
				case 0x09: f.hay_2Zero = true; break;
				case 0x0B: f.hay_PnAnunc = true; break;
			}
		}

		/// <summary>
		/// Un item de una tabla leída, o la trama de fin [FF, n]. El indicador act_ sólo se
		/// levanta si la respuesta empezó en el primer item de la tabla.
		/// </summary>
		void Lectura(int id, int tabla, byte[] d, int len)
		{
			int item = d[0];
			if (item == 0xFF)
			{
				int primero;
				if (inicio.TryGetValue(id, out primero) && primero == (tabla == 11 || tabla == 12 ? 0 : tabla == 13 ? 4 : 1))
					Activar(tabla);
				inicio.Remove(id);
				return;
			}
			if (!inicio.ContainsKey(id)) inicio[id] = item;

			short valor = (short)(d[1] | d[2] << 8);
			switch (tabla)
			{
				case 5:                                 // [item, b0, b1, b2, b3 (, modo)]
					f.dat_Contadores[item - 1] = BitConverter.ToInt32(d, 1);
					if (item == 12 && len > 5) f.ContMod = d[5];
					break;
				case 10: f.dat_J1939[item - 1] = d[1]; break;
				case 11: f.dat_PnAnunc[item] = valor; break;       // Items desde 0
				case 12: f.dat_CSensor[item] = (ushort)valor; break;
				case 13:                                // [4 + i, desplazamiento, caracteres, 00]
					string trozo = "";
					for (int k = 2; k < len && d[k] != 0; k++)
						trozo += (char)d[k];
					f.nomProg[item - 4] = (d[1] == 0 ? "" : f.nomProg[item - 4]) + trozo;
					break;
				default: Datos(tabla)[item - 1] = valor; break;
			}
		}

		// Reloj [01, díaSemana, día, mes, año, hora, minuto]; horario [código, hD, mD, hH, mH, bru]
		// y su fin [FF, n]
		void RelojHorario(int nodo, byte[] d)
		{
			if (d[0] == 0x01)
			{
				f.horaRTC = d[5];
				f.minRTC = d[6];
				f.act_Reloj = true;
				if (nodo == 0x04) f.hay_Reloj = 2;
				else if (f.hay_Reloj < 1) f.hay_Reloj = 1;
			}
			else if (d[0] != 0xFF)
				rangos.Add(d);
			else
			{
				// Misma geometría que FRangos: 30 px por hora, medio por minuto, 5 de margen
				DateTime hoy = DateTime.Now;
				lock (f.LockThis)
				{
					f.rectanguls.Clear();
					Array.Clear(f.indices, 0, f.indices.Length);
					foreach (byte[] r in rangos)
					{
						Rectangul rc = new Rectangul();
						rc.dia = (byte)(r[0] / 10 - 1);
						rc.index = (byte)(r[0] % 10 + 1);
						int x = (int)(r[1] * 30 + r[2] / 2.0 + 5);
						rc.rect = new RectangleF(x, 10, (int)(r[3] * 30 + r[4] / 2.0) + 5 - x, 15);
						rc.desde = new DateTime(hoy.Year, hoy.Month, hoy.Day, r[1], r[2], 0);
						rc.hasta = new DateTime(hoy.Year, hoy.Month, hoy.Day, r[3], r[4], 0);
						rc.bru = r[5];
						f.rectanguls.Add(rc);
						f.indices[rc.dia, rc.index] = true;
					}
				}
				rangos.Clear();
				if (d[1] > 0) f.LecturaRangosOK = true;
				else f.LecturaRangosNo = true;
				f.refrescar = true;
			}
		}

		// Palabra de TeleSeñal en 0x130005(fila+1)(bloque), fin en 0x13000500 [FF, filas]
		void TeleSenal(int tt, byte[] d)
		{
			if (tt == 0x00)
			{
				if (d[0] == 0xFF) f.act_TeleSeñal = true;
			}
			else
				f.TeleSeñal[(tt >> 4) - 1, tt & 0x0F] = BitConverter.ToUInt64(d, 0);
		}

		/// <summary>
		/// Respuesta [4 + i, desplazamiento] al envío de un trozo de nombre: manda los 6
		/// caracteres siguientes mientras el nombre tenga más; si no, el nombre está completo en
		/// ese lado (0 nodo 02, 1 nodo 04).
		/// </summary>
		void SeguirNombre(int nodo, byte[] d)
		{
			int i = d[0] - 4, lado = (nodo == 0x02) ? 0 : 1, sig = d[1] + 6;
			string nombre = f.nomProg[i];
			// El trozo contestado llevaba 6 caracteres sin el 00 final
			if (nombre.Length >= sig)
			{
				byte[] m = new byte[8];
				m[0] = d[0];
				m[1] = (byte)sig;
				for (int k = 0; k < 6 && sig + k < nombre.Length; k++)
					m[2 + k] = (byte)nombre[sig + k];
				f.IndCharAlProg[lado] = (byte)sig;
				Enviar_Mensaje_CAN(0x05000008 | nodo << 8, m, 8);
			}
			else
			{
				f.mod_nomProg[i, lado] = false;
				if (!f.mod_nomProg[i, 0] && !f.mod_nomProg[i, 1])
					f.TratandoNombreAlarma = false;
				SiguienteEscritura();
			}
		}

		// La placa aceptó el último envío: el tick manda el siguiente
		void SiguienteEscritura()
		{
			f.MiMutex.WaitOne();
			f.sigEscritura = 1;
			f.MiMutex.ReleaseMutex();
		}

		#endregion
	}
}
