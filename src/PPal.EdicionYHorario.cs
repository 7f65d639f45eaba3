/*
 * Event handlers of the main form. Edits to the Medidas, regul, tiempos, umbrales, alarma and
 * contador controls set a per-control modified flag, four buttons send fixed three-byte CAN
 * commands, and a per-day schedule editor adds, edits and draws time ranges. Each change handler
 * uses the number at the end of the sender's name as the index into its flag array, so every such
 * control's name must end in its index. Ranges are shared through the rectanguls list and the
 * indices slot table. The add handler fills both, panel1_MouseUp passes both to FRangos for
 * editing, and each panelN_Paint draws the ranges of one day.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Timers;

namespace Configurador_Valralin
{
  public partial class PPal : System.Windows.Forms.Form
  {
    private void mTb_Medidas1_TextChanged(object sender, System.EventArgs e)
    {
      byte temp;
      // The sender's name after its first 11 characters must parse as a byte, so mTb_Medidas12
      // marks mod_Medidas[12]; a name with no trailing number makes Convert.ToByte throw.
      temp = Convert.ToByte(((MaskedTextBox)sender).Name.ToString().Substring(11));
      mod_Medidas[temp] = true;
    }

    private void regul1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      byte temp;
      // Same scheme with a five-character prefix: regul3 marks mod_Regul[3].
      temp = Convert.ToByte(((ComboBox)sender).Name.ToString().Substring(5));
      mod_Regul[temp] = true;
    }
    /// <summary>
    /// Keeps the box within 0..10. An out-of-range value is replaced with 5, which raises
    /// TextChanged again and passes the check on that second pass.
    /// </summary>
    private void regul16_TextChanged(object sender, System.EventArgs e)
    {
      try
      {
        if ((Convert.ToInt16(((MaskedTextBox)sender).Text) < 0) || (Convert.ToInt16(((MaskedTextBox)sender).Text) > 10))
        {
          ((MaskedTextBox)sender).Text = "5";
        };
      }
      catch(Exception)
      {
        // Reached when the text does not parse as a 16-bit integer, including an empty box; after
        // the message the handler still goes on to set the modified flag.
        MessageBox.Show(Textos[90], Textos[21], MessageBoxButtons.OK, MessageBoxIcon.Error);
      };
      byte temp;
      // Index comes from the name after "regul", so regul16 gives 16, the same array the regul
      // ComboBox handler writes.
      temp = Convert.ToByte(((MaskedTextBox)sender).Name.ToString().Substring(5));
      mod_Regul[temp] = true;
    }
    private void tiempos1_ValueChanged(object sender, System.EventArgs e)
    {
      byte temp;
      // Seven-character prefix, so tiempos4 marks mod_Tiempos[4].
      temp = Convert.ToByte(((NumericUpDown)sender).Name.ToString().Substring(7));
      mod_Tiempos[temp] = true;
    }
    private void umbrales2_ValueChanged(object sender, System.EventArgs e)
    {
      byte temp;
      // Both umbrales handlers write mod_Umbrales with an eight-character prefix. One serves
      // NumericUpDown senders and the other ComboBox senders, and the cast must match the control
      // type.
      temp = Convert.ToByte(((NumericUpDown)sender).Name.ToString().Substring(8));
      mod_Umbrales[temp] = true;
    }
    private void umbrales1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      byte temp;
      temp = Convert.ToByte(((ComboBox)sender).Name.ToString().Substring(8));
      mod_Umbrales[temp] = true;

    }
    private void alarma1_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      byte temp;
      // Both alarma handlers use a six-character prefix into mod_Alarmas, here for ComboBox
      // senders and below for NumericUpDown senders.
      temp = Convert.ToByte(((ComboBox)sender).Name.ToString().Substring(6));
      mod_Alarmas[temp] = true;
    }
    private void alarma2_ValueChanged(object sender, System.EventArgs e)
    {
      byte temp;
      temp = Convert.ToByte(((NumericUpDown)sender).Name.ToString().Substring(6));
      mod_Alarmas[temp] = true;
    }
    private void contador1_TextChanged(object sender, System.EventArgs e)
    {
      byte temp;
      // contador7 marks mod_Contadores[7]; the cast requires a MaskedTextBox sender.
      temp = Convert.ToByte(((MaskedTextBox)sender).Name.ToString().Substring(8));
      mod_Contadores[temp] = true;
    }
    /// <summary>
    /// Sends a three-byte frame to CAN id 0x5000100 with command code 18 in the first byte and
    /// zeros after it. button3, button4 and button2 differ only in that code (19, 20 and 17).
    /// </summary>
    private void button1_Click_1(object sender, System.EventArgs e)
    {
      int id;
      byte[] mensaje = new byte[3];
      id = 0x5000100;
      mensaje[0] = 18;
      mensaje[1] = 0;
      mensaje[2] = 0;
      cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, mensaje, 3);
    }

    private void button3_Click(object sender, System.EventArgs e)
    {
      int id;
      byte[] mensaje = new byte[3];
      id = 0x5000100;
      mensaje[0] = 19;
      mensaje[1] = 0;
      mensaje[2] = 0;
      cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, mensaje, 3);
    }

    private void button4_Click(object sender, System.EventArgs e)
    {
      int id;
      byte[] mensaje = new byte[3];
      id = 0x5000100;
      mensaje[0] = 20;
      mensaje[1] = 0;
      mensaje[2] = 0;
      cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, mensaje, 3);
    }

    private void button2_Click(object sender, System.EventArgs e)
    {
      int id;
      byte[] mensaje = new byte[3];
      id = 0x5000100;
      mensaje[0] = 17;
      mensaje[1] = 0;
      mensaje[2] = 0;
      cc.L_Hilo_CAN.Enviar_Mensaje_CAN(id, mensaje, 3);
    }

    private void button5_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// Adds a range for the day held in the button's Tag. A sixth range on one day is refused,
    /// which matches the five slots 1..5 kept in indices. FRangos fills rr, and a bru of 0 after
    /// the dialog counts as nothing entered. Otherwise the first free slot becomes the range's
    /// index, and the range is checked against every range of the same day. It is kept only if none
    /// overlap; on rejection its slot is released again.
    /// </summary>
    private void button5_Click_1(object sender, System.EventArgs e)
    {
      byte temp = 0;
      // Counts the ranges already on this button's day.
      for (byte i = 0; i < rectanguls.Count; i++)
			{
        Rectangul r = new Rectangul();
        r = (Rectangul)rectanguls[i];
        if (r.dia == Convert.ToByte(((Button)sender).Tag))
        {
          temp++;
        }
			}
      if (temp < 5)
      {
      Rectangul rr = new Rectangul();
      byte index = 0;
      FRangos f=new FRangos(ref rr, false, IdiomaActual);
      f.ShowDialog();
      // rr.dia is assigned from the Tag after the dialog closes, so the day always matches the
      // button that was pressed.
      rr.dia = Convert.ToByte(((Button)sender).Tag);
      bool borrar = false;
      if (rr.bru > 0)
      {
      // Claims the lowest free slot from 1 to 5 in indices[day, slot]; slot 0 is never claimed
      // here. Example: with slots 1 and 2 taken, rr.index becomes 3.
      for (index = 1; index < 6; index++)
      {
        if (!indices[Convert.ToByte(((Button)sender).Tag), index])
        {
          rr.index = index;
          indices[Convert.ToByte(((Button)sender).Tag), index] = true;
          break;
        }
      }

        for (byte i = 0; i < rectanguls.Count; i++)
        {
          Rectangul r = new Rectangul();
          r = (Rectangul)rectanguls[i];
          if (rr.dia == r.dia)
          {
            // A conflict exists if either endpoint of one range lies strictly inside the other, or
            // both ranges are identical. Touching ranges pass: against 8:00-10:00, a new
            // 10:00-12:00 is accepted, while 9:00-11:00 fails because 9:00 lies between 8:00 and
            // 10:00. A range with the same start, such as 8:00-9:00, fails because 9:00 lies
            // inside.
            if ((rr.desde < r.hasta && rr.desde > r.desde) || (rr.hasta < r.hasta && rr.hasta > r.desde) || (r.desde < rr.hasta && r.desde > rr.desde)
              || (r.hasta < rr.hasta && r.hasta > rr.desde) || (rr.desde == r.desde && rr.hasta == r.hasta))
            {
              // Shows one message per conflicting range, naming its slot and its times with
              // minutes padded to two digits, as in 8:05. The loop goes on, so several conflicts
              // give several messages.
              MessageBox.Show(Textos[91] + r.index.ToString() + Textos[92] + r.desde.Hour + ":" + string.Format("{0:00}",r.desde.Minute)
                + Textos[93] + r.hasta.Hour + ":" + string.Format("{0:00}", r.hasta.Minute), Textos[21], MessageBoxButtons.OK, MessageBoxIcon.Error);
              borrar = true;
            }
          }
        }
			}
      // When bru is 0, no slot was claimed and index is still 0, so the else branch clears
      // indices[day, 0].
      if (!borrar && rr.bru > 0)
      {
      rectanguls.Add(rr);
      }
      else
      {
        indices[Convert.ToByte(((Button)sender).Tag), index] = false;
      }
      // Redraws tb_Rangos after the list may have changed.
      tb_Rangos.Refresh();
      }
      else
      {
        // Shown when the day already holds five ranges.
        MessageBox.Show(Textos[94], Textos[23], MessageBoxButtons.OK, MessageBoxIcon.Information);
      }

    }

    private void panel1_Click(object sender, System.EventArgs e)
    {
    }

    /// <summary>
    /// The hit test checks only X: a click at any height between a range's left and right edges
    /// opens that range. The panel's Tag must hold the same day number as Rectangul.dia. FRangos
    /// opens in edit mode (true) and receives the range, the list and the slot table by ref.
    /// </summary>
    private void panel1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      for (int i = 0; i < rectanguls.Count; i++)
			{
        Rectangul r = new Rectangul();
        r = (Rectangul)rectanguls[i];
        if ((e.X > r.rect.X) && (e.X < r.rect.Right) && Convert.ToByte(((Panel)sender).Tag)==r.dia)
        {
          FRangos f = new FRangos(ref r, true, ref rectanguls, ref indices, IdiomaActual);
          f.ShowDialog();
          ((Panel)sender).Refresh();
        }
			}
    }
    /// <summary>
    /// Draws day 0: a horizontal axis at y=25 from x=5 to x=725 with 25 ticks 30 pixels apart (5,
    /// 35, ... 725), then each range whose dia is 0 as a bar labelled with its slot number.
    /// </summary>
    private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      dc1.DrawLine(BlackPen, 5, 25, 725, 25);
      for (byte i = 0; i < 25; i++)
      {
        dc1.DrawLine(BlackPen, 30 * i + 5, 28, 30 * i + 5, 23);
      }

      for (int i = 0; i < rectanguls.Count; i++)
      {
        Rectangul r = new Rectangul();
        r = (Rectangul)rectanguls[i];
        if (r.dia == 0)
        {          
          // A zero-width rectangle is widened to 1 pixel, so the range still shows as a thin bar
          // and LinearGradientBrush, which rejects an empty rectangle, can be built.
          if (r.rect.Width == 0)
          {
            r.rect.Width += 1;
          }
          // bru chooses the colours: 1 green, 2 blue, 3 red to gold. Each bar gets a vertical
          // gradient (angle 90) and 2-pixel borders, lighter on top and left and darker on right
          // and bottom. Any other bru value draws no bar, only the number.
          if (r.bru == 2)
          {
            dc1.FillRectangle(new LinearGradientBrush(r.rect, Color.DarkBlue, Color.SteelBlue, 90.0F), r.rect);
            dc1.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc1.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc1.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc1.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 3)
          {
            dc1.FillRectangle(new LinearGradientBrush(r.rect, Color.Red, Color.Gold, 90.0F), r.rect);
            dc1.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc1.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc1.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc1.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 1)
          {
            dc1.FillRectangle(new LinearGradientBrush(r.rect, Color.Green, Color.SpringGreen, 90.0F), r.rect);
            dc1.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc1.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc1.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc1.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          // The slot number is centred both ways inside the bar's rectangle.
          StringFormat formatoi = new StringFormat();
          formatoi.Alignment = StringAlignment.Center;
          formatoi.LineAlignment = StringAlignment.Center;
          dc1.DrawString(r.index.ToString(), new Font("Arial", 10, FontStyle.Regular), Brushes.White, r.rect, formatoi);
        }
      }
    }
    /// <summary>
    /// Same drawing as panel1_Paint, on dc2, for ranges whose dia is 1.
    /// </summary>
    private void panel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      dc2.DrawLine(BlackPen, 5, 25, 725, 25);
      for (byte i = 0; i < 25; i++)
      {
        dc2.DrawLine(BlackPen, 30 * i + 5, 28, 30 * i + 5, 23);
      }
      for (int i = 0; i < rectanguls.Count; i++)
      {
        Rectangul r = new Rectangul();
        r = (Rectangul)rectanguls[i];
        if (r.dia == 1)
        {
          // Same widening as in panel1_Paint, so the gradient brush gets a non-empty rectangle.
          if (r.rect.Width == 0)
          {
            r.rect.Width += 1;
          }
          if (r.bru == 2)
          {
            dc2.FillRectangle(new LinearGradientBrush(r.rect, Color.DarkBlue, Color.SteelBlue, 90.0F), r.rect);
            dc2.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc2.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc2.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc2.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 3)
          {
            dc2.FillRectangle(new LinearGradientBrush(r.rect, Color.Red, Color.Gold, 90.0F), r.rect);
            dc2.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc2.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc2.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc2.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 1)
          {
            dc2.FillRectangle(new LinearGradientBrush(r.rect, Color.Green, Color.SpringGreen, 90.0F), r.rect);
            dc2.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc2.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc2.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc2.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          StringFormat formatoi = new StringFormat();
          formatoi.Alignment = StringAlignment.Center;
          formatoi.LineAlignment = StringAlignment.Center;
          dc2.DrawString(r.index.ToString(), new Font("Arial", 10, FontStyle.Regular), Brushes.White, r.rect, formatoi);
        }
      }
    }
    /// <summary>
    /// Same drawing as panel1_Paint, on dc3, for ranges whose dia is 2.
    /// </summary>
    private void panel3_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      dc3.DrawLine(BlackPen, 5, 25, 725, 25);
      for (byte i = 0; i < 25; i++)
      {
        dc3.DrawLine(BlackPen, 30 * i + 5, 28, 30 * i + 5, 23);
      }
      for (int i = 0; i < rectanguls.Count; i++)
      {
        Rectangul r = new Rectangul();
        r = (Rectangul)rectanguls[i];
        if (r.dia == 2)
        {
          if (r.rect.Width == 0)
          {
            r.rect.Width += 1;
          }
          if (r.bru == 2)
          {
            dc3.FillRectangle(new LinearGradientBrush(r.rect, Color.DarkBlue, Color.SteelBlue, 90.0F), r.rect);
            dc3.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc3.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc3.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc3.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 3)
          {
            dc3.FillRectangle(new LinearGradientBrush(r.rect, Color.Red, Color.Gold, 90.0F), r.rect);
            dc3.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc3.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc3.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc3.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 1)
          {
            dc3.FillRectangle(new LinearGradientBrush(r.rect, Color.Green, Color.SpringGreen, 90.0F), r.rect);
            dc3.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc3.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc3.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc3.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          StringFormat formatoi = new StringFormat();
          formatoi.Alignment = StringAlignment.Center;
          formatoi.LineAlignment = StringAlignment.Center;
          dc3.DrawString(r.index.ToString(), new Font("Arial", 10, FontStyle.Regular), Brushes.White, r.rect, formatoi);
        }
      }
    }
    /// <summary>
    /// Same drawing as panel1_Paint, on dc4, for ranges whose dia is 3.
    /// </summary>
    private void panel4_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      dc4.DrawLine(BlackPen, 5, 25, 725, 25);
      for (byte i = 0; i < 25; i++)
      {
        dc4.DrawLine(BlackPen, 30 * i + 5, 28, 30 * i + 5, 23);
      }
      for (int i = 0; i < rectanguls.Count; i++)
      {
        Rectangul r = new Rectangul();
        r = (Rectangul)rectanguls[i];
        if (r.dia == 3)
        {
          if (r.rect.Width == 0)
          {
            r.rect.Width += 1;
          }
          if (r.bru == 2)
          {
            dc4.FillRectangle(new LinearGradientBrush(r.rect, Color.DarkBlue, Color.SteelBlue, 90.0F), r.rect);
            dc4.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc4.DrawLine(new Pen(Color.SteelBlue, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc4.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc4.DrawLine(new Pen(Color.DarkBlue, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 3)
          {
            dc4.FillRectangle(new LinearGradientBrush(r.rect, Color.Red, Color.Gold, 90.0F), r.rect);
            dc4.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc4.DrawLine(new Pen(Color.Orange, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc4.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc4.DrawLine(new Pen(Color.Red, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          if (r.bru == 1)
          {
            dc4.FillRectangle(new LinearGradientBrush(r.rect, Color.Green, Color.SpringGreen, 90.0F), r.rect);
            dc4.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Y));
            dc4.DrawLine(new Pen(Color.SpringGreen, 2), new Point((int)r.rect.X, (int)r.rect.Y), new Point((int)r.rect.X, (int)r.rect.Bottom));
            dc4.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.Right, (int)r.rect.Y), new Point((int)r.rect.Right, (int)r.rect.Bottom));
            dc4.DrawLine(new Pen(Color.Green, 2), new Point((int)r.rect.X, (int)r.rect.Bottom), new Point((int)r.rect.Right, (int)r.rect.Bottom));
          }
          StringFormat formatoi = new StringFormat();
          formatoi.Alignment = StringAlignment.Center;
          formatoi.LineAlignment = StringAlignment.Center;
          dc4.DrawString(r.index.ToString(), new Font("Arial", 10, FontStyle.Regular), Brushes.White, r.rect, formatoi);
        }
      }
    }
  }
}
