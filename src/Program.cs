/*
 * Entry point that enables visual styles and runs the message loop with the login window as the
 * main form. It uses debug mode when any argument exactly equals "debug".
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイント（引数 debug でデバッグモード）
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LoginForm(args.Contains("debug")));
        }
    }
}
