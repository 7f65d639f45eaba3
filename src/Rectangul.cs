using System;
using System.Drawing;

namespace Configurador_Valralin
{
	/// <summary>
	/// Un rango del horario: su rectángulo en la franja del día, las horas de inicio y fin,
	/// el modo (1 Bloqueado, 2 Automático, 3 Test), el día (0-6) y su hueco (1-5) en el día.
	/// </summary>
	public class Rectangul
	{
		public RectangleF rect;
		public DateTime desde;
		public DateTime hasta;
		public byte bru;
		public byte dia;
		public byte index;
	}
}
