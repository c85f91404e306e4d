// Stand-in for the management console's operation manager and its server, which are not here: the
// desktop preferences and the server's properties are held in memory, the signed-in user is the
// machine's current user, and Task Builder is the stand-in in stubs/TaskBuilder.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AutoMate.Constructs.v11;

namespace AutoMate.SMC.GUI
{
	public class OperationManager : IOperationManager
	{
		private readonly ServerPropertiesConstruct m_ServerProperties = new ServerPropertiesConstruct { DefaultHolidays = RegionInfo.CurrentRegion.EnglishName };

		public DesktopUserPrefs DesktopUserPrefs { get; } = new DesktopUserPrefs { UseWizard = true, WizardWidth = 720, WizardHeight = 540 };
		public ObjectConstruct CurrentConstruct { get; set; }
		public AutomationObjectInfoConstruct CurrentConstructInfo { get; set; }
		// The console is connected to its server, held in memory here, from its start
		public Connection CurrentConnection { get; } = new Connection { Connected = true };

		public void FetchConstruct(ConstructType type, string id)
		{
			if (type == ConstructType.ServerProperties)
				CurrentConstruct = m_ServerProperties;
		}

		public void FetchConstructProperties(ConstructType type, string id, object val1, object val2, string parentID, ObjectConstruct construct)
		{
			if (type == ConstructType.AgentProperties)
				CurrentConstruct = new AgentPropertiesConstruct { ID = id, ParentID = parentID, Name = Environment.MachineName };
		}

		public void AddCredentials(AgentPropertiesConstruct properties)
		{
			properties.UserName = Environment.UserName;
			properties.Domain = Environment.UserDomainName;
		}

		public int OpenTaskBuilderPart2(string amlPath, string taskID, string name, string tempAMLPath, string paramsFile, string wwHandle, string callback, string agentPropertiesSerial, string handle, bool noClipboard)
		{
			string[] arguments = { amlPath, taskID, name, tempAMLPath, paramsFile, wwHandle, callback, agentPropertiesSerial, handle, noClipboard.ToString() };
			string taskBuilder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TaskBuilder.exe");
			return Process.Start(taskBuilder, string.Join(" ", arguments.Select(Quote))).Id;
		}

		// Quotes an argument as Windows splits a command line: backslashes before a quote or at the end double
		private static string Quote(string argument)
		{
			argument = Regex.Replace(argument ?? string.Empty, @"(\\*)""", @"$1$1\""");
			return "\"" + Regex.Replace(argument, @"(\\+)$", "$1$1") + "\"";
		}
	}
}
