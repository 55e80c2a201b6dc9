/*
 * Starts the editor: installs exception handlers, initializes settings and language, shows the
 * splash screen, creates the main form, opens a file passed as the first argument, then runs the
 * message loop. Errors from UI threads and from the app domain both open an UnknownExceptionDialog
 * owned by the first form in Application.OpenForms, or by none.
 */
using System;
using System.Windows.Forms;

using bradeto.Lib.Classes.Properties;

namespace bradeto.app.chem.editor
{
	public class Program
	{
		
		public static void InitGlobalExceptionHandler()
		{
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(OnThreadException);
			// This must run before any window exists, since Windows Forms rejects the mode change
			// afterwards; that is why Main installs the handlers first.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
		}
		

		[STAThread]
		public static void Main(string[] args)
		{	
			InitGlobalExceptionHandler();

			Application.EnableVisualStyles();
			MainForm.InitSettingsAndLanguage(/*checkAccordDraw*/ false);
			MainForm.ShowSplashScreen();
			MainForm mainForm = new MainForm();
			if(args.Length > 0) {
				string file = args[0];
				file = file.Trim(new char[]{'"', '\''});
				file = file.Trim();
				mainForm.OpenFileInternal(file);
			}
			Application.Run(mainForm);
		}
		
		private static void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			ShowException(e.Exception);
		}
		private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			ShowException((Exception)e.ExceptionObject);
		}
		private static void ShowException(Exception exception)
		{
			Form activeForm = null;
			// find active Form
			if(Application.OpenForms.Count > 0) {
				activeForm = Application.OpenForms[0];
			}
			// create dialog, set owner
			UnknownExceptionDialog dialog = new UnknownExceptionDialog(exception);
			dialog.Owner = activeForm;
			// show dialog
			dialog.ShowDialog();
		}
		
	}
}
