namespace AutoMate.Resources.SMC.WorkflowWizard
{
	/// <summary>
	/// Strings of the workflow wizard
	/// </summary>
	public static class R
	{
		public const string MainWindowTitle = "Workflow Wizard";
		public const string WizardClosePrompt = "The new workflow has not been finished. Do you want to close the wizard and lose it?";
	}
}
