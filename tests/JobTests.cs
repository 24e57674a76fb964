using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TrackingView;
using Xunit;

namespace TraceView.Tests
{
    public class JobTests
    {
        static Rectangle Place(Form f) { return new Rectangle(f.Location, f.Size); }

        [Fact]
        public void Start_OpensMaximisedMdiWindowWithItsFourWindowsWhereTheIniPlacesThem()
        {
            using (var t = new Started())
            {
                Assert.Equal("TraceView (Ver 1.00)", t.Main.Text);
                Assert.True(t.Main.IsMdiContainer);
                Assert.Equal("Open Folder", Started.Get<Button>(t.Main, "button4").Text);
                Assert.Equal(new Rectangle(0, 60, 1240, 400), Place(t.List));
                Assert.Equal(new Rectangle(0, 460, 1240, 170), Place(t.Cam));
                Assert.Equal(new Rectangle(0, 630, 620, 300), Place(t.Graph));
                Assert.Equal(new Rectangle(620, 630, 620, 300), Place(TrackingMain.cap));
                Assert.Equal(4, t.Main.MdiChildren.Length);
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
                Assert.Equal("2026/01/01 10:00:00.5", g["DATE", 0].Value);
                Assert.Equal("350", g["TEMP", 0].Value);
                Assert.Equal(348L, g["TEMP", 0].Tag);
                Assert.Equal("1", g["STEP", 0].Value);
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
                Assert.Equal(new[] { 5, 9, 21, 30, 35 }, t.List.capture);
            }
        }
    }
}
