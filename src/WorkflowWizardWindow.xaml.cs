using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Xml.XPath;

using AutoMate.Constructs.v11;
using AutoMate.Utilities.v11;
using AutoMate.Triggers;
using AutoMate.Triggers.UI;
using AutoMate.Triggers.Stock.UI;
using AutoMate.Triggers.Stock.UI.Editors;

// ActiproSoftware.Windows was referenced for CancelRoutedEventArgs
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Controls.Wizard;
using AutoMate.SMC.GUI;

namespace AutoMate.WorkflowWizard
{
	/// <summary>
	/// Interaction logic for WorkflowWizardWindow.xaml
	/// </summary>
	public partial class WorkflowWizardWindow
	{
		// Message sent by TaskBuilder to have its parameters validated
		private const int WM_USER_VALIDATE_PARAMS = 1329;
		// Message sent by TaskBuilder to have its temp files purged
		private const int WM_USER_PURGE_TEMP_FILE = 1340;

		// Encapsulates the new workflow
		private WorkFlowConstruct m_WorkflowConstruct;
		// Implements UI to edit trigger settings
		private ITriggerEditPane m_CurrentTriggerEditPane;
		// View model holding current trigger settings
		private TriggerViewModel m_CurrentTriggerViewModel;
		// Collection of TriggerViewModels the user has added
		private ObservableCollection<TriggerViewModel> m_AddedTriggers = new ObservableCollection<TriggerViewModel>();
		// List of files that have TaskBuilder 'locks'
		private List<string> m_LockedTempAMLFileNames = new List<string>();
		// ID of the started TaskBuilder process
		private int m_TaskBuilderProcessID;
		// TaskConstruct of the new workflow
		private TaskConstruct m_TaskConstruct;
		// gets the AML modified by TaskBuilder
		// Private set as only the WF Wizard should be setting AML
		// Other code can access the finished task AML via the Task property
		public string AML
		{
			get { return m_AML; }
			private set
			{
				m_AML = value;
				// Keeps the task's AML in step with the AML TaskBuilder last returned.
				if (m_TaskConstruct != null)
				{
					m_TaskConstruct.AML = value;
				}
			}
		}
		// Workflow defined in the WW
		public WorkFlowConstruct Workflow => m_WorkflowConstruct;
		// Task defined in the WW
		public TaskConstruct Task => m_TaskConstruct;
		// Handle to the WW
		private IntPtr m_WizardHandle;
		// string holding modified AML from TaskBuilder
		private string m_AML = string.Empty;
		// Reference to SMC
		private IOperationManager m_OperationManager;
		// Should the wizard ask for confirmation to close
		private bool m_ShowClosingPrompt = false;
		// Starting name passed into the wizard, to compare to changes
		private string m_StartingName;
		// Adjustment for window top when we show/hide it
		private double m_Top;
		// The number of triggers defined in this WW session
		public int TriggerCount => m_AddedTriggers.Count;
		// IEnumerable containing a TriggerConstruct for each new Condition
		public IEnumerable<TriggerConstruct> Conditions => m_AddedTriggers.Select(t => t.Construct);
		// constructor
		public WorkflowWizardWindow(string parentID, string workflowName, IOperationManager operationManager)
		{
			InitializeComponent();

			// Workflow must be created first, don't create in variable declaration
			m_WorkflowConstruct = new WorkFlowConstruct();
			// ParentID must be set before any trigger view model is created, since each one copies
			// it.
			m_WorkflowConstruct.ParentID = parentID;

			m_OperationManager = operationManager;

			// Both lists share one collection, so adding or removing a trigger updates both pages.
			listAddedTriggers.ItemsSource = m_AddedTriggers;
			listTriggerSummary.ItemsSource = m_AddedTriggers;

			BuildTriggerList();
			chkLaunchWFD.IsChecked = m_OperationManager.DesktopUserPrefs.LaunchWFD;

			// Set Starting workflow name, select text, and set keyboard focus to txtName
			m_StartingName = workflowName;
			txtName.Text = workflowName;
			txtName.SelectAll();
			txtName.Focus();

			// Create a new TaskConstruct, set it to the SMC's current construct
			m_TaskConstruct = new TaskConstruct();
			// CurrentConstruct is cleared so the first visit to the logon page calls BindData.
			// That page skips binding once CurrentConstruct is a TaskPropertiesConstruct.
			m_OperationManager.CurrentConstruct = null;
			m_OperationManager.CurrentConstructInfo = new AutomationObjectInfoConstruct() { ID = m_TaskConstruct.ID, Type = ConstructType.Task, ParentID = m_TaskConstruct.ParentID };
			logonUC.WizardMode();
			logonUC.OperationManager = m_OperationManager;

			chkOptOut.IsChecked = !m_OperationManager.DesktopUserPrefs.UseWizard;

			// Add F1 gesture for Help
			WizardCommands.Help.InputGestures.Add(new KeyGesture(Key.F1));
			
			// Set window size based on stored preferences
			Width = m_OperationManager.DesktopUserPrefs.WizardWidth;
			Height = m_OperationManager.DesktopUserPrefs.WizardHeight;

		}

		/// <summary>
		/// Populate the trigger list on the first page
		/// </summary>
		private void BuildTriggerList()
		{
			listTriggers.Items.Clear();
			foreach(AutoMate.Triggers.Trigger trigger in TriggerUISingleton.Instance.GetLoadedTriggers())
			{
				listTriggers.Items.Add(new TriggerGUIConstruct(trigger));
			}
		}

		/// <summary>
		/// System to recursively find a unique name for the trigger by appending number increments in parentheses
		/// </summary>
		private string GetUniqueTriggerName(string original, string candidate, int number)
		{
			// Check if there is a name conflict
			foreach (TriggerViewModel triggerItem in m_AddedTriggers)
			{
				// Convert to lower before comparing, as trigger names are case insensitive
				if (triggerItem.Name.ToLower() == candidate.ToLower())
				{
					// A name conflict exists, try again with incremented number
					return GetUniqueTriggerName(original, original + " (" + number + ")", number + 1);
				}
			}

			// No conflict found, return the candidate name
			return candidate;
		}

		/// <summary>
		/// Finds a unique name for the trigger, starting with the original name
		/// </summary>
		private string GetUniqueTriggerName(string original)
		{
			return GetUniqueTriggerName(original, original, 1);
		}

		/// <summary>
		/// Creates a new TriggerViewModel based on the passed TriggerGUIConstruct
		/// </summary>
		private TriggerViewModel CreateNewTriggerViewModel(TriggerGUIConstruct trigger)
		{
			return new TriggerViewModel(trigger, m_WorkflowConstruct.ParentID, GetUniqueTriggerName(trigger.TriggerObject.Label + " Condition"));
		}

		/// <summary>
		/// Produces a preselected holiday listing from the server preference for holiday countries
		/// </summary>
		private string PopulateHolidayCountries()
		{
			// Save the current construct, Calendar needs the BASE server pref value on a certain pref retrieval
			ObjectConstruct cachedConstruct = m_OperationManager.CurrentConstruct;
			m_OperationManager.CurrentConstruct = null;
			m_OperationManager.FetchConstruct(ConstructType.ServerProperties, null);
			ServerPropertiesConstruct serverProperties = m_OperationManager.CurrentConstruct as ServerPropertiesConstruct;
			string retVal;
			if (serverProperties != null && !string.IsNullOrEmpty(serverProperties.DefaultHolidays))
				retVal = serverProperties.DefaultHolidays;
			else
				retVal = string.Empty;
			m_OperationManager.CurrentConstruct = cachedConstruct;
			return retVal;
		}

		void SetWorkflowName(string name)
		{
			m_WorkflowConstruct.Name = name;
			m_TaskConstruct.Name = name;
			txtFinalName.Text = name;
		}

		void ClearNameError()
		{
			// Clear any error states
			nameErrorBorder.BorderThickness = new Thickness(0);
			// Undoes the error styling set by pageName_Unselecting: border 0 and text box 1,
			// versus 2 and 0.
			txtName.BorderThickness = new Thickness(1);
			nameErrorPopup.IsOpen = false;
		}

		/// <summary>
		/// Each launch gets a fresh temp folder holding an empty .aml file and the agent
		/// properties. TaskBuilder reports back to m_WizardHandle, which is only set once the
		/// window has loaded.
		/// </summary>
		private void LaunchTaskBuilder()
		{
			// Create the temp directory
			string tempDir = StringManager.GetUniqueTempDirectory();
			Directory.CreateDirectory(tempDir);

			// Create a temp amlpath file
			string tempAMLFileName = StringManager.GetUniqueFileName(tempDir, ".aml");
			FileUtilities.WriteAllText(tempAMLFileName, "");

			// Local values for TaskBuilder
			string amlpath = AML;
			string taskId = m_TaskConstruct.ID;
			string taskName = m_WorkflowConstruct.Name;
			string wwHandle = m_WizardHandle.ToString();

			// The fetch leaves its result in CurrentConstruct. The cast below throws if that is
			// not an AgentPropertiesConstruct.
			m_OperationManager.FetchConstructProperties(
				ConstructType.AgentProperties,
				"{F910794D-0969-409d-9096-BB9A5BF3D5FE}",
				null /*val1*/,
				null /*val2*/,
				null /* parentID */,
				null /* Construct */);
			AgentPropertiesConstruct agentPropertiesConstruct = (AgentPropertiesConstruct)m_OperationManager.CurrentConstruct;
			// Credentials are added before serializing, so the XML written to the temp folder
			// includes them.
			m_OperationManager.AddCredentials(agentPropertiesConstruct);
			string agentPropertiesPath = System.IO.Path.Combine(tempDir, "Agent Properties.xml");
			FileUtilities.WriteAllText(agentPropertiesPath, agentPropertiesConstruct.SerializeToXml());

			// Launch TaskBuilder, get the process ID for this instance and store it
			m_TaskBuilderProcessID = m_OperationManager.OpenTaskBuilderPart2(
				amlpath, // amlPath
				taskId, // CurrentTaskConstructID
				taskName, // Name
				tempAMLFileName, // tempAMLPath
				tempDir, // paramsFile
				wwHandle, // wwHandle
				"Wizard", // Callback
				agentPropertiesPath, // AgentPropertiesSerial
				null, // handle
				true // Do not copy the task path to clipboard
				);
		}

		private bool IsTaskBuilderOpen()
		{
			// Try to find a TaskBuilder process
			try
			{
				Process tb = null;
				// Zero means TaskBuilder was never launched from this wizard. GetProcessById
				// throws when no process has that ID, which the catch turns into false.
				if (m_TaskBuilderProcessID != 0)
				{
					tb = Process.GetProcessById(m_TaskBuilderProcessID);
				}

				if (tb != null)
				{
					// TaskBuilder is open
					return true;
				}
			}
			catch (Exception)
			{
				// Failed to find TaskBuilder process
			}

			// TaskBuilder was not open
			return false;
		}

		#region System Message Handling

		private IntPtr WndProc(
			IntPtr hwnd, int msg,
			IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			IntPtr returnValue = IntPtr.Zero;

			// TaskBuilder passes a global atom in wParam and the atom name's buffer length in
			// lParam. The name holds '|'-separated fields, and only the first field, the temp
			// folder name under the user's temp path, is used.
			if (msg == WM_USER_VALIDATE_PARAMS || msg == WM_USER_PURGE_TEMP_FILE)
			{
				char[] buffer = new char[(int)lParam];
				PInvokeMethods.GlobalGetAtomName((ushort)(int)wParam, buffer, (int)lParam);
				string[] arrayMsg = new string(buffer).Split('|');

				switch (msg)
				{
					case WM_USER_VALIDATE_PARAMS:
						// The return value goes back to TaskBuilder: 0 while the connection is up,
						// 1 once it has dropped.
						returnValue = new IntPtr(HandleValidateParams(arrayMsg[0]));

						break;
					case WM_USER_PURGE_TEMP_FILE:
						// Purging runs on the thread pool so its sleeps and retries never block
						// the message loop. It waits for any HandleValidateParams still reading
						// the same folder.
						ThreadPool.QueueUserWorkItem(HandlePurgeTempFile, arrayMsg[0]);

						Activate();

						break;
				}

				handled = true;
			}

			return returnValue;
		}

		private int HandleValidateParams(string taskParamsFile)
		{
			int result = 0;

			// While the folder name is in this list, HandlePurgeTempFile will not delete the
			// folder. It must be added before any file in it is read.
			lock (m_LockedTempAMLFileNames)
				m_LockedTempAMLFileNames.Add(taskParamsFile);
			string tempDir = System.IO.Path.Combine(InfoManager.GetUsersTempPath(), taskParamsFile);
			string[] taskParams = FileUtilities.ReadAllLines(System.IO.Path.Combine(tempDir, "params.txt"));

			// Only the file name from the first line of params.txt is kept, and it is resolved
			// against the folder named in the message.
			string tempAMLFile = System.IO.Path.GetFileName(taskParams[0]);
			string tempRFFile = taskParams[9];

			AML = FileUtilities.ReadAllText(System.IO.Path.Combine(tempDir, tempAMLFile));
			// Removing the name and calling PulseAll under the same lock wakes the purge thread
			// blocked in Monitor.Wait for this folder.
			lock (m_LockedTempAMLFileNames)
			{
				m_LockedTempAMLFileNames.Remove(taskParamsFile);
				Monitor.PulseAll(m_LockedTempAMLFileNames);
			}

			// Do not stop polling TaskBuilder while connected
			if (!m_OperationManager.CurrentConnection.Connected)
			{
				result = 1;
			}

			return result;
		}

		/// <summary>
		/// Waits 2 s, then until no validation holds the folder. It then tries the recursive delete
		/// up to 10 times, 300 ms apart, about 3 s in all. After the tenth failure the folder is
		/// left in place and nothing is reported.
		/// </summary>
		private void HandlePurgeTempFile(object state)
		{
			// Wait two seconds before beginning purging to allow OS to do its thing
			Thread.Sleep(2000);
			string tempFileId = (string)state;
			// Wait releases the lock while blocked and re-checks on every pulse, because PulseAll
			// also wakes waiters for other folders.
			lock (m_LockedTempAMLFileNames)
				while (m_LockedTempAMLFileNames.Contains(tempFileId))
					Monitor.Wait(m_LockedTempAMLFileNames);
			string tempPurgedFile = System.IO.Path.Combine(InfoManager.GetUsersTempPath(), tempFileId);
			int count = 0;
			while (count < 10)
			{
				try
				{
					Directory.Delete(tempPurgedFile, true);
					break;
				}
				catch
				{
					Thread.Sleep(300);
					count++;
				}
			}
		}
		#endregion System Message Handling

		#region Triggers Page
		// Trigger type list(first page after name)
		// ---------------
		private void pageTriggerList_Selected(object sender, WizardSelectedPageChangeEventArgs e)
		{
			listTriggers.SelectedItem = null;
		}

		private void listTriggers_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// With nothing selected, Next skips the settings page and goes straight to the steps
			// page.
			if (listTriggers.SelectedItems.Count != 0)
			{
				TriggerGUIConstruct trigger = listTriggers.SelectedItem as TriggerGUIConstruct;

				// Lock the Next button if the selected trigger is not avaliable
				pageTriggerList.NextButtonEnabled = trigger.IsAllowed;
				pageTriggerList.NextPage = pageTriggerSettings;
			}
			else
			{
				pageTriggerList.NextButtonEnabled = true;
				pageTriggerList.NextPage = pageEditSteps;
			}
		}

		// Generic settings page
		// ---------------------
		// hides the regular WW window (hack)
		private void m_CurrentTriggerEditPane_ToggleEditorVisibility(object sender, ToggleEditorVisibilityEventArgs args)
		{
			if (args.ShowWindow)
			{
				Top = m_Top;
				Application.Current.MainWindow.Show();
				Activate();
			}
			else
			{
				Application.Current.MainWindow.Hide();
				m_Top = Top;
				// The window is moved off-screen rather than hidden. Top is saved first so showing
				// the editor again restores the position.
				Top = -5000;
			}
		}

		private void pageTriggerSettings_Selected(object sender, WizardSelectedPageChangeEventArgs e)
		{
			// Check if we're going to the right place
			if (m_CurrentTriggerViewModel == null)
			{
				// We don't have a TriggerViewModel defined, so we couldn't have validated the page from the list
				if (e.OldSelectedPage == pageTriggerList)
				{
					wizard.SelectedPage = pageEditSteps;
					return;
				}
				else if (e.OldSelectedPage == pageAddedTriggers)
				{
					wizard.SelectedPage = pageTriggerList;
					return;
				}
			}

			// Get the editor
			m_CurrentTriggerEditPane = TriggerUISingleton.Instance.GetEditor(m_CurrentTriggerViewModel.Construct);
			// Schedule Editor will require holiday preloading
			if (m_CurrentTriggerEditPane.TriggerEditor is ScheduleEditor editor)
			{
				editor.SetHolidayContent(PopulateHolidayCountries());
			}
			m_CurrentTriggerEditPane.LoadFrom(m_CurrentTriggerViewModel.Binder);
			m_CurrentTriggerEditPane.ToggleEditorVisibility += m_CurrentTriggerEditPane_ToggleEditorVisibility;

			triggerNameTitle.Text = m_CurrentTriggerViewModel.Name;
			triggerRectangleTitle.Fill = m_CurrentTriggerViewModel.VectorDrawingBrush;
			// Load the editor
			ccTrigUI.Content = m_CurrentTriggerEditPane;
		}

		private void Border_MouseDown_1(object sender, MouseButtonEventArgs e)
		{
			listTriggers.SelectedItem = null;
		}

		private void pageTriggerSettings_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
		{
			// Check for validity
			if (e.NewSelectedPage == pageAddedTriggers || e.NewSelectedPage == pageFinish)
			{
				if (!m_CurrentTriggerEditPane.Validate())
				{
					e.Cancel = true;
				}
				else
				{
					// Pack up the binder
					IBinder binder = m_CurrentTriggerEditPane.GetBinder();
					binder.Save(m_CurrentTriggerViewModel.Construct);
					m_CurrentTriggerViewModel.SetBinder(binder);

					// Track if this is a changed item or a new item
					if (!m_AddedTriggers.Contains(m_CurrentTriggerViewModel))
					{
						m_ShowClosingPrompt = true;
						m_AddedTriggers.Add(m_CurrentTriggerViewModel);
					}
				}
			}

			// remove the subscription so we don't leak memory, but we need to do it here because this function determines if you can leave the window
			// (there is no pane yet when the page sends the user on before loading one, and the user stays when validation cancels)
			if (m_CurrentTriggerEditPane != null && !e.Cancel)
				m_CurrentTriggerEditPane.ToggleEditorVisibility -= m_CurrentTriggerEditPane_ToggleEditorVisibility;
		}
		#endregion

		#region Added Triggers Page
		private void listAddedTriggers_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (listAddedTriggers.SelectedIndex == -1)
			{
				btnRemoveTrigger.IsEnabled = false;
				btnEditTrigger.IsEnabled = false;
			}
			else
			{
				btnRemoveTrigger.IsEnabled = true;
				btnEditTrigger.IsEnabled = true;
			}
		}

		private void listAddedTriggers_MouseDown(object sender, MouseButtonEventArgs e)
		{
			listAddedTriggers.SelectedIndex = -1;
		}

		private void btnRemoveTrigger_Click(object sender, RoutedEventArgs e)
		{
			m_AddedTriggers.Remove(listAddedTriggers.SelectedItem as TriggerViewModel);
		}

		private void btnAddTrigger_Click(object sender, RoutedEventArgs e)
		{
			wizard.SelectedPage = pageTriggerList;
		}

		private void btnEditTrigger_Click(object sender, RoutedEventArgs e)
		{
			m_CurrentTriggerViewModel = listAddedTriggers.SelectedItem as TriggerViewModel;
			wizard.SelectedPage = pageTriggerSettings;
		}
		#endregion Added Triggers Page

		#region Name Page
		private void pageName_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
		{
			if (txtName.Text == string.Empty)
			{
				txtName.Focus();

				// Show an error
				nameErrorBorder.BorderThickness = new Thickness(2);
				txtName.BorderThickness = new Thickness(0);

				nameErrorPopup.IsOpen = true;
				e.Cancel = true;
				return;
			}

			// The name is stored here, on leaving the page. LaunchTaskBuilder reads it from the
			// workflow construct. Only an empty string is rejected; whitespace passes.
			SetWorkflowName(txtName.Text);
		}
		#endregion Name Page

		#region Task Builder/Edit Steps Page
		private void pageTriggerList_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
		{
			// When leaving this page, create the new trigger
			if (listTriggers.SelectedItems.Count != 0)
			{
				m_ShowClosingPrompt = true;
				m_CurrentTriggerViewModel = CreateNewTriggerViewModel(listTriggers.SelectedItem as TriggerGUIConstruct);
			}
		}

		private void btnStartAMTB_Click(object sender, RoutedEventArgs e)
		{
			m_ShowClosingPrompt = true;
			if (!IsTaskBuilderOpen())
			{
				LaunchTaskBuilder();
			}
		}

		/// <summary>
		/// Called when window is loaded
		/// </summary>
		private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Setup to handle Windows messages from TaskBuilder
			m_WizardHandle = new WindowInteropHelper(this).Handle;
			HwndSource source = HwndSource.FromHwnd(m_WizardHandle);
			source.AddHook(new HwndSourceHook(WndProc));
		}
		#endregion Task Builder/Edit Steps Page

		#region Settings Page
		private void btnURC_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				string urlTarget = "http://redirect.example/automate.aspx?gotarget=urc";
				// Failures starting the browser are ignored.
				Process.Start(urlTarget);
			}
			catch
			{
			}
		}
		#endregion Settings Page

		#region Finish Page
		private void pageFinish_Finish(object sender, RoutedEventArgs e)
		{
			// Cleared before DialogResult closes the window, so window_Closing does not ask for
			// confirmation on a normal finish.
			m_ShowClosingPrompt = false;
			// Un-COW
			if (m_OperationManager.CurrentConstruct != null && m_OperationManager.CurrentConstruct is TaskPropertiesConstruct)
			{
				logonUC.UnbindData();
				m_TaskConstruct.TaskProperties = (TaskPropertiesConstruct)m_OperationManager.CurrentConstruct;
			}

			DialogResult = true;
		}

		private void pageEditLogon_Selected(object sender, WizardSelectedPageChangeEventArgs e)
		{
			if (m_OperationManager.CurrentConstruct == null || (!(m_OperationManager.CurrentConstruct is TaskPropertiesConstruct)))
			{
				logonUC.BindData();
			}
		}

		private void pageEditLogon_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
		{
			if (e.NewSelectedPage == pageFinish)
			{
				if (!logonUC.ValidateData())
				{
					e.Cancel = true;
				}
			}
		}
		#endregion Finish Page

		#region Name Page

		private void txtName_TextChanged_1(object sender, TextChangedEventArgs e)
		{
			// The prompt is tied only to whether the name differs from the starting name. It is
			// cleared again if the user restores that name.
			m_ShowClosingPrompt = txtName.Text != m_StartingName;
			ClearNameError();
		}

		private void txtName_LostFocus_1(object sender, RoutedEventArgs e)
		{
			ClearNameError();
		}
		#endregion Name Page
		
		#region TB/Edit Steps Page
		private void pageEditSteps_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
		{
			// Check if entering logon page
			if (e.NewSelectedPage == pageEditLogon)
			{
				// Don't allow going to this page if TB is open
				if (IsTaskBuilderOpen())
				{
					errorTaskBuilder.Visibility = Visibility.Visible;
					e.Cancel = true;
				}
			}
			else
			{
				errorTaskBuilder.Visibility = Visibility.Collapsed;

				if (e.NewSelectedPage == pageAddedTriggers)
				{
					// Setting NewSelectedPage redirects the move. An empty trigger list sends the
					// user to pick a trigger instead.
					if (m_AddedTriggers.Count == 0)
					{
						e.NewSelectedPage = pageTriggerList;
					}
				}
			}
		}
		#endregion TB/Edit Steps Page

		#region Finish Page
		private void linkName_Click(object sender, RoutedEventArgs e)
		{
			wizard.SelectedPage = pageName;
		}

		private void pageFinish_Selected(object sender, WizardSelectedPageChangeEventArgs e)
		{
			// Update the summary
			txtConditionCount.Text = m_AddedTriggers.Count.ToString();

			// Check if AML does not exist
			if (AML == string.Empty)
			{
				txtMissingSteps.Visibility = Visibility.Visible;
				txtWorkflowSteps.Visibility = Visibility.Visible;
			}
			else
			{
				txtMissingSteps.Visibility = Visibility.Collapsed;
				txtWorkflowSteps.Visibility = Visibility.Collapsed;
			}

			// Set vertical alignment of panel base on condition count
			if (m_AddedTriggers.Count == 0)
			{
				spSummary.VerticalAlignment = VerticalAlignment.Center;
				bpaLogo.VerticalAlignment = VerticalAlignment.Center;
			}
			else
			{
				spSummary.VerticalAlignment = VerticalAlignment.Top;
				bpaLogo.VerticalAlignment = VerticalAlignment.Top;
			}
		}

		private void linkConditionCount_Click(object sender, RoutedEventArgs e)
		{
			if (m_AddedTriggers.Count == 0)
			{
				wizard.SelectedPage = pageTriggerList;
			}
			else
			{
				wizard.SelectedPage = pageAddedTriggers;
			}
		}

		private void listAddedTriggersListItem_DoubleClick(object sender, RoutedEventArgs e)
		{
			// Double-clicks coming from a text box's inner view do not open the trigger editor.
			if (e.OriginalSource.GetType().Name != "TextBoxView")
			{
				m_CurrentTriggerViewModel = listAddedTriggers.SelectedItem as TriggerViewModel;
				wizard.SelectedPage = pageTriggerSettings;
			}
		}

		/// <summary>
		/// Handles double-clicking within page two's listbox
		/// </summary>
		private void listTriggerListItem_DoubleClick(object sender, RoutedEventArgs e)
		{
			m_CurrentTriggerViewModel = null;
			if (listTriggers.SelectedItems.Count != 0)
			{
				TriggerGUIConstruct trigger = listTriggers.SelectedItem as TriggerGUIConstruct;

				if (trigger.IsAllowed)
				{
					m_CurrentTriggerViewModel = CreateNewTriggerViewModel(trigger);
					wizard.SelectedPage = pageTriggerSettings;
				}
			}
		}

		/// <summary>
		/// Handles double-clicking within page four's listbox
		/// </summary>
		private void listTriggerSummaryItem_DoubleClick(object sender, RoutedEventArgs e)
		{
			ListBoxItem item = sender as ListBoxItem;

			if (item != null)
			{
				TriggerViewModel tvm = item.Content as TriggerViewModel;
				if (tvm != null)
				{
					m_CurrentTriggerViewModel = tvm;
					this.wizard.SelectedPage = pageTriggerSettings;
				}
			}
		}
		#endregion Finish Page

		#region Page Selection Events

		private void pageName_Selected(object sender, WizardSelectedPageChangeEventArgs e)
		{
			txtName.SelectAll();
			txtName.Focus();
		}

		private void linkSteps_Click(object sender, RoutedEventArgs e)
		{
			wizard.SelectedPage = pageEditSteps;
		}

		private void pageEditSteps_Selected(object sender, WizardSelectedPageChangeEventArgs e)
		{
		}

		private void pageAddedTriggers_Selected(object sender, WizardSelectedPageChangeEventArgs e)
		{
			// Account for user making choice on first page, going to settings page, and clicking back
			if (m_AddedTriggers.Count == 0)
			{
				if (e.OldSelectedPage == pageAddedTriggers || e.OldSelectedPage == pageTriggerSettings)
				{
					wizard.SelectedPage = pageEditSteps;
				}
				else
					wizard.SelectedPage = pageTriggerList;
			}
		}

		private void StepChange_Requested(object sender, int step)
		{
			// Steps outside 1 to 4 are ignored.
			switch (step)
			{
				case 1:
					wizard.SelectedPage = pageName;
					break;
				case 2:
					wizard.SelectedPage = pageTriggerList;
					break;
				case 3:
					wizard.SelectedPage = pageEditSteps;
					break;
				case 4:
					wizard.SelectedPage = pageFinish;
					break;
			}
		}
		#endregion Page Selection Events

		#region Misc Events

		private void pageFinish_Unselecting(object sender, WizardSelectedPageChangeEventArgs e)
		{
			// Have no TB AML
			if (e.NewSelectedPage == pageEditLogon)
			{
				// With no steps yet, Back from the finish page goes to the steps page instead of
				// the logon page.
				if (AML == string.Empty)
				{
					e.NewSelectedPage = pageEditSteps;
				}
			}
		}

		private void pageFinish_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				wizard.ExecuteFinish();
				e.Handled = true;
			}
		}

		private void preview_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				wizard.GoToNextPage();
				e.Handled = true;
			}
		}
		#endregion Misc Events

		private void window_Closing(object sender, CancelEventArgs e)
		{
			if (m_ShowClosingPrompt)
			{
				var result = MessageBox.Show(AutoMate.Resources.SMC.WorkflowWizard.R.WizardClosePrompt, AutoMate.Resources.SMC.WorkflowWizard.R.MainWindowTitle, MessageBoxButton.YesNo);
				// Any answer other than Yes keeps the window open.
				if (result != MessageBoxResult.Yes)
				{
					e.Cancel = true;
				}
			}
		}

		private void OptOut_Checked( object sender, RoutedEventArgs e )
		{
			m_OperationManager.DesktopUserPrefs.UseWizard = false;
		}

		private void OptOut_Unchecked( object sender, RoutedEventArgs e )
		{
			m_OperationManager.DesktopUserPrefs.UseWizard = true;
		}

		private void wizard_SizeChanged( object sender, SizeChangedEventArgs e )
		{
			// m_OperationManager is null until the constructor assigns it, so early size events
			// are ignored.
			if (m_OperationManager != null)
			{
				m_OperationManager.DesktopUserPrefs.WizardWidth = Width;
				m_OperationManager.DesktopUserPrefs.WizardHeight = Height;
			}
		}

		private void launchWFD_Checked(object sender, RoutedEventArgs e)
		{
			m_OperationManager.DesktopUserPrefs.LaunchWFD = true;
		}

		private void launchWFD_Unchecked(object sender, RoutedEventArgs e)
		{
			m_OperationManager.DesktopUserPrefs.LaunchWFD = false;
		}

		private void wizard_Help_1(object sender, RoutedEventArgs e)
		{
			try
			{
				// Settings-page help comes from the trigger being edited. Any failure opening help
				// is ignored.
				if (this.wizard.SelectedPage == this.pageTriggerSettings)
				{
					// Help is based on the customize UI that will be loaded in this page
					HelpManager.OpenTopic(this.m_CurrentTriggerViewModel.Trigger.HelpTopic);
				}
				else if (this.wizard.SelectedPage == this.pageTriggerList)
				{
					// Help window to select a condition
					HelpManager.OpenTopic(HelpTopics.Workflows_Trigger);
				}
				else
				{
					// Help for the rest of the WW
					HelpManager.OpenTopic(HelpTopics.Wizard_Overview);
				}
			}
			catch
			{
			}
		}
	}
}
