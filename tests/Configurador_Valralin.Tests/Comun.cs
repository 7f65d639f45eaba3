using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Configurador_Valralin;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Configurador_Valralin.Tests
{
	/// <summary>
	/// Todo lo que toca formularios corre en un único hilo de interfaz, como en el programa.
	/// Mientras espera, cierra los MessageBox que aparezcan y guarda sus textos.
	/// </summary>
	public static class Ui
	{
		static readonly Thread hilo;
		static readonly System.Collections.Concurrent.BlockingCollection<Action> cola = new System.Collections.Concurrent.BlockingCollection<Action>();
		public static readonly List<string> Mensajes = new List<string>();
		// Carpeta de salida de las pruebas, donde están el programa, sus datos y la placa simulada
		public static readonly string Carpeta = Path.GetDirectoryName(new Uri(typeof(Ui).Assembly.CodeBase).LocalPath);

		static Ui()
		{
			// El programa busca sus datos en Application.StartupPath, que en las pruebas es la
			// carpeta del proceso que las ejecuta: se copian allí los que van junto al programa.
			string dir = Ui.Carpeta;
			foreach (string fichero in new[] { "config.ini", "defecto.ini", "ValralinTextos.mdb" })
				File.Copy(Path.Combine(dir, fichero), Path.Combine(Application.StartupPath, fichero), true);
			hilo = new Thread(() => { foreach (Action a in cola.GetConsumingEnumerable()) a(); });
			hilo.IsBackground = true;
			hilo.SetApartmentState(ApartmentState.STA);
			hilo.Start();
		}

		public static void Run(Action accion)
		{
			Exception error = null;
			using (ManualResetEventSlim hecho = new ManualResetEventSlim())
			{
				cola.Add(() =>
				{
					System.Windows.Forms.Timer cierre = new System.Windows.Forms.Timer { Interval = 100 };
					cierre.Tick += (s, e) => CerrarMensajes();
					cierre.Start();
					try { accion(); } catch (Exception ex) { error = ex; }
					finally
					{
						// Lo que una prueba fallida deje abierto no pasa a la siguiente
						foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Close();
						cierre.Dispose();
						hecho.Set();
					}
				});
				hecho.Wait();
			}
			if (error != null) throw new Exception(error.Message, error);
		}

		// Cierra los cuadros de mensaje y diálogos modales abiertos, guardando su texto
		public static void CerrarMensajes()
		{
			foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
				if (f.Modal && f.GetType().Name == "MessageBoxForm")
				{
					lock (Mensajes) Mensajes.Add(f.Text + "|" + string.Join("|", TextosDe(f)));
					f.Close();
				}
		}

		static IEnumerable<string> TextosDe(Control c)
		{
			foreach (FieldInfo fi in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
				if (fi.FieldType == typeof(string) && fi.GetValue(c) != null)
					yield return (string)fi.GetValue(c);
		}

		// Procesa los mensajes de la interfaz hasta que se cumpla la condición o pase el tiempo
		public static bool Esperar(Func<bool> condicion, int ms = 10000)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!condicion())
			{
				if (sw.ElapsedMilliseconds > ms) return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		public static void Pausa(int ms) { Esperar(() => false, ms); }

		// Cuando se abra el formulario que cumple la condición (un diálogo modal), le aplica la acción
		public static System.Windows.Forms.Timer AlAbrirse(Func<Form, bool> cual, Action<Form> accion)
		{
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
			t.Tick += (s, e) =>
			{
				Form d = Application.OpenForms.Cast<Form>().FirstOrDefault(cual);
				if (d == null) return;
				t.Dispose();
				accion(d);
			};
			t.Start();
			return t;
		}
	}

	/// <summary>
	/// La placa simulada (stubs/PlacaSim) en un proceso aparte, con las líneas que imprime.
	/// </summary>
	public class Placa : IDisposable
	{
		public readonly int Puerto;
		readonly Process proceso;
		readonly List<string> lineas = new List<string>();

		public Placa(string ini = "")
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Puerto = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			string fichero = Path.GetTempFileName();
			File.WriteAllText(fichero, ini);
			string dir = Ui.Carpeta;
			proceso = new Process();
			proceso.StartInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(dir, "PlacaSim.exe") + "\" " + Puerto + " \"" + fichero + "\"");
			proceso.StartInfo.UseShellExecute = false;
			proceso.StartInfo.RedirectStandardOutput = true;
			proceso.OutputDataReceived += (s, e) => { if (e.Data != null) lock (lineas) lineas.Add(e.Data); };
			proceso.Start();
			proceso.BeginOutputReadLine();
			Environment.SetEnvironmentVariable("PCAN_STUB", "127.0.0.1:" + Puerto);
			// Espera a que escuche
			for (int i = 0; i < 100; i++)
			{
				try { using (TcpClient c = new TcpClient()) { c.Connect(IPAddress.Loopback, Puerto); } break; }
				catch (SocketException) { Thread.Sleep(100); }
			}
			Thread.Sleep(200);
		}

		public List<string> Lineas { get { lock (lineas) return new List<string>(lineas); } }

		public void Limpiar() { lock (lineas) lineas.Clear(); }

		public void Dispose()
		{
			try { proceso.Kill(); } catch (Exception) { }
			proceso.Dispose();
		}
	}

	/// <summary>
	/// Acceso a los miembros privados del formulario, tal como los usan sus manejadores.
	/// </summary>
	public static class Priv
	{
		const BindingFlags Todos = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Campo<T>(object o, string nombre)
		{
			return (T)o.GetType().GetField(nombre, Todos).GetValue(o);
		}

		public static void Poner(object o, string nombre, object valor)
		{
			o.GetType().GetField(nombre, Todos).SetValue(o, valor);
		}

		public static object Llamar(object o, string metodo, params object[] args)
		{
			return o.GetType().GetMethod(metodo, Todos).Invoke(o, args);
		}

		public static void Pulsar(object o, string manejador)
		{
			Llamar(o, manejador, o, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Arranca el formulario principal como lo hace Main y espera a la identificación.
	/// </summary>
	public static class Programa
	{
		public static PPal Abrir(params string[] args)
		{
			PPal f = new PPal(args);
			f.Show();
			Ui.Esperar(() => f.IsDisposed || (f.ListGrupo.Count > 0 && f.ListConmutacion.Count > 0), 5000);
			return f;
		}

		public static void Cerrar(PPal f)
		{
			if (!f.IsDisposed) f.Close();
			Ui.Pausa(200);
		}

		// Escribe el password y pulsa Entrar; espera la respuesta de la placa (su mensaje o el cierre)
		public static void Entrar(PPal f, string clave)
		{
			Ui.Mensajes.Clear();
			Priv.Campo<TextBox>(f, "tb_pass").Text = clave;
			Priv.Pulsar(f, "btn_pass_Click");
			Ui.Esperar(() => f.IsDisposed || Ui.Mensajes.Count > 0, 3000);
		}

		// El texto del registro de actividades
		public static string Log(PPal f)
		{
			return Priv.Campo<RichTextBox>(f, "Log").Text;
		}
	}
}
