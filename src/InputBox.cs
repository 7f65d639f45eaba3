/*
 * Builds a modal dialog at run time with a prompt, a text box prefilled with text, and
 * Aceptar/Cancelar buttons. The typed text is returned only on OK, otherwise string.Empty, so
 * callers cannot tell an empty entry from a cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Configurador_Valralin
{
	/// <summary>
	/// Cuadro de diálogo que pide un texto. Devuelve string.Empty si se cancela.
	/// </summary>
	public class InputBox
	{
		public static string ShowInputBox(string prompt, string title, string text)
		{
			Form f = new Form();
			Label lb_Prompt = new Label();
			TextBox tb_Texto = new TextBox();
			Button btn_Aceptar = new Button();
			Button btn_Cancelar = new Button();

			f.Text = title;
			f.FormBorderStyle = FormBorderStyle.FixedDialog;
			f.StartPosition = FormStartPosition.CenterParent;
			f.MinimizeBox = false;
			f.MaximizeBox = false;
			f.ClientSize = new Size(360, 150);
			lb_Prompt.Text = prompt;
			lb_Prompt.SetBounds(10, 10, 340, 70);
			tb_Texto.Text = text;
			tb_Texto.SetBounds(10, 85, 340, 20);
			btn_Aceptar.Text = "Aceptar";
			// A DialogResult on each button makes a click close the modal form with that result,
			// with no Click handler.
			btn_Aceptar.DialogResult = DialogResult.OK;
			btn_Aceptar.SetBounds(190, 115, 75, 25);
			btn_Cancelar.Text = "Cancelar";
			btn_Cancelar.DialogResult = DialogResult.Cancel;
			btn_Cancelar.SetBounds(275, 115, 75, 25);
			f.Controls.AddRange(new Control[] { lb_Prompt, tb_Texto, btn_Aceptar, btn_Cancelar });
			// Enter acts as Aceptar and Escape as Cancelar.
			f.AcceptButton = btn_Aceptar;
			f.CancelButton = btn_Cancelar;

			// The text is read before Dispose, which also disposes the text box.
			string resultado = f.ShowDialog() == DialogResult.OK ? tb_Texto.Text : string.Empty;
			f.Dispose();
			return resultado;
		}
	}
}
