/*
 * A window that shows one video frame stretched as its background image, set by
 * Camera.highlightFrame. It starts at the CAP position and size from form_ini, locked unless
 * form_move is set. When disposed, it writes its geometry back into TrackingMain.ini as a
 * "cap,x,y,w,h" entry.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Linq;

namespace TrackingView
{
    public class Capture : Form
    {
        System.ComponentModel.IContainer components = null;

        public Capture()
        {
            InitializeComponent();

            StartPosition = FormStartPosition.Manual;
            Location = new Point(TrackingMain.form_ini[(int)TrackingMain.FORM.CAP, 0], TrackingMain.form_ini[(int)TrackingMain.FORM.CAP, 1]);
            Size = new Size(TrackingMain.form_ini[(int)TrackingMain.FORM.CAP, 2], TrackingMain.form_ini[(int)TrackingMain.FORM.CAP, 3]);

            if (!TrackingMain.form_move)
            {
                MaximumSize = Size;
                MinimumSize = Size;
            }
            Disposed += Capture_Disposed;
        }

        private void Capture_Disposed(object sender, EventArgs e)
        {
            int i;

            // Reuses the first entry starting with "cap" (culture-sensitive); if none exists, the
            // array grows by one and the new last slot is used, e.g. 3 entries become 4 with i =
            // 3, then holding "cap,10,20,640,480".
            if ((i = Array.FindIndex(TrackingMain.ini, t => t.StartsWith("cap", StringComparison.CurrentCulture))) < 0)
            {
                Array.Resize(ref TrackingMain.ini, TrackingMain.ini.Count() + 1);
                i = TrackingMain.ini.Count() - 1;

            }
            TrackingMain.ini[i] =
                string.Format("{4},{0},{1},{2},{3}",
                Location.X, Location.Y, Size.Width, Size.Height, "cap");
        }

        #region FormPatch
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)//disable move/resize
        {
            // Same handling as Camera: the move command is blocked unless form_move is set, and
            // the size command is always ignored.
            if (m.Msg == 0x112 && (m.WParam.ToInt64() & 0xFFF0) == 0xF010 && //move
                !TrackingMain.form_move)
            {
                m.Result = IntPtr.Zero;
            }
            else if (m.Msg == 0x112 && (m.WParam.ToInt64() & 0xFFF0) == 0xF020)//resize
            {
            }
            else base.WndProc(ref m);
        }
        #endregion

        #region Форма

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // Capture
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(710, 507);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Capture";
            this.Text = "Capture";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
