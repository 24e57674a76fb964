/*
 * Hosts the main MDI window. At startup it reads TraceView.ini from the working directory for
 * language, temperature zone, child-window bounds and a move flag, then opens the TrackList,
 * Graph, Camera and Capture children and keeps them in static fields other forms can reach.
 * Choosing a folder that holds Track.csv and a video.* file stores its path in Tracking and
 * rebuilds the children in a fixed order: the track list first, then a wait on TrackListCreated,
 * then camera and graph. The language combo switches the thread culture and relabels buttons from
 * resources. On application exit, bounds, path, language, move flag and zone index are written
 * back to the ini.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System.Threading;
using System.Resources;
using System.Globalization;
using System.Reflection;
using System.Linq;

using System.Diagnostics;
using Accord.Video.FFMPEG;


namespace TrackingView
{
    public class TrackingMain : Form
    {
        #region plivate fild
        /// <summary>
        /// These values index frm_name and the rows of form_ini, so their order must stay in step.
        /// </summary>
        public enum FORM { MAIN = 0, TRACK = 1, CAMERA = 2, GRAPH = 3,CAP = 4}
        /// <summary>
        /// Key prefixes of the window-bound lines in the ini; the exit handler pairs them by
        /// position with this, track, camera, graph and cap.
        /// </summary>
        private string[] frm_name = { "main", "track", "camera", "graph","cap" };

        /// <summary>
        /// NON means no supported video was found in the chosen folder.
        /// </summary>
        public enum EXT {NON = 0, MP4 = 1, WMV = 2, FLV = 3, MPG = 4, OGV = 5,WEBM = 6};
        public struct Cordec
        {
            public String Ext;
            public int no;
        }
        /// <summary>
        /// Searched in this order for a file named video.&lt;Ext&gt;. The first hit sets ext, so a
        /// folder holding both video.mp4 and video.wmv yields MP4.
        /// </summary>
        public static Cordec[] cordec = {
                                             new Cordec(){Ext = "mp4",no = (int)EXT.MP4},
                                             new Cordec(){Ext = "wmv",no = (int)EXT.WMV},
                                             new Cordec(){Ext = "flv",no = (int)EXT.FLV},
                                             new Cordec(){Ext = "mpg",no = (int)EXT.MPG},
                                             new Cordec(){Ext = "ogv",no = (int)EXT.OGV},
                                             new Cordec(){Ext = "webm",no = (int)EXT.WEBM}
                                       };

        /// <summary>
        /// Shared child windows, null until created and replaced by new instances when their
        /// buttons rebuild them.
        /// </summary>
        public static Form graph =null;
        public static Form track = null;
        public static Form camera = null;
        public static Form cap = null;
        public static Form main = null;
        /// <summary>
        /// Every line of TraceView.ini as "key,value...". On exit, lines are edited in place or the
        /// array grows by one, then it is written back whole.
        /// </summary>
        public static String[] ini = null;

 
        /// <summary>
        /// button4_Click spins until this is true before building the camera and graph windows.
        /// </summary>
        public static bool TrackListCreated = false;//トラックリストリスト作成完了フラック
        public static int LCID = 0;//言語ID
        public static String Period;//小数点コード
        public static CultureInfo ci = null;
        public static CultureInfo ci_en = null;
        #endregion
        ResourceManager _resources;
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// One row per FORM value, with columns X, Y, Width and Height as read from the ini; rows
        /// with a missing or bad entry keep their zeros.
        /// </summary>
        public static int[,] form_ini = new int[5, 4];//フォームのサイズと位置
        /// <summary>
        /// tempZ indexes this array; index 0 is shown as "ALL" rather than 0.
        /// </summary>
        public static int[] tempZone = { 0, 5, 10, 15, 20, 25 };
        public static int ext = (int)EXT.NON;

        private TableLayoutPanel tableLayoutPanel1;
        private Button button3;
        private Button button4;
        private Button button1;
        private Button button2;
        private Button button5;
        private Button button6;
        private ComboBox comboBox_Lang;
        private Button button7;
        private Label label1;
        private ComboBox comboBox_Temp;

        /// <summary>
        /// The chosen data folder; while it is empty, the rebuild and export buttons do nothing.
        /// </summary>
        public static String Tracking = ""; 
        internal static String LANG = "";
        public static bool FB_dialog = false;
        
        /// <summary>
        /// Slot 0 is overwritten with the current LCID at startup. Language combo index k maps to
        /// slot k+1, so index 1 selects 1033.
        /// </summary>
        public static int [] LCID_NO = {0,1041,1033,1028,2052,1042,2058,1046,1054};
        //日本語,英語,台湾,中国,韓国,スペイン,ブラジル,タイ

        public static bool form_move = false;
        /// <summary>
        /// An index into tempZone, saved to the ini on exit.
        /// </summary>
        public static int tempZ = 0;

        /// <summary>
        /// Order matters here: the culture is set before resource lookups, the combo handler is
        /// attached after the initial selection, and child windows are created after the ini is
        /// parsed.
        /// </summary>
        public TrackingMain()
        {
            InitializeComponent();

            // This is a relative path, so it depends on the working directory; ReadAllLines throws
            // if the file is missing, and the window is then never created.
            ini = File.ReadAllLines("TraceView.ini");
            Application.ApplicationExit += new EventHandler(Application_ApplicationExit);//終了時の処理
            int n;
            int lcid;
            // A line such as "Lang, 1033" splits to " 1033", which int.TryParse accepts despite
            // the leading space; a failed parse leaves LCID at 0.
            if ((lcid = Array.FindIndex(ini, t => t.StartsWith("lang", StringComparison.InvariantCultureIgnoreCase))) > -1)
            {//言語ID
                int.TryParse(ini[lcid].Split(',')[1], out LCID);//iniから言語id取得
            }
            else LCID = LCID_NO[1];//無いときはja-JP
            // The MDI client is a separate control covering the client area, so without copying
            // the form's colour it would show its own default background.
            MdiClient client = GetMdiClient(this);
            if (client != null)
            {
                client.BackColor = this.BackColor;//背景色を変更
                client.Invalidate();
            }

            this.WindowState = FormWindowState.Maximized;//フォームサイズ最大化
            this.TopMost = false;
            main = this;

            
            
            // The minus one skips slot 0, which is not a combo item: 1033 is found at 2 and
            // selects item 1. An LCID of 0 matches slot 0 and gives -1, leaving nothing selected.
            int pos = Array.IndexOf(LCID_NO, LCID);
            if(pos >-1)comboBox_Lang.SelectedIndex = pos - 1;
            // The handler is subscribed only after the initial selection, so setting the index
            // above does not run the language-change path.
            comboBox_Lang.SelectedIndexChanged += new EventHandler(ComboBox_Lang_SelectedIndexChanged);

            // The culture is set before the ResourceManager lookups below so that they return
            // strings for this culture.
            System.Threading.Thread.CurrentThread.CurrentUICulture =
            System.Threading.Thread.CurrentThread.CurrentCulture =
                new CultureInfo(LCID);
            _resources = new ResourceManager(this.GetType());
            LCID_NO[0] = LCID;

            this.SuspendLayout();
            // Buttons 1 to 3 sit inside the table layout panel, so its controls are walked as well
            // as the form's own.
            foreach (Control c in this.Controls.Cast<Control>().Concat(tableLayoutPanel1.Controls.Cast<Control>()))
            {
                if (c is ComboBox)
                {
                    if (c == comboBox_Lang)
                    {
                        for (n = 0; n < comboBox_Lang.Items.Count; n++)
                        {
                            // Keys follow the designer's scheme: item 0 is "comboBox_Lang.Items",
                            // and item n is "comboBox_Lang.Items" followed by n.
                            comboBox_Lang.Items[n] =
                                _resources.GetString("comboBox_Lang.Items" + (n > 0 ? n.ToString() : ""));
                        }
                    }
                }
                if (c is Button)
                {
                    var strText = _resources.GetString(c.Name + ".Text");
                    // A button with no localized string keeps its designer text.
                    if (strText != null) c.Text = strText;
                }
            }
            if ((lcid = Array.FindIndex(ini, t => t.StartsWith("tempZone", StringComparison.InvariantCultureIgnoreCase))) > -1)
            {//温度領域
                int.TryParse(ini[lcid].Split(',')[1], out tempZ);
            }else tempZ = 0;
            // Keeps the SelectedIndex assignment below from going past the six entries; a saved 7,
            // for example, falls back to 0 (ALL).
            if(tempZ >= tempZone.Length)tempZ = 0;
            for (n = 0; n < tempZone.Length; n++)
            {
                // The items are "ALL", 5, 10, 15, 20 and 25, so a combo index equals a tempZone
                // index.
                comboBox_Temp.Items.Add(n == 0 ? "ALL" :tempZone[n].ToString());
            }
            // Raises comboBox_Temp_SelectedIndexChanged, which at this point finds no open
            // TrackList and only stores tempZ.
            comboBox_Temp.SelectedIndex = tempZ;
            this.ResumeLayout();


            for (int i = 0; i < frm_name.Length; i++)
            {
                // A line such as "track,10,20,640,480" fills row i as X, Y, Width, Height. A
                // malformed value stops the copy and keeps the values already converted.
                if ((n = Array.FindIndex(ini, t => t.StartsWith(frm_name[i], StringComparison.CurrentCulture))) >= 0)
                {//フォーム
                    try
                    {
                        String[] vs = ini[n].Split(',');
                        for (int j = 0; j < 4; j++) form_ini[i, j] = Convert.ToInt32(vs[j + 1]);
                    }
                    catch{ }
                }
            }
            // Convert.ToBoolean accepts " True" despite the space; an unparsable value leaves
            // form_move false.
            if ((n = Array.FindIndex(ini, t => t.StartsWith("move", StringComparison.CurrentCulture))) >= 0)
            {//フォーム
                String[] vs = ini[n].Split(',');
                bool b = false;
                try
                {
                    b = Convert.ToBoolean(vs[1]);
                }
                catch { }
                form_move = b;
            }

            ext = (int)EXT.NON;
            // Child windows are created only after form_ini and form_move are filled.
            track = new TrackList();
            track.Text = " ";
            track.MdiParent = this;
            track.Show();

            graph = new Graph();
            graph.Text = " ";
            graph.MdiParent = this;
            graph.Show();

            camera = new Camera();
            camera.MdiParent = this;
            camera.Show();

            // The Capture window gets a dark-blue bitmap of its current size as its background
            // before it is shown; the Graphics is disposed, but the bitmap stays in use.
            cap = new Capture();
            Bitmap bmp = new Bitmap(cap.Width, cap.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.FillRectangle(Brushes.DarkBlue, g.VisibleClipBounds);
            g.Dispose();
            cap.BackgroundImage = bmp;
            cap.Text = " ";
            cap.Refresh();
            cap.MdiParent = this;
            cap.Show();

            Assembly executing = System.Reflection.Assembly.GetExecutingAssembly();
            string[] ver = executing.GetName().Version.ToString().Split('.');
            this.Text = "TraceView (Ver " + ver[0] + "." + int.Parse(ver[1]).ToString("00") + ")";
        }


        /// <summary>
        /// Writes every setting back into the ini array and saves it; a missing key is appended by
        /// growing the array by one.
        /// </summary>
        void Application_ApplicationExit(object sender, EventArgs e)
        {
            // The order matches frm_name, so vf[i] is saved under frm_name[i].
            Form[] vf = { this,track,camera,graph,cap};
            int k;
            String d = "False";
            for (int i = 0; i < frm_name.Length; i++)
            {

                if (vf[i] != null)
                {
                    if ((k = Array.FindIndex(ini, t => t.StartsWith(frm_name[i], StringComparison.CurrentCulture))) < 0)
                    {
                        Array.Resize(ref ini, ini.Count() + 1);
                        k = ini.Count() - 1;
                    }
                    // The name comes first, then position and size, as in "graph,0,0,800,600",
                    // which is the layout the constructor reads.
                    ini[k] = String.Format("{4},{0},{1},{2},{3}", vf[i].Location.X, vf[i].Location.Y, vf[i].Size.Width, vf[i].Size.Height, frm_name[i]);
                }
            }
            if (Tracking != "")
            {
                // Unlike the other keys, "path" is matched anywhere in a line, and it is written
                // only when a folder was chosen this session; otherwise the saved path stays.
                if ((k = Array.FindIndex(ini, t => t.IndexOf("path", StringComparison.CurrentCulture) >= 0)) < 0)
                {
                    Array.Resize(ref ini, ini.Count() + 1);
                    k = ini.Count() - 1;
                }
                ini[k] = "path," + Tracking;

            }
            if ((k = Array.FindIndex(ini, t => t.StartsWith("lang", StringComparison.InvariantCultureIgnoreCase))) < 0)
            {
                Array.Resize(ref ini, ini.Count() + 1);
                k = ini.Count() - 1;

            }
            // The space after the comma is tolerated by the int.TryParse read at startup.
            ini[k] = "Lang, " + LCID.ToString();

            if ((k = Array.FindIndex(ini, t => t.StartsWith("move", StringComparison.InvariantCultureIgnoreCase))) < 0)
            {
                Array.Resize(ref ini, ini.Count() + 1);
                k = ini.Count() - 1;
            }else
            {
                String[] c2 = ini[k].Split(',');
                // The saved move value is carried over unchanged, defaulting to "False"; form_move
                // itself is never written.
                d = c2[1].TrimStart(' ');
            }
            ini[k] = "move, " + d;

            if ((k = Array.FindIndex(ini, t => t.StartsWith("tempZone", StringComparison.InvariantCultureIgnoreCase))) < 0)
            {
                Array.Resize(ref ini, ini.Count() + 1);
                k = ini.Count() - 1;

            }
            ini[k] = "tempZone, " + tempZ.ToString();

            // Uses the same relative path as the read, so the file lands in the current working
            // directory.
            File.WriteAllLines("TraceView.ini", ini);

        }

        /// <summary>
        /// ボタンのフォントサイズを調整
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Paint(object sender, PaintEventArgs e)
        {
            // Picks the largest size in this list at which button3's text fits inside button3 with
            // 20% spare in both directions, and applies it to buttons 1 to 4.
            float[] points = new float[] { 7, 8, 10.5f, 12, 14, 16, 20, 24, 28, 32, 36, 42, 48, 60, 72 };
            //windows7での表示width 18pixcel以上　で読みやすい＝pointで9以上
            Font[] fo = new Font[points.Length];
            Graphics g = e.Graphics;
            Font f = button3.Font;
            int i;
            for (i = 0; i < points.Length; i++)
            {
                fo[i] = new Font(f.FontFamily, points[i], f.Style);
            }
            // Stops at the first size that does not fit; if all 15 sizes fit, i ends at 15.
            for (i = 0; i < points.Length; i++)
            {
                SizeF sz = g.MeasureString(button3.Text, fo[i]);
                if (sz.Width * 1.2 > button3.Width || sz.Height * 1.2 > button3.Height)
                {
                    break;
                }
            }
            // Takes the size before the failing one, or 7 points if even the first fails: breaking
            // at 14 points picks 12, and an i of 15 picks 72. The size check stops the font being
            // reassigned, and the button repainted, on every paint.
            if (button1.Font.Size != fo[i == 0 ? i : i - 1].Size)
                button4.Font = button3.Font = button2.Font = button1.Font = fo[i == 0 ? i : --i];
            // Disposes every candidate except the one now on button1.
            for (i = 0; i < points.Length; i++)
                if (fo[i] != button1.Font) fo[i].Dispose();
        }


        private void button6_Click(object sender, EventArgs e)
        {
            // Looks up the TrackList by its form name among the open forms; nothing happens before
            // a folder is chosen.
            if (track != null && Tracking != "") ((TrackList)Application.OpenForms["TrackList"])._export2excel(false);
        }


        private void button5_Click(object sender, EventArgs e)
        {
            // Runs the TrackList's cell-click handler directly, with a null sender and null
            // arguments.
            if (track != null) ((TrackList)Application.OpenForms["TrackList"]).DataGridView1_CellClick(null, null);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            if (Tracking != "")
            {
                // Disposes the old camera window before a fresh one replaces it in the shared
                // field.
                if (camera != null) camera.Dispose();
                camera = new Camera();
                camera.MdiParent = this;
                camera.Show();                
            }
        }
        private void TrackingMain_SizeChanged(object sender, EventArgs e)
        {
            // Repaints each existing child after the main window resizes.
            if (track != null) track.Refresh();
            if (graph != null) graph.Refresh();
            if (camera != null) camera.Refresh();
            if (cap != null) cap.Refresh();
        }
        private void button7_Click(object sender, EventArgs e)
        {
            ProcessStartInfo info = new ProcessStartInfo();
            // Launches a separate TraceView.exe from the working directory while this instance
            // keeps running.
            info.FileName = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "TraceView.exe";

            Process.Start(info);

        }
        private void comboBox_Temp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the index at once, so the choice is saved on exit even when no TrackList is
            // open.
            tempZ = comboBox_Temp.SelectedIndex;
            TrackList track = (TrackList)Application.OpenForms["TrackList"];
            if (track != null)
            {
                if (track.dataGridView1.CurrentRow != null)
                {
                    // Redraws the temperature view for the selected row, and only when a row is
                    // current.
                    track._viewTemp(track.dataGridView1.CurrentRow.Index);
                }
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Rebuilds the graph only when a track list exists and a folder has been chosen.
            if (track != null  && Tracking != "")
            {
                if (graph != null) graph.Dispose();
                graph = new Graph();
                graph.MdiParent = this;
                graph.Show();
            }

        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (Tracking != "")
            {
                // Disposing the old list first leaves the track field pointing at the new one.
                if (track != null) track.Dispose();
                track = new TrackList();
                track.MdiParent = this;
                track.Show();
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // This flag is true only while the folder dialog is running.
            FB_dialog = true;
            int f;
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if ((f = Array.FindIndex(ini, t => t.IndexOf("path", StringComparison.CurrentCulture) >= 0)) >= 0)
            {
                // Splits with a limit of two, so commas inside the saved path are kept.
                dlg.SelectedPath = ini[f].Split(new[] { ',' }, 2)[1];
            }
            // Reopens the dialog until a usable folder is picked or the dialog is cancelled.
            while (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ext = (int)EXT.NON;
                for (int i = 0; i < cordec.Length; i++)
                {
                    // A folder holding video.webm and Track.csv, for example, sets ext to WEBM
                    // (6).
                    if (File.Exists(dlg.SelectedPath + Path.DirectorySeparatorChar + "video." + cordec[i].Ext))
                    {
                        ext = cordec[i].no;
                        break;
                    }
                }
                // Both Track.csv and one of the cordec videos are required; otherwise a warning is
                // shown and the dialog reopens.
                if (!File.Exists(dlg.SelectedPath + Path.DirectorySeparatorChar + "Track.csv") || ext == (int)EXT.NON)
                {
                    MessageBox.Show("No Log File", "CAUTION", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    continue;
                }
                Tracking = dlg.SelectedPath;


                // The track list must finish before the camera and graph are built, and the empty
                // loop waits on TrackListCreated for that.
                button2_Click(null, null);
                while (!TrackListCreated){}
                button3_Click(null, null);
                button1_Click(null, null);

                break;
            }
            // Runs after success and after cancel alike, restoring a title of a single space.
            if (track.Text == "") track.Text = " ";
            FB_dialog = false;
        }
        /// <summary>
        /// 言語変更
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Lang_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Combo index k maps to LCID_NO[k+1]; choosing the current language does nothing.
            if ((comboBox_Lang.SelectedIndex >= 0)&&
                LCID_NO[comboBox_Lang.SelectedIndex + 1] != LCID     )
                {
                LCID = LCID_NO[comboBox_Lang.SelectedIndex + 1];
                System.Threading.Thread.CurrentThread.CurrentUICulture =
                System.Threading.Thread.CurrentThread.CurrentCulture =
                    new CultureInfo(LCID);
                // Keeps the culture's two-letter prefix unless the switch below names the culture;
                // zh-TW, for example, becomes "tw" rather than "zh".
                LANG = System.Threading.Thread.CurrentThread.CurrentUICulture.Name.Split('-')[0];
                // This local manager shadows the field but reads the same resources.
                ResourceManager _resources = new ResourceManager(this.GetType());
                this.SuspendLayout();

                switch (System.Threading.Thread.CurrentThread.CurrentUICulture.Name)
                {
                    case "ja-JP":
                        LANG = "ja"; break;
                    case "en-US":
                        LANG = "en"; break;
                    case "zh-TW":
                        LANG = "tw"; break;
                    case "zh-CN":
                        LANG = "cn"; break;
                    case "ko-KR":
                        LANG = "kr"; break;
                    case "es-MX":
                        LANG = "mx"; break;
                    case "pt-BR":
                        LANG = "br"; break;
                }
                ci = new CultureInfo(LCID);
                // Finds the decimal separator by formatting zero: a culture that prints "0,0"
                // gives ",", and any other gives ".".
                Period = 0.ToString("0.0", ci).Contains(",") ? "," : ".";

                int i;
                // The same relabeling walk as in the constructor.
                foreach (Control c in this.Controls.Cast<Control>().Concat(tableLayoutPanel1.Controls.Cast<Control>()))
                {
                    if (c is ComboBox)
                    {
                        if (c == comboBox_Lang)
                        {
                            for (i = 0; i < comboBox_Lang.Items.Count; i++)
                            {
                                comboBox_Lang.Items[i] =
                                    _resources.GetString("comboBox_Lang.Items" + (i > 0 ? i.ToString() : ""));
                            }
                        }
                    }
                    if (c is Button)
                    {
                        var strText = _resources.GetString(c.Name + ".Text");
                        if (strText != null) c.Text = strText;
                    }
                }
                this.ResumeLayout();
                this.Refresh();

                // Calls the open TrackList's resize-end handler after relabeling.
                if (track != null) ((TrackList)Application.OpenForms["TrackList"]).TrackList_ResizeEnd(null,null);
            }
        }

        public static MdiClient GetMdiClient(Form f)
        {
            // An MDI container holds its MdiClient in Controls; the first one found is returned,
            // or null if the form is not an MDI container.
            foreach (Control c in f.Controls)
                if (c is MdiClient)
                    return c as MdiClient;
            return null;
        }

        #region Windows Form デザイナで生成されたコード

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ        リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on explicit disposal, not when disposing is false.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackingMain));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.comboBox_Lang = new System.Windows.Forms.ComboBox();
            this.button7 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBox_Temp = new System.Windows.Forms.ComboBox();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.button2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button3, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.button1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.BackColor = System.Drawing.Color.RoyalBlue;
            this.button2.ForeColor = System.Drawing.Color.Yellow;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.BackColor = System.Drawing.Color.RoyalBlue;
            this.button3.ForeColor = System.Drawing.Color.Yellow;
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.BackColor = System.Drawing.Color.RoyalBlue;
            this.button1.ForeColor = System.Drawing.Color.Yellow;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button1.Paint += new System.Windows.Forms.PaintEventHandler(this.button1_Paint);
            // 
            // button4
            // 
            resources.ApplyResources(this.button4, "button4");
            this.button4.BackColor = System.Drawing.Color.RoyalBlue;
            this.button4.ForeColor = System.Drawing.Color.Yellow;
            this.button4.Name = "button4";
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button5
            // 
            resources.ApplyResources(this.button5, "button5");
            this.button5.BackColor = System.Drawing.Color.RoyalBlue;
            this.button5.ForeColor = System.Drawing.Color.Yellow;
            this.button5.Name = "button5";
            this.button5.UseVisualStyleBackColor = false;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button6
            // 
            resources.ApplyResources(this.button6, "button6");
            this.button6.BackColor = System.Drawing.Color.RoyalBlue;
            this.button6.ForeColor = System.Drawing.Color.Yellow;
            this.button6.Name = "button6";
            this.button6.UseVisualStyleBackColor = false;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // comboBox_Lang
            // 
            this.comboBox_Lang.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Lang.FormattingEnabled = true;
            this.comboBox_Lang.Items.AddRange(new object[] {
            resources.GetString("comboBox_Lang.Items"),
            resources.GetString("comboBox_Lang.Items1"),
            resources.GetString("comboBox_Lang.Items2"),
            resources.GetString("comboBox_Lang.Items3"),
            resources.GetString("comboBox_Lang.Items4"),
            resources.GetString("comboBox_Lang.Items5"),
            resources.GetString("comboBox_Lang.Items6"),
            resources.GetString("comboBox_Lang.Items7")});
            resources.ApplyResources(this.comboBox_Lang, "comboBox_Lang");
            this.comboBox_Lang.Name = "comboBox_Lang";
            // 
            // button7
            // 
            resources.ApplyResources(this.button7, "button7");
            this.button7.BackColor = System.Drawing.Color.RoyalBlue;
            this.button7.ForeColor = System.Drawing.Color.Yellow;
            this.button7.Name = "button7";
            this.button7.UseVisualStyleBackColor = false;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.Yellow;
            this.label1.Name = "label1";
            // 
            // comboBox_Temp
            // 
            this.comboBox_Temp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Temp.FormattingEnabled = true;
            resources.ApplyResources(this.comboBox_Temp, "comboBox_Temp");
            this.comboBox_Temp.Name = "comboBox_Temp";
            this.comboBox_Temp.SelectedIndexChanged += new System.EventHandler(this.comboBox_Temp_SelectedIndexChanged);
            // 
            // TrackingMain
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.MidnightBlue;
            this.Controls.Add(this.comboBox_Temp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox_Lang);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.button4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.IsMdiContainer = true;
            this.Name = "TrackingMain";
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.SizeChanged += new System.EventHandler(this.TrackingMain_SizeChanged);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
