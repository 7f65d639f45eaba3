// Sustituye, fuera de Windows, al proveedor Jet OLE DB (System.Data.OleDb con
// Provider=Microsoft.Jet.OLEDB.4.0), que Mono no implementa. Declara solo los tipos y miembros
// que usa el programa y pasa las consultas, tal cual, a SQLite (Mono.Data.Sqlite) sobre el
// fichero indicado en "Data Source=". Los errores de SQLite salen como OleDbException.
namespace System.Data.OleDb
{
	using System.Collections.Generic;
	using System.Data.Common;
	using Mono.Data.Sqlite;

	public enum OleDbType
	{
		VarChar = 200
	}

	public class OleDbException : DbException
	{
		internal OleDbException(SqliteException e) : base(e.Message, e) { }

		// Ejecuta la llamada a SQLite y traduce su excepción a la de OLE DB
		internal static T Jet<T>(Func<T> llamada)
		{
			try { return llamada(); }
			catch (SqliteException e) { throw new OleDbException(e); }
		}
	}

	public class OleDbConnection
	{
		internal SqliteConnection sqlite;

		public OleDbConnection(string connectionString)
		{
			// Del resto de la cadena (Provider=…) no se usa nada. Las rutas con '\' valen con
			// MONO_IOMAP=all: Mono.Data.Sqlite completa la ruta con Path.GetFullPath. Como Jet, no
			// crea el fichero si no existe.
			string fichero = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];
			sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = fichero, FailIfMissing = true }.ToString());
		}

		public void Open()
		{
			OleDbException.Jet(() => { sqlite.Open(); return 0; });
		}

		public void Close()
		{
			sqlite.Close();
		}
	}

	public class OleDbCommand
	{
		private readonly string texto;
		private readonly OleDbConnection conexion;

		public OleDbCommand(string cmdText, OleDbConnection connection)
		{
			texto = cmdText;
			conexion = connection;
		}

		// SQLite solo ejecuta texto; el valor se guarda sin más
		public CommandType CommandType { get; set; }

		public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

		public OleDbDataReader ExecuteReader()
		{
			return new OleDbDataReader(OleDbException.Jet(() => Preparar().ExecuteReader()));
		}

		public int ExecuteNonQuery()
		{
			return OleDbException.Jet(() => Preparar().ExecuteNonQuery());
		}

		// Los parámetros van con su nombre; SQLite enlaza por nombre los "@nombre" y por posición
		// los "?", como hace Jet
		private SqliteCommand Preparar()
		{
			SqliteCommand cmd = new SqliteCommand(texto, conexion.sqlite);
			foreach (OleDbParameter p in Parameters.lista)
				cmd.Parameters.Add(new SqliteParameter(p.nombre, p.Value));
			return cmd;
		}
	}

	public class OleDbParameterCollection
	{
		internal readonly List<OleDbParameter> lista = new List<OleDbParameter>();

		// El tipo y el tamaño no hacen falta en SQLite
		public OleDbParameter Add(string name, OleDbType dataType, int size)
		{
			OleDbParameter p = new OleDbParameter { nombre = name };
			lista.Add(p);
			return p;
		}

		public OleDbParameter this[string parameterName]
		{
			get { return lista.Find(p => p.nombre == parameterName); }
		}
	}

	public class OleDbParameter
	{
		internal string nombre;

		public object Value { get; set; }
	}

	public class OleDbDataReader
	{
		private readonly SqliteDataReader lector;

		internal OleDbDataReader(SqliteDataReader reader)
		{
			lector = reader;
		}

		public bool Read()
		{
			return OleDbException.Jet(() => lector.Read());
		}

		public string GetString(int ordinal)
		{
			return lector.GetString(ordinal);
		}

		public void Close()
		{
			lector.Close();
		}
	}
}
