// Stand-in for the console's logon control of a task: the default logon, or a user, password and
// domain, shown from and written back into the task's TaskPropertiesConstruct.
using System.Windows;
using System.Windows.Controls;
using AutoMate.Constructs.v11;

namespace AutoMate.SMC.GUI.TaskUCs
{
	public class LogonUC : UserControl
	{
		private readonly TextBlock m_Title = new TextBlock { Text = "Task logon", FontWeight = FontWeights.Bold };
		private readonly RadioButton m_DefaultLogon = new RadioButton { Content = "Use the default logon" };
		private readonly RadioButton m_UserLogon = new RadioButton { Content = "Log on as this user:" };
		private readonly TextBox m_UserName = new TextBox();
		private readonly PasswordBox m_Password = new PasswordBox();
		private readonly TextBox m_Domain = new TextBox();

		public LogonUC()
		{
			StackPanel panel = new StackPanel();
			panel.Children.Add(m_Title);
			panel.Children.Add(m_DefaultLogon);
			panel.Children.Add(m_UserLogon);
			panel.Children.Add(new TextBlock { Text = "User name" });
			panel.Children.Add(m_UserName);
			panel.Children.Add(new TextBlock { Text = "Password" });
			panel.Children.Add(m_Password);
			panel.Children.Add(new TextBlock { Text = "Domain" });
			panel.Children.Add(m_Domain);
			Content = panel;
		}

		public IOperationManager OperationManager { get; set; }

		// In the wizard the page says what it is, so the control's own title goes
		public void WizardMode()
		{
			m_Title.Visibility = Visibility.Collapsed;
		}

		public void BindData()
		{
			AutomationObjectInfoConstruct task = OperationManager.CurrentConstructInfo;
			TaskPropertiesConstruct properties = new TaskPropertiesConstruct { ID = task.ID, ParentID = task.ParentID };
			OperationManager.CurrentConstruct = properties;
			m_DefaultLogon.IsChecked = properties.UseDefaultLogon;
			m_UserLogon.IsChecked = !properties.UseDefaultLogon;
			m_UserName.Text = properties.UserName;
			m_Password.Password = properties.Password;
			m_Domain.Text = properties.Domain;
		}

		public bool ValidateData()
		{
			if (m_UserLogon.IsChecked != true || m_UserName.Text.Trim().Length > 0)
				return true;
			MessageBox.Show("Enter the user name that the task logs on as.", "Logon");
			m_UserName.Focus();
			return false;
		}

		public void UnbindData()
		{
			TaskPropertiesConstruct properties = (TaskPropertiesConstruct)OperationManager.CurrentConstruct;
			properties.UseDefaultLogon = m_UserLogon.IsChecked != true;
			properties.UserName = m_UserName.Text;
			properties.Password = m_Password.Password;
			properties.Domain = m_Domain.Text;
		}
	}
}
