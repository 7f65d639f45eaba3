namespace Configurador_Valralin
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.IO.Ports;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Windows.Forms;

    public partial class PPal : Form
    {
        private void button11_Click(object sender, EventArgs e)
        {
            // config.ini sits next to the executable. Its [Dirs] Config value becomes the folder
            // the save dialog opens in.
            IniStructure structure = IniStructure.ReadIni(Application.StartupPath + "\\config.ini");
            this.saveFileDialog1.InitialDirectory = structure.GetValue("Dirs", "Config");
            this.saveFileDialog1.Filter = "ini files (*.ini)|*.ini";
            this.saveFileDialog1.FilterIndex = 2;
            this.saveFileDialog1.RestoreDirectory = false;
            // The proposed file name is the serial number typed into the form.
            this.saveFileDialog1.FileName = this.tb_nserie.Text;
            // Without a serial number nothing is saved. The user is only shown a message.
            if (this.tb_nserie.Text == "")
            {
                MessageBox.Show(this.Textos[0x60]);
            }
            else if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                string fileName = this.saveFileDialog1.FileName;
                if (fileName != null)
                {
                    // This structure collects only the device settings. The application's own
                    // config.ini stays in the separate structure.
                    IniStructure iniStructure = new IniStructure();
                    // The chosen folder is remembered in config.ini before the device file is
                    // written. The stored path is everything up to and including the last
                    // separator (\ or /). For example, "C:\cfg\123.ini" stores "C:\cfg\". This is saved
                    // even if writing the device file later fails.
                    structure.ModifyValue("Dirs", "Config", this.saveFileDialog1.FileName.Substring(0, this.saveFileDialog1.FileName.LastIndexOfAny(@"\/".ToCharArray()) + 1));
                    IniStructure.WriteIni(structure, Application.StartupPath + "\\config.ini");
                    // Each category is added before its values are added to it.
                    iniStructure.AddCategory("Tiempos");
                    int num = 0;
                    foreach (Control control in this.tb_Tiempos.Controls)
                    {
                        if (control is NumericUpDown)
                        {
                            // The index restarts for every control, because each control is tested
                            // against every index. At most one index can match its name.
                            num = 0;
                            if (this.hay_nparam2z || this.hay_nparam2ZConm)
                            {
                                // With either second-zero flag set, fields tiempos0 to tiempos27
                                // are checked. Otherwise only tiempos0 to tiempos25 are checked.
                                while (num < 0x1c)
                                {
                                    // A field is saved only when four things all hold: its name
                                    // matches the current index, its Tag converts to a byte above
                                    // zero, it is enabled, and its background is not black. A null
                                    // Tag converts to 0, so the field is skipped. A Tag above 255
                                    // or one that is not numeric throws and ends the whole save.
                                    if (((control.Name == ("tiempos" + num)) && (Convert.ToByte(control.Tag) > 0)) && (control.Enabled && (control.BackColor != Color.Black)))
                                    {
                                        // Every label that falls inside the position window adds
                                        // its own entry, so one field can write several keys.
                                        foreach (Control control2 in this.tb_Tiempos.Controls)
                                        {
                                            if (control2 is Label)
                                            {
                                                int x = control2.Location.X;
                                                Point point = control.Location;
                                                // A label belongs to this field when its left edge
                                                // lies between 330 and 230 pixels left of the
                                                // field's left edge and its top is within 30 pixels
                                                // above or below. For example, a field at (500, 100)
                                                // takes a label whose X is from 171 to 269 and whose
                                                // Y is from 71 to 129. The label's text becomes the
                                                // INI key. Moving either control on the form changes
                                                // which label is found, so the key can change or
                                                // vanish.
                                                if (((x > (point.X - 330)) && (control2.Location.X < (control.Location.X - 230))) && ((control2.Location.Y > (control.Location.Y - 30)) && (control2.Location.Y < (control.Location.Y + 30))))
                                                {
                                                    // Keys for fields numbered 0 to 9 get a leading "0"
                                                    // in front of the label text. Fields from 10 up use
                                                    // the bare label text. The same label therefore
                                                    // gives a different key depending on the field's
                                                    // number.
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Tiempos", "0" + control2.Text, ((NumericUpDown)control).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Tiempos", control2.Text, ((NumericUpDown)control).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            else
                            {
                                while (num < 0x1a)
                                {
                                    if (((control.Name == ("tiempos" + num)) && (Convert.ToByte(control.Tag) > 0)) && (control.Enabled && (control.BackColor != Color.Black)))
                                    {
                                        foreach (Control control3 in this.tb_Tiempos.Controls)
                                        {
                                            if (control3 is Label)
                                            {
                                                int x = control3.Location.X;
                                                Point point = control.Location;
                                                if (((x > (point.X - 330)) && (control3.Location.X < (control.Location.X - 230))) && ((control3.Location.Y > (control.Location.Y - 30)) && (control3.Location.Y < (control.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Tiempos", "0" + control3.Text, ((NumericUpDown)control).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Tiempos", control3.Text, ((NumericUpDown)control).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                        }
                    }
                    // Each section adds 17 to the bar, but only while the bar is at 103 or below.
                    // The highest value reached is 120. The bar is set back to 0 just before the
                    // file is written.
                    if (this.progressBar1.Value <= 0x67)
                    {
                        ProgressBar bar = this.progressBar1;
                        // 0x11 is 17 and 0x67 is 103.
                        bar.Value += 0x11;
                    }
                    iniStructure.AddCategory("Medidas");
                    foreach (Control control4 in this.tb_Medidas.Controls)
                    {
                        if (control4 is MaskedTextBox)
                        {
                            num = 0;
                            // Measurement fields mTb_Medidas0 to mTb_Medidas16 are checked.
                            while (num < 0x11)
                            {
                                if (((control4.Name == ("mTb_Medidas" + num)) && (Convert.ToByte(control4.Tag) > 0)) && (control4.Enabled && (control4.BackColor != Color.Black)))
                                {
                                    foreach (Control control5 in this.tb_Medidas.Controls)
                                    {
                                        if (control5 is Label)
                                        {
                                            int x = control5.Location.X;
                                            Point point = control4.Location;
                                            // Unlike timers, the label must also be enabled and
                                            // not black-backed for its text to be used as the key.
                                            if (((x > (point.X - 330)) && (control5.Location.X < (control4.Location.X - 230))) && ((control5.Location.Y > (control4.Location.Y - 30)) && ((control5.Location.Y < (control4.Location.Y + 30)) && (control5.Enabled && (control5.BackColor != Color.Black)))))
                                            {
                                                if ((num >= 0) && (num < 10))
                                                {
                                                    iniStructure.AddValue("Medidas", "0" + control5.Text, control4.Text);
                                                }
                                                else
                                                {
                                                    iniStructure.AddValue("Medidas", control5.Text, control4.Text);
                                                }
                                            }
                                        }
                                    }
                                }
                                num++;
                            }
                        }
                        // Measurement fields inside group boxes are searched too. Their labels are
                        // looked up only within the same group box, because control positions are
                        // relative to their parent.
                        if (control4 is GroupBox)
                        {
                            foreach (Control control6 in control4.Controls)
                            {
                                if (control6 is MaskedTextBox)
                                {
                                    num = 0;
                                    while (num < 0x11)
                                    {
                                        // The Enabled and black-background tests appear twice. The
                                        // result is the same as testing them once.
                                        if (((((control6.Name == ("mTb_Medidas" + num)) && (Convert.ToByte(control6.Tag) > 0)) && (control6.Enabled && (control6.BackColor != Color.Black))) && control6.Enabled) && (control6.BackColor != Color.Black))
                                        {
                                            foreach (Control control7 in control4.Controls)
                                            {
                                                if (control7 is Label)
                                                {
                                                    int x = control7.Location.X;
                                                    Point point = control6.Location;
                                                    if (((x > (point.X - 330)) && (control7.Location.X < (control6.Location.X - 230))) && ((control7.Location.Y > (control6.Location.Y - 30)) && ((control7.Location.Y < (control6.Location.Y + 30)) && (control7.Enabled && (control7.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Medidas", "0" + control7.Text, control6.Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Medidas", control7.Text, control6.Text);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                }
                            }
                        }
                    }
                    if (this.progressBar1.Value <= 0x67)
                    {
                        ProgressBar bar2 = this.progressBar1;
                        bar2.Value += 0x11;
                    }
                    iniStructure.AddCategory("Regulaciones");
                    foreach (Control control8 in this.tb_Regulaciones.Controls)
                    {
                        if (control8 is ComboBox)
                        {
                            num = 0;
                            // Regulation fields regul0 to regul30 are checked, for both combo
                            // boxes and masked text boxes.
                            while (num < 0x1f)
                            {
                                if ((((control8.Name == ("regul" + num)) && (Convert.ToByte(control8.Tag) > 0)) && control8.Enabled) && (control8.BackColor != Color.Black))
                                {
                                    foreach (Control control9 in this.tb_Regulaciones.Controls)
                                    {
                                        if (control9 is Label)
                                        {
                                            int x = control9.Location.X;
                                            Point point = control8.Location;
                                            // Regulation labels sit further left than those in
                                            // other sections. The label X must be between 400 and
                                            // 300 pixels left of the field. For example, a field
                                            // at X 600 takes a label whose X is from 201 to 299.
                                            if (((x > (point.X - 400)) && (control9.Location.X < (control8.Location.X - 300))) && ((control9.Location.Y > (control8.Location.Y - 30)) && (control9.Location.Y < (control8.Location.Y + 30))))
                                            {
                                                if ((num >= 0) && (num < 10))
                                                {
                                                    iniStructure.AddValue("Regulaciones", "0" + control9.Text, ((ComboBox)control8).Text);
                                                }
                                                else
                                                {
                                                    iniStructure.AddValue("Regulaciones", control9.Text, ((ComboBox)control8).Text);
                                                }
                                            }
                                        }
                                    }
                                }
                                num++;
                            }
                        }
                        if (control8 is MaskedTextBox)
                        {
                            num = 0;
                            while (num < 0x1f)
                            {
                                if ((((control8.Name == ("regul" + num)) && (Convert.ToByte(control8.Tag) > 0)) && control8.Enabled) && (control8.BackColor != Color.Black))
                                {
                                    foreach (Control control10 in this.tb_Regulaciones.Controls)
                                    {
                                        if (control10 is Label)
                                        {
                                            int x = control10.Location.X;
                                            Point point = control8.Location;
                                            if (((x > (point.X - 400)) && (control10.Location.X < (control8.Location.X - 300))) && ((control10.Location.Y > (control8.Location.Y - 30)) && (control10.Location.Y < (control8.Location.Y + 30))))
                                            {
                                                if ((num >= 0) && (num < 10))
                                                {
                                                    iniStructure.AddValue("Regulaciones", "0" + control10.Text, ((MaskedTextBox)control8).Text);
                                                }
                                                else
                                                {
                                                    iniStructure.AddValue("Regulaciones", control10.Text, ((MaskedTextBox)control8).Text);
                                                }
                                            }
                                        }
                                    }
                                }
                                num++;
                            }
                        }
                    }
                    if (this.progressBar1.Value <= 0x67)
                    {
                        ProgressBar bar3 = this.progressBar1;
                        bar3.Value += 0x11;
                    }
                    iniStructure.AddCategory("Umbrales");
                    // Threshold numbering starts at 1. With a second-zero flag set, umbrales1 to
                    // umbrales35 are checked. Otherwise umbrales1 to umbrales30 are checked.
                    if (this.hay_nparam2z || this.hay_nparam2ZConm)
                    {
                        foreach (Control control11 in this.tb_Umbrales.Controls)
                        {
                            if (control11 is ComboBox)
                            {
                                num = 1;
                                while (num < 0x24)
                                {
                                    if ((((control11.Name == ("umbrales" + num)) && (Convert.ToByte(control11.Tag) > 0)) && control11.Enabled) && (control11.BackColor != Color.Black))
                                    {
                                        foreach (Control control12 in this.tb_Umbrales.Controls)
                                        {
                                            if (control12 is Label)
                                            {
                                                int x = control12.Location.X;
                                                Point point = control11.Location;
                                                if (((x > (point.X - 330)) && (control12.Location.X < (control11.Location.X - 230))) && ((control12.Location.Y > (control11.Location.Y - 30)) && (control12.Location.Y < (control11.Location.Y + 30))))
                                                {
                                                    // Because the index starts at 1, only umbrales1 to
                                                    // umbrales9 get the "0" prefix.
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Umbrales", "0" + control12.Text, ((ComboBox)control11).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", control12.Text, ((ComboBox)control11).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            if (control11 is NumericUpDown)
                            {
                                num = 1;
                                while (num < 0x24)
                                {
                                    if ((((control11.Name == ("umbrales" + num)) && (Convert.ToByte(control11.Tag) > 0)) && control11.Enabled) && (control11.BackColor != Color.Black))
                                    {
                                        foreach (Control control13 in this.tb_Umbrales.Controls)
                                        {
                                            if (control13 is Label)
                                            {
                                                int x = control13.Location.X;
                                                Point point = control11.Location;
                                                if (((x > (point.X - 330)) && (control13.Location.X < (control11.Location.X - 230))) && ((control13.Location.Y > (control11.Location.Y - 30)) && (control13.Location.Y < (control11.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Umbrales", "0" + control13.Text, ((NumericUpDown)control11).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", control13.Text, ((NumericUpDown)control11).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (Control control14 in this.tb_Umbrales.Controls)
                        {
                            if (control14 is ComboBox)
                            {
                                num = 1;
                                while (num < 0x1f)
                                {
                                    if ((((control14.Name == ("umbrales" + num)) && (Convert.ToByte(control14.Tag) > 0)) && control14.Enabled) && (control14.BackColor != Color.Black))
                                    {
                                        foreach (Control control15 in this.tb_Umbrales.Controls)
                                        {
                                            if (control15 is Label)
                                            {
                                                int x = control15.Location.X;
                                                Point point = control14.Location;
                                                if (((x > (point.X - 330)) && (control15.Location.X < (control14.Location.X - 230))) && ((control15.Location.Y > (control14.Location.Y - 30)) && (control15.Location.Y < (control14.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Umbrales", "0" + control15.Text, ((ComboBox)control14).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", control15.Text, ((ComboBox)control14).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            if (control14 is NumericUpDown)
                            {
                                num = 1;
                                while (num < 0x1f)
                                {
                                    if ((((control14.Name == ("umbrales" + num)) && (Convert.ToByte(control14.Tag) > 0)) && control14.Enabled) && (control14.BackColor != Color.Black))
                                    {
                                        foreach (Control control16 in this.tb_Umbrales.Controls)
                                        {
                                            if (control16 is Label)
                                            {
                                                int x = control16.Location.X;
                                                Point point = control14.Location;
                                                if (((x > (point.X - 330)) && (control16.Location.X < (control14.Location.X - 230))) && ((control16.Location.Y > (control14.Location.Y - 30)) && (control16.Location.Y < (control14.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Umbrales", "0" + control16.Text, ((NumericUpDown)control14).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", control16.Text, ((NumericUpDown)control14).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                        }
                    }
                    if (this.progressBar1.Value <= 0x67)
                    {
                        ProgressBar bar4 = this.progressBar1;
                        bar4.Value += 0x11;
                    }
                    iniStructure.AddCategory("Ent/Sal");
                    foreach (Control control17 in this.tb_ES.Controls)
                    {
                        if (control17 is GroupBox)
                        {
                            foreach (Control control18 in control17.Controls)
                            {
                                if (control18 is ComboBox)
                                {
                                    // Inputs and outputs use a different key shape: a two-digit
                                    // index, a period and the label text. For example, index 3
                                    // with label "Input" gives "03. Input", and index 12 gives
                                    // "12. Input". The index keeps keys apart when labels repeat.
                                    if (this.haySelector)
                                    {
                                        num = 0;
                                        // With a selector, EntSal0 to EntSal17 are saved. Without
                                        // one, only EntSal0 to EntSal15 are saved.
                                        while (num < 0x12)
                                        {
                                            if ((((control18.Name == ("EntSal" + num)) && (Convert.ToByte(control18.Tag) > 0)) && control18.Enabled) && (control18.BackColor != Color.Black))
                                            {
                                                foreach (Control control19 in control17.Controls)
                                                {
                                                    if (control19 is Label)
                                                    {
                                                        int x = control19.Location.X;
                                                        Point point = control18.Location;
                                                        // In this section the label must lie less than 85
                                                        // pixels to the left of the field. Its top must be
                                                        // within 40 pixels above or below the field.
                                                        if (((x > (point.X - 0x55)) && (control19.Location.X < control18.Location.X)) && ((control19.Location.Y > (control18.Location.Y - 40)) && ((control19.Location.Y < (control18.Location.Y + 40)) && (control19.Enabled && (control19.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + control19.Text, ((ComboBox)control18).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + control19.Text, ((ComboBox)control18).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                        // EntSal22 and EntSal23 are added only when hay_nparam2z
                                        // is set. EntSal18 to EntSal21 are never written here;
                                        // those indices appear only under 2ºCero.
                                        if (this.hay_nparam2z)
                                        {
                                            num = 0x16;
                                            while (num < 0x18)
                                            {
                                                if ((((control18.Name == ("EntSal" + num)) && (control18.BackColor != Color.Black)) && ((Convert.ToByte(control18.Tag) > 0) && control18.Enabled)) && (control18.BackColor != Color.Black))
                                                {
                                                    foreach (Control control20 in control17.Controls)
                                                    {
                                                        if (control20 is Label)
                                                        {
                                                            int x = control20.Location.X;
                                                            Point point = control18.Location;
                                                            if (((x > (point.X - 0x55)) && (control20.Location.X < control18.Location.X)) && ((control20.Location.Y > (control18.Location.Y - 40)) && ((control20.Location.Y < (control18.Location.Y + 40)) && (control20.Enabled && (control20.BackColor != Color.Black)))))
                                                            {
                                                                if ((num >= 0) && (num < 10))
                                                                {
                                                                    iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + control20.Text, ((ComboBox)control18).Text);
                                                                }
                                                                else
                                                                {
                                                                    iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + control20.Text, ((ComboBox)control18).Text);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                num++;
                                            }
                                        }
                                        // The selector branch has already handled this combo box.
                                        // Skipping ahead keeps the no-selector loop below from
                                        // writing it a second time.
                                        continue;
                                    }
                                    num = 0;
                                    while (num < 0x10)
                                    {
                                        if ((((control18.Name == ("EntSal" + num)) && (Convert.ToByte(control18.Tag) > 0)) && control18.Enabled) && (control18.BackColor != Color.Black))
                                        {
                                            foreach (Control control21 in control17.Controls)
                                            {
                                                if (control21 is Label)
                                                {
                                                    int x = control21.Location.X;
                                                    Point point = control18.Location;
                                                    if (((x > (point.X - 0x55)) && (control21.Location.X < control18.Location.X)) && ((control21.Location.Y > (control18.Location.Y - 40)) && ((control21.Location.Y < (control18.Location.Y + 40)) && (control21.Enabled && (control21.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + control21.Text, ((ComboBox)control18).Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + control21.Text, ((ComboBox)control18).Text);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                    if (this.hay_nparam2z)
                                    {
                                        num = 0x16;
                                        while (num < 0x18)
                                        {
                                            if ((((control18.Name == ("EntSal" + num)) && (control18.BackColor != Color.Black)) && ((Convert.ToByte(control18.Tag) > 0) && control18.Enabled)) && (control18.BackColor != Color.Black))
                                            {
                                                foreach (Control control22 in control17.Controls)
                                                {
                                                    if (control22 is Label)
                                                    {
                                                        int x = control22.Location.X;
                                                        Point point = control18.Location;
                                                        if (((x > (point.X - 0x55)) && (control22.Location.X < control18.Location.X)) && ((control22.Location.Y > (control18.Location.Y - 40)) && ((control22.Location.Y < (control18.Location.Y + 40)) && (control22.Enabled && (control22.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + control22.Text, ((ComboBox)control18).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + control22.Text, ((ComboBox)control18).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (this.progressBar1.Value <= 0x67)
                    {
                        ProgressBar bar5 = this.progressBar1;
                        bar5.Value += 0x11;
                    }
                    // Remote signals are taken from a three-level tree instead of form controls.
                    // Each key is "root---child_NN", where NN is the zero-padded position of the
                    // leaf under its child. For example, the fourth leaf gives "_03". The value is
                    // the leaf's text.
                    if (this.hay_TeleSeñal)
                    {
                        iniStructure.AddCategory("TeleSeñal");
                        for (num = 0; num < this.tv_TeleSeñal.Nodes.Count; num++)
                        {
                            for (int j = 0; j < this.tv_TeleSeñal.Nodes[num].Nodes.Count; j++)
                            {
                                for (int k = 0; k < this.tv_TeleSeñal.Nodes[num].Nodes[j].Nodes.Count; k++)
                                {
                                    // Positions 0 to 9 get a leading zero, so keys keep two digits
                                    // up to 99 leaves.
                                    if (k < 10)
                                    {
                                        iniStructure.AddValue("TeleSeñal", this.tv_TeleSeñal.Nodes[num].Text + "---" + this.tv_TeleSeñal.Nodes[num].Nodes[j].Text + "_0" + k.ToString(), this.tv_TeleSeñal.Nodes[num].Nodes[j].Nodes[k].Text);
                                    }
                                    else
                                    {
                                        iniStructure.AddValue("TeleSeñal", this.tv_TeleSeñal.Nodes[num].Text + "---" + this.tv_TeleSeñal.Nodes[num].Nodes[j].Text + "_" + k.ToString(), this.tv_TeleSeñal.Nodes[num].Nodes[j].Nodes[k].Text);
                                    }
                                }
                            }
                        }
                        if (this.progressBar1.Value <= 0x67)
                        {
                            ProgressBar bar6 = this.progressBar1;
                            bar6.Value += 0x11;
                        }
                    }
                    // Selector fields selector1 to selector14 are searched in both game group
                    // boxes. Both boxes write to the same "Selector" category.
                    if (this.haySelector)
                    {
                        iniStructure.AddCategory("Selector");
                        foreach (Control control23 in this.gb_Juego1.Controls)
                        {
                            if (control23 is ComboBox)
                            {
                                num = 1;
                                while (num < 15)
                                {
                                    // Selector fields are not filtered by background colour,
                                    // unlike most other sections.
                                    if (((control23.Name == ("selector" + num)) && (Convert.ToByte(control23.Tag) > 0)) && control23.Enabled)
                                    {
                                        foreach (Control control24 in this.gb_Juego1.Controls)
                                        {
                                            if (control24 is Label)
                                            {
                                                int x = control24.Location.X;
                                                Point point = control23.Location;
                                                if (((x > (point.X - 330)) && (control24.Location.X < (control23.Location.X - 230))) && ((control24.Location.Y > (control23.Location.Y - 30)) && (control24.Location.Y < (control23.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + control24.Text, ((ComboBox)control23).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", control24.Text, ((ComboBox)control23).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            if (control23 is NumericUpDown)
                            {
                                num = 1;
                                while (num < 15)
                                {
                                    if (((control23.Name == ("selector" + num)) && (Convert.ToByte(control23.Tag) > 0)) && control23.Enabled)
                                    {
                                        foreach (Control control25 in this.gb_Juego1.Controls)
                                        {
                                            if (control25 is Label)
                                            {
                                                int x = control25.Location.X;
                                                Point point = control23.Location;
                                                if (((x > (point.X - 330)) && (control25.Location.X < (control23.Location.X - 230))) && ((control25.Location.Y > (control23.Location.Y - 30)) && (control25.Location.Y < (control23.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + control25.Text, ((NumericUpDown)control23).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", control25.Text, ((NumericUpDown)control23).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                        }
                        foreach (Control control26 in this.gb_Juego2.Controls)
                        {
                            if (control26 is ComboBox)
                            {
                                num = 1;
                                while (num < 15)
                                {
                                    if (((control26.Name == ("selector" + num)) && (Convert.ToByte(control26.Tag) > 0)) && control26.Enabled)
                                    {
                                        foreach (Control control27 in this.gb_Juego2.Controls)
                                        {
                                            if (control27 is Label)
                                            {
                                                int x = control27.Location.X;
                                                Point point = control26.Location;
                                                if (((x > (point.X - 330)) && (control27.Location.X < (control26.Location.X - 230))) && ((control27.Location.Y > (control26.Location.Y - 30)) && (control27.Location.Y < (control26.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + control27.Text, ((ComboBox)control26).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", control27.Text, ((ComboBox)control26).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            if (control26 is NumericUpDown)
                            {
                                num = 1;
                                while (num < 15)
                                {
                                    if (((control26.Name == ("selector" + num)) && (Convert.ToByte(control26.Tag) > 0)) && control26.Enabled)
                                    {
                                        foreach (Control control28 in this.gb_Juego2.Controls)
                                        {
                                            if (control28 is Label)
                                            {
                                                int x = control28.Location.X;
                                                Point point = control26.Location;
                                                if (((x > (point.X - 330)) && (control28.Location.X < (control26.Location.X - 230))) && ((control28.Location.Y > (control26.Location.Y - 30)) && (control28.Location.Y < (control26.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + control28.Text, ((NumericUpDown)control26).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", control28.Text, ((NumericUpDown)control26).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                        }
                        if (this.progressBar1.Value <= 0x67)
                        {
                            ProgressBar bar7 = this.progressBar1;
                            bar7.Value += 0x11;
                        }
                    }
                    // Alarm keys are the two-digit index, a period, the group box caption, "---"
                    // and the label text. For example, alarm 7 in box "Motor" with label "Delay"
                    // gives "07. Motor---Delay".
                    iniStructure.AddCategory("Alarmas");
                    foreach (Control control29 in this.tab_alarmas1.Controls)
                    {
                        if (control29 is GroupBox)
                        {
                            foreach (Control control30 in control29.Controls)
                            {
                                if (control30 is NumericUpDown)
                                {
                                    num = 0;
                                    // Alarm fields alarma0 to alarma103 are searched in the first
                                    // two alarm tabs.
                                    while (num < 0x68)
                                    {
                                        if (((control30.Name == ("alarma" + num)) && (Convert.ToByte(control30.Tag) > 0)) && (control30.Enabled && (control30.BackColor != Color.Black)))
                                        {
                                            foreach (Control control31 in control29.Controls)
                                            {
                                                if (control31 is Label)
                                                {
                                                    int x = control31.Location.X;
                                                    Point point = control30.Location;
                                                    // For alarms the label must lie between 155 and 100
                                                    // pixels left of the field, with its top within 10
                                                    // pixels. For example, a field at X 400 takes a
                                                    // label whose X is from 246 to 299.
                                                    if (((x > (point.X - 0x9b)) && (control31.Location.X < (control30.Location.X - 100))) && ((control31.Location.Y > (control30.Location.Y - 10)) && ((control31.Location.Y < (control30.Location.Y + 10)) && (control31.Enabled && (control31.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control29.Text + "---" + control31.Text, ((NumericUpDown)control30).Value.ToString());
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + control29.Text + "---" + control31.Text, ((NumericUpDown)control30).Value.ToString());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                }
                                if (control30 is ComboBox)
                                {
                                    num = 0;
                                    while (num < 0x68)
                                    {
                                        if (((control30.Name == ("alarma" + num)) && (Convert.ToByte(control30.Tag) > 0)) && (control30.Enabled && (control30.BackColor != Color.Black)))
                                        {
                                            foreach (Control control32 in control29.Controls)
                                            {
                                                if (control32 is Label)
                                                {
                                                    int x = control32.Location.X;
                                                    Point point = control30.Location;
                                                    if (((x > (point.X - 0x9b)) && (control32.Location.X < (control30.Location.X - 100))) && ((control32.Location.Y > (control30.Location.Y - 10)) && ((control32.Location.Y < (control30.Location.Y + 10)) && (control32.Enabled && (control32.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control29.Text + "---" + control32.Text, control30.Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + control29.Text + "---" + control32.Text, control30.Text);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                }
                            }
                        }
                    }
                    foreach (Control control33 in this.tab_alarmas2.Controls)
                    {
                        if (control33 is GroupBox)
                        {
                            foreach (Control control34 in control33.Controls)
                            {
                                if (control34 is NumericUpDown)
                                {
                                    num = 0;
                                    while (num < 0x68)
                                    {
                                        if (((control34.Name == ("alarma" + num)) && (Convert.ToByte(control34.Tag) > 0)) && (control34.Enabled && (control34.BackColor != Color.Black)))
                                        {
                                            foreach (Control control35 in control33.Controls)
                                            {
                                                if (control35 is Label)
                                                {
                                                    int x = control35.Location.X;
                                                    Point point = control34.Location;
                                                    if (((x > (point.X - 0x9b)) && (control35.Location.X < (control34.Location.X - 100))) && ((control35.Location.Y > (control34.Location.Y - 10)) && ((control35.Location.Y < (control34.Location.Y + 10)) && (control35.Enabled && (control35.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control33.Text + "---" + control35.Text, ((NumericUpDown)control34).Value.ToString());
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + control33.Text + "---" + control35.Text, ((NumericUpDown)control34).Value.ToString());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                }
                                if (control34 is ComboBox)
                                {
                                    num = 0;
                                    while (num < 0x68)
                                    {
                                        if (((control34.Name == ("alarma" + num)) && (Convert.ToByte(control34.Tag) > 0)) && (control34.Enabled && (control34.BackColor != Color.Black)))
                                        {
                                            foreach (Control control36 in control33.Controls)
                                            {
                                                if (control36 is Label)
                                                {
                                                    int x = control36.Location.X;
                                                    Point point = control34.Location;
                                                    if (((x > (point.X - 0x9b)) && (control36.Location.X < (control34.Location.X - 100))) && ((control36.Location.Y > (control34.Location.Y - 10)) && ((control36.Location.Y < (control34.Location.Y + 10)) && (control36.Enabled && (control36.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control33.Text + "---" + control36.Text, ((ComboBox)control34).Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + control33.Text + "---" + control36.Text, ((ComboBox)control34).Text);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                }
                            }
                        }
                    }
                    // The third alarm tab is read differently depending on whether a switching
                    // list is loaded.
                    if (this.ListConmutacion.Count > 0)
                    {
                        foreach (Control control37 in this.tab_alarmas3.Controls)
                        {
                            if (control37 is GroupBox)
                            {
                                foreach (Control control38 in control37.Controls)
                                {
                                    if (control38 is ComboBox)
                                    {
                                        // With switching present, combo boxes alarma104 to
                                        // alarma110 are saved. Since every index here is 104 or
                                        // more, no zero padding is needed.
                                        num = 0x68;
                                        while (num < 0x6f)
                                        {
                                            if ((((control38.Name == ("alarma" + num)) && (Convert.ToByte(control38.Tag) > 0)) && control38.Enabled) && (control38.BackColor != Color.Black))
                                            {
                                                foreach (Control control39 in control37.Controls)
                                                {
                                                    if (control39 is Label)
                                                    {
                                                        int x = control39.Location.X;
                                                        Point point = control38.Location;
                                                        if (((x > (point.X - 0x9b)) && (control39.Location.X < (control38.Location.X - 100))) && ((control39.Location.Y > (control38.Location.Y - 10)) && ((control39.Location.Y < (control38.Location.Y + 10)) && (control39.Enabled && (control39.BackColor != Color.Black)))))
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + control37.Text + "---" + control39.Text, ((ComboBox)control38).Text);
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                        // With external switching, this combo box is also matched
                                        // against alarma0 to alarma103. These keys are written
                                        // without zero padding.
                                        if (this.ConmExtern)
                                        {
                                            num = 0;
                                            while (num < 0x68)
                                            {
                                                if ((((control38.Name == ("alarma" + num)) && (Convert.ToByte(control38.Tag) > 0)) && control38.Enabled) && (control38.BackColor != Color.Black))
                                                {
                                                    foreach (Control control40 in control37.Controls)
                                                    {
                                                        if (control40 is Label)
                                                        {
                                                            int x = control40.Location.X;
                                                            Point point = control38.Location;
                                                            if (((x > (point.X - 0x9b)) && (control40.Location.X < (control38.Location.X - 100))) && ((control40.Location.Y > (control38.Location.Y - 10)) && ((control40.Location.Y < (control38.Location.Y + 10)) && (control40.Enabled && (control40.BackColor != Color.Black)))))
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control37.Text + "---" + control40.Text, ((ComboBox)control38).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                                num++;
                                            }
                                        }
                                        // A combo box is finished here, so the NumericUpDown test
                                        // below does not run for it.
                                        continue;
                                    }
                                    // Numeric fields on this tab are saved only with external
                                    // switching, and only for alarma0 to alarma103.
                                    if ((control38 is NumericUpDown) && this.ConmExtern)
                                    {
                                        num = 0;
                                        while (num < 0x68)
                                        {
                                            if (((control38.Name == ("alarma" + num)) && (Convert.ToByte(control38.Tag) > 0)) && (control38.Enabled && (control38.BackColor != Color.Black)))
                                            {
                                                foreach (Control control41 in control37.Controls)
                                                {
                                                    if (control41 is Label)
                                                    {
                                                        int x = control41.Location.X;
                                                        Point point = control38.Location;
                                                        if (((x > (point.X - 0x9b)) && (control41.Location.X < (control38.Location.X - 100))) && ((control41.Location.Y > (control38.Location.Y - 10)) && ((control41.Location.Y < (control38.Location.Y + 10)) && (control41.Enabled && (control41.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control37.Text + "---" + control41.Text, ((NumericUpDown)control38).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control37.Text + "---" + control41.Text, ((NumericUpDown)control38).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (Control control42 in this.tab_alarmas3.Controls)
                        {
                            if (control42 is GroupBox)
                            {
                                foreach (Control control43 in control42.Controls)
                                {
                                    if (control43 is ComboBox)
                                    {
                                        // Without switching, combo boxes alarma32 to alarma103 are
                                        // saved. Numeric fields go up to alarma110.
                                        num = 0x20;
                                        while (num < 0x68)
                                        {
                                            if ((((control43.Name == ("alarma" + num)) && (Convert.ToByte(control43.Tag) > 0)) && control43.Enabled) && (control43.BackColor != Color.Black))
                                            {
                                                foreach (Control control44 in control42.Controls)
                                                {
                                                    if (control44 is Label)
                                                    {
                                                        int x = control44.Location.X;
                                                        Point point = control43.Location;
                                                        if (((x > (point.X - 0x9b)) && (control44.Location.X < (control43.Location.X - 100))) && ((control44.Location.Y > (control43.Location.Y - 10)) && ((control44.Location.Y < (control43.Location.Y + 10)) && (control44.Enabled && (control44.BackColor != Color.Black)))))
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + control42.Text + "---" + control44.Text, ((ComboBox)control43).Text);
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    if (control43 is NumericUpDown)
                                    {
                                        num = 0x20;
                                        while (num < 0x6f)
                                        {
                                            if ((((control43.Name == ("alarma" + num)) && (Convert.ToByte(control43.Tag) > 0)) && control43.Enabled) && (control43.BackColor != Color.Black))
                                            {
                                                foreach (Control control45 in control42.Controls)
                                                {
                                                    if (control45 is Label)
                                                    {
                                                        int x = control45.Location.X;
                                                        Point point = control43.Location;
                                                        if (((x > (point.X - 0x9b)) && (control45.Location.X < (control43.Location.X - 100))) && ((control45.Location.Y > (control43.Location.Y - 10)) && ((control45.Location.Y < (control43.Location.Y + 10)) && (control45.Enabled && (control45.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control42.Text + "---" + control45.Text, ((NumericUpDown)control43).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control42.Text + "---" + control45.Text, ((NumericUpDown)control43).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Programmable alarms alarma0 to alarma103 on tp_AlProg are saved only when a
                    // group list is loaded. They go into the same "Alarmas" category.
                    if (this.ListGrupo.Count > 0)
                    {
                        foreach (Control control46 in this.tp_AlProg.Controls)
                        {
                            if (control46 is GroupBox)
                            {
                                foreach (Control control47 in control46.Controls)
                                {
                                    if (control47 is NumericUpDown)
                                    {
                                        num = 0;
                                        while (num < 0x68)
                                        {
                                            if (((control47.Name == ("alarma" + num)) && (Convert.ToByte(control47.Tag) > 0)) && (control47.Enabled && (control47.BackColor != Color.Black)))
                                            {
                                                foreach (Control control48 in control46.Controls)
                                                {
                                                    if (control48 is Label)
                                                    {
                                                        int x = control48.Location.X;
                                                        Point point = control47.Location;
                                                        if (((x > (point.X - 0x9b)) && (control48.Location.X < (control47.Location.X - 100))) && ((control48.Location.Y > (control47.Location.Y - 10)) && ((control48.Location.Y < (control47.Location.Y + 10)) && (control48.Enabled && (control48.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control46.Text + "---" + control48.Text, ((NumericUpDown)control47).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control46.Text + "---" + control48.Text, ((NumericUpDown)control47).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    if (control47 is ComboBox)
                                    {
                                        num = 0;
                                        while (num < 0x68)
                                        {
                                            if (((control47.Name == ("alarma" + num)) && (Convert.ToByte(control47.Tag) > 0)) && (control47.Enabled && (control47.BackColor != Color.Black)))
                                            {
                                                foreach (Control control49 in control46.Controls)
                                                {
                                                    if (control49 is Label)
                                                    {
                                                        int x = control49.Location.X;
                                                        Point point = control47.Location;
                                                        if (((x > (point.X - 0x9b)) && (control49.Location.X < (control47.Location.X - 100))) && ((control49.Location.Y > (control47.Location.Y - 10)) && ((control49.Location.Y < (control47.Location.Y + 10)) && (control49.Enabled && (control49.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control46.Text + "---" + control49.Text, ((ComboBox)control47).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control46.Text + "---" + control49.Text, ((ComboBox)control47).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Second-zero alarms alarma117 to alarma119 also go into "Alarmas". Their keys
                    // use the tb_2Zero group box caption.
                    if (this.hay_2Zero)
                    {
                        foreach (Control control50 in this.tb_2Zero.Controls)
                        {
                            if (control50 is GroupBox)
                            {
                                foreach (Control control51 in control50.Controls)
                                {
                                    if (control51 is NumericUpDown)
                                    {
                                        num = 0x75;
                                        while (num < 120)
                                        {
                                            if (((((control51.Name == ("alarma" + num)) && (control51.BackColor != Color.Black)) && ((Convert.ToByte(control51.Tag) > 0) && control51.Enabled)) && (control51.BackColor != Color.Black)) && control51.Enabled)
                                            {
                                                foreach (Control control52 in control50.Controls)
                                                {
                                                    if (control52 is Label)
                                                    {
                                                        int x = control52.Location.X;
                                                        Point point = control51.Location;
                                                        if (((x > (point.X - 0x9b)) && (control52.Location.X < (control51.Location.X - 100))) && ((control52.Location.Y > (control51.Location.Y - 10)) && ((control52.Location.Y < (control51.Location.Y + 10)) && (control52.Enabled && (control52.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control50.Text + "---" + control52.Text, ((NumericUpDown)control51).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control50.Text + "---" + control52.Text, ((NumericUpDown)control51).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    if (control51 is ComboBox)
                                    {
                                        num = 0x75;
                                        while (num < 120)
                                        {
                                            if (((((control51.Name == ("alarma" + num)) && (control51.BackColor != Color.Black)) && ((Convert.ToByte(control51.Tag) > 0) && control51.Enabled)) && (control51.BackColor != Color.Black)) && control51.Enabled)
                                            {
                                                foreach (Control control53 in control50.Controls)
                                                {
                                                    if (control53 is Label)
                                                    {
                                                        int x = control53.Location.X;
                                                        Point point = control51.Location;
                                                        if (((x > (point.X - 0x9b)) && (control53.Location.X < (control51.Location.X - 100))) && ((control53.Location.Y > (control51.Location.Y - 10)) && ((control53.Location.Y < (control51.Location.Y + 10)) && (control53.Enabled && (control53.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control50.Text + "---" + control53.Text, ((ComboBox)control51).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control50.Text + "---" + control53.Text, ((ComboBox)control51).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Alarms alarma111 to alarma116 on tp_AlProg are added only with hay_nparam2z.
                    // This does not depend on the group list.
                    if (this.hay_nparam2z)
                    {
                        foreach (Control control54 in this.tp_AlProg.Controls)
                        {
                            if (control54 is GroupBox)
                            {
                                foreach (Control control55 in control54.Controls)
                                {
                                    if (control55 is NumericUpDown)
                                    {
                                        num = 0x6f;
                                        while (num < 0x75)
                                        {
                                            if (((control55.Name == ("alarma" + num)) && (Convert.ToByte(control55.Tag) > 0)) && (control55.Enabled && (control55.BackColor != Color.Black)))
                                            {
                                                foreach (Control control56 in control54.Controls)
                                                {
                                                    if (control56 is Label)
                                                    {
                                                        int x = control56.Location.X;
                                                        Point point = control55.Location;
                                                        if (((x > (point.X - 0x9b)) && (control56.Location.X < (control55.Location.X - 100))) && ((control56.Location.Y > (control55.Location.Y - 10)) && ((control56.Location.Y < (control55.Location.Y + 10)) && (control56.Enabled && (control56.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control54.Text + "---" + control56.Text, ((NumericUpDown)control55).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control54.Text + "---" + control56.Text, ((NumericUpDown)control55).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    if (control55 is ComboBox)
                                    {
                                        num = 0x6f;
                                        while (num < 0x75)
                                        {
                                            if (((control55.Name == ("alarma" + num)) && (Convert.ToByte(control55.Tag) > 0)) && (control55.Enabled && (control55.BackColor != Color.Black)))
                                            {
                                                foreach (Control control57 in control54.Controls)
                                                {
                                                    if (control57 is Label)
                                                    {
                                                        int x = control57.Location.X;
                                                        Point point = control55.Location;
                                                        if (((x > (point.X - 0x9b)) && (control57.Location.X < (control55.Location.X - 100))) && ((control57.Location.Y > (control55.Location.Y - 10)) && ((control57.Location.Y < (control55.Location.Y + 10)) && (control57.Enabled && (control57.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + control54.Text + "---" + control57.Text, ((ComboBox)control55).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + control54.Text + "---" + control57.Text, ((ComboBox)control55).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The second-zero section finds labels by name instead of position. Inputs and
                    // outputs pair EntSal with lb_EntSal, and amplitude and frequency pair SegZ
                    // with lb_2z, each sharing the same number.
                    if (this.hay_2Zero)
                    {
                        iniStructure.AddCategory("2ºCero");
                        foreach (Control control58 in this.tb_2Zero.Controls)
                        {
                            if (control58 is GroupBox)
                            {
                                if ((control58.Name == "gb_Ent2Zero") || (control58.Name == "gb_Sal2Zero"))
                                {
                                    foreach (Control control59 in control58.Controls)
                                    {
                                        if (control59 is ComboBox)
                                        {
                                            // Only EntSal18 to EntSal23 are read from the input
                                            // and output boxes. All of these keys are two-digit,
                                            // so the "0" branch is not reached.
                                            num = 0x12;
                                            while (num < 0x18)
                                            {
                                                if ((((control59.Name == ("EntSal" + num)) && (control59.BackColor != Color.Black)) && ((Convert.ToByte(control59.Tag) > 0) && control59.Enabled)) && (control59.BackColor != Color.Black))
                                                {
                                                    foreach (Control control60 in control58.Controls)
                                                    {
                                                        if (((control60 is Label) && (control60.Name == ("lb_EntSal" + num))) && (num >= 0))
                                                        {
                                                            if (num < 10)
                                                            {
                                                                iniStructure.AddValue("2ºCero", "0" + num.ToString() + ". " + control58.Text + "---" + control60.Text, ((ComboBox)control59).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("2ºCero", num.ToString() + ". " + control58.Text + "---" + control60.Text, ((ComboBox)control59).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                                num++;
                                            }
                                        }
                                    }
                                }
                                else if ((control58.Name == "gb_Ampl") || (control58.Name == "gb_Frec"))
                                {
                                    foreach (Control control61 in control58.Controls)
                                    {
                                        if (control61 is NumericUpDown)
                                        {
                                            // Amplitude and frequency fields SegZ1 to SegZ14 are
                                            // read. Both boxes can hold the same numbers, and the
                                            // box caption keeps their keys distinct.
                                            num = 1;
                                            while (num < 15)
                                            {
                                                if ((((control61.Name == ("SegZ" + num)) && (Convert.ToByte(control61.Tag) > 0)) && control61.Enabled) && (control61.BackColor != Color.Black))
                                                {
                                                    foreach (Control control62 in control58.Controls)
                                                    {
                                                        if (((control62 is Label) && (control62.Name == ("lb_2z" + num))) && (num >= 0))
                                                        {
                                                            if (num < 10)
                                                            {
                                                                iniStructure.AddValue("2ºCero", "0" + num.ToString() + ". " + control58.Text + "---" + control62.Text, ((NumericUpDown)control61).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("2ºCero", num.ToString() + ". " + control58.Text + "---" + control62.Text, ((NumericUpDown)control61).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                                num++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The synchroniser is written only inside the second-zero block, and only
                        // when switching is loaded. Without second zero it is never saved.
                        if (this.ListConmutacion.Count > 0)
                        {
                            iniStructure.AddCategory("Sincronizador");
                            foreach (Control control63 in this.gb_Sincronizador.Controls)
                            {
                                if (control63 is NumericUpDown)
                                {
                                    // Fields Sincr1 to Sincr10 are saved. For numeric fields the
                                    // displayed text is stored, not Value.
                                    for (int k = 1; k < 11; k++)
                                    {
                                        if ((((control63.Name == ("Sincr" + k)) && (Convert.ToByte(control63.Tag) > 0)) && control63.Enabled) && (control63.BackColor != Color.Black))
                                        {
                                            foreach (Control control64 in this.gb_Sincronizador.Controls)
                                            {
                                                if (((control64 is Label) && (control64.Name == ("lb_Sincr" + k))) && (k >= 0))
                                                {
                                                    if (k < 10)
                                                    {
                                                        iniStructure.AddValue("Sincronizador", "0" + k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + control64.Text, control63.Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Sincronizador", k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + control64.Text, control63.Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (control63 is ComboBox)
                                {
                                    for (int k = 1; k < 11; k++)
                                    {
                                        if ((((control63.Name == ("Sincr" + k)) && (Convert.ToByte(control63.Tag) > 0)) && control63.Enabled) && (control63.BackColor != Color.Black))
                                        {
                                            foreach (Control control65 in this.gb_Sincronizador.Controls)
                                            {
                                                if (((control65 is Label) && (control65.Name == ("lb_Sincr" + k))) && (k >= 0))
                                                {
                                                    if (k < 10)
                                                    {
                                                        iniStructure.AddValue("Sincronizador", "0" + k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + control65.Text, ((ComboBox)control63).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Sincronizador", k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + control65.Text, ((ComboBox)control63).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (this.hay_J1939)
                    {
                        iniStructure.AddCategory("J1939");
                        foreach (Control control66 in this.tb_J1939.Controls)
                        {
                            if (control66 is NumericUpDown)
                            {
                                for (int k = 1; k < 7; k++)
                                {
                                    // J1939_6 is saved only when verJ1939 is at least 0x71, which
                                    // is 113. J1939_1 to J1939_5 are always considered.
                                    if ((k < 6) || ((k == 6) && (this.verJ1939 >= 0x71)))
                                    {
                                        if ((((control66.Name == ("J1939_" + k)) && (Convert.ToByte(control66.Tag) > 0)) && control66.Enabled) && (control66.BackColor != Color.Black))
                                        {
                                            foreach (Control control67 in this.tb_J1939.Controls)
                                            {
                                                if (((control67 is Label) && (control67.Name == ("lb_J1939_" + k))) && (k >= 0))
                                                {
                                                    // k never exceeds 6, so every J1939 key is "0"
                                                    // followed by the label text.
                                                    if (k < 10)
                                                    {
                                                        iniStructure.AddValue("J1939", "0" + control67.Text, ((NumericUpDown)control66).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("J1939", control67.Text, ((NumericUpDown)control66).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (control66 is ComboBox)
                            {
                                for (int k = 1; k < 7; k++)
                                {
                                    if ((k < 6) || ((k == 6) && (this.verJ1939 >= 0x71)))
                                    {
                                        if ((((control66.Name == ("J1939_" + k)) && (Convert.ToByte(control66.Tag) > 0)) && control66.Enabled) && (control66.BackColor != Color.Black))
                                        {
                                            foreach (Control control68 in this.tb_J1939.Controls)
                                            {
                                                if (((control68 is Label) && (control68.Name == ("lb_J1939_" + k))) && (k >= 0))
                                                {
                                                    if (k < 10)
                                                    {
                                                        iniStructure.AddValue("J1939", "0" + control68.Text, ((ComboBox)control66).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("J1939", control68.Text, ((ComboBox)control66).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (this.hay_PnAnunc)
                    {
                        iniStructure.AddCategory("PnAnunc");
                        foreach (Control control69 in this.tb_Panel.Controls)
                        {
                            if (control69 is ComboBox)
                            {
                                // Annunciator keys are only the index, from "01" to "17". No label
                                // is used, so the meaning depends entirely on the position.
                                for (int k = 1; k < 0x12; k++)
                                {
                                    if ((((control69.Name == ("cb_PnAnunc" + k)) && (Convert.ToByte(control69.Tag) > 0)) && control69.Enabled) && (control69.BackColor != Color.Black))
                                    {
                                        if ((k >= 0) && (k < 10))
                                        {
                                            iniStructure.AddValue("PnAnunc", "0" + k.ToString(), control69.Text);
                                        }
                                        else
                                        {
                                            iniStructure.AddValue("PnAnunc", k.ToString(), control69.Text);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (this.hay_nparam2z)
                    {
                        iniStructure.AddCategory("CSensores");
                        // Sensor curves are written only with hay_nparam2z. A count of zero writes
                        // no points for that sensor.
                        if (this.NPuntosTemp > 0)
                        {
                            // The point count is written only when its combo box passes the usual
                            // Tag, Enabled and colour test. The points themselves are written
                            // regardless of that test.
                            if (((Convert.ToByte(this.cb_NPuntos.Tag) > 0) && this.cb_NPuntos.Enabled) && (this.cb_NPuntos.BackColor != Color.Black))
                            {
                                iniStructure.AddValue("CSensores", "NPuntosTemp", this.NPuntosTemp.ToString());
                            }
                            // Points run from 1 up to the count. Each point writes a value key and
                            // a resistance key, such as PuntoTemp3 and PuntoResTemp3, when the
                            // matching field is eligible.
                            for (int k = 1; k < (this.NPuntosTemp + 1); k++)
                            {
                                foreach (Control control70 in this.gb_Temperatura.Controls)
                                {
                                    if (((control70.Name == ("temp" + k)) && (Convert.ToByte(control70.Tag) > 0)) && (control70.Enabled && (control70.BackColor != Color.Black)))
                                    {
                                        iniStructure.AddValue("CSensores", "PuntoTemp" + k, control70.Text);
                                    }
                                }
                                foreach (Control control71 in this.gb_Temperatura.Controls)
                                {
                                    if (((control71.Name == ("restemp" + k)) && (Convert.ToByte(control71.Tag) > 0)) && (control71.Enabled && (control71.BackColor != Color.Black)))
                                    {
                                        iniStructure.AddValue("CSensores", "PuntoResTemp" + k, control71.Text);
                                    }
                                }
                            }
                        }
                        // Pressure points follow the same rules as temperature points, using pres
                        // and respres fields under gb_Presion.
                        if ((this.NPuntosPres = Convert.ToByte(this.cb_NPuntosP.SelectedItem)) > 0)
                        {
                            if (((Convert.ToByte(this.cb_NPuntosP.Tag) > 0) && this.cb_NPuntosP.Enabled) && (this.cb_NPuntosP.BackColor != Color.Black))
                            {
                                iniStructure.AddValue("CSensores", "NPuntosPres", this.NPuntosPres.ToString());
                            }
                            for (int k = 1; k < (this.NPuntosPres + 1); k++)
                            {
                                foreach (Control control72 in this.gb_Presion.Controls)
                                {
                                    if (((control72.Name == ("pres" + k)) && (Convert.ToByte(control72.Tag) > 0)) && (control72.Enabled && (control72.BackColor != Color.Black)))
                                    {
                                        iniStructure.AddValue("CSensores", "PuntoPres" + k, control72.Text);
                                    }
                                }
                                foreach (Control control73 in this.gb_Presion.Controls)
                                {
                                    if (((control73.Name == ("respres" + k)) && (Convert.ToByte(control73.Tag) > 0)) && (control73.Enabled && (control73.BackColor != Color.Black)))
                                    {
                                        iniStructure.AddValue("CSensores", "PuntoResPres" + k, control73.Text);
                                    }
                                }
                            }
                        }
                    }
                    // Programmable names are saved only with a group list loaded and with alarma79
                    // eligible.
                    if (((this.ListGrupo.Count > 0) && (Convert.ToByte(this.alarma79.Tag) > 0)) && (this.alarma79.Enabled && (this.alarma79.BackColor != Color.Black)))
                    {
                        iniStructure.AddCategory("Programables");
                        // Null names are skipped, so the numbering can have gaps. For example,
                        // keys "1" and "3" can be present without "2".
                        if (this.nomProg[0] != null)
                        {
                            iniStructure.AddValue("Programables", "1", this.nomProg[0]);
                        }
                        if (this.nomProg[1] != null)
                        {
                            iniStructure.AddValue("Programables", "2", this.nomProg[1]);
                        }
                        if (this.nomProg[2] != null)
                        {
                            iniStructure.AddValue("Programables", "3", this.nomProg[2]);
                        }
                        // Names 4 and 5 exist only with hay_nparam2z.
                        if (this.hay_nparam2z)
                        {
                            if (this.nomProg[3] != null)
                            {
                                iniStructure.AddValue("Programables", "4", this.nomProg[3]);
                            }
                            if (this.nomProg[4] != null)
                            {
                                iniStructure.AddValue("Programables", "5", this.nomProg[4]);
                            }
                        }
                    }
                    // The bar is reset, and success is logged only when WriteIni has written the
                    // device file at the path the user chose in the dialog.
                    this.progressBar1.Value = 0;
                    if (IniStructure.WriteIni(iniStructure, fileName))
                        this.AgregarLog(this.Textos[0x61] + "\n", Color.Black);
                }
            }
        }
    }
}
