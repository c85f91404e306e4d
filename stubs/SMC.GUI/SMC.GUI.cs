// Stand-in for the management console's library (the host program that opens the wizard), with only
// the members the wizard calls.
using System.Windows.Media;
using AutoMate.Constructs.v11;
using AutoMate.Triggers;

namespace AutoMate.SMC.GUI
{
	public class DesktopUserPrefs
	{
		public bool UseWizard { get; set; }
		public bool LaunchWFD { get; set; }
		public double WizardWidth { get; set; }
		public double WizardHeight { get; set; }
	}

	public class Connection
	{
		public bool Connected { get; set; }
	}

	// The console's part that the wizard works through; OperationManager implements it
	public interface IOperationManager
	{
		DesktopUserPrefs DesktopUserPrefs { get; }
		ObjectConstruct CurrentConstruct { get; set; }
		AutomationObjectInfoConstruct CurrentConstructInfo { get; set; }
		Connection CurrentConnection { get; }
		// Puts the construct in CurrentConstruct
		void FetchConstruct(ConstructType type, string id);
		// Puts the properties of the object id in CurrentConstruct
		void FetchConstructProperties(ConstructType type, string id, object val1, object val2, string parentID, ObjectConstruct construct);
		// Writes the signed-in user into the properties
		void AddCredentials(AgentPropertiesConstruct properties);
		// Starts Task Builder and returns its process id
		int OpenTaskBuilderPart2(string amlPath, string taskID, string name, string tempAMLPath, string paramsFile, string wwHandle, string callback, string agentPropertiesSerial, string handle, bool noClipboard);
	}

	public class TriggerGUIConstruct
	{
		public TriggerGUIConstruct(Trigger trigger)
		{
			TriggerObject = trigger;
		}

		public Trigger TriggerObject { get; }

		// A blank placeholder for the trigger's vector icon, which the console draws
		public Brush VectorDrawingBrush => Brushes.Transparent;

		// The console decides it from the signed-in user's rights, which are not rebuilt here
		public bool IsAllowed => true;
	}

	public static class HelpTopics
	{
		public const string Workflows_Trigger = "Workflows_Trigger";
		public const string Wizard_Overview = "Wizard_Overview";
	}

	// The console's help viewer is not rebuilt: this names the topic it would open
	public static class HelpManager
	{
		public static void OpenTopic(string topic)
		{
			System.Windows.MessageBox.Show("Help topic: " + topic, "Help");
		}
	}
}
