/*
 * Two parts of the main form live here: one sets three four-digit access codes on the device over
 * CAN, and the other draws and clears the weekly time-band editor. Each code handler checks that
 * two text boxes match and converts the digits to byte values. It then sends a 5-byte message
 * through cc.L_Hilo_CAN and reports the result with strings from Textos. The schedule handlers
 * share the rectanguls list and the indices flag table: clearing a day removes its rectangles from
 * both and repaints that day's panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO.Ports;
using System.Xml.Serialization;




namespace Configurador_Valralin {
    public partial class PPal {
        
        #region Funciones CLAVES

        private void btn_usuario_Click(object sender, EventArgs e) {
          // comnd is the CAN identifier passed to Enviar_Mensaje_CAN; all three code handlers use
          // this same value, so on the wire the codes differ only in data[0].
          int comnd = 0x05000208;
          byte[] data = new byte[5];
          string text;
          bool bError = false;

            // The first byte selects which code is being set: 1 here, 2 in btn_mantenimiento_Click
            // and 3 in btn_supervisor_Click. Bytes 1 to 4 carry the digits, which is why the
            // message length is 5.
            data[0] = 1;

            text = tb_usuario1.Text;

            // Both entries must be identical before anything is validated or sent. Two empty boxes
            // compare equal and go on to the digit checks, where text[0] throws and the error
            // message is shown.
            if (tb_usuario1.Text == tb_usuario2.Text) {

              try {
                // Each digit is sent as its numeric value, not as ASCII: subtracting 48 ('0')
                // turns '7' into 7, so "1234" gives bytes 1,2,3,4. A code that is not four
                // digits (shorter, longer or with another character) lands in the catch.
                data[1] = (byte) (text[0] - 48);
                data[2] = (byte) (text[1] - 48);
                data[3] = (byte) (text[2] - 48);
                data[4] = (byte) (text[3] - 48);
                // A character below '0' gives a negative result that wraps when cast to byte in
                // the default unchecked context, so '/' (47) becomes 255; one above '9', such as
                // 'A' (65), gives 17. Both exceed 9 and are rejected here, as is any text longer
                // than four characters.
                if (text.Length != 4 || data[1] > 9 || data[2] > 9 || data[3] > 9 || data[4] > 9)
                  throw new FormatException();
              } catch (Exception) {
                MessageBox.Show(Textos[22], Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tb_pass.Clear();
                bError = true;
              }
              // The message goes out only when all four digits passed. The confirmation then
              // appends the typed code to Textos[35], which is read before the boxes are cleared
              // below.
              if (bError == false) {
                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(comnd, data, 5);
                MessageBox.Show(Textos[35] + tb_usuario1.Text, Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              }
              // Both entry boxes are cleared whether the code was sent or rejected, so the user
              // always retypes both after pressing the button.
              tb_usuario2.Clear();
              tb_usuario1.Clear();
            }
            else {
              MessageBox.Show(Textos[36], Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              tb_usuario2.Clear();
              tb_usuario1.Clear();
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        private void btn_mantenimiento_Click(object sender, EventArgs e) {
          // Same flow as btn_usuario_Click; only data[0] = 2 and the confirmation string
          // Textos[37] differ.
          int comnd = 0x05000208;
          byte[] data = new byte[5];
          string text;
          bool bError = false;

            data[0] = 2;

            text = tb_mantenimiento1.Text;

            if (tb_mantenimiento1.Text == tb_mantenimiento2.Text) {

              try {
                data[1] = (byte) (text[0] - 48);
                data[2] = (byte) (text[1] - 48);
                data[3] = (byte) (text[2] - 48);
                data[4] = (byte) (text[3] - 48);
                if (text.Length != 4 || data[1] > 9 || data[2] > 9 || data[3] > 9 || data[4] > 9)
                  throw new FormatException();
              } catch (Exception) {
                MessageBox.Show(Textos[22], Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tb_pass.Clear();
                bError = true;
              }
              if (bError == false) {
                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(comnd, data, 5);
                MessageBox.Show(Textos[37] + tb_mantenimiento1.Text, Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              }
              tb_mantenimiento1.Clear();
              tb_mantenimiento2.Clear();
            }
            else {
              MessageBox.Show(Textos[36], Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              tb_mantenimiento1.Clear();
              tb_mantenimiento2.Clear();
            }
        }
        //--------------------------------------------------------------------------------------------------------------
        private void btn_supervisor_Click(object sender, EventArgs e) {
          // Same flow again, with data[0] = 3 and confirmation string Textos[38].
          int comnd = 0x05000208;
          byte[] data = new byte[5];
          string text;
          bool bError = false;

            data[0] = 3;

            text = tb_supervisor1.Text;

            if (tb_supervisor1.Text == tb_supervisor2.Text) {

              try {
                data[1] = (byte) (text[0] - 48);
                data[2] = (byte) (text[1] - 48);
                data[3] = (byte) (text[2] - 48);
                data[4] = (byte) (text[3] - 48);
                if (text.Length != 4 || data[1] > 9 || data[2] > 9 || data[3] > 9 || data[4] > 9)
                  throw new FormatException();
              } catch (Exception) {
                MessageBox.Show(Textos[22], Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                tb_pass.Clear();
                bError = true;
              }
              if (bError == false) {
                cc.L_Hilo_CAN.Enviar_Mensaje_CAN(comnd, data, 5);
                MessageBox.Show(Textos[38] + tb_supervisor1.Text, Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              }
              tb_supervisor1.Clear();
              tb_supervisor2.Clear();
            }
            else {
              MessageBox.Show(Textos[36], Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
              tb_supervisor1.Clear();
              tb_supervisor2.Clear();
            }
        }

        private void tb_pass_KeyPress(object sender, KeyPressEventArgs e) {
            // Pressing Enter runs the same path as clicking the matching button. The form is
            // passed as sender with empty event args, which the click handlers never read.
            if (e.KeyChar == (Char) Keys.Enter) {
                btn_pass_Click(this, new EventArgs());
            }
        }

        private void tb_usuario_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == (Char) Keys.Enter) {
                btn_usuario_Click(this, new EventArgs());
            }
        }

        private void tb_mantenimiento_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == (Char) Keys.Enter) {
                btn_mantenimiento_Click(this, new EventArgs());
            }
        }

        private void tb_supervisor_KeyPress(object sender, KeyPressEventArgs e) {
            if (e.KeyChar == (Char) Keys.Enter) {
                btn_supervisor_Click(this, new EventArgs());
            }
        }

        #endregion

        private void button13_Click_1(object sender, EventArgs e) {

        }

        /// <summary>
        /// ////////////////////////////////// CODIGO PARA PROGRAMAR FRANJAS HORARIAS EN DIFERNTES DIAS //////////////////////////////////
        /// </summary>
        private void tb_Rangos_Paint(object sender, PaintEventArgs e) {
            // The three markers sit at x = 933 with y = 47, 182 and 317, stepping 135 pixels, each
            // 34 by 35.
            Rectangle rec_dia1 = new Rectangle(new Point(933, 47), new System.Drawing.Size(34, 35));

            // Drawing goes to the hor field, not e.Graphics. Angle 90 runs the gradient top to
            // bottom, from DarkBlue to SteelBlue. The lighter colour draws the top and left edges
            // and the darker one the right and bottom edges, giving a raised look.
            hor.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(rec_dia1, Color.DarkBlue, Color.SteelBlue, 90), rec_dia1);
            hor.DrawLine(new Pen(Color.SteelBlue, 2), new Point(rec_dia1.X, rec_dia1.Y), new Point(rec_dia1.Right, rec_dia1.Y));
            hor.DrawLine(new Pen(Color.SteelBlue, 2), new Point(rec_dia1.X, rec_dia1.Y), new Point(rec_dia1.X, rec_dia1.Bottom));
            hor.DrawLine(new Pen(Color.DarkBlue, 2), new Point(rec_dia1.Right, rec_dia1.Y), new Point(rec_dia1.Right, rec_dia1.Bottom));
            hor.DrawLine(new Pen(Color.DarkBlue, 2), new Point(rec_dia1.X, rec_dia1.Bottom), new Point(rec_dia1.Right, rec_dia1.Bottom));

            Rectangle rec_dia2 = new Rectangle(new Point(933, 182), new System.Drawing.Size(34, 35));

            // Second marker, red to gold, with orange top and left edges and red right and bottom
            // edges.
            hor.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(rec_dia2, Color.Red, Color.Gold, 90), rec_dia2);
            hor.DrawLine(new Pen(Color.Orange, 2), new Point(rec_dia2.X, rec_dia2.Y), new Point(rec_dia2.Right, rec_dia2.Y));
            hor.DrawLine(new Pen(Color.Orange, 2), new Point(rec_dia2.X, rec_dia2.Y), new Point(rec_dia2.X, rec_dia2.Bottom));
            hor.DrawLine(new Pen(Color.Red, 2), new Point(rec_dia2.Right, rec_dia2.Y), new Point(rec_dia2.Right, rec_dia2.Bottom));
            hor.DrawLine(new Pen(Color.Red, 2), new Point(rec_dia2.X, rec_dia2.Bottom), new Point(rec_dia2.Right, rec_dia2.Bottom));

            Rectangle rec_dia3 = new Rectangle(new Point(933, 317), new System.Drawing.Size(34, 35));

            // Third marker, green to spring green, with the same light-then-dark edge order.
            hor.FillRectangle(new System.Drawing.Drawing2D.LinearGradientBrush(rec_dia3, Color.Green, Color.SpringGreen, 90), rec_dia3);
            hor.DrawLine(new Pen(Color.SpringGreen, 2), new Point(rec_dia3.X, rec_dia3.Y), new Point(rec_dia3.Right, rec_dia3.Y));
            hor.DrawLine(new Pen(Color.SpringGreen, 2), new Point(rec_dia3.X, rec_dia3.Y), new Point(rec_dia3.X, rec_dia3.Bottom));
            hor.DrawLine(new Pen(Color.Green, 2), new Point(rec_dia3.Right, rec_dia3.Y), new Point(rec_dia3.Right, rec_dia3.Bottom));
            hor.DrawLine(new Pen(Color.Green, 2), new Point(rec_dia3.X, rec_dia3.Bottom), new Point(rec_dia3.Right, rec_dia3.Bottom));
        }

        private void btn_BorrLunes_Click(object sender, EventArgs e) {

            // The loop walks a copy so rectanguls can shrink safely. Removing from the list being
            // indexed would shift later items down and skip the one after each removal.
            ArrayList lista = new ArrayList(rectanguls);
            for (byte i = 0; i < lista.Count; i++) {
                Rectangul rec = (Rectangul) lista[i];
                // dia 0 is this button's day. Each Borr handler tests one value from 0 to 6 and
                // repaints its own panel, panel1 to panel7.
                if (rec.dia == 0) {
                    rectanguls.Remove(rec);
                    // Clearing the flag at indices[dia, index] keeps the table in step with the
                    // list, so that slot of the day reads as free again.
                    indices[rec.dia, rec.index] = false;
                }
            }
            // Refresh repaints panel1 at once, so the removed bands disappear without waiting for
            // another paint.
            this.panel1.Refresh();
        }

        private void btn_BorrMartes_Click(object sender, EventArgs e) {
            // Same steps as btn_BorrLunes_Click, for dia 1 and panel2.
            ArrayList lista = new ArrayList(rectanguls);
            for (byte i = 0; i < lista.Count; i++) {
                Rectangul rec = (Rectangul) lista[i];
                if (rec.dia == 1) {
                    rectanguls.Remove(rec);
                    indices[rec.dia, rec.index] = false;
                }
            }
            this.panel2.Refresh();
        }

        private void btn_BorrMierc_Click(object sender, EventArgs e) {
            // Same steps for dia 2 and panel3.
            ArrayList lista = new ArrayList(rectanguls);
            for (byte i = 0; i < lista.Count; i++) {
                Rectangul rec = (Rectangul) lista[i];
                if (rec.dia == 2) {
                    rectanguls.Remove(rec);
                    indices[rec.dia, rec.index] = false;
                }
            }
            this.panel3.Refresh();
        }

        private void btn_BorrJueves_Click(object sender, EventArgs e) {
            // Same steps for dia 3 and panel4.
            ArrayList lista = new ArrayList(rectanguls);
            for (byte i = 0; i < lista.Count; i++) {
                Rectangul rec = (Rectangul) lista[i];
                if (rec.dia == 3) {
                    rectanguls.Remove(rec);
                    indices[rec.dia, rec.index] = false;
                }
            }
            this.panel4.Refresh();
        }

        private void btn_BorrViernes_Click(object sender, EventArgs e) {
            // Same steps for dia 4 and panel5.
            ArrayList lista = new ArrayList(rectanguls);
            for (byte i = 0; i < lista.Count; i++) {
                Rectangul rec = (Rectangul) lista[i];
                if (rec.dia == 4) {
                    rectanguls.Remove(rec);
                    indices[rec.dia, rec.index] = false;
                }
            }
            this.panel5.Refresh();
        }

        private void btn_BorrSabado_Click(object sender, EventArgs e) {
            // Same steps for dia 5 and panel6.
            ArrayList lista = new ArrayList(rectanguls);
            for (byte i = 0; i < lista.Count; i++) {
                Rectangul rec = (Rectangul) lista[i];
                if (rec.dia == 5) {
                    rectanguls.Remove(rec);
                    indices[rec.dia, rec.index] = false;
                }
            }
            this.panel6.Refresh();
        }

        private void btn_BorrDomingo_Click(object sender, EventArgs e) {
            // Same steps for dia 6 and panel7, the last day value these handlers use for the first
            // index of indices.
            ArrayList lista = new ArrayList(rectanguls);
            for (byte i = 0; i < lista.Count; i++) {
                Rectangul rec = (Rectangul) lista[i];
                if (rec.dia == 6) {
                    rectanguls.Remove(rec);
                    indices[rec.dia, rec.index] = false;
                }
            }
            this.panel7.Refresh();
        }
        
    }
}
