/*
 * Drives a hidden Anaconda form only through the items of its tray icon's context menu, and checks
 * the form, its editor and the files it reads and writes. SetUp builds a fresh form and temporary
 * folder for every test, and TearDown disposes and deletes both. Click is the core helper: it
 * finds an item with Item, arms a timer and clicks it. Any modal dialog the item opens is then
 * filled in by a delegate such as FileChoice and answered from inside that dialog's own loop.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using NUnit.Framework;

namespace TinyEditor.Tests
{
    // Each job through a real Anaconda and the items of its tray icon's menu.
    [TestFixture]
    public class AnacondaTests
    {
        private Anaconda anaconda;
        private RichTextBox ed;
        /// <summary>
        /// A folder unique to each test, named by a new GUID under the temp path, so saved files
        /// never collide between tests.
        /// </summary>
        private string folder;

        [SetUp]
        public void SetUp()
        {
            // As Program.Main starts it: hidden, with its window handle made.
            this.anaconda = new Anaconda();
            IntPtr handle = this.anaconda.Handle;
            // The editor is expected to be the form's first control.
            this.ed = (RichTextBox)this.anaconda.Controls[0];
            this.folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(this.folder);
        }

        [TearDown]
        public void TearDown()
        {
            this.anaconda.Dispose();
            // Recursive, so files a test saved go with the folder.
            Directory.Delete(this.folder, true);
        }

        private NotifyIcon TrayIcon()
        {
            // The tray icon is a private field of Anaconda, read through reflection by its name.
            FieldInfo field = typeof(Anaconda).GetField("notifyIcon1", BindingFlags.NonPublic | BindingFlags.Instance);
            return (NotifyIcon)field.GetValue(this.anaconda);
        }

        private ToolStripMenuItem Item(ToolStripItemCollection items, string text)
        {
            // Depth first: an item's own text is checked before its drop-down, the first match in
            // menu order wins, and null comes back when nothing matches.
            foreach (ToolStripItem item in items)
            {
                if (item.Text == text)
                    return (ToolStripMenuItem)item;
                ToolStripMenuItem found = item is ToolStripMenuItem ? this.Item(((ToolStripMenuItem)item).DropDownItems, text) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        // Clicks the menu item; a modal dialog that it opens is filled in and answered by a timer.
        // Returns whether a dialog was shown.
        private bool Click(string text, string button, Action<Form> fill)
        {
            bool shown = false;
            // A Windows Forms timer ticks only while messages are pumped, which happens inside the
            // modal loop of a dialog the item opens; without a dialog it never ticks and shown
            // stays false.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // The most recently opened form; until it is a modal one the dialog is not up yet,
                // so the tick returns and waits for the next.
                Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
                if (!dialog.Modal)
                    return;
                // Stopped before the dialog is answered so a later tick cannot act on another
                // form.
                timer.Stop();
                shown = true;
                if (fill != null)
                    fill(dialog);
                // Only direct children are searched; when no button carries the given text, the
                // dialog is just closed.
                foreach (Control control in dialog.Controls)
                {
                    if (control is Button && control.Text == button)
                    {
                        ((Button)control).PerformClick();
                        return;
                    }
                }
                dialog.Close();
            };
            timer.Start();
            // Returns only after the item's handler does, which for a dialog means after the timer
            // has answered it.
            this.Item(this.TrayIcon().ContextMenuStrip.Items, text).PerformClick();
            timer.Dispose();
            return shown;
        }

        // Types the file name and picks the filter, 1-based, in a file dialog.
        private Action<Form> FileChoice(string path, int filterIndex)
        {
            // Filter index 2, for example, sets SelectedIndex 1 on the drop-down list, while any
            // other combo box gets the path typed in.
            return delegate(Form dialog)
            {
                foreach (Control control in dialog.Controls)
                {
                    // An exact type match, so classes derived from ComboBox are skipped.
                    if (control.GetType() != typeof(ComboBox))
                        continue;
                    ComboBox box = (ComboBox)control;
                    if (box.DropDownStyle == ComboBoxStyle.DropDownList)
                        box.SelectedIndex = filterIndex - 1;
                    else
                        box.Text = path;
                }
            };
        }

        [Test]
        public void StartShowsTrayIconAndKeepsWindowHidden()
        {
            // The start state as Program.Main leaves it: tray icon shown, form hidden and out of
            // the taskbar.
            NotifyIcon icon = this.TrayIcon();
            Assert.IsNotNull(icon.Icon);
            Assert.IsTrue(icon.Visible);
            Assert.AreEqual("Anaconda", icon.Text);
            Assert.IsFalse(this.anaconda.Visible);
            Assert.IsFalse(this.anaconda.ShowInTaskbar);
        }

        [Test]
        public void ShowHideTogglesTheWindow()
        {
            this.Click("Show/Hide", null, null);
            Assert.IsTrue(this.anaconda.Visible);
            this.Click("Show/Hide", null, null);
            Assert.IsFalse(this.anaconda.Visible);
        }

        [Test]
        public void AlwaysOnTopTogglesTopMost()
        {
            this.Click("Always on top", null, null);
            Assert.IsTrue(this.anaconda.TopMost);
            this.Click("Always on top", null, null);
            Assert.IsFalse(this.anaconda.TopMost);
        }

        [Test]
        public void SaveWritesPlainTextForTxtAndRichTextForRtf()
        {
            string txt = Path.Combine(this.folder, "a.txt");
            string rtf = Path.Combine(this.folder, "a.rtf");
            this.ed.Text = "hello plain\nline two";
            // Filter 1 writes the text as two plain lines; filter 2 writes the same text as RTF,
            // so that file starts with the RTF header.
            Assert.IsTrue(this.Click("Save", "Save", this.FileChoice(txt, 1)));
            Assert.AreEqual(new string[] { "hello plain", "line two" }, File.ReadAllLines(txt));
            Assert.IsTrue(this.Click("Save", "Save", this.FileChoice(rtf, 2)));
            StringAssert.StartsWith("{\\rtf", File.ReadAllText(rtf));
            StringAssert.Contains("line two", File.ReadAllText(rtf));
        }

        [Test]
        public void OpenReadsTxtAsPlainTextAndRtfAsRichText()
        {
            string txt = Path.Combine(this.folder, "b.txt");
            string rtf = Path.Combine(this.folder, "b.rtf");
            File.WriteAllText(txt, "hello plain\nline two\n");
            Assert.IsTrue(this.Click("Open", "Open", this.FileChoice(txt, 1)));
            // The trailing newline is trimmed so the split yields exactly the two written lines.
            Assert.AreEqual(new string[] { "hello plain", "line two" }, this.ed.Text.TrimEnd('\n').Split('\n'));
            // A plain text file chosen under the RTF filter still loads as plain text.
            this.ed.Text = "";
            Assert.IsTrue(this.Click("Open", "Open", this.FileChoice(txt, 2)));
            Assert.AreEqual(new string[] { "hello plain", "line two" }, this.ed.Text.TrimEnd('\n').Split('\n'));
            this.ed.Text = "rich text";
            // Its result is not checked; this save only produces an RTF file for the open below.
            this.Click("Save", "Save", this.FileChoice(rtf, 2));
            this.ed.Text = "";
            Assert.IsTrue(this.Click("Open", "Open", this.FileChoice(rtf, 2)));
            Assert.AreEqual("rich text", this.ed.Text.TrimEnd('\n'));
        }

        [Test]
        public void FontAppliesOnOkAndNotOnCancel()
        {
            float size = this.ed.Font.Size;
            Action<Form> largest = delegate(Form dialog)
            {
                // The font size list: its last entry is the largest size.
                ListBox sizes = (ListBox)dialog.Controls[4];
                sizes.SelectedIndex = sizes.Items.Count - 1;
            };
            Assert.IsTrue(this.Click("Font", "Cancel", largest));
            Assert.AreEqual(size, this.ed.Font.Size);
            Assert.IsTrue(this.Click("Font", "OK", largest));
            // The test expects the last, largest entry of the list to be 72 points.
            Assert.AreEqual(72F, this.ed.Font.Size);
        }

        [Test]
        public void BackColorAppliesOnOkAndNotOnCancel()
        {
            Color color = this.ed.BackColor;
            Action<Form> silver = delegate(Form dialog)
            {
                // A click on the base colour swatch Silver.
                Control swatch = dialog.Controls[11].Controls[20];
                // OnClick is protected, so it is called through reflection to act as a mouse click
                // on the swatch.
                swatch.GetType().GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(swatch, new object[] { EventArgs.Empty });
            };
            Assert.IsTrue(this.Click("BackColor", "Cancel", silver));
            Assert.AreEqual(color, this.ed.BackColor);
            Assert.IsTrue(this.Click("BackColor", "OK", silver));
            // Compared as ARGB values, since a named Color and one built with the same ARGB are
            // not equal as Color values.
            Assert.AreEqual(Color.Silver.ToArgb(), this.ed.BackColor.ToArgb());
        }

        [Test]
        public void NewWindowShowsOneMoreNumberedEditorEachClick()
        {
            this.Click("New Window", null, null);
            this.Click("New Window", null, null);
            // Counts down because the last open form is the newest window, #2 first; disposing it
            // leaves #1 last.
            for (int number = 2; number >= 1; number--)
            {
                Form window = Application.OpenForms[Application.OpenForms.Count - 1];
                Assert.IsInstanceOf<AnacondaWnd>(window);
                Assert.AreEqual("Anaconda - #" + number, window.Text);
                Assert.IsTrue(window.Visible);
                RichTextBox box = (RichTextBox)window.Controls[0];
                box.Text = "typed";
                Assert.AreEqual("typed", box.Text);
                window.Dispose();
            }
            Assert.IsFalse(this.anaconda.Visible);
        }

        [Test]
        public void ExitAsksOnlyWhenTheEditorHoldsTextAndClosesOnYes()
        {
            bool iconDisposed = false;
            // Set by the tray icon's own Disposed event, to show that exiting also disposes the
            // icon.
            this.TrayIcon().Disposed += delegate { iconDisposed = true; };
            this.ed.Text = "unsaved";
            // True here means the confirmation dialog was shown; answering No keeps the form
            // alive.
            Assert.IsTrue(this.Click("Exit", "No", null));
            Assert.IsFalse(this.anaconda.IsDisposed);
            Assert.IsTrue(this.Click("Exit", "Yes", null));
            Assert.IsTrue(this.anaconda.IsDisposed);
            Assert.IsTrue(iconDisposed);
        }

        [Test]
        public void ExitClosesAnEmptyEditorWithoutAsking()
        {
            // False means no confirmation dialog appeared, yet the form is disposed anyway.
            Assert.IsFalse(this.Click("Exit", "Yes", null));
            Assert.IsTrue(this.anaconda.IsDisposed);
        }
    }
}
