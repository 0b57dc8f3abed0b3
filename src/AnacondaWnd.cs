/*
 * A small resizable tool window with no icon or taskbar button, filled by one rich text box that
 * tracks its size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TinyEditor
{
    /// <summary>
    /// One more editor window, opened from the tray menu's Windows > New Window.
    /// </summary>
    public class AnacondaWnd : Form
    {
        private RichTextBox ed;

        private void InitializeComponent()
        {
            this.ed = new RichTextBox();
            this.SuspendLayout();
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
            // AnacondaWnd
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(295, 96);
            this.Controls.Add(this.ed);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.Name = "AnacondaWnd";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Anaconda";
            this.ResumeLayout(false);
        }

        public AnacondaWnd()
        {
            InitializeComponent();
        }
    }
}
