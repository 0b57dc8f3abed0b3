/*
 * A text editor lives in the system tray: the tray icon's context menu is its only control
 * surface, and its handlers act on a hidden tool window that holds a docked rich text box. Menu
 * items toggle the window's visibility and topmost state, open and save text or RTF files, and
 * change the editor's font and background. They also open more numbered AnacondaWnd windows, kept
 * in a list, and exit through a closing handler that can ask for confirmation first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace TinyEditor
{
    public class Anaconda : Form
    {
        private System.ComponentModel.IContainer components;
        private NotifyIcon notifyIcon1;
        private RichTextBox ed;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem showHideToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem settingsToolStripMenuItem;
        private ToolStripMenuItem fontToolStripMenuItem;
        private ToolStripMenuItem bgcolorToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem exitToolStripMenuItem;
        private ToolStripMenuItem alwaysOnTopToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem3;
        private ToolStripMenuItem windowsToolStripMenuItem;
        private ToolStripMenuItem newWindowToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem4;

        protected override void Dispose(bool disposing)
        {
            // The tray icon is disposed on its own, since Mono's NotifyIcon does not join the
            // components container; disposing it removes the icon from the tray.
            if (disposing && (components != null))
            {
                components.Dispose();
                notifyIcon1.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only the tray icon's context menu reaches the commands, since the form has no taskbar
        /// button and no icon of its own; the menu lists Windows first and Exit last.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Anaconda));
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.showHideToolStripMenuItem = new ToolStripMenuItem();
            this.alwaysOnTopToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem3 = new ToolStripSeparator();
            this.openToolStripMenuItem = new ToolStripMenuItem();
            this.saveToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.settingsToolStripMenuItem = new ToolStripMenuItem();
            this.fontToolStripMenuItem = new ToolStripMenuItem();
            this.bgcolorToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.exitToolStripMenuItem = new ToolStripMenuItem();
            this.ed = new RichTextBox();
            this.windowsToolStripMenuItem = new ToolStripMenuItem();
            this.newWindowToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem4 = new ToolStripSeparator();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Anaconda";
            this.notifyIcon1.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
            this.windowsToolStripMenuItem,
            this.showHideToolStripMenuItem,
            this.alwaysOnTopToolStripMenuItem,
            this.toolStripMenuItem3,
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.toolStripMenuItem1,
            this.settingsToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(153, 198);
            // 
            // showHideToolStripMenuItem
            // 
            this.showHideToolStripMenuItem.Name = "showHideToolStripMenuItem";
            this.showHideToolStripMenuItem.Size = new Size(152, 22);
            this.showHideToolStripMenuItem.Text = "Show/Hide";
            this.showHideToolStripMenuItem.Click += new EventHandler(this.showHideToolStripMenuItem_Click);
            // 
            // alwaysOnTopToolStripMenuItem
            // 
            this.alwaysOnTopToolStripMenuItem.Name = "alwaysOnTopToolStripMenuItem";
            this.alwaysOnTopToolStripMenuItem.Size = new Size(152, 22);
            this.alwaysOnTopToolStripMenuItem.Text = "Always on top";
            this.alwaysOnTopToolStripMenuItem.Click += new EventHandler(this.alwaysOnTopToolStripMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new Size(149, 6);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new Size(152, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new Size(152, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(149, 6);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.fontToolStripMenuItem,
            this.bgcolorToolStripMenuItem});
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new Size(152, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            // 
            // fontToolStripMenuItem
            // 
            this.fontToolStripMenuItem.Name = "fontToolStripMenuItem";
            this.fontToolStripMenuItem.Size = new Size(123, 22);
            this.fontToolStripMenuItem.Text = "Font";
            this.fontToolStripMenuItem.Click += new EventHandler(this.fontToolStripMenuItem_Click);
            // 
            // bgcolorToolStripMenuItem
            // 
            this.bgcolorToolStripMenuItem.Name = "bgcolorToolStripMenuItem";
            this.bgcolorToolStripMenuItem.Size = new Size(123, 22);
            this.bgcolorToolStripMenuItem.Text = "BackColor";
            this.bgcolorToolStripMenuItem.Click += new EventHandler(this.bgcolorToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new Size(149, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new Size(152, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // ed
            // 
            this.ed.Dock = DockStyle.Fill;
            this.ed.Location = new Point(0, 0);
            this.ed.Name = "ed";
            this.ed.Size = new Size(295, 96);
            this.ed.TabIndex = 0;
            this.ed.Text = "";
            // 
            // windowsToolStripMenuItem
            // 
            this.windowsToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.newWindowToolStripMenuItem,
            this.toolStripMenuItem4});
            this.windowsToolStripMenuItem.Name = "windowsToolStripMenuItem";
            this.windowsToolStripMenuItem.Size = new Size(152, 22);
            this.windowsToolStripMenuItem.Text = "Windows";
            // 
            // newWindowToolStripMenuItem
            // 
            this.newWindowToolStripMenuItem.Name = "newWindowToolStripMenuItem";
            this.newWindowToolStripMenuItem.Size = new Size(152, 22);
            this.newWindowToolStripMenuItem.Text = "New Window";
            this.newWindowToolStripMenuItem.Click += new EventHandler(this.newWindowToolStripMenuItem_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new Size(149, 6);
            // 
            // Anaconda
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(295, 96);
            this.Controls.Add(this.ed);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "Anaconda";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Anaconda";
            this.FormClosing += new FormClosingEventHandler(this.Anaconda_FormClosing);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.Visible = false;
        }

        public Anaconda()
        {
            InitializeComponent();
            this.Visible = false;
        }

        private void bgcolorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts at the editor's current color, so cancelling it leaves the color
            // unchanged.
            ColorDialog cd = new ColorDialog();
            cd.Color = this.ed.BackColor;
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                this.ed.BackColor = cd.Color;
        }

        private void fontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts at the editor's current font, and the font changes only on OK.
            FontDialog fd = new FontDialog();
            fd.Font = this.ed.Font;

            if (fd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                this.ed.Font = fd.Font;
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "TXT|*.txt|RTF|*.rtf";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {

                // FilterIndex counts from 1, so 1 is the TXT filter and saves plain text; the RTF
                // filter, index 2, saves rich text.
                if (dialog.FilterIndex == 1)
                {
                    this.ed.SaveFile(dialog.FileName, RichTextBoxStreamType.PlainText);

                }
                else
                {
                    this.ed.SaveFile(dialog.FileName, RichTextBoxStreamType.RichText);
                }

            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "TXT|*.txt|RTF|*.rtf";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // A file that is not rich text loads as plain text, whichever filter was chosen.
                if (dialog.FilterIndex == 1 || !System.IO.File.ReadAllText(dialog.FileName).StartsWith("{\\rtf"))
                {
                    this.ed.LoadFile(dialog.FileName, RichTextBoxStreamType.PlainText);
                }
                else
                {
                    // LoadFile without a stream type reads the file as rich text.
                    this.ed.LoadFile(dialog.FileName);
                }
            }

        }
        private void showHideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.Visible)
                this.Visible = false;
            else
                this.Visible = true;
        }

        private void Anaconda_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The prompt appears only when the editor holds text, so an empty editor closes at
            // once; answering No cancels the close, including one started by the Exit item.
            if (ed.Text!="" && (MessageBox.Show("Exit?","Question",System.Windows.Forms.MessageBoxButtons.YesNo)==System.Windows.Forms.DialogResult.No))
                e.Cancel = true;
        }

        private void alwaysOnTopToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.TopMost == false)
                this.TopMost = true;
            else
                this.TopMost = false;
        }

        /// <summary>
        /// Windows are only ever added here, and each one's title number is the list's size at the
        /// time it was made.
        /// </summary>
        List<AnacondaWnd> windows = new List<AnacondaWnd>();
        private void newWindowToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AnacondaWnd awnd = new AnacondaWnd();
            // Count is read before the Add, so the first window is titled "#1" and the second
            // "#2".
            awnd.Text = "Anaconda - #" + (this.windows.Count + 1);
            awnd.Show();

            windows.Add(awnd);
        }

    }
}
