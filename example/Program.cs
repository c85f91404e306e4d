// Plays the management console's part: opens the workflow wizard and prints the workflow it makes.
using System;
using System.Linq;
using AutoMate.Constructs.v11;
using AutoMate.SMC.GUI;
using AutoMate.Triggers;
using AutoMate.Triggers.Stock.UI;
using AutoMate.WorkflowWizard;

namespace Example
{
	internal static class Program
	{
		/// <summary>
		/// WPF windows must be created on a single-threaded apartment thread; without this
		/// attribute, constructing the wizard window throws.
		/// </summary>
		[STAThread]
		private static void Main()
		{
			System.Windows.Application application = new System.Windows.Application();
			OperationManager manager = new OperationManager();
			// The console's folder that gets the new workflow
			string parentID = new WorkFlowConstruct().ID;
			WorkflowWizardWindow wizard = new WorkflowWizardWindow(parentID, "New Workflow", manager);
			// ShowDialog returns a nullable bool, and only true, a finished wizard, goes on to
			// printing; false or null ends the program.
			if (wizard.ShowDialog() != true)
				return;

			Console.WriteLine("Workflow: " + wizard.Workflow.Name);
			Console.WriteLine("Task AML: " + wizard.Task.AML);
			TaskPropertiesConstruct logon = wizard.Task.TaskProperties;
			Console.WriteLine("Logon: " + (logon == null || logon.UseDefaultLogon ? "default" : logon.Domain + "\\" + logon.UserName));
			foreach (TriggerConstruct condition in wizard.Conditions)
			{
				// First throws if no loaded trigger has a Label equal to the condition's
				// TriggerType.
				Trigger trigger = TriggerUISingleton.Instance.GetLoadedTriggers().First(t => t.Label == condition.TriggerType);
				// The binder is rebuilt from the settings saved in the construct, so the
				// description shows what the wizard saved.
				string description = trigger.GetDetails(TriggerUISingleton.Instance.CreateAndInitializeBinder(condition));
				Console.WriteLine("Condition: " + condition.Name + ": " + description);
			}
		}
	}
}
