/*
 * Collects the values shown on the form's parameter pages into a new INI file, named by default
 * after the serial number, when button11 is clicked. First the handler reads config.ini next to
 * the executable to seed the save dialog, and writes the chosen folder back to it. Then it fills a
 * fresh IniStructure one category at a time by scanning each page's controls. A control is written
 * only if its Name matches an indexed pattern and its Tag converts to a byte above zero. It must
 * also be Enabled with a BackColor other than black. Flags and list counts on the form decide
 * which sections and index ranges are scanned, and the finished structure is written to the chosen
 * path.
 */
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
        /// <summary>
        /// Builds the device file in one pass, with no helper methods. Each category is added to
        /// iniStructure and then filled by loops over the controls of one container. Inside each
        /// loop, every control's Name is compared with a generated name such as "tiempos" + num.
        /// Most keys come from a Label found either by its position next to the field or by a
        /// matching name. The progress bar moves after the main sections. The structure is written
        /// only at the very end, so an exception midway leaves no device file.
        /// </summary>
        private void button11_Click(object sender, EventArgs e)
        {
            // iniData holds the application's own settings, not the device parameters. It is read
            // from config.ini in the startup folder. The same object is changed and written back
            // to that path below, so the dialog's folder is remembered for the next save.
            IniStructure iniData = IniStructure.ReadIni(Application.StartupPath + "\\config.ini");
            // The dialog opens in the folder stored under Dirs/Config. That value is refreshed
            // further down every time the user confirms a save.
            this.saveFileDialog1.InitialDirectory = iniData.GetValue("Dirs", "Config");
            // Only one filter pair is defined here, so the dialog lists .ini files.
            this.saveFileDialog1.Filter = "ini files (*.ini)|*.ini";
            this.saveFileDialog1.FilterIndex = 2;
            // With RestoreDirectory false, the dialog is not asked to put the process working
            // directory back after it closes.
            this.saveFileDialog1.RestoreDirectory = false;
            // The suggested file name is exactly the serial-number box text. If the box holds
            // "12345", the dialog starts with "12345" as its file name.
            this.saveFileDialog1.FileName = this.tb_nserie.Text;
            // Only a string that is exactly empty blocks the save. A serial number made only of
            // spaces passes this test and the dialog opens. When the test fails, neither file is
            // touched and the dialog never opens.
            if (this.tb_nserie.Text == "")
            {
                // The text shown is entry 0x60 (96) of the Textos table. Its wording lives in that
                // table, not here.
                MessageBox.Show(this.Textos[0x60]);
            }
            else if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                // The path is captured once, right after the dialog returns OK. This same string
                // is the target passed to WriteIni at the end of the method.
                string fileName = this.saveFileDialog1.FileName;
                // Everything below, including the config.ini update, runs only inside this check.
                if (fileName != null)
                {
                    // iniStructure starts empty and receives only device parameters. It stays
                    // apart from iniData, so nothing from config.ini leaks into the device file.
                    IniStructure iniStructure = new IniStructure();
                    // The chosen folder is remembered in config.ini before the device file is
                    // written. The stored path is everything up to and including the last
                    // separator (\ or /). For example, "C:\cfg\123.ini" stores "C:\cfg\". This is saved
                    // even if writing the device file later fails.
                    iniData.ModifyValue("Dirs", "Config", this.saveFileDialog1.FileName.Substring(0, this.saveFileDialog1.FileName.LastIndexOfAny(@"\/".ToCharArray()) + 1));
                    // config.ini is written at this point, before any control has been read. A
                    // later exception cannot undo the new folder setting.
                    IniStructure.WriteIni(iniData, Application.StartupPath + "\\config.ini");
                    // A category is added before any AddValue call names it. Every section below
                    // follows this order.
                    iniStructure.AddCategory("Tiempos");
                    // num is shared by all the index loops in the method. Each loop sets it again
                    // before use, so a value left over from one section never leaks into the next.
                    int num = 0;
                    // Only direct children of tb_Tiempos are visited. A NumericUpDown placed
                    // inside a nested container on that page would not be reached by this section.
                    foreach (Control campo in this.tb_Tiempos.Controls)
                    {
                        // Other control types on the page, such as the labels, are skipped here.
                        // Labels are only used later, as key sources.
                        if (campo is NumericUpDown)
                        {
                            // The index restarts at zero for every NumericUpDown. Each control is
                            // therefore compared against the whole list of names.
                            num = 0;
                            // Either flag widens the range of names tried. With a flag set,
                            // tiempos0 to tiempos27 are tried (0x1c is 28); without one, only
                            // tiempos0 to tiempos25 (0x1a is 26).
                            if (this.hay_nparam2z || this.hay_nparam2ZConm)
                            {
                                // A control's name can match at most one index, so at most one
                                // pass of this loop writes anything for a given control.
                                while (num < 0x1c)
                                {
                                    // These are the export rules that recur in every section:
                                    // exact name match, Tag above zero, Enabled, and a non-black
                                    // background. Convert.ToByte on a null Tag gives 0, so an
                                    // untagged control is skipped. A non-numeric Tag string throws
                                    // FormatException, and a value above 255 throws
                                    // OverflowException. Either exception ends the handler before
                                    // the device file is written.
                                    if (((campo.Name == ("tiempos" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                    {
                                        // Each Label in the same container is checked as the
                                        // possible caption of the matched field.
                                        foreach (Control etiqueta in this.tb_Tiempos.Controls)
                                        {
                                            // Only Label controls can provide the key text. Every
                                            // other control type in the container is ignored as a
                                            // caption.
                                            if (etiqueta is Label)
                                            {
                                                // A label counts as the caption when it sits 231 to
                                                // 329 pixels left of the field and less than 30
                                                // pixels above or below it. For a field at X=400,
                                                // Y=100, the label must have 70 < X < 170 and 70 < Y
                                                // < 130. If no label is in that window, the field is
                                                // not saved at all. If two labels are in it, two
                                                // entries are added.
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    // The key is the caption text, not the index. For
                                                    // indices 0 to 9 it gets a leading "0", so tiempos3
                                                    // with caption "Retardo" becomes key "0Retardo",
                                                    // while tiempos12 uses its caption unchanged.
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        // The value is the NumericUpDown's decimal Value
                                                        // converted with ToString. The result therefore
                                                        // follows the current culture's number format.
                                                        iniStructure.AddValue("Tiempos", "0" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        // For indices 10 and above, the caption text alone
                                                        // becomes the key.
                                                        iniStructure.AddValue("Tiempos", etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // The loop keeps going after a match. The names still to be
                                    // tried cannot equal this control's name, so nothing more is
                                    // added for it.
                                    num++;
                                }
                            }
                            else
                            {
                                // Without either flag, the same rules apply to the shorter range
                                // of tiempos0 to tiempos25.
                                while (num < 0x1a)
                                {
                                    // These filter rules match the flagged branch above. Only the
                                    // upper bound of the index differs.
                                    if (((campo.Name == ("tiempos" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                    {
                                        foreach (Control etiqueta in this.tb_Tiempos.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                // This caption window matches the flagged branch:
                                                // the label sits 231 to 329 pixels to the left,
                                                // within 30 pixels vertically.
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    // The key gets the same "0" prefix for indices 0 to
                                                    // 9 as in the flagged branch.
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Tiempos", "0" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Tiempos", etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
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
                    // The bar advances by 0x11 (17) only while its Value is at most 0x67 (103).
                    // Each step therefore leaves it at 120 or less.
                    if (this.progressBar1.Value <= 0x67)
                    {
                        // Starting from 0, the sections that step the bar take it to 17, 34, 51,
                        // 68, 85, 102 and 119. 102 still passes the test, so a seventh step is
                        // possible.
                        this.progressBar1.Value += 0x11;
                    }
                    // The Medidas section covers masked text boxes, both those sitting directly on
                    // the page and those inside group boxes one level down.
                    iniStructure.AddCategory("Medidas");
                    // Direct children are scanned here. A GroupBox child is opened below, so
                    // fields one container deep are reached too.
                    foreach (Control control in this.tb_Medidas.Controls)
                    {
                        if (control is MaskedTextBox)
                        {
                            // For each masked box, the names mTb_Medidas0 to mTb_Medidas16 are
                            // tried (0x11 is 17).
                            num = 0;
                            // At most one of these names can match the control.
                            while (num < 0x11)
                            {
                                // The same export rules apply: Tag above zero, Enabled and a
                                // non-black background.
                                if (((control.Name == ("mTb_Medidas" + num)) && (Convert.ToByte(control.Tag) > 0)) && (control.Enabled && (control.BackColor != Color.Black)))
                                {
                                    foreach (Control etiqueta in this.tb_Medidas.Controls)
                                    {
                                        if (etiqueta is Label)
                                        {
                                            // Unlike Tiempos, the caption label must also be
                                            // Enabled and not black. A greyed or blacked-out label
                                            // stops the field from being written, even when the
                                            // field itself qualifies.
                                            if (((etiqueta.Location.X > (control.Location.X - 330)) && (etiqueta.Location.X < (control.Location.X - 230))) && ((etiqueta.Location.Y > (control.Location.Y - 30)) && ((etiqueta.Location.Y < (control.Location.Y + 30)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                            {
                                                // The key is the caption, with a "0" in front for
                                                // indices 0 to 9. The value is the box's Text
                                                // property.
                                                if ((num >= 0) && (num < 10))
                                                {
                                                    iniStructure.AddValue("Medidas", "0" + etiqueta.Text, control.Text);
                                                }
                                                else
                                                {
                                                    iniStructure.AddValue("Medidas", etiqueta.Text, control.Text);
                                                }
                                            }
                                        }
                                    }
                                }
                                num++;
                            }
                        }
                        // A GroupBox on the page is searched one level deep. Its fields are paired
                        // only with labels inside that same group box.
                        if (control is GroupBox)
                        {
                            // The loop variable is a child of the group box, not of the tab page.
                            foreach (Control campo in control.Controls)
                            {
                                if (campo is MaskedTextBox)
                                {
                                    // The index restarts for each masked box found inside the
                                    // group.
                                    num = 0;
                                    // The name range inside group boxes is the same: mTb_Medidas0
                                    // to 16.
                                    while (num < 0x11)
                                    {
                                        // The Enabled and background tests appear twice in this
                                        // condition. Repeating them does not change the outcome of
                                        // the rules above.
                                        if (((((campo.Name == ("mTb_Medidas" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black))) && campo.Enabled) && (campo.BackColor != Color.Black))
                                        {
                                            // Only labels inside this group box are searched. A
                                            // caption placed on the tab page outside the box is
                                            // never found.
                                            foreach (Control etiqueta in control.Controls)
                                            {
                                                if (etiqueta is Label)
                                                {
                                                    // The window matches the direct-child case: 231 to
                                                    // 329 pixels to the left, within 30 pixels
                                                    // vertically, and the label Enabled and not black.
                                                    if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && ((etiqueta.Location.Y < (campo.Location.Y + 30)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                    {
                                                        // Keys are built the same way as for direct
                                                        // children, so the same caption used in two places
                                                        // gives the same key.
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Medidas", "0" + etiqueta.Text, campo.Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Medidas", etiqueta.Text, campo.Text);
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
                    // This is the second possible step of the progress bar, under the same 103
                    // limit.
                    if (this.progressBar1.Value <= 0x67)
                    {
                        this.progressBar1.Value += 0x11;
                    }
                    // Regulaciones takes values from ComboBox and MaskedTextBox controls on
                    // tb_Regulaciones. Only direct children of that page are scanned.
                    iniStructure.AddCategory("Regulaciones");
                    foreach (Control campo in this.tb_Regulaciones.Controls)
                    {
                        // For a ComboBox, its visible Text is saved, not its selected index.
                        if (campo is ComboBox)
                        {
                            num = 0;
                            // The names regul0 to regul30 are tried (0x1f is 31).
                            while (num < 0x1f)
                            {
                                // These are the usual export rules, checked on the field only.
                                if ((((campo.Name == ("regul" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                {
                                    foreach (Control etiqueta in this.tb_Regulaciones.Controls)
                                    {
                                        if (etiqueta is Label)
                                        {
                                            // This page uses a wider offset. The label must sit
                                            // 301 to 399 pixels to the left and within 30 pixels
                                            // vertically. For a combo at X=500, Y=200, the label
                                            // needs 100 < X < 200 and 170 < Y < 230. The label's
                                            // Enabled state and colour are not checked here.
                                            if (((etiqueta.Location.X > (campo.Location.X - 400)) && (etiqueta.Location.X < (campo.Location.X - 300))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                            {
                                                // The caption is the key, with the usual leading "0"
                                                // for indices 0 to 9.
                                                if ((num >= 0) && (num < 10))
                                                {
                                                    iniStructure.AddValue("Regulaciones", "0" + etiqueta.Text, ((ComboBox)campo).Text);
                                                }
                                                else
                                                {
                                                    iniStructure.AddValue("Regulaciones", etiqueta.Text, ((ComboBox)campo).Text);
                                                }
                                            }
                                        }
                                    }
                                }
                                num++;
                            }
                        }
                        // A MaskedTextBox is tried against the same regul names as a ComboBox. A
                        // control is only one of the two types, so at most one of these branches
                        // runs for it.
                        if (campo is MaskedTextBox)
                        {
                            num = 0;
                            // The masked text boxes share the regul0 to regul30 range with the
                            // combo boxes.
                            while (num < 0x1f)
                            {
                                // These are the same export rules used for combo boxes on this
                                // page.
                                if ((((campo.Name == ("regul" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                {
                                    foreach (Control etiqueta in this.tb_Regulaciones.Controls)
                                    {
                                        if (etiqueta is Label)
                                        {
                                            // The same 301 to 399 pixel window applies. Again, the
                                            // label's own state is not checked.
                                            if (((etiqueta.Location.X > (campo.Location.X - 400)) && (etiqueta.Location.X < (campo.Location.X - 300))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                            {
                                                // The key uses the caption with a "0" prefix below
                                                // index 10. The value is the masked box's Text.
                                                if ((num >= 0) && (num < 10))
                                                {
                                                    iniStructure.AddValue("Regulaciones", "0" + etiqueta.Text, ((MaskedTextBox)campo).Text);
                                                }
                                                else
                                                {
                                                    iniStructure.AddValue("Regulaciones", etiqueta.Text, ((MaskedTextBox)campo).Text);
                                                }
                                            }
                                        }
                                    }
                                }
                                num++;
                            }
                        }
                    }
                    // This is the third possible progress step.
                    if (this.progressBar1.Value <= 0x67)
                    {
                        this.progressBar1.Value += 0x11;
                    }
                    // Umbrales reads combo boxes and numeric fields named umbrales1 upward from
                    // tb_Umbrales.
                    iniStructure.AddCategory("Umbrales");
                    // The same two flags as in Tiempos widen the range, here to umbrales1 through
                    // umbrales35.
                    if (this.hay_nparam2z || this.hay_nparam2ZConm)
                    {
                        foreach (Control campo in this.tb_Umbrales.Controls)
                        {
                            // A combo box's Text is saved, a NumericUpDown's Value is saved, and
                            // other controls are ignored.
                            if (campo is ComboBox)
                            {
                                // The index starts at 1, so a control named umbrales0 is never
                                // written. The upper bound 0x24 gives umbrales35 as the last name
                                // tried.
                                num = 1;
                                while (num < 0x24)
                                {
                                    // The usual export rules apply to the field.
                                    if ((((campo.Name == ("umbrales" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                    {
                                        foreach (Control etiqueta in this.tb_Umbrales.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                // The caption window is the 231 to 329 pixel one
                                                // used on most pages, with a 30 pixel vertical
                                                // margin.
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    // Indices 1 to 9 get the "0" prefix on the caption
                                                    // key. Index 0 cannot occur in this loop.
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Umbrales", "0" + etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            // A numeric threshold is matched by the same names and index range as
                            // a combo box.
                            if (campo is NumericUpDown)
                            {
                                num = 1;
                                // This is the same umbrales1 to umbrales35 range as the combo
                                // branch.
                                while (num < 0x24)
                                {
                                    if ((((campo.Name == ("umbrales" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                    {
                                        foreach (Control etiqueta in this.tb_Umbrales.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                // The caption window is the same as for the combo
                                                // boxes on this page.
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        // The value is the numeric Value as text. The key is
                                                        // the caption with a "0" prefix.
                                                        iniStructure.AddValue("Umbrales", "0" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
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
                        // Without either flag, thresholds umbrales1 through umbrales30 are scanned
                        // (0x1f is 31).
                        foreach (Control campo in this.tb_Umbrales.Controls)
                        {
                            if (campo is ComboBox)
                            {
                                // The range stops at umbrales30, five names short of the flagged
                                // branch.
                                num = 1;
                                while (num < 0x1f)
                                {
                                    // The rules are unchanged from the flagged branch.
                                    if ((((campo.Name == ("umbrales" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                    {
                                        foreach (Control etiqueta in this.tb_Umbrales.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Umbrales", "0" + etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            if (campo is NumericUpDown)
                            {
                                // The NumericUpDown branch uses the same shorter range.
                                num = 1;
                                while (num < 0x1f)
                                {
                                    if ((((campo.Name == ("umbrales" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                    {
                                        foreach (Control etiqueta in this.tb_Umbrales.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                // Labels are matched by the standard offset window:
                                                // 231 to 329 pixels left, within 30 pixels
                                                // vertically.
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Umbrales", "0" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Umbrales", etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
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
                    // This is the fourth possible progress step.
                    if (this.progressBar1.Value <= 0x67)
                    {
                        this.progressBar1.Value += 0x11;
                    }
                    // Ent/Sal keys carry the field's index as well as the caption, unlike the
                    // sections above.
                    iniStructure.AddCategory("Ent/Sal");
                    // Only GroupBox children of tb_ES are opened. Controls lying directly on the
                    // tab page are not scanned in this section.
                    foreach (Control grupo in this.tb_ES.Controls)
                    {
                        if (grupo is GroupBox)
                        {
                            foreach (Control campo in grupo.Controls)
                            {
                                // Only combo boxes in each group are exported. Their Text is the
                                // saved value.
                                if (campo is ComboBox)
                                {
                                    // The haySelector flag picks one of two base ranges. The
                                    // continue at the end of this branch keeps the other range
                                    // from running.
                                    if (this.haySelector)
                                    {
                                        num = 0;
                                        // With the selector present, EntSal0 to EntSal17 are tried
                                        // (0x12 is 18).
                                        while (num < 0x12)
                                        {
                                            // The standard export rules apply to the combo box.
                                            if ((((campo.Name == ("EntSal" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        // The caption must sit directly to the left, within
                                                        // 84 pixels (0x55 is 85), and less than 40 pixels
                                                        // away vertically. It must also be Enabled and not
                                                        // black. For a combo at X=200, Y=60, the label needs
                                                        // 115 < X < 200 and 20 < Y < 100.
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x55)) && (etiqueta.Location.X < campo.Location.X)) && ((etiqueta.Location.Y > (campo.Location.Y - 40)) && ((etiqueta.Location.Y < (campo.Location.Y + 40)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            // The key puts the two-digit index, a dot and a
                                                            // space before the caption. EntSal3 with caption
                                                            // "Paro" gives "03. Paro", and EntSal15 gives "15. "
                                                            // followed by its caption.
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                        // With hay_nparam2z, the indices 22 and 23 are also tried,
                                        // after the base range.
                                        if (this.hay_nparam2z)
                                        {
                                            // 0x16 to 0x18 covers EntSal22 and EntSal23 only. The
                                            // names 18 to 21 are not tried in this section.
                                            num = 0x16;
                                            while (num < 0x18)
                                            {
                                                // The background test appears twice. The rules are
                                                // the same as for the base range.
                                                if ((((campo.Name == ("EntSal" + num)) && (campo.BackColor != Color.Black)) && ((Convert.ToByte(campo.Tag) > 0) && campo.Enabled)) && (campo.BackColor != Color.Black))
                                                {
                                                    foreach (Control etiqueta in grupo.Controls)
                                                    {
                                                        if (etiqueta is Label)
                                                        {
                                                            if (((etiqueta.Location.X > (campo.Location.X - 0x55)) && (etiqueta.Location.X < campo.Location.X)) && ((etiqueta.Location.Y > (campo.Location.Y - 40)) && ((etiqueta.Location.Y < (campo.Location.Y + 40)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                            {
                                                                // Since num is 22 or 23 here, the "0" prefix branch
                                                                // is never taken.
                                                                if ((num >= 0) && (num < 10))
                                                                {
                                                                    iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
                                                                }
                                                                else
                                                                {
                                                                    iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                num++;
                                            }
                                        }
                                        // This skips the non-selector code below for this combo
                                        // box, so each combo is compared against only one base
                                        // range.
                                        continue;
                                    }
                                    // Without the selector, only EntSal0 to EntSal15 are tried
                                    // (0x10 is 16).
                                    num = 0;
                                    while (num < 0x10)
                                    {
                                        if ((((campo.Name == ("EntSal" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                        {
                                            foreach (Control etiqueta in grupo.Controls)
                                            {
                                                if (etiqueta is Label)
                                                {
                                                    // The same caption window applies: up to 84 pixels
                                                    // to the left and within 40 pixels vertically.
                                                    if (((etiqueta.Location.X > (campo.Location.X - 0x55)) && (etiqueta.Location.X < campo.Location.X)) && ((etiqueta.Location.Y > (campo.Location.Y - 40)) && ((etiqueta.Location.Y < (campo.Location.Y + 40)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                    {
                                                        // The key format is the same: two-digit index, dot,
                                                        // space, caption.
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                    // The extra EntSal22 and EntSal23 are tried in this branch too
                                    // when hay_nparam2z is set.
                                    if (this.hay_nparam2z)
                                    {
                                        num = 0x16;
                                        // As above, only indices 22 and 23 are covered.
                                        while (num < 0x18)
                                        {
                                            if ((((campo.Name == ("EntSal" + num)) && (campo.BackColor != Color.Black)) && ((Convert.ToByte(campo.Tag) > 0) && campo.Enabled)) && (campo.BackColor != Color.Black))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x55)) && (etiqueta.Location.X < campo.Location.X)) && ((etiqueta.Location.Y > (campo.Location.Y - 40)) && ((etiqueta.Location.Y < (campo.Location.Y + 40)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", "0" + num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Ent/Sal", num.ToString() + ". " + etiqueta.Text, ((ComboBox)campo).Text);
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
                    // This is the fifth possible progress step.
                    if (this.progressBar1.Value <= 0x67)
                    {
                        this.progressBar1.Value += 0x11;
                    }
                    // The TeleSeñal category exists only when the flag is set. Its keys come from
                    // the tree view, not from labels.
                    if (this.hay_TeleSeñal)
                    {
                        iniStructure.AddCategory("TeleSeñal");
                        // num is reused here as the top-level node index. The walk goes three
                        // levels deep, and only third-level nodes become entries. A top-level or
                        // second-level node with no children adds nothing, and nodes deeper than
                        // the third level are ignored.
                        for (num = 0; num < this.tv_TeleSeñal.Nodes.Count; num++)
                        {
                            for (int j = 0; j < this.tv_TeleSeñal.Nodes[num].Nodes.Count; j++)
                            {
                                // k is the position of a third-level node under its parent. The
                                // numbering restarts at 0 for every second-level node.
                                for (int k = 0; k < this.tv_TeleSeñal.Nodes[num].Nodes[j].Nodes.Count; k++)
                                {
                                    // The key joins the top node text, "---", the second-level
                                    // text and a two-digit position. Under "A" and "Entrada" with
                                    // three children, the keys are "A---Entrada_00",
                                    // "A---Entrada_01" and "A---Entrada_02". The value is the
                                    // third-level node's Text.
                                    if (k < 10)
                                    {
                                        iniStructure.AddValue("TeleSeñal", this.tv_TeleSeñal.Nodes[num].Text + "---" + this.tv_TeleSeñal.Nodes[num].Nodes[j].Text + "_0" + k.ToString(), this.tv_TeleSeñal.Nodes[num].Nodes[j].Nodes[k].Text);
                                    }
                                    else
                                    {
                                        // From the eleventh child on, the position is written
                                        // without padding, for example "_10".
                                        iniStructure.AddValue("TeleSeñal", this.tv_TeleSeñal.Nodes[num].Text + "---" + this.tv_TeleSeñal.Nodes[num].Nodes[j].Text + "_" + k.ToString(), this.tv_TeleSeñal.Nodes[num].Nodes[j].Nodes[k].Text);
                                    }
                                }
                            }
                        }
                        // The progress step sits inside the TeleSeñal block, so without the flag
                        // the bar skips this step.
                        if (this.progressBar1.Value <= 0x67)
                        {
                            this.progressBar1.Value += 0x11;
                        }
                    }
                    // Selector collects fields from two group boxes into one category, but only
                    // when haySelector is set.
                    if (this.haySelector)
                    {
                        iniStructure.AddCategory("Selector");
                        // gb_Juego1 is scanned first. Its labels pair only with its own fields.
                        foreach (Control campo in this.gb_Juego1.Controls)
                        {
                            if (campo is ComboBox)
                            {
                                num = 1;
                                // The names selector1 to selector14 are tried.
                                while (num < 15)
                                {
                                    // Unlike most sections, this test has no background-colour
                                    // check. A blacked-out field that is enabled and tagged is
                                    // still exported.
                                    if (((campo.Name == ("selector" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled)
                                    {
                                        foreach (Control etiqueta in this.gb_Juego1.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                // The caption window is the usual one: 231 to 329
                                                // pixels to the left and within 30 pixels
                                                // vertically.
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    // The key is the caption with a "0" prefix for
                                                    // selector1 to selector9, and the caption alone for
                                                    // selector10 to selector14.
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            // A numeric selector field saves its Value as text under the same key
                            // rules.
                            if (campo is NumericUpDown)
                            {
                                num = 1;
                                while (num < 15)
                                {
                                    if (((campo.Name == ("selector" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled)
                                    {
                                        foreach (Control etiqueta in this.gb_Juego1.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                        }
                        // gb_Juego2 is scanned with the same rules. Its entries go into the same
                        // "Selector" category, after those from gb_Juego1.
                        foreach (Control campo in this.gb_Juego2.Controls)
                        {
                            if (campo is ComboBox)
                            {
                                num = 1;
                                while (num < 15)
                                {
                                    // The same name test is used, without a background-colour
                                    // check.
                                    if (((campo.Name == ("selector" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled)
                                    {
                                        foreach (Control etiqueta in this.gb_Juego2.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                // Labels come only from gb_Juego2.
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                            if (campo is NumericUpDown)
                            {
                                num = 1;
                                while (num < 15)
                                {
                                    if (((campo.Name == ("selector" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled)
                                    {
                                        foreach (Control etiqueta in this.gb_Juego2.Controls)
                                        {
                                            if (etiqueta is Label)
                                            {
                                                if (((etiqueta.Location.X > (campo.Location.X - 330)) && (etiqueta.Location.X < (campo.Location.X - 230))) && ((etiqueta.Location.Y > (campo.Location.Y - 30)) && (etiqueta.Location.Y < (campo.Location.Y + 30))))
                                                {
                                                    if ((num >= 0) && (num < 10))
                                                    {
                                                        iniStructure.AddValue("Selector", "0" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Selector", etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    num++;
                                }
                            }
                        }
                        // This is the last possible progress step, still inside the haySelector
                        // block.
                        if (this.progressBar1.Value <= 0x67)
                        {
                            this.progressBar1.Value += 0x11;
                        }
                    }
                    // The Alarmas category is always added. Several blocks below, each behind its
                    // own condition, add entries to it, covering alarm indices 0 to 119.
                    iniStructure.AddCategory("Alarmas");
                    // Only GroupBox children of the alarm tab are opened. Each group's Text
                    // becomes part of the key.
                    foreach (Control grupo in this.tab_alarmas1.Controls)
                    {
                        if (grupo is GroupBox)
                        {
                            foreach (Control campo in grupo.Controls)
                            {
                                if (campo is NumericUpDown)
                                {
                                    num = 0;
                                    // The names alarma0 to alarma103 are tried (0x68 is 104).
                                    while (num < 0x68)
                                    {
                                        // These are the standard export rules for the field.
                                        if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                        {
                                            foreach (Control etiqueta in grupo.Controls)
                                            {
                                                if (etiqueta is Label)
                                                {
                                                    // The caption sits to the left, more than 100 but
                                                    // less than 155 pixels away (0x9b is 155), and
                                                    // within 10 pixels vertically. It must be Enabled
                                                    // and not black. For a field at X=300, Y=50, the
                                                    // label needs 145 < X < 200 and 40 < Y < 60.
                                                    if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                    {
                                                        // The key joins the two-digit index, ". ", the group
                                                        // box text, "---" and the caption. alarma5 in group
                                                        // "Motor" with caption "Temp" gives "05.
                                                        // Motor---Temp".
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                }
                                // Combo-box alarms use the same range and window. The saved value
                                // is the control's Text.
                                if (campo is ComboBox)
                                {
                                    num = 0;
                                    while (num < 0x68)
                                    {
                                        if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                        {
                                            foreach (Control etiqueta in grupo.Controls)
                                            {
                                                if (etiqueta is Label)
                                                {
                                                    if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            // The same key format is used, with the combo's Text
                                                            // as the value.
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, campo.Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, campo.Text);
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
                    // The second alarm tab is handled exactly like the first, within the same 0 to
                    // 103 range.
                    foreach (Control grupo in this.tab_alarmas2.Controls)
                    {
                        if (grupo is GroupBox)
                        {
                            foreach (Control campo in grupo.Controls)
                            {
                                if (campo is NumericUpDown)
                                {
                                    num = 0;
                                    while (num < 0x68)
                                    {
                                        // These are the same field rules as on the first alarm
                                        // tab.
                                        if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                        {
                                            foreach (Control etiqueta in grupo.Controls)
                                            {
                                                if (etiqueta is Label)
                                                {
                                                    // This is the same narrow 10 pixel vertical window,
                                                    // with the label 101 to 154 pixels to the left.
                                                    if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        num++;
                                    }
                                }
                                if (campo is ComboBox)
                                {
                                    num = 0;
                                    while (num < 0x68)
                                    {
                                        if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                        {
                                            foreach (Control etiqueta in grupo.Controls)
                                            {
                                                if (etiqueta is Label)
                                                {
                                                    if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                    {
                                                        if ((num >= 0) && (num < 10))
                                                        {
                                                            iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                        }
                                                        else
                                                        {
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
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
                    // A non-empty ListConmutacion changes which alarm indices are taken from the
                    // third tab.
                    if (this.ListConmutacion.Count > 0)
                    {
                        foreach (Control grupo in this.tab_alarmas3.Controls)
                        {
                            if (grupo is GroupBox)
                            {
                                foreach (Control campo in grupo.Controls)
                                {
                                    if (campo is ComboBox)
                                    {
                                        // With ListConmutacion entries, combo boxes named
                                        // alarma104 to alarma110 are read (0x6f is 111).
                                        num = 0x68;
                                        while (num < 0x6f)
                                        {
                                            // The standard field rules apply.
                                            if ((((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            // No zero-padding branch exists here. Every index is
                                                            // at least 104, so the key always starts with three
                                                            // digits.
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                        // With ConmExtern also set, combo boxes on this tab are
                                        // tried against alarma0 to alarma103 as well.
                                        if (this.ConmExtern)
                                        {
                                            // These keys are built without padding. A combo named
                                            // alarma5 here gives "5. Group---Caption", not the
                                            // "05. " form used on the other tabs.
                                            num = 0;
                                            while (num < 0x68)
                                            {
                                                if ((((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                                {
                                                    foreach (Control etiqueta in grupo.Controls)
                                                    {
                                                        if (etiqueta is Label)
                                                        {
                                                            if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                                num++;
                                            }
                                        }
                                        // A combo box never reaches the NumericUpDown test below.
                                        continue;
                                    }
                                    // On this tab, numeric alarms are exported only when
                                    // ConmExtern is set, and then only in the 0 to 103 range.
                                    if ((campo is NumericUpDown) && this.ConmExtern)
                                    {
                                        num = 0;
                                        while (num < 0x68)
                                        {
                                            if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            // Unlike the combo boxes on this tab, numeric keys
                                                            // below index 10 are zero-padded.
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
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
                        // Without ListConmutacion entries, the third tab is read from index 32 up,
                        // and ConmExtern plays no part.
                        foreach (Control grupo in this.tab_alarmas3.Controls)
                        {
                            if (grupo is GroupBox)
                            {
                                foreach (Control campo in grupo.Controls)
                                {
                                    if (campo is ComboBox)
                                    {
                                        // Combo boxes here cover alarma32 to alarma103 (0x20 is
                                        // 32).
                                        num = 0x20;
                                        while (num < 0x68)
                                        {
                                            if ((((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            // The keys have no padding, and every index is at
                                                            // least 32.
                                                            iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    if (campo is NumericUpDown)
                                    {
                                        // Numeric fields cover a wider range, alarma32 to
                                        // alarma110. Combo boxes stop at 103.
                                        num = 0x20;
                                        while (num < 0x6f)
                                        {
                                            if ((((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            // With num starting at 32, the "0" prefix branch
                                                            // cannot run.
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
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
                    // The tp_AlProg page is read for alarm0 to alarm103 only when ListGrupo has
                    // entries.
                    if (this.ListGrupo.Count > 0)
                    {
                        foreach (Control grupo in this.tp_AlProg.Controls)
                        {
                            if (grupo is GroupBox)
                            {
                                foreach (Control campo in grupo.Controls)
                                {
                                    if (campo is NumericUpDown)
                                    {
                                        num = 0;
                                        while (num < 0x68)
                                        {
                                            // The same field rules apply.
                                            if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        // The standard 101 to 154 pixel window is used, with
                                                        // a 10 pixel vertical margin.
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    // Combo-box alarms on this page use the same range and key
                                    // format.
                                    if (campo is ComboBox)
                                    {
                                        num = 0;
                                        while (num < 0x68)
                                        {
                                            if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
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
                    // With hay_2Zero, alarm fields on tb_2Zero are added to the same Alarmas
                    // category, before 2ºCero is created.
                    if (this.hay_2Zero)
                    {
                        foreach (Control grupo in this.tb_2Zero.Controls)
                        {
                            if (grupo is GroupBox)
                            {
                                foreach (Control campo in grupo.Controls)
                                {
                                    if (campo is NumericUpDown)
                                    {
                                        // Only alarma117 to alarma119 are tried here (0x75 is
                                        // 117).
                                        num = 0x75;
                                        while (num < 120)
                                        {
                                            // Enabled and the background are each tested twice.
                                            // The effect is the same as the usual rules.
                                            if (((((campo.Name == ("alarma" + num)) && (campo.BackColor != Color.Black)) && ((Convert.ToByte(campo.Tag) > 0) && campo.Enabled)) && (campo.BackColor != Color.Black)) && campo.Enabled)
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            // Indices are at least 117, so the padded branch is
                                                            // never taken.
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    // Combo boxes on tb_2Zero use the same three indices.
                                    if (campo is ComboBox)
                                    {
                                        num = 0x75;
                                        while (num < 120)
                                        {
                                            if (((((campo.Name == ("alarma" + num)) && (campo.BackColor != Color.Black)) && ((Convert.ToByte(campo.Tag) > 0) && campo.Enabled)) && (campo.BackColor != Color.Black)) && campo.Enabled)
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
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
                    // With hay_nparam2z, tp_AlProg is scanned a second time for alarma111 to
                    // alarma116. This range does not overlap the 0 to 103 scan above.
                    if (this.hay_nparam2z)
                    {
                        foreach (Control grupo in this.tp_AlProg.Controls)
                        {
                            if (grupo is GroupBox)
                            {
                                foreach (Control campo in grupo.Controls)
                                {
                                    if (campo is NumericUpDown)
                                    {
                                        // 0x6f to 0x75 covers indices 111 to 116.
                                        num = 0x6f;
                                        while (num < 0x75)
                                        {
                                            if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        // The caption window is the same as in the other
                                                        // alarm blocks.
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            num++;
                                        }
                                    }
                                    // Combo boxes in this range are saved by their Text.
                                    if (campo is ComboBox)
                                    {
                                        num = 0x6f;
                                        while (num < 0x75)
                                        {
                                            if (((campo.Name == ("alarma" + num)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                            {
                                                foreach (Control etiqueta in grupo.Controls)
                                                {
                                                    if (etiqueta is Label)
                                                    {
                                                        if (((etiqueta.Location.X > (campo.Location.X - 0x9b)) && (etiqueta.Location.X < (campo.Location.X - 100))) && ((etiqueta.Location.Y > (campo.Location.Y - 10)) && ((etiqueta.Location.Y < (campo.Location.Y + 10)) && (etiqueta.Enabled && (etiqueta.BackColor != Color.Black)))))
                                                        {
                                                            if ((num >= 0) && (num < 10))
                                                            {
                                                                iniStructure.AddValue("Alarmas", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("Alarmas", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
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
                    // The 2ºCero category is written only with hay_2Zero. Its labels are found by
                    // name, not by position.
                    if (this.hay_2Zero)
                    {
                        iniStructure.AddCategory("2ºCero");
                        // Only group boxes whose Name is one of the four listed below contribute.
                        // Any other group on the page is ignored.
                        foreach (Control grupo in this.tb_2Zero.Controls)
                        {
                            if (grupo is GroupBox)
                            {
                                // The input and output groups hold combo boxes named EntSal18 to
                                // EntSal23.
                                if ((grupo.Name == "gb_Ent2Zero") || (grupo.Name == "gb_Sal2Zero"))
                                {
                                    foreach (Control campo in grupo.Controls)
                                    {
                                        if (campo is ComboBox)
                                        {
                                            // 0x12 to 0x18 covers indices 18 to 23.
                                            num = 0x12;
                                            while (num < 0x18)
                                            {
                                                // The background test is repeated. Otherwise these
                                                // are the standard rules.
                                                if ((((campo.Name == ("EntSal" + num)) && (campo.BackColor != Color.Black)) && ((Convert.ToByte(campo.Tag) > 0) && campo.Enabled)) && (campo.BackColor != Color.Black))
                                                {
                                                    foreach (Control etiqueta in grupo.Controls)
                                                    {
                                                        // The caption is the label named "lb_EntSal" plus
                                                        // the same index, searched within this group. The
                                                        // num >= 0 test always holds in this loop.
                                                        if (((etiqueta is Label) && (etiqueta.Name == ("lb_EntSal" + num))) && (num >= 0))
                                                        {
                                                            // With indices of 18 or more, only the unpadded
                                                            // branch runs. EntSal20 gives "20. " plus the group
                                                            // text, "---" and the caption.
                                                            if (num < 10)
                                                            {
                                                                iniStructure.AddValue("2ºCero", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("2ºCero", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                            }
                                                        }
                                                    }
                                                }
                                                num++;
                                            }
                                        }
                                    }
                                }
                                else if ((grupo.Name == "gb_Ampl") || (grupo.Name == "gb_Frec"))
                                {
                                    // The amplitude and frequency groups hold numeric fields named
                                    // SegZ1 to SegZ14.
                                    foreach (Control campo in grupo.Controls)
                                    {
                                        if (campo is NumericUpDown)
                                        {
                                            // The index runs from 1 to 14.
                                            num = 1;
                                            while (num < 15)
                                            {
                                                if ((((campo.Name == ("SegZ" + num)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                                {
                                                    foreach (Control etiqueta in grupo.Controls)
                                                    {
                                                        // The caption is the label named "lb_2z" plus the
                                                        // index, inside the same group.
                                                        if (((etiqueta is Label) && (etiqueta.Name == ("lb_2z" + num))) && (num >= 0))
                                                        {
                                                            // SegZ1 to SegZ9 get a leading zero, as in "01. ",
                                                            // and SegZ10 to SegZ14 do not.
                                                            if (num < 10)
                                                            {
                                                                iniStructure.AddValue("2ºCero", "0" + num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                            }
                                                            else
                                                            {
                                                                iniStructure.AddValue("2ºCero", num.ToString() + ". " + grupo.Text + "---" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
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
                        // Sincronizador sits inside the hay_2Zero block. It is written only when
                        // that flag is set and ListConmutacion has entries.
                        if (this.ListConmutacion.Count > 0)
                        {
                            iniStructure.AddCategory("Sincronizador");
                            // Fields and labels both come from gb_Sincronizador. Its Text goes
                            // into every key.
                            foreach (Control campo in this.gb_Sincronizador.Controls)
                            {
                                if (campo is NumericUpDown)
                                {
                                    // Sincr1 to Sincr10 are tried for numeric fields.
                                    for (int k = 1; k < 11; k++)
                                    {
                                        if ((((campo.Name == ("Sincr" + k)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                        {
                                            foreach (Control etiqueta in this.gb_Sincronizador.Controls)
                                            {
                                                // The label is found by the name "lb_Sincr" plus the
                                                // index. The k >= 0 test is always true here.
                                                if (((etiqueta is Label) && (etiqueta.Name == ("lb_Sincr" + k))) && (k >= 0))
                                                {
                                                    // Sincr1 to Sincr9 give keys like "01. " + group
                                                    // text + "---" + caption, and Sincr10 gives "10. " +
                                                    // the same parts.
                                                    if (k < 10)
                                                    {
                                                        // For numeric fields this saves the control's Text,
                                                        // not its Value as the other sections do.
                                                        iniStructure.AddValue("Sincronizador", "0" + k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + etiqueta.Text, campo.Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Sincronizador", k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + etiqueta.Text, campo.Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (campo is ComboBox)
                                {
                                    // Combo boxes use the same Sincr1 to Sincr10 names and key
                                    // rules, and save their Text.
                                    for (int k = 1; k < 11; k++)
                                    {
                                        if ((((campo.Name == ("Sincr" + k)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                        {
                                            foreach (Control etiqueta in this.gb_Sincronizador.Controls)
                                            {
                                                if (((etiqueta is Label) && (etiqueta.Name == ("lb_Sincr" + k))) && (k >= 0))
                                                {
                                                    if (k < 10)
                                                    {
                                                        iniStructure.AddValue("Sincronizador", "0" + k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("Sincronizador", k.ToString() + ". " + this.gb_Sincronizador.Text + "---" + etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The J1939 category is written only with hay_J1939. It pairs fields and
                    // labels by name.
                    if (this.hay_J1939)
                    {
                        iniStructure.AddCategory("J1939");
                        foreach (Control campo in this.tb_J1939.Controls)
                        {
                            if (campo is NumericUpDown)
                            {
                                // k runs from 1 to 6, covering J1939_1 to J1939_6.
                                for (int k = 1; k < 7; k++)
                                {
                                    // The sixth field is included only when verJ1939 is at least
                                    // 0x71 (113). Below that, only J1939_1 to J1939_5 can be
                                    // saved.
                                    if ((k < 6) || ((k == 6) && (this.verJ1939 >= 0x71)))
                                    {
                                        if ((((campo.Name == ("J1939_" + k)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                        {
                                            foreach (Control etiqueta in this.tb_J1939.Controls)
                                            {
                                                // The caption is the label named "lb_J1939_" plus
                                                // the index.
                                                if (((etiqueta is Label) && (etiqueta.Name == ("lb_J1939_" + k))) && (k >= 0))
                                                {
                                                    // k never reaches 10, so every J1939 key is the
                                                    // caption with a "0" in front.
                                                    if (k < 10)
                                                    {
                                                        iniStructure.AddValue("J1939", "0" + etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("J1939", etiqueta.Text, ((NumericUpDown)campo).Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (campo is ComboBox)
                            {
                                // Combo boxes use the same index rules, including the verJ1939
                                // test for the sixth field.
                                for (int k = 1; k < 7; k++)
                                {
                                    if ((k < 6) || ((k == 6) && (this.verJ1939 >= 0x71)))
                                    {
                                        if ((((campo.Name == ("J1939_" + k)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                        {
                                            foreach (Control etiqueta in this.tb_J1939.Controls)
                                            {
                                                if (((etiqueta is Label) && (etiqueta.Name == ("lb_J1939_" + k))) && (k >= 0))
                                                {
                                                    if (k < 10)
                                                    {
                                                        // Combo values are saved by their Text under the
                                                        // "0"-prefixed caption key.
                                                        iniStructure.AddValue("J1939", "0" + etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                    else
                                                    {
                                                        iniStructure.AddValue("J1939", etiqueta.Text, ((ComboBox)campo).Text);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // PnAnunc is written only with hay_PnAnunc. Its keys are plain numbers with no
                    // label text.
                    if (this.hay_PnAnunc)
                    {
                        iniStructure.AddCategory("PnAnunc");
                        foreach (Control campo in this.tb_Panel.Controls)
                        {
                            if (campo is ComboBox)
                            {
                                // Combo boxes named cb_PnAnunc1 to cb_PnAnunc17 are tried (0x12 is
                                // 18).
                                for (int k = 1; k < 0x12; k++)
                                {
                                    // Only combo boxes reach this point, and the standard export
                                    // rules apply.
                                    if ((((campo.Name == ("cb_PnAnunc" + k)) && (Convert.ToByte(campo.Tag) > 0)) && campo.Enabled) && (campo.BackColor != Color.Black))
                                    {
                                        // The key is the two-digit index alone. cb_PnAnunc4
                                        // becomes "04" and cb_PnAnunc12 becomes "12". The value is
                                        // the combo's Text.
                                        if ((k >= 0) && (k < 10))
                                        {
                                            iniStructure.AddValue("PnAnunc", "0" + k.ToString(), campo.Text);
                                        }
                                        else
                                        {
                                            iniStructure.AddValue("PnAnunc", k.ToString(), campo.Text);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The sensor tables are written only with hay_nparam2z. The category is
                    // created even if neither table adds an entry.
                    if (this.hay_nparam2z)
                    {
                        iniStructure.AddCategory("CSensores");
                        // The temperature point count comes from the NPuntosTemp field as it
                        // stands. It is not re-read from a control here.
                        if (this.NPuntosTemp > 0)
                        {
                            // The count is written only when its combo box passes the export
                            // rules. The points below are still written if that combo is disabled
                            // or blacked out.
                            if (((Convert.ToByte(this.cb_NPuntos.Tag) > 0) && this.cb_NPuntos.Enabled) && (this.cb_NPuntos.BackColor != Color.Black))
                            {
                                iniStructure.AddValue("CSensores", "NPuntosTemp", this.NPuntosTemp.ToString());
                            }
                            // For k from 1 to NPuntosTemp, the temp and restemp fields with that
                            // suffix are looked up in gb_Temperatura.
                            for (int k = 1; k < (this.NPuntosTemp + 1); k++)
                            {
                                foreach (Control campo in this.gb_Temperatura.Controls)
                                {
                                    // No Label is used here. With NPuntosTemp of 3, the keys are
                                    // PuntoTemp1 to PuntoTemp3 and PuntoResTemp1 to PuntoResTemp3.
                                    // They have no zero padding, and their values are the
                                    // controls' Text.
                                    if (((campo.Name == ("temp" + k)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                    {
                                        iniStructure.AddValue("CSensores", "PuntoTemp" + k, campo.Text);
                                    }
                                }
                                // This is a second pass over the same group, for the resistance
                                // field of point k.
                                foreach (Control campo in this.gb_Temperatura.Controls)
                                {
                                    if (((campo.Name == ("restemp" + k)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                    {
                                        iniStructure.AddValue("CSensores", "PuntoResTemp" + k, campo.Text);
                                    }
                                }
                            }
                        }
                        // NPuntosPres is set here from the selected item of cb_NPuntosP, so the
                        // field changes as a side effect of saving. A null SelectedItem converts
                        // to 0, and the pressure table is skipped. A non-numeric item throws.
                        if ((this.NPuntosPres = Convert.ToByte(this.cb_NPuntosP.SelectedItem)) > 0)
                        {
                            // As with temperature, the count entry depends on the combo passing
                            // the export rules, but the points do not.
                            if (((Convert.ToByte(this.cb_NPuntosP.Tag) > 0) && this.cb_NPuntosP.Enabled) && (this.cb_NPuntosP.BackColor != Color.Black))
                            {
                                iniStructure.AddValue("CSensores", "NPuntosPres", this.NPuntosPres.ToString());
                            }
                            // The pres and respres fields are looked up in gb_Presion for k from 1
                            // to NPuntosPres.
                            for (int k = 1; k < (this.NPuntosPres + 1); k++)
                            {
                                foreach (Control campo in this.gb_Presion.Controls)
                                {
                                    if (((campo.Name == ("pres" + k)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                    {
                                        // Keys are PuntoPres1, PuntoPres2 and so on, without
                                        // padding.
                                        iniStructure.AddValue("CSensores", "PuntoPres" + k, campo.Text);
                                    }
                                }
                                foreach (Control campo in this.gb_Presion.Controls)
                                {
                                    if (((campo.Name == ("respres" + k)) && (Convert.ToByte(campo.Tag) > 0)) && (campo.Enabled && (campo.BackColor != Color.Black)))
                                    {
                                        iniStructure.AddValue("CSensores", "PuntoResPres" + k, campo.Text);
                                    }
                                }
                            }
                        }
                    }
                    // The Programables category requires ListGrupo entries and alarma79 passing
                    // the export rules. If either fails, no names are written and the category is
                    // not even created.
                    if (((this.ListGrupo.Count > 0) && (Convert.ToByte(this.alarma79.Tag) > 0)) && (this.alarma79.Enabled && (this.alarma79.BackColor != Color.Black)))
                    {
                        iniStructure.AddCategory("Programables");
                        // A name is skipped only when it is null. An empty string is still written
                        // under its key.
                        if (this.nomProg[0] != null)
                        {
                            // The keys are the plain numbers "1" to "3", holding nomProg entries 0
                            // to 2.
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
                        // Keys "4" and "5", holding nomProg entries 3 and 4, are added only with
                        // hay_nparam2z.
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
                    // If WriteIni returns false, the handler ends with no message and no log line.
                    // The bar has already been reset to zero.
                    if (IniStructure.WriteIni(iniStructure, fileName))
                        this.AgregarLog(this.Textos[0x61] + "\n", Color.Black);
                }
            }
        }
    }
}
