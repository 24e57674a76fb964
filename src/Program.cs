/*
 * Runs the TrackingMain window as the application's message loop, after setting process-wide
 * options that must precede any window.
 */
using System;
using System.Windows.Forms;

namespace TrackingView
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // MonoのWinFormsがGTK2を読み込むと、OpenCVのGTK3と同じプロセスで衝突して終了するので、KDEの配色を使わせる
            Environment.SetEnvironmentVariable("DESKTOP_SESSION", "KDE");
            // This must run before any control is created, otherwise WinForms throws.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new TrackingMain());
        }
    }
}
