/*
 * xUnit facts that drive the application's windows end to end, each on a fresh Started fixture
 * that usually loads its folder first. They act through button clicks, grid and strip events
 * raised by reflection, and combo box changes, then check what the forms show, what the static
 * TrackingMain fields hold, which files get written and which file handles the process keeps open.
 * The expected values follow from Started.Csv and from the frame colours of Started.Color. Any
 * step that opens a modal dialog needs Answer, or the xdotool run in Export, started before it,
 * because the test's code does not resume until that dialog closes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ClosedXML.Excel;
using TrackingView;
using Xunit;

namespace TraceView.Tests
{
    public class JobTests
    {
        /// <summary>
        /// Bounds of a form in the same shape as the ini's x,y,width,height entries.
        /// </summary>
        static Rectangle Place(Form f) { return new Rectangle(f.Location, f.Size); }

        [Fact]
        public void Start_OpensTheMdiWindowWithItsFourWindowsWhereTheIniPlacesThem()
        {
            using (var t = new Started())
            {
                Assert.Equal("TraceView (Ver 1.00)", t.Main.Text);
                Assert.True(t.Main.IsMdiContainer);
                Assert.Equal("Open", Started.Get<Button>(t.Main, "button4").Text);
                Assert.Equal(new[] { "ALL", "5", "10", "15", "20", "25" }, Started.Get<ComboBox>(t.Main, "comboBox_Temp").Items.Cast<string>());
                // These rectangles are the track, camera, graph and cap entries that Started
                // writes into the ini.
                Assert.Equal(new Rectangle(0, 60, 1240, 400), Place(t.List));
                Assert.Equal(new Rectangle(0, 460, 1240, 170), Place(t.Cam));
                Assert.Equal(new Rectangle(0, 630, 620, 300), Place(t.Graph));
                Assert.Equal(new Rectangle(620, 630, 620, 300), Place(TrackingMain.cap));
                // Four children: the track list, camera, graph and capture windows.
                Assert.Equal(4, t.Main.MdiChildren.Length);
            }
        }

        [Fact]
        public void OpenFolder_LoadsAFolderWithLogAndVideo_RefusesOneWithoutTrackCsv()
        {
            using (var t = new Started())
            {
                // button4 opens a modal folder dialog that is preset to the ini's path, so a
                // single OK loads PROG01.
                var titles = Started.Answer("OK");
                t.Click("button4");
                Assert.Single(titles);
                Assert.Equal(t.Tracking, TrackingMain.Tracking);
                Assert.Equal((int)TrackingMain.EXT.MP4, TrackingMain.ext);
                Assert.Equal("PROG01", t.List.Text);
                Assert.Equal(5, t.Grid.Rows.Count);
                // The graph gets one point per list row, five here too.
                Assert.Equal(5, t.Graph.chart.Series[0].Points.Count);
                // The strip starts at frame 0 and covers eleven frames, 0 to 10.
                Assert.Equal("  Frame 0000 - 0010", t.Cam.Text);
            }
            // Not started yet, so Track.csv can be deleted before the form reads the folder.
            using (var t = new Started(start: false))
            {
                File.Delete(Path.Combine(t.Tracking, "Track.csv"));
                t.Start();
                // The refusal is the second dialog; Cancel on the third, a new folder dialog, ends
                // the attempt with no folder chosen.
                var titles = Started.Answer("OK", "OK", "Cancel");
                t.Click("button4");
                Assert.Equal(3, titles.Count);
                Assert.Equal("CAUTION", titles[1]);
                Assert.Equal("", TrackingMain.Tracking);
            }
            using (var t = new Started(start: false))
            {
                // The test only passes if the ini's path entry is read up to the end of its line
                // and not cut at its comma.
                var folder = t.Tracking + ",2"; // the ini's path with a comma, beside PROG01
                Directory.CreateDirectory(folder);
                foreach (var f in Directory.GetFiles(t.Tracking)) File.Copy(f, Path.Combine(folder, Path.GetFileName(f)));
                // The ini in the working directory is rewritten before Start, since it is read
                // when the form starts.
                File.WriteAllLines("TraceView.ini", File.ReadAllLines("TraceView.ini").Select(l => l.StartsWith("path") ? "path," + folder : l));
                t.Start();
                Started.Answer("OK");
                t.Click("button4");
                Assert.Equal(folder, TrackingMain.Tracking);
            }
        }

        [Fact]
        public void TrackList_RowsOfTrackCsv()
        {
            using (var t = new Started())
            {
                t.Load();
                var g = t.Grid;
                Assert.Equal(5, g.Rows.Count);
                // Expected texts follow from Ticks: the first line is 0.74 s after T0 and appears
                // as second 00.5.
                Assert.Equal("2026/01/01 10:00:00.5", g["DATE", 0].Value);
                Assert.Equal("350", g["TEMP", 0].Value);
                // The shown temperature comes from the line's seventh field, 350, and the eighth,
                // 348, is kept as a long in the cell's Tag.
                Assert.Equal(348L, g["TEMP", 0].Tag);
                Assert.Equal("1", g["STEP", 0].Value);
                // Columns 3 to 10 hold the two groups of four position values, each raw value
                // divided by 1000 and padded to seven characters: 3500 becomes "  3.500".
                Assert.Equal(new[] { " 10.000", " 20.000", "  3.000", " 45.000", " 11.000", " 21.000", "  3.500", " 45.000" },
                    Enumerable.Range(3, 8).Select(c => g[c, 0].Value));
                // feed lines: mm(+) or mm(-) and mm/s
                Assert.Equal("2026/01/01 10:00:01.0", g["DATE", 1].Value);
                Assert.Equal("2.5  ", g["SP", 1].Value);
                Assert.Equal("1.2  ", g["SS", 1].Value);
                Assert.Equal("-1.5  ", g["SM", 4].Value);
                Assert.Null(g["SP", 4].Value);
                // the two lines of 10:00:03.0 are one row holding the later line's values
                Assert.Equal("2026/01/01 10:00:03.0", g["DATE", 2].Value);
                Assert.Equal("362", g["TEMP", 2].Value);
                Assert.Equal(357L, g["TEMP", 2].Tag);
                // The merged row keeps the later line's capture frame, 21 and not 20; the feed
                // lines contribute 9 and 35.
                Assert.Equal(new[] { 5, 9, 21, 30, 35 }, t.List.capture);
            }
        }

        /// <summary>
        /// Expected colour is Color(frame) read as red, green, blue, since the Scalar is given in
        /// OpenCV's blue, green, red order; frame 20 gives R 135, G 128, B 120, and 16 per channel
        /// leaves room for codec loss.
        /// </summary>
        static void AssertColour(Bitmap b, int frame)
        {
            Color c = b.GetPixel(b.Width / 2, b.Height / 2), e = Color.FromArgb(255 - frame * 6, 128, frame * 6);
            Assert.True(Math.Abs(c.R - e.R) < 16 && Math.Abs(c.G - e.G) < 16 && Math.Abs(c.B - e.B) < 16, c + " is not frame " + frame);
        }

        [Fact]
        public void RowClick_ShowsTheCaptureFrameCentresTheStripAndMovesTheGraphCursor()
        {
            using (var t = new Started())
            {
                t.Load();
                // Row 2's capture is 21 and the capture window shows frame 20, one less; the strip
                // centres on it by starting five frames earlier at 15, so frame 20 sits in slot 5
                // at x 320.
                t.ClickCell(0, 2);
                Assert.Equal("20", TrackingMain.cap.Text);
                AssertColour((Bitmap)TrackingMain.cap.BackgroundImage, 20);
                Assert.Equal(15, Started.Get<HScrollBar>(t.Cam, "hScrollBar1").Value);
                Assert.Equal("  Frame 0015 - 0025", t.Cam.Text);
                AssertColour(((Bitmap)Started.Get<PictureBox>(t.Cam, "pictureBox1").Image).Clone(new Rectangle(5 * 64, 0, 64, 48), System.Drawing.Imaging.PixelFormat.Format24bppRgb), 20);
                ChartArea a = t.Graph.chart.ChartAreas[0];
                // The cursor sits on row 2's point: x 1.0 (half a unit per row) and y 357, the
                // row's Tag; the title adds the row number counted from 1.
                Assert.Equal(1.0, a.CursorX.Position);
                Assert.Equal(357.0, a.CursorY.Position);
                Assert.Equal("Graph Temp = 357℃ (3)", t.Graph.Text);
                // with the Graph or the Camera window closed, a row click still serves the other
                t.Graph.Close();
                var shown = TrackingMain.cap.BackgroundImage;
                t.ClickCell(0, 0);
                Assert.Equal("4", TrackingMain.cap.Text);
                Assert.Throws<ArgumentException>(() => shown.Width); // the frame shown before is released
                // button1 opens the Graph window again, so the Camera window can be closed next
                // while the graph stays.
                t.Click("button1");
                t.Cam.Close();
                t.ClickCell(0, 4);
                // Row 4: Tag 366 and row number 5.
                Assert.Equal("Graph Temp = 366℃ (5)", t.Graph.Text);
            }
        }

        [Fact]
        public void CameraStrip_ScrollsAndAClickOnAFrameSelectsItsRowOrTheNearestEarlier()
        {
            using (var t = new Started())
            {
                t.Load();
                var strip = Started.Get<PictureBox>(t.Cam, "pictureBox1");
                var shown = strip.Image;
                // ThumbPosition to 3 moves the strip to frames 3 to 13.
                Started.Raise(Started.Get<HScrollBar>(t.Cam, "hScrollBar1"), "OnScroll", new ScrollEventArgs(ScrollEventType.ThumbPosition, 3));
                Assert.Equal("  Frame 0003 - 0013", t.Cam.Text);
                Assert.Throws<ArgumentException>(() => shown.Width); // the strip shown before is released
                // w is one frame's width in the eleven-frame strip, so x = k*w+1 hits slot k,
                // which is frame 3+k.
                int w = strip.Width / 11;
                Started.Raise(strip, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 7 * w + 1, 5, 0)); // frame 10: after row 2's
                // Frame 10 matches capture 11, which no row has; the nearest earlier capture is 9,
                // row 1.
                Assert.Equal(1, t.Grid.SelectedRows[0].Index);
                Started.Raise(strip, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 1 * w + 1, 5, 0)); // frame 4: row 1's capture
                // Frame 4 matches capture 5 exactly, row 0's.
                Assert.Equal(0, t.Grid.SelectedRows[0].Index);
            }
        }

        [Fact]
        public void Graph_TemperaturesOverTimeAndTheZoneOfTheCombo()
        {
            using (var t = new Started())
            {
                t.Load();
                var chart = t.Graph.chart;
                // X steps by 0.5 per row, and Y takes each row's Tag, including row 1's 349 from
                // its feed line.
                Assert.Equal(new[] { 0, 0.5, 1, 1.5, 2 }, chart.Series[0].Points.Select(p => p.XValue));
                Assert.Equal(new[] { 348.0, 349, 357, 365, 366 }, chart.Series[0].Points.Select(p => p.YValues[0]));
                Assert.Equal(2.0, chart.ChartAreas[0].AxisX.Maximum);
                Assert.Equal(30.0, chart.ChartAreas[0].AxisX.ScaleView.Size);
                t.ClickCell(0, 2);
                var zone = Started.Get<ComboBox>(t.Main, "comboBox_Temp");
                // Index 2 is the "10" zone; with row 2 (357) selected, the axis spans 357 − 10 to
                // 357 + 10.
                zone.SelectedIndex = 2;
                Assert.Equal(347.0, chart.ChartAreas[0].AxisY.Minimum);
                Assert.Equal(367.0, chart.ChartAreas[0].AxisY.Maximum);
                // "ALL" sets both limits back to NaN, which lets the chart scale the axis itself.
                zone.SelectedIndex = 0;
                Assert.True(double.IsNaN(chart.ChartAreas[0].AxisY.Minimum) && double.IsNaN(chart.ChartAreas[0].AxisY.Maximum));
            }
        }

        [Fact]
        public void Cap_ACellClickToggles_Button5MarksRowsWithEndPositionAndPoint()
        {
            using (var t = new Started())
            {
                t.Load();
                // Column 14 is CAP; each click on it toggles between a check mark and an empty
                // text.
                t.ClickCell(14, 3);
                Assert.Equal("✔", t.Grid["CAP", 3].Value);
                t.ClickCell(14, 3);
                Assert.Equal("", t.Grid["CAP", 3].Value);
                t.Click("button5");
                // Rows 0 and 2 have a second position group; row 3's is empty and rows 1 and 4 are
                // feed lines, so only 0 and 2 are marked.
                Assert.Equal(new[] { "✔", "", "✔", "", "" }, t.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["CAP"].Value));
                // A second click on button5 clears every mark.
                t.Click("button5");
                Assert.All(t.Grid.Rows.Cast<DataGridViewRow>(), r => Assert.Equal("", r.Cells["CAP"].Value));
            }
        }

        /// <summary>Answers the save dialog with the file name typed (or the one it offers); the workbook saved, or null.</summary>
        static XLWorkbook Export(Started t, Action start, string name = "")
        {
            // The export saves under this name by default; deleting it first keeps a file from an
            // earlier export from passing the check.
            string file = Path.Combine(t.Tracking, "PROG01.xlsx");
            File.Delete(file);
            bool? otherThread = null; // whether the save dialog belongs to a thread other than the UI's
            var xdotool = new ProcessStartInfo("xdotool", "search --sync --onlyvisible --name \"^Save As\" sleep 0.5 type --window %1 --args 1 \"" + name + "\" key --window %1 Return") { UseShellExecute = false }; // the half second lets the watch see the dialog
            var answer = Process.Start(xdotool);
            var watch = new System.Windows.Forms.Timer { Interval = 100 };
            // The timer runs on the UI thread while the save dialog is up, so InvokeRequired shows
            // whether the dialog was created on another thread.
            watch.Tick += (s, e) =>
            {
                var d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
                if (d != null) otherThread = d.InvokeRequired;
                if (answer.HasExited && answer.ExitCode != 0) answer = Process.Start(xdotool); // its search fails when a window closes under it
            };
            watch.Start();
            start();
            // ex is the list's export thread; the loop waits up to 600 × 100 ms, a minute, for it
            // to end.
            var ex = Started.Get<Thread>(t.List, "ex");
            for (int i = 0; i < 600 && ex.IsAlive; i++) Started.Pump(100);
            // Gives xdotool five more seconds, then kills it so no search process is left running.
            if (!answer.WaitForExit(5000)) answer.Kill();
            watch.Dispose();
            Assert.False(ex.IsAlive);
            // Fails both when the dialog ran on another thread and when it was never seen (null).
            Assert.Equal(false, otherThread);
            return File.Exists(file) ? new XLWorkbook(file) : null;
        }

        [Fact]
        public void Export_MarkedRowsOneSheetEach_NoneMarkedTheWholeTable()
        {
            using (var t = new Started())
            {
                t.Load();
                // Only row 0 is marked, so the workbook has one sheet.
                t.ClickCell(14, 0);
                using (var wb = Export(t, () => t.Click("button6")))
                {
                    var s = wb.Worksheets.Single();
                    Assert.Equal("0001", s.Name);
                    Assert.Equal(new[] { "0002", "0003", "0004", "0005", "0006" }, s.Pictures.Select(p => p.Name));
                    Assert.Equal("PROG01", s.Cell("E16").GetString());
                    Assert.Equal("2026/01/01 10:00:00.5", s.Cell("E17").GetString());
                    Assert.Equal("POINT =    1/   3       Program Step =    1", s.Cell("E18").GetString());
                    // The shown temperature with the row's Tag in parentheses.
                    Assert.Equal("350(348) ℃", s.Cell("E19").GetString());
                    Assert.Equal("1F = 1.5mm, 2.0mm/s,1B = 0.5mm, 1.0mm/s,1H = 0.3sec", s.Cell("E20").GetString());
                    // The first position group of row 0, in the format of the list's columns.
                    Assert.Equal("X =   10.000mm, Y =   20.000mm, Z =    3.000mm, θ =   45.000°", s.Cell("E23").GetString());
                    Assert.Equal("End Position", s.Cell("B24").GetString());
                }
                t.ClickCell(14, 0);
                // A click on the CAP header with no row marked exports the whole table to a single
                // sheet.
                using (var wb = Export(t, () => Started.Raise(t.Grid, "OnColumnHeaderMouseClick",
                    new DataGridViewCellMouseEventArgs(14, -1, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)))))
                {
                    var s = wb.Worksheets.Single();
                    Assert.Equal("0001", s.Name);
                    Assert.Equal("Start Position (mm)", s.Cell("D1").GetString());
                    Assert.Equal("Date", s.Cell("A2").GetString());
                    Assert.Equal(new[] { "2026/01/01 10:00:00.5", "2026/01/01 10:00:01.0", "2026/01/01 10:00:03.0", "2026/01/01 10:00:05.0", "2026/01/01 10:00:06.0" },
                        Enumerable.Range(3, 5).Select(r => s.Cell(r, 1).GetString()));
                    // Row 7 holds the fifth list row, and column 13 holds its SM value.
                    Assert.Equal("-1.5  ", s.Cell(7, 13).GetString());
                }
                // a file that can't be written: told, and TraceView goes on
                var titles = Started.Answer("OK");
                // The file under /proc cannot be created, so Export finds none and returns null
                // after the dialog.
                Assert.Null(Export(t, () => t.Click("button6"), "/proc/PROG01.xlsx"));
                Assert.Equal(new[] { "CAUTION" }, titles);
                // the Camera window closed: the sheet without the frames
                t.Cam.Close();
                // Marks row 0 again, since the click before the header export had cleared it.
                t.ClickCell(14, 0);
                using (var wb = Export(t, () => t.Click("button6")))
                {
                    var s = wb.Worksheets.Single();
                    Assert.Empty(s.Pictures);
                    Assert.Equal("PROG01", s.Cell("E16").GetString());
                }
            }
        }

        [Fact]
        public void Language_ComboSwitchesButtonsListHeadersAndLanguageNames()
        {
            using (var t = new Started("1041"))
            {
                t.Load();
                // Started with Lang 1041, so the buttons carry Japanese texts and the language
                // names are listed in Japanese.
                Assert.Equal("開く", Started.Get<Button>(t.Main, "button4").Text);
                Assert.Equal("トラックリスト", Started.Get<Button>(t.Main, "button2").Text);
                var lang = Started.Get<ComboBox>(t.Main, "comboBox_Lang");
                Assert.Equal("英語", lang.Items[1]);
                lang.SelectedIndex = 1;
                Started.Pump();
                // Index 1 selects LCID 1033, and the button texts, language names and grid headers
                // switch with it.
                Assert.Equal(1033, TrackingMain.LCID);
                Assert.Equal("Open", Started.Get<Button>(t.Main, "button4").Text);
                Assert.Equal("Track List", Started.Get<Button>(t.Main, "button2").Text);
                Assert.Equal("English", lang.Items[1]);
                Assert.Equal("Date", t.Grid.Columns["DATE"].HeaderText);
                Assert.Equal("Step", t.Grid.Columns["STEP"].HeaderText);
                lang.SelectedIndex = 6; // pt-BR
                Started.Pump();
                // For the culture at index 6, Period becomes the comma.
                Assert.Equal(",", TrackingMain.Period);
            }
        }

        [Fact]
        public void Settings_WrittenAtExitAndReadAtTheNextStart()
        {
            using (var t = new Started())
            {
                t.Load();
                Assert.Equal(t.List.Size, t.List.MaximumSize); // move, False: fixed
                Started.Get<ComboBox>(t.Main, "comboBox_Temp").SelectedIndex = 2;
                Started.Get<ComboBox>(t.Main, "comboBox_Lang").SelectedIndex = 0;
                // The path line then contains the other keys' names, which the reads after the
                // restart must not take for their own entries.
                TrackingMain.Tracking = Path.Combine(t.Dir, "Lang move tempZone"); // a folder named with the keys
                // The exit handler is invoked directly with sender and event args; it is the step
                // that writes the ini.
                Started.Raise(t.Main, "Application_ApplicationExit", t.Main, EventArgs.Empty);
                var ini = File.ReadAllLines("TraceView.ini");
                foreach (var f in new[] { Tuple.Create("main", (Form)t.Main), Tuple.Create("track", (Form)t.List),
                    Tuple.Create("camera", (Form)t.Cam), Tuple.Create("graph", (Form)t.Graph), Tuple.Create("cap", TrackingMain.cap) })
                    Assert.Contains(string.Format("{0},{1},{2},{3},{4}", f.Item1, f.Item2.Left, f.Item2.Top, f.Item2.Width, f.Item2.Height), ini);
                Assert.Contains("path," + TrackingMain.Tracking, ini);
                // The combo's index 0 is stored as 1041.
                Assert.Contains("Lang, 1041", ini);
                Assert.Contains("move, False", ini);
                Assert.Contains("tempZone, 2", ini);
                // The form is disposed before the ini is edited, so the restart reads the edited
                // file.
                t.Main.Dispose();
                File.WriteAllLines("TraceView.ini", ini.Select(l => l.StartsWith("move") ? "move, True" : l.StartsWith("graph") ? "graph,10,640,500,250" : l));
                t.Start();
                Assert.Equal(1041, TrackingMain.LCID);
                Assert.Equal(2, Started.Get<ComboBox>(t.Main, "comboBox_Temp").SelectedIndex);
                Assert.Equal(new Rectangle(10, 640, 500, 250), Place(t.Graph));
                Assert.True(TrackingMain.form_move);
                // With move True no maximum size is set, so the windows can be resized.
                Assert.Equal(Size.Empty, t.Graph.MaximumSize);
            }
        }

        [Fact]
        public void Buttons2_3_1_RebuildTheWindowsOfTheOpenFolder()
        {
            using (var t = new Started())
            {
                t.Load();
                // The old windows are kept so the test can check that they were disposed.
                Form list = t.List, cam = t.Cam, graph = t.Graph;
                var strip = Started.Get<PictureBox>(t.Cam, "pictureBox1").Image;
                t.Click("button2");
                t.Click("button3");
                t.Click("button1");
                Assert.True(list.IsDisposed && cam.IsDisposed && graph.IsDisposed);
                Assert.Equal(5, t.Grid.Rows.Count);
                Assert.Equal("  Frame 0000 - 0010", t.Cam.Text);
                Assert.Equal(5, t.Graph.chart.Series[0].Points.Count);
                // the old Camera window's video is closed: only the new one's reader and capture hold it
                var fds = Process.Start(new ProcessStartInfo("ls", "-l /proc/" + Process.GetCurrentProcess().Id + "/fd") { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.Equal(2, fds.StandardOutput.ReadToEnd().Split('\n').Count(l => l.EndsWith(Path.Combine(t.Tracking, "video.mp4"))));
                Assert.Throws<ArgumentException>(() => strip.Width); // and its strip is released
                // an .mpg video: the frames the old Camera window read ahead are released, all but the one the Capture window shows
                t.Video("video.mpg", OpenCvSharp.FourCC.PIM1, 25);
                // The extension tells the Camera window to open the new .mpg file.
                TrackingMain.ext = (int)TrackingMain.EXT.MPG;
                t.Click("button3");
                // Row 2 makes frame 20 the one the Capture window shows.
                t.ClickCell(0, 2);
                // A copy of the Camera window's frame list, taken before button3 replaces that
                // window.
                var frames = Started.Get<System.Collections.Generic.IList<Bitmap>>(t.Cam, "BMP").ToList();
                t.Click("button3");
                // Frame 10 is released, while frame 20, still on the Capture window, keeps its
                // width of 64.
                Assert.Throws<ArgumentException>(() => frames[10].Width);
                Assert.Equal(64, frames[20].Width);
            }
        }

        [Fact]
        public void Button7_StartsTraceViewExeOfTheCurrentFolder()
        {
            using (var t = new Started())
            {
                // A shell script under the executable's name that records the directory it starts
                // in.
                File.WriteAllText("TraceView.exe", "#!/bin/sh\npwd > started.txt\n");
                Process.Start("chmod", "+x TraceView.exe").WaitForExit();
                t.Click("button7");
                // Waits up to 50 × 100 ms for the script to write its file.
                for (int i = 0; i < 50 && !File.Exists("started.txt"); i++) Thread.Sleep(100);
                Assert.Equal(t.Dir, File.ReadAllText("started.txt").Trim());
            }
        }
    }
}
