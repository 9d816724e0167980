using System;
using System.Windows.Forms;

namespace AutoBackupProcess
{
    internal static class Program
    {
        /// <param name="args"> first param : full path for the ftm file. second param : where to output the resulting backup ,or empty for default) . third param : silent mode (sends no error message boxes , bool/boolean)</param>
		[STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            string sSourceFile = null;
            string sOutputFile = null;

            //   arg[0] : arg fullpath (ftm file)
            //   arg[1] : outputfile, or empty/null
            //   arg[2] : if true, then don't display any errors

            if (args != null && (args.Length == 1 || args.Length == 2 || args.Length == 3))
            {
                sSourceFile = args[0].Trim();

                if (args.Length >= 2)
                {
                    // An empty second argument still means the default name beside the source,
                    // since Run tests for null or empty.
                    sOutputFile = args[1].Trim();
                }

                MainForm dlgMain;

                if (args.Length == 3)
                {
                    // Convert.ToBoolean accepts only "True" or "False", ignoring case; any other
                    // text throws FormatException before the form is created.
                    bool bSilentMode = Convert.ToBoolean(args[2].Trim());
                    dlgMain = new MainForm(sSourceFile, sOutputFile, bSilentMode);

                }
                else
                {
                    dlgMain = new MainForm(sSourceFile, sOutputFile);
                }


                Application.Run(dlgMain);
            }
            else
            {
                Application.Exit();
            }


        }
    }

}
