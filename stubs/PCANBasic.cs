// Sustituto de la envoltura .NET de PCAN-Basic de PEAK-System (Peak.Can.Basic) fuera de Windows.
// Sólo declara lo que usa Control_CAN. En lugar del adaptador PCAN-USB lleva las tramas como
// líneas SLCAN ("T" + 8 cifras de id + longitud + datos en hexadecimal + "\r") por TCP hasta el
// simulador de la placa, en la dirección de la variable de entorno PCAN_STUB (host:puerto, por
// defecto 127.0.0.1:5010). Si allí no escucha nadie, Initialize falla como sin adaptador.
using System;
using System.Net.Sockets;
using System.Text;
using TPCANHandle = System.UInt16;

namespace Peak.Can.Basic
{
	public enum TPCANStatus : uint
	{
		PCAN_ERROR_OK = 0x00000,
		PCAN_ERROR_QRCVEMPTY = 0x00020,
		PCAN_ERROR_ILLHW = 0x01400,
	}

	public enum TPCANBaudrate : ushort
	{
		PCAN_BAUD_125K = 0x031C,
	}

	[Flags]
	public enum TPCANMessageType : byte
	{
		PCAN_MESSAGE_STANDARD = 0x00,
		PCAN_MESSAGE_EXTENDED = 0x02,
	}

	public struct TPCANMsg
	{
		public uint ID;
		public TPCANMessageType MSGTYPE;
		public byte LEN;
		public byte[] DATA;
	}

	public struct TPCANTimestamp
	{
		public uint millis;
		public ushort millis_overflow;
		public ushort micros;
	}

	public static class PCANBasic
	{
		public const TPCANHandle PCAN_USBBUS1 = 0x51;

		static TcpClient tcp;
		static StringBuilder pendiente = new StringBuilder();

		public static TPCANStatus Initialize(TPCANHandle Channel, TPCANBaudrate Btr0Btr1)
		{
			string[] dir = (Environment.GetEnvironmentVariable("PCAN_STUB") ?? "127.0.0.1:5010").Split(':');
			try
			{
				tcp = new TcpClient(dir[0], Convert.ToInt32(dir[1]));
			}
			catch (SocketException)
			{
				return TPCANStatus.PCAN_ERROR_ILLHW;
			}
			pendiente.Length = 0;
			return TPCANStatus.PCAN_ERROR_OK;
		}

		public static TPCANStatus Uninitialize(TPCANHandle Channel)
		{
			if (tcp != null) tcp.Close();
			tcp = null;
			return TPCANStatus.PCAN_ERROR_OK;
		}

		public static TPCANStatus Write(TPCANHandle Channel, ref TPCANMsg MessageBuffer)
		{
			StringBuilder linea = new StringBuilder("T" + MessageBuffer.ID.ToString("X8") + MessageBuffer.LEN);
			for (int i = 0; i < MessageBuffer.LEN; i++)
				linea.Append(MessageBuffer.DATA[i].ToString("X2"));
			byte[] b = Encoding.ASCII.GetBytes(linea.Append('\r').ToString());
			tcp.GetStream().Write(b, 0, b.Length);
			return TPCANStatus.PCAN_ERROR_OK;
		}

		/// <summary>
		/// Devuelve la siguiente trama recibida, o PCAN_ERROR_QRCVEMPTY si no hay ninguna completa.
		/// </summary>
		public static TPCANStatus Read(TPCANHandle Channel, out TPCANMsg MessageBuffer, out TPCANTimestamp RCVTimeStamp)
		{
			MessageBuffer = new TPCANMsg();
			RCVTimeStamp = new TPCANTimestamp();
			if (tcp.Available > 0)
			{
				byte[] buf = new byte[tcp.Available];
				int n = tcp.GetStream().Read(buf, 0, buf.Length);
				pendiente.Append(Encoding.ASCII.GetString(buf, 0, n));
			}
			string s = pendiente.ToString();
			int fin;
			while ((fin = s.IndexOf('\r')) >= 0)
			{
				string linea = s.Substring(0, fin).Trim('\n');
				s = s.Substring(fin + 1);
				pendiente.Remove(0, fin + 1);
				if (linea.Length < 10 || linea[0] != 'T') continue;
				MessageBuffer.ID = Convert.ToUInt32(linea.Substring(1, 8), 16);
				MessageBuffer.MSGTYPE = TPCANMessageType.PCAN_MESSAGE_EXTENDED;
				MessageBuffer.LEN = (byte)(linea[9] - '0');
				MessageBuffer.DATA = new byte[8];
				for (int k = 0; k < MessageBuffer.LEN; k++)
					MessageBuffer.DATA[k] = Convert.ToByte(linea.Substring(10 + 2 * k, 2), 16);
				return TPCANStatus.PCAN_ERROR_OK;
			}
			return TPCANStatus.PCAN_ERROR_QRCVEMPTY;
		}
	}
}
