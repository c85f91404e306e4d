// Stand-in for the product's utility library, with only the members the wizard calls.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace AutoMate.Utilities.v11
{
	public static class InfoManager
	{
		// The folder of the user's temporary files for the console and Task Builder
		public static string GetUsersTempPath()
		{
			return Path.Combine(Path.GetTempPath(), "WorkflowWizard");
		}
	}

	public static class StringManager
	{
		public static string GetUniqueTempDirectory()
		{
			return Path.Combine(InfoManager.GetUsersTempPath(), Guid.NewGuid().ToString("N"));
		}

		public static string GetUniqueFileName(string folder, string extension)
		{
			return Path.Combine(folder, Guid.NewGuid().ToString("N") + extension);
		}
	}

	public static class FileUtilities
	{
		public static void WriteAllText(string path, string contents) => File.WriteAllText(path, contents);
		public static string ReadAllText(string path) => File.ReadAllText(path);
		public static string[] ReadAllLines(string path) => File.ReadAllLines(path);
	}

	public static class PInvokeMethods
	{
		[DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
		public static extern uint GlobalGetAtomName(ushort nAtom, [Out] char[] lpBuffer, int nSize);
	}
}
