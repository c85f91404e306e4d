// Stand-in for Task Builder, the product's editor of a task's steps, which is not here. It shows the
// task's name and AML, reads new steps typed at its console, saves them where the wizard reads them
// and tells the wizard with window messages, so it runs on Windows only.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace TaskBuilder
{
	internal static class Program
	{
		// Asks the wizard to read params.txt
		private const int WM_USER_VALIDATE_PARAMS = 1329;
		// Asks the wizard to purge the temporary folder
		private const int WM_USER_PURGE_TEMP_FILE = 1340;

		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		private static extern ushort GlobalAddAtom(string name);

		[DllImport("kernel32.dll")]
		private static extern ushort GlobalDeleteAtom(ushort atom);

		[DllImport("user32.dll")]
		private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

		// Arguments, as the console passes them: AML, task ID, name, temporary AML file, params folder,
		// wizard handle, callback, agent properties file, handle, no clipboard
		private static void Main(string[] args)
		{
			string tempAMLPath = args[3];
			string paramsFolder = args[4];
			IntPtr wizard = new IntPtr(long.Parse(args[5]));
			Console.WriteLine("Task Builder: " + args[2]);
			Console.WriteLine("Steps (AML):" + Environment.NewLine + args[0]);

			string ownFile = "TaskBuilder" + Process.GetCurrentProcess().Id + ".rf";
			string aml;
			while ((aml = ReadSteps()).Length > 0)
			{
				File.WriteAllText(tempAMLPath, aml);
				File.WriteAllLines(Path.Combine(paramsFolder, "params.txt"), new[] { tempAMLPath }.Concat(args.Skip(1).Take(8)).Concat(new[] { ownFile }));
				bool connected = Send(wizard, WM_USER_VALIDATE_PARAMS, paramsFolder) == 0;
				Console.WriteLine(connected ? "Saved." : "Saved, but the console has lost its connection.");
			}
			Send(wizard, WM_USER_PURGE_TEMP_FILE, paramsFolder);
		}

		private static string ReadSteps()
		{
			Console.WriteLine("Type the new steps (AML) and end them with an empty line; an empty line alone closes Task Builder.");
			StringBuilder steps = new StringBuilder();
			string line;
			while (!string.IsNullOrEmpty(line = Console.ReadLine()))
				steps.AppendLine(line);
			return steps.ToString();
		}

		// Sends the message with a global atom holding the folder and '|'; lParam lets the whole name be read
		private static int Send(IntPtr wizard, int message, string folder)
		{
			string text = folder + "|";
			ushort atom = GlobalAddAtom(text);
			int result = (int)SendMessage(wizard, message, new IntPtr(atom), new IntPtr(text.Length + 1));
			GlobalDeleteAtom(atom);
			return result;
		}
	}
}
