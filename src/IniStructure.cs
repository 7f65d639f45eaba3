using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Text;

namespace Configurador_Valralin
{
	/// <summary>
	/// Fichero INI en memoria: secciones [Nombre] con líneas clave=valor, en el orden del fichero.
	/// Una clave o sección que no existe da null.
	/// </summary>
	public class IniStructure
	{
		private OrderedDictionary secciones = new OrderedDictionary();

		// Lee el fichero; null si no existe
		public static IniStructure ReadIni(string fichero)
		{
			if (!File.Exists(fichero))
				return null;

			IniStructure ini = new IniStructure();
			string seccion = null;
			foreach (string linea in File.ReadAllLines(fichero))
			{
				string l = linea.Trim();
				if (l.Length == 0 || l[0] == ';' || l[0] == '#')
					continue;
				if (l[0] == '[' && l.EndsWith("]"))
				{
					seccion = l.Substring(1, l.Length - 2);
					ini.AddCategory(seccion);
				}
				else if (seccion != null && l.IndexOf('=') > 0)
				{
					int igual = l.IndexOf('=');
					ini.AddValue(seccion, l.Substring(0, igual).Trim(), l.Substring(igual + 1).Trim());
				}
			}
			return ini;
		}

		// Escribe el fichero; false si no se ha podido
		public static bool WriteIni(IniStructure ini, string fichero)
		{
			StringBuilder texto = new StringBuilder();
			foreach (DictionaryEntry sec in ini.secciones)
			{
				texto.Append("[" + sec.Key + "]\r\n");
				foreach (DictionaryEntry clave in (OrderedDictionary)sec.Value)
					texto.Append(clave.Key + "=" + clave.Value + "\r\n");
				texto.Append("\r\n");
			}
			try
			{
				File.WriteAllText(fichero, texto.ToString());
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public bool AddCategory(string seccion)
		{
			if (secciones.Contains(seccion))
				return false;
			secciones.Add(seccion, new OrderedDictionary());
			return true;
		}

		// No sobrescribe una clave que ya existe ni crea la sección
		public bool AddValue(string seccion, string clave, string valor)
		{
			OrderedDictionary sec = (OrderedDictionary)secciones[seccion];
			if (sec == null || sec.Contains(clave))
				return false;
			sec.Add(clave, valor);
			return true;
		}

		// Solo cambia una clave que ya existe
		public bool ModifyValue(string seccion, string clave, string valor)
		{
			OrderedDictionary sec = (OrderedDictionary)secciones[seccion];
			if (sec == null || !sec.Contains(clave))
				return false;
			sec[clave] = valor;
			return true;
		}

		public bool DeleteValue(string seccion, string clave)
		{
			OrderedDictionary sec = (OrderedDictionary)secciones[seccion];
			if (sec == null || !sec.Contains(clave))
				return false;
			sec.Remove(clave);
			return true;
		}

		public string GetValue(string seccion, string clave)
		{
			OrderedDictionary sec = (OrderedDictionary)secciones[seccion];
			return sec == null ? null : (string)sec[clave];
		}

		// Las claves de la sección en su orden; null si la sección no existe
		public string[] GetKeys(string seccion)
		{
			OrderedDictionary sec = (OrderedDictionary)secciones[seccion];
			if (sec == null)
				return null;
			string[] claves = new string[sec.Count];
			sec.Keys.CopyTo(claves, 0);
			return claves;
		}
	}
}
