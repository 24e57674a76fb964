/*
 * Each test gets its own temporary folder holding a settings ini, a tracking subfolder with a
 * Track.csv log and a generated video, and a main form shown with the working directory switched
 * to that folder. The static fields of TrackingMain are reset before each start, because statics
 * outlive a single test. Tests drive the UI through reflection, reading non-public fields and
 * invoking protected event raisers, and call Pump after each action so queued messages and timers
 * run. Answer clicks through modal dialogs from a timer, since a modal loop blocks the test's own
 * code until the dialog closes. Dispose disposes the main form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OpenCvSharp;
using TrackingView;
using Xunit;


namespace TraceView.Tests
{
    /// <summary>A TraceView started in a folder of its own, with a tracking folder made for the test.</summary>
    public class Started : IDisposable
    {
        /// <summary>
        /// Log times are counted from this tick, and Ticks(s) adds s seconds in 100 ns units, so
        /// 0.74 s becomes 7 400 000 ticks after it.
        /// </summary>
        public static readonly long T0 = new DateTime(2026, 1, 1, 10, 0, 0).Ticks;
        public const string Solder = "1,350,1.5,2.0,0.5,1.0,0.3,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1";
        // 5 rows after the merge of the two lines of point 2; capture frames 5, 9, 21, 30, 35
        public static readonly string[] Csv =
        {
            "1|" + Ticks(0.74) + "|0|10000,20000,3000,45000|11000,21000,3500,45000||350|348|5|" + Solder,
            "-1|" + Ticks(1.2) + "|9|2.5,1.2|351|349",
            "2|" + Ticks(3.1) + "|1|30000,40000,5000,0|31000,41000,5000,0||360|355|20|" + Solder,
            "2|" + Ticks(3.3) + "|1|30000,40000,5000,0|31000,41000,5000,0||362|357|21|" + Solder,
            "3|" + Ticks(5.0) + "|2|50000,60000,7000,0|||370|365|30|" + Solder,
            "-1|" + Ticks(6.0) + "|35|-1.5,0.8|372|366",
        };
        /// <summary>
        /// Every generated video has this many frames, so frame indices 0 to 39 exist.
        /// </summary>
        public const int Frames = 40;

        /// <summary>
        /// A GUID in the name keeps tests from sharing files.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "traceview-" + Guid.NewGuid().ToString("N"));
        public readonly string Tracking;
        public TrackingMain Main;

        /// <summary>
        /// Runs once, before the first Started is made, so the variable is set before any form is
        /// created.
        /// </summary>
        static Started()
        {
            Environment.SetEnvironmentVariable("DESKTOP_SESSION", "KDE"); // as Program.Main does
        }

        /// <summary>
        /// lang is written as the ini's Lang entry; with start false a test can change the files
        /// before the form reads them and then call Start itself.
        /// </summary>
        public Started(string lang = "1033", bool start = true)
        {
            Tracking = Path.Combine(Dir, "PROG01");
            Directory.CreateDirectory(Tracking);
            File.WriteAllLines(Path.Combine(Tracking, "Track.csv"), Csv);
            Video("video.mp4", FourCC.MP4V, 10);
            File.WriteAllLines(Path.Combine(Dir, "TraceView.ini"), new[] {
                "main,0,0,1250,970", "track,0,60,1240,400", "camera,0,460,1240,170", "graph,0,630,620,300",
                "cap,620,630,620,300", "path," + Tracking, "Lang, " + lang, "move, False", "tempZone, 0" });
            // Relative paths, such as TraceView.ini in the tests, resolve against this folder from
            // here on.
            Directory.SetCurrentDirectory(Dir);
            // These are statics, so without this reset a previous test's folder, extension and
            // list flag would carry over into this one.
            TrackingMain.Tracking = "";
            TrackingMain.ext = 0;
            TrackingMain.TrackListCreated = false;
            if (start) Start();
        }

        /// <summary>A video of the Frames frames in the tracking folder.</summary>
        public void Video(string name, FourCC fourcc, int fps)
        {
            // 64×48 frames, each a single colour from Color(i), so a test can tell which frame a
            // bitmap holds; disposing the writer completes the file before anything opens it.
            using (var w = new VideoWriter(Path.Combine(Tracking, name), fourcc, fps, new OpenCvSharp.Size(64, 48)))
                for (int i = 0; i < Frames; i++)
                    using (var m = new Mat(48, 64, MatType.CV_8UC3, Color(i)))
                        w.Write(m);
        }

        /// <summary>
        /// Example: Ticks(1.2) is T0 plus 12 000 000.
        /// </summary>
        static long Ticks(double s) { return T0 + (long)(s * 10000000); }

        // frame i is one plain colour, told apart by its blue and red
        public static Scalar Color(int i) { return new Scalar(i * 6, 128, 255 - i * 6); }

        /// <summary>
        /// Show does not block; Pump lets the load handlers and child windows run before the test
        /// looks at them.
        /// </summary>
        public void Start()
        {
            Main = new TrackingMain();
            Main.Show();
            Pump();
        }

        /// <summary>The folder as button4_Click loads it once its dialog has answered.</summary>
        public void Load()
        {
            // Sets the statics the Open dialog would set, then clicks the buttons that build the
            // windows, so a test can load the folder without any dialog.
            TrackingMain.Tracking = Tracking;
            TrackingMain.ext = (int)TrackingMain.EXT.MP4;
            Click("button2");
            Click("button3");
            Click("button1");
        }

        public void Click(string button)
        {
            // Reflection is used because the buttons are not public; the Pump afterwards lets the
            // click's handlers finish.
            Get<Button>(Main, button).PerformClick();
            Pump();
        }

        /// <summary>
        /// Child windows are found by their Name in OpenForms; a property yields null once its
        /// window is closed.
        /// </summary>
        public TrackList List { get { return (TrackList)Application.OpenForms["TrackList"]; } }
        public Camera Cam { get { return (Camera)Application.OpenForms["Camera"]; } }
        public Graph Graph { get { return (Graph)Application.OpenForms["graph"]; } }
        public DataGridView Grid { get { return List.dataGridView1; } }

        /// <summary>A click on a row's cell, as the grid raises it.</summary>
        public void ClickCell(int col, int row)
        {
            // The current cell is set first so the handlers see the clicked row as current, as
            // they would after a real click; both events are raised because either may carry the
            // handler.
            Grid.CurrentCell = Grid[col, row];
            Raise(Grid, "OnCellClick", new DataGridViewCellEventArgs(col, row));
            Raise(Grid, "OnCellContentClick", new DataGridViewCellEventArgs(col, row));
        }

        public static T Get<T>(object o, string field)
        {
            // Instance fields only, public or not; a name that does not exist makes GetField
            // return null and GetValue then throws.
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).GetValue(o);
        }

        public static void Raise(object o, string method, params object[] args)
        {
            // Takes the first non-public instance method with the given name and argument count,
            // which covers protected On... raisers and private handlers.
            o.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(m => m.Name == method && m.GetParameters().Length == args.Length).Invoke(o, args);
        }

        public static void Pump(int ms = 200)
        {
            // Drains the message queue for at least ms milliseconds (200 by default), so timers
            // and posted callbacks get a chance to run.
            var until = DateTime.Now.AddMilliseconds(ms);
            do { Application.DoEvents(); Thread.Sleep(10); } while (DateTime.Now < until);
        }

        /// <summary>Answers the dialogs that open, in turn, with a click on the button of that text; lists their titles.</summary>
        public static System.Collections.Generic.List<string> Answer(params string[] buttons)
        {
            // The list is returned at once and filled later, so Answer must be called before the
            // action that opens the first dialog; its timer fires while that dialog's modal loop
            // pumps messages.
            var titles = new System.Collections.Generic.List<string>();
            // Forms already open now are never answered; only forms opened afterwards count.
            var seen = new System.Collections.Generic.HashSet<Form>(Application.OpenForms.Cast<Form>());
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += (s, e) =>
            {
                // The newest visible new form is taken as the dialog; a form without a button of
                // the expected text is left alone until a later tick.
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => !seen.Contains(f) && f.Visible);
                var b = dialog == null || titles.Count >= buttons.Length ? null
                    : All(dialog).OfType<Button>().FirstOrDefault(c => c.Text == buttons[titles.Count]);
                if (b == null) return;
                titles.Add(dialog.Text);
                // The timer is disposed before the last click, so no tick can follow the final
                // expected answer.
                if (titles.Count == buttons.Length) timer.Dispose();
                b.PerformClick();
            };
            timer.Start();
            return titles;
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Walks the control tree depth first, so buttons nested inside panels are found as
            // well.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        public void Dispose()
        {
            // Disposing the main form also closes its MDI children; the short Pump lets pending
            // messages for them run.
            if (Main != null) Main.Dispose();
            Pump(50);
        }
    }
}
