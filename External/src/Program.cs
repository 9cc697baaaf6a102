/*
 * Console entry point that hides its own console window and parses the launch argument. For action
 * compare it runs a Word comparison of the original and revised documents. Any exception is shown
 * in a message box.
 */
using External.Common;
using External.Office.Word;
using System;
using System.Runtime.InteropServices;

namespace External
{
    class Program
    {
        [DllImport("user32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        private static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(
           //Area to search with in the window (class level), if null search all area
           string lpClassName,
           //Title of the window the info required
           String lpWindowName);

        static void Main(string[] args)
        {
            try
            {
                Console.Title = "本地扩展程序";
                // The title set just above is the one searched for, so this finds the program's
                // own console; ShowWindow with 0 hides it.
                IntPtr hWnd = FindWindow("ConsoleWindowClass", "本地扩展程序");
                if (hWnd != System.IntPtr.Zero) ShowWindow(hWnd, 0);

                var param = new Params(args);
                // Only compare is handled; any other action ends the program without doing
                // anything.
                switch (param["action"])
                {
                    case "compare":
                        var wordCompare = new WordCompare();
                        wordCompare.Execute(param["original"], param["revised"]);
                        break;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
    }
}
