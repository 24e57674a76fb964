/*
 * Shows a strip of 11 consecutive video frames side by side in one picture box, with a horizontal
 * scroll bar choosing the first frame of the strip. The constructor opens the video named from
 * TrackingMain settings with both an Accord reader and an OpenCV capture and works out the frame
 * count. For MPG it decodes every frame into BMP, and readFrame, highlightFrame and _get_Frame
 * then index BMP instead of seeking the capture. Clicking a cell selects the matching TrackList
 * row. highlightFrame re-centres the strip on a frame and shows that frame in the shared Capture
 * window; firstFrame links click positions to frame numbers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Accord.Video.FFMPEG;
using System.Collections.Generic;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System.Drawing.Imaging;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace TrackingView
{
    public class Camera : Form
    {
        /// <summary>
        /// bmpW and bmpH are the size of one frame cell, so the strip bitmap is 11 * bmpW wide;
        /// firstFrame is the index of the leftmost frame currently drawn.
        /// </summary>
        private int bmpW, bmpH, firstFrame;
        private System.Windows.Forms.Panel bmpPanel;

        /// <summary>
        /// Filled only for MPG by _get_mpeg2, one entry per frame index, with null where a frame
        /// could not be read; these bitmaps may also be the Capture window's background, so Dispose
        /// skips that one.
        /// </summary>
        public SynchronizedCollection<Bitmap> BMP = new SynchronizedCollection<System.Drawing.Bitmap>();

        public Accord.Video.FFMPEG.VideoFileReader reader = new VideoFileReader();
        public Accord.Video.FFMPEG.VideoFileReader readerTmp = new VideoFileReader();
        private long framecount;
        private VideoCapture videoCapture;
        private Bitmap img = null;

        private bool highlight;

        public Camera()
        {
            InitializeComponent();

            bmpPanel = new Panel();
            bmpPanel.Visible = false;
            Controls.Add(bmpPanel);

            // The file name's extension comes from cordec indexed by ext - 1; any exception in
            // this block leaves the scroll bar Maximum at -1.
            if (TrackingMain.ext != (int)TrackingMain.EXT.NON)
            {
                try
                {
                    reader.Open(TrackingMain.Tracking + System.IO.Path.DirectorySeparatorChar + "video." + TrackingMain.cordec[TrackingMain.ext - 1].Ext);
                    videoCapture = new VideoCapture(TrackingMain.Tracking + System.IO.Path.DirectorySeparatorChar + "video." + TrackingMain.cordec[TrackingMain.ext - 1].Ext);
                    switch (TrackingMain.ext)
                    {
                        case (int)TrackingMain.EXT.MP4:
                        case (int)TrackingMain.EXT.WMV:
                        case (int)TrackingMain.EXT.FLV:
                        case (int)TrackingMain.EXT.MPG:
                        case (int)TrackingMain.EXT.OGV:
                            framecount = videoCapture.FrameCount;
                            break;
                        case (int)TrackingMain.EXT.WEBM:
                            // Divides the OpenCV frame count by the integer ratio of the OpenCV
                            // rate to the Accord rate, e.g. 60 / 30 gives c = 2 and 1200 frames
                            // become 600; a zero rate or ratio yields 0 frames.
                            int fps = (int)reader.FrameRate.Value;
                            int c = fps != 0 ? (int)videoCapture.Fps / fps : 0;
                            framecount = c != 0 ? videoCapture.FrameCount / c : 0;
                            break;
                    }
                    // MPG frames must be in BMP before the first readFrame, because readFrame
                    // reads MPG frames only from BMP.
                    if (TrackingMain.ext == (int)TrackingMain.EXT.MPG) _get_mpeg2();

                    DoubleBuffered = true;

                    pictureBox1.Image = readFrame(0);
                    bmpH = pictureBox1.Image.Height;
                    // readFrame already set bmpW to one frame's width; dividing the 11-cell strip
                    // width by 11 gives the same value.
                    bmpW = pictureBox1.Image.Width/11;

                    pictureBox1.MouseClick += PictureBox1_MouseClick;

                    VScroll = false;
                    // The highest value a user can scroll to is Maximum - LargeChange + 1, which
                    // here is framecount - 11, the last start that still fills 11 cells; e.g. 100
                    // frames allow starts 0 to 89.
                    hScrollBar1.Maximum = (int)framecount - 11 + hScrollBar1.LargeChange - 1;
                    // Calls the resize handlers directly so the picture box and form fit the first
                    // strip before the form is shown.
                    Camera_Resize(null, null);
                    Camera_ResizeEnd(null, null);
                }
                catch { hScrollBar1.Maximum = -1; }
            }
            else hScrollBar1.Maximum = -1;
        }


        private void PictureBox1_MouseClick(object sender, MouseEventArgs e)
        {

            // Column = X / cell width, offset by the leftmost frame; e.g. a 1100-pixel box, X =
            // 350 and firstFrame 20 give frame 23.
            int frame = e.X / (pictureBox1.Width / 11) + firstFrame;
            TrackList trackList = (TrackList)Application.OpenForms["TrackList"];
            highlight = false;

            int i;

            // Compares the frame with each capture entry minus one. An exact match picks that row;
            // at the first larger entry the previous row (or row 0) is picked and highlight is
            // set; running past the end picks the last row and also sets highlight.
            for (i = 0; i < trackList.capture.Count; i++)
            {
                if (frame == trackList.capture[i] - 1)
                    break;
                if (frame < trackList.capture[i] - 1)
                {
                    if (--i < 0) i = 0;
                    highlight = true;
                    break;
                }
            }
            if (i == trackList.capture.Count)
            {
                if (--i < 0) i = 0;
                highlight = true;
            } 

            trackList.DataGridView1_CellDoubleClick(null, new DataGridViewCellEventArgs(0, i));

            // When no row matched exactly, the clicked frame itself is highlighted; frame + 1 is
            // passed because highlightFrame subtracts one.
            if (highlight)
            {
                highlight = false;
                if (frame < framecount)
                    highlightFrame(frame + 1);
            }
        }

        /// <summary>
        /// Fits the picture box height to the client area above the scroll bar and sets the width
        /// to keep the strip's 11 * bmpW : bmpH aspect; bmpH 0 means no frame has been read yet.
        /// </summary>
        private void Camera_Resize(object sender, EventArgs e)
        {
            if (bmpH == 0) return;
            pictureBox1.Height = ClientSize.Height - hScrollBar1.Height;
            pictureBox1.Width = pictureBox1.ClientSize.Height * bmpW * 11 / bmpH;
        }
        /// <summary>
        /// Builds a new 11-frame strip starting at f, disposing the previous one held in img.
        /// Non-MPG video seeks once and then reads frames in order; MPG takes frames from BMP. ff
        /// records the last drawn index for the title.
        /// </summary>
        private Bitmap readFrame(int f) 
        {
            int i, nn, ff;
            if (img != null) img.Dispose();
            img = new Bitmap((bmpW = videoCapture.FrameWidth) * 11, bmpH = videoCapture.FrameHeight);
            Graphics gg = Graphics.FromImage(img);
            Mat mat = new Mat();

            for (nn = 0, ff = f, videoCapture.Set(VideoCaptureProperties.PosFrames, f), i = f; i < f + 11; nn += bmpW, i++)
                if (i < framecount)
                    try 
                    {
                        Bitmap b = null;
                        if (TrackingMain.ext == (int)TrackingMain.EXT.MPG)
                        {
                            if (BMP[i] != null) b = BMP[i];
                        }
                        else
                        {
                            videoCapture.Read(mat);
                            if (mat.Data != IntPtr.Zero) b = BitmapConverter.ToBitmap(mat);
                        }
                        gg.DrawImage(b, new Point(nn, 0));
                        ff = i;
                        // Bitmaps converted from the capture are temporary, while MPG bitmaps stay
                        // owned by BMP.
                        if (TrackingMain.ext != (int)TrackingMain.EXT.MPG) b.Dispose();
                    }
                    catch { }
            gg.Dispose();
            mat.Dispose();
            this.Text = string.Format("  Frame {0:D4} - {1:D4}", f, ff);
            return img;
        }
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
                pictureBox1.SuspendLayout();
                pictureBox1.Image = readFrame(e.NewValue);
                pictureBox1.ResumeLayout(false);
                firstFrame = e.NewValue;
        }

        /// <summary>
        /// frame is one-based. While highlight is false, this scrolls the strip so frame - 1 is the
        /// sixth of 11 cells when there is room, e.g. frame 50 gives a strip of 44 to 54. Near the
        /// ends it pins the strip to 0 or framecount - 11. It then shows that frame in the Capture
        /// window. A true highlight is only cleared.
        /// </summary>
        public void highlightFrame(int frame)
        {
            if (videoCapture.IsOpened() == false)
                return;
            if (highlight == false)
            {
                int f = frame - 1;
                if (f >= 5 && f + 5 < framecount)
                    f -= 5;
                else if (f < 5)
                    f = 0;
                else if (f + 5 >= framecount)
                    f = (int)framecount - 11;

                // A video shorter than 11 frames makes framecount - 11 negative, so the start is
                // clamped to 0.
                if (f < 0)
                    f = 0;

                try
                {
                    // Setting a value outside Minimum..Maximum throws, e.g. when Maximum is -1;
                    // the scroll position is then left as is.
                    hScrollBar1.Value = f;
                }
                catch { }

                Image img = readFrame(f);
                pictureBox1.Image = img;
                pictureBox1.Width = pictureBox1.Height * img.Width / img.Height;
                pictureBox1.Refresh();
                firstFrame = f;

                    // The Capture window is recreated if it was never made or has been closed.
                    if (TrackingMain.cap == null || TrackingMain.cap.IsDisposed)
                        TrackingMain.cap = new Capture();
                    f = frame - 1;
                    img = null;

                    Mat mat = new Mat();
                    if (f >= 0 && f < framecount)
                    {
                        if (TrackingMain.ext == (int)TrackingMain.EXT.MPG)
                        {
                            if (BMP[f] != null) img = BMP[f];
                        }
                        else
                        {
                            videoCapture.Set(VideoCaptureProperties.PosFrames, f);
                            videoCapture.Read(mat);
                            if (mat.Data != IntPtr.Zero) img = BitmapConverter.ToBitmap(mat);
                        }
                    }
                    mat.Dispose();

                    try
                    {
                        // With no frame available, a dark blue placeholder is drawn at the Capture
                        // window's current size.
                        if (img == null)
                        {
                            img = new Bitmap(TrackingMain.cap.Width, TrackingMain.cap.Height);
                            Graphics gr = Graphics.FromImage(img);
                            gr.FillRectangle(Brushes.DarkBlue, gr.VisibleClipBounds);
                            gr.Dispose();
                        }
                        // Size limits are cleared first so the new size is not clamped. The width
                        // keeps the frame's aspect at the current height, e.g. height 480 with a
                        // 1280x720 frame gives 853; the limits are re-locked unless form_move is
                        // set.
                        TrackingMain.cap.MaximumSize = new Size(0, 0);
                        TrackingMain.cap.MinimumSize = new Size(0, 0);
                        TrackingMain.cap.Size = new Size(TrackingMain.cap.Height * img.Width / img.Height, TrackingMain.cap.Height);
                        if (!TrackingMain.form_move)
                        {
                            TrackingMain.cap.MaximumSize = TrackingMain.cap.Size;
                            TrackingMain.cap.MinimumSize = TrackingMain.cap.Size;
                        }

                        Image old = TrackingMain.cap.BackgroundImage;
                        TrackingMain.cap.BackgroundImage = img;
                        // The previous background is disposed unless it is an MPG frame stored in
                        // BMP.
                        if (old != null && !BMP.Contains(old as Bitmap)) old.Dispose();
                        TrackingMain.cap.Text = f.ToString();
                        TrackingMain.cap.Refresh();
                        TrackingMain.cap.MdiParent = TrackingMain.main;
                        TrackingMain.cap.Show();
                    }
                    catch { }
            }
            else
                highlight = false;
        }

        /// <summary>
        /// Restores location and size from the CAMERA row of form_ini as x, y, width, height, and
        /// fixes the size unless form_move is set.
        /// </summary>
        private void Camera_Load(object sender, EventArgs e)
        {
            StartPosition = FormStartPosition.Manual;
            Location = new Point(TrackingMain.form_ini[(int)TrackingMain.FORM.CAMERA, 0], TrackingMain.form_ini[(int)TrackingMain.FORM.CAMERA, 1]);
            Size = new Size(TrackingMain.form_ini[(int)TrackingMain.FORM.CAMERA, 2], TrackingMain.form_ini[(int)TrackingMain.FORM.CAMERA, 3]);

            if (!TrackingMain.form_move)
            {
                MaximumSize = Size;
                MinimumSize = Size;
            }
        }
        private void Camera_ResizeEnd(object sender, EventArgs e)
        {
            if (bmpH == 0) return;
            // After a user resize, sets the form width to the strip's width at the current picture
            // height plus 26 pixels.
            Width = pictureBox1.ClientSize.Height * bmpW * 11 / bmpH + 26;
        }

        /// <summary>
        /// Decodes every frame with the Accord reader into BMP at its own index; only a null last
        /// frame falls back to OpenCV. On an exception the list is padded with nulls up to
        /// framecount, so every index below framecount stays valid.
        /// </summary>
        public void _get_mpeg2()
        {
            Bitmap b;
            Mat mat = new Mat();
            try
            {
                for (int f = 0; f < framecount; f++)
                {
                    b = reader.ReadVideoFrame(f);
                    if (b == null && f == (int)framecount - 1)
                    {
                        videoCapture.Set(VideoCaptureProperties.PosFrames, f);
                        videoCapture.Read(mat);
                        if (mat.Data != IntPtr.Zero) b = BitmapConverter.ToBitmap(mat);
                    }
                    BMP.Add(b);
                }
            }
            catch { while (BMP.Count < framecount) BMP.Add(null); }
            mat.Dispose();
        }

        /// <summary>
        /// Returns frame f or null; for MPG the returned bitmap is the one stored in BMP, otherwise
        /// it is a new bitmap converted from the capture.
        /// </summary>
        public Bitmap _get_Frame(int f)
        {
            Bitmap b = null;
            Mat mat = new Mat();
            videoCapture.Set(VideoCaptureProperties.PosFrames, f);
            if (f < framecount)
            {
                try
                {
                    if (TrackingMain.ext == (int)TrackingMain.EXT.MPG)
                    {
                        if (BMP[f] != null) b = BMP[f];
                    }
                    else
                    {
                        videoCapture.Read(mat);
                        if (mat.Data != IntPtr.Zero) b = BitmapConverter.ToBitmap(mat);
                    }
                }
                catch { }
            }
            mat.Dispose();
            return b;
        }

        #region FormPatch
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)//disable move/resize
        {
            // Handles WM_SYSCOMMAND (0x112) with the low four bits masked off: the move command is
            // dropped unless form_move is set, and the size command is dropped every time.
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
        /// <summary>
        /// Освободите все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Releases both video readers, the current strip and the BMP frames, skipping the
            // frame in use as the Capture background.
            if (disposing)
            {
                reader.Close();
                videoCapture?.Dispose();
                img?.Dispose();
                foreach (Bitmap b in BMP) if (b != null && b != TrackingMain.cap?.BackgroundImage) b.Dispose();
            }
            base.Dispose(disposing);
        }

        System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.HScrollBar hScrollBar1;

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            //
            //pictureBox1
            //
            this.pictureBox1.Location = new System.Drawing.Point(0, -1);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(126, 116);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            //
            //hScrollBar1
            //
            this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.hScrollBar1.Location = new System.Drawing.Point(0, 80);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new System.Drawing.Size(126, 34);
            this.hScrollBar1.TabIndex = 1;
            this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);
            //
            //Camera
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMargin = new System.Drawing.Size(50, 50);
            this.BackColor = System.Drawing.Color.DarkBlue;
            this.ClientSize = new System.Drawing.Size(126, 114);
            this.Controls.Add(this.hScrollBar1);
            this.Controls.Add(this.pictureBox1);
            this.Margin = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Camera";
            this.Text = "Frame";

            this.Load += new System.EventHandler(this.Camera_Load);
            this.ResizeEnd += new System.EventHandler(this.Camera_ResizeEnd);
            this.Resize += new System.EventHandler(this.Camera_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
