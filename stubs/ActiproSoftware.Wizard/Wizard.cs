// Stand-in for Actipro's WPF wizard control, which no registry here serves. It shows its pages one at
// a time above Help, Back, Next, Finish and Cancel buttons and raises the page events the window handles.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.actiprosoftware.com/winfx/xaml/wizard", "ActiproSoftware.Windows.Controls.Wizard")]

namespace ActiproSoftware.Windows
{
	public class CancelRoutedEventArgs : RoutedEventArgs
	{
		public bool Cancel { get; set; }
	}
}

namespace ActiproSoftware.Windows.Controls.Wizard
{
	public delegate void WizardSelectedPageChangeEventHandler(object sender, WizardSelectedPageChangeEventArgs e);

	public class WizardSelectedPageChangeEventArgs : CancelRoutedEventArgs
	{
		public WizardSelectedPageChangeEventArgs(WizardPage oldSelectedPage, WizardPage newSelectedPage)
		{
			OldSelectedPage = oldSelectedPage;
			NewSelectedPage = newSelectedPage;
		}

		public WizardPage OldSelectedPage { get; private set; }
		public WizardPage NewSelectedPage { get; set; }
	}

	public static class WizardCommands
	{
		public static readonly RoutedUICommand Help = new RoutedUICommand("Help", "Help", typeof(WizardCommands));
	}

	public class WizardPage : ContentControl
	{
		private bool m_NextButtonEnabled = true;

		public event WizardSelectedPageChangeEventHandler Selected;
		public event WizardSelectedPageChangeEventHandler Unselecting;
		public event RoutedEventHandler Finish;

		// Page that Next goes to; null goes to the next page in order
		public WizardPage NextPage { get; set; }

		public bool NextButtonEnabled
		{
			get { return m_NextButtonEnabled; }
			set
			{
				m_NextButtonEnabled = value;
				(Parent as Wizard)?.UpdateButtons();
			}
		}

		internal void RaiseSelected(WizardSelectedPageChangeEventArgs e) => Selected?.Invoke(this, e);
		internal void RaiseUnselecting(WizardSelectedPageChangeEventArgs e) => Unselecting?.Invoke(this, e);
		internal void RaiseFinish() => Finish?.Invoke(this, new RoutedEventArgs());
	}

	public class Wizard : Grid
	{
		private readonly Button m_BackButton = new Button { Content = "< Back" };
		private readonly Button m_NextButton = new Button { Content = "Next >" };
		private readonly Button m_FinishButton = new Button { Content = "Finish" };
		private WizardPage m_SelectedPage;

		public event RoutedEventHandler Help;

		public Wizard()
		{
			RowDefinitions.Add(new RowDefinition());
			RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			Button helpButton = new Button { Content = "Help", Command = WizardCommands.Help };
			Button cancelButton = new Button { Content = "Cancel" };
			StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
			foreach (Button button in new[] { helpButton, m_BackButton, m_NextButton, m_FinishButton, cancelButton })
			{
				button.MinWidth = 75;
				button.Margin = new Thickness(4);
				buttons.Children.Add(button);
			}
			SetRow(buttons, 1);
			Children.Add(buttons);

			m_BackButton.Click += (sender, e) => SelectedPage = PageBeside(-1);
			m_NextButton.Click += (sender, e) => GoToNextPage();
			m_FinishButton.Click += (sender, e) => ExecuteFinish();
			cancelButton.Click += (sender, e) => Window.GetWindow(this)?.Close();
			CommandBindings.Add(new CommandBinding(WizardCommands.Help, (sender, e) => Help?.Invoke(this, new RoutedEventArgs())));
			Loaded += (sender, e) => { if (m_SelectedPage == null) SelectedPage = Pages.FirstOrDefault(); };
		}

		private List<WizardPage> Pages => Children.OfType<WizardPage>().ToList();

		// The page offset places from the selected one in order, or null
		private WizardPage PageBeside(int offset)
		{
			List<WizardPage> pages = Pages;
			return pages.ElementAtOrDefault(pages.IndexOf(m_SelectedPage) + offset);
		}

		/// <summary>
		/// Every change raises Unselecting on the old page, which may cancel it or redirect it,
		/// then Selected on the page it lands on.
		/// </summary>
		public WizardPage SelectedPage
		{
			get { return m_SelectedPage; }
			set
			{
				WizardPage oldPage = m_SelectedPage;
				if (value == null || value == oldPage)
					return;
				if (oldPage != null)
				{
					WizardSelectedPageChangeEventArgs unselecting = new WizardSelectedPageChangeEventArgs(oldPage, value);
					oldPage.RaiseUnselecting(unselecting);
					if (unselecting.Cancel || unselecting.NewSelectedPage == null)
						return;
					value = unselecting.NewSelectedPage;
				}

				m_SelectedPage = value;
				foreach (WizardPage page in Pages)
					page.Visibility = (page == value) ? Visibility.Visible : Visibility.Collapsed;
				UpdateButtons();
				value.RaiseSelected(new WizardSelectedPageChangeEventArgs(oldPage, value));
			}
		}

		public void GoToNextPage()
		{
			if (m_SelectedPage != null && m_SelectedPage.NextButtonEnabled)
				SelectedPage = m_SelectedPage.NextPage ?? PageBeside(1);
		}

		public void ExecuteFinish()
		{
			m_SelectedPage?.RaiseFinish();
		}

		internal void UpdateButtons()
		{
			if (m_SelectedPage == null)
				return;
			m_BackButton.IsEnabled = PageBeside(-1) != null;
			m_NextButton.IsEnabled = m_SelectedPage.NextButtonEnabled && (m_SelectedPage.NextPage ?? PageBeside(1)) != null;
			m_FinishButton.IsEnabled = PageBeside(1) == null;
		}
	}
}
