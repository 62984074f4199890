using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ProjCp2112Form;

namespace ProjCp2112Form.Tests
{
    /// <summary>
    /// Puts a bus file in front of the stand-in and starts the main window on it.
    /// </summary>
    static class Bus
    {
        public static void Use(string lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, lines);
            Environment.SetEnvironmentVariable("CP2112_BUS", path);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Lets the timer run until the condition holds, five seconds at most.
        /// </summary>
        public static void Pump(Func<bool> condition)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.Elapsed < TimeSpan.FromSeconds(5))
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Shows the main window on the bus once the CP2112 is seen attached.
        /// </summary>
        public static Form1 Start(string lines)
        {
            Use(lines);
            Form1 main = new Form1();
            main.Show();
            Pump(() => Find<Button>(main, "button1").Enabled);
            return main;
        }

        /// <summary>
        /// Starts the main window and configures the CP2112 with its defaults.
        /// </summary>
        public static Form1 Configure(string lines)
        {
            Form1 main = Start(lines);
            Find<Button>(main, "button1").PerformClick();
            return main;
        }
    }
}
