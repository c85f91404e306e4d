// Stand-in for the product's trigger library. One stock trigger is loaded: a schedule trigger that runs
// at a time of day, except on the holidays of the countries chosen. Only the members the wizard calls
// are public; the edit panes create WPF objects, the rest does not.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using AutoMate.Constructs.v11;
using AutoMate.Triggers.Stock.UI.Editors;
using AutoMate.Triggers.UI;

namespace AutoMate.Triggers
{
	// Holds a condition's settings while they are edited, and saves them into its construct
	public interface IBinder
	{
		void Save(TriggerConstruct construct);
	}

	public abstract class Trigger
	{
		public abstract string Label { get; }
		public abstract string HelpTopic { get; }
		public abstract string GetDetails(IBinder binder);
	}

	public class ScheduleTrigger : Trigger
	{
		public override string Label => "Schedule";
		public override string HelpTopic => "Triggers_Schedule";

		public override string GetDetails(IBinder binder)
		{
			ScheduleBinder schedule = (ScheduleBinder)binder;
			string details = "Runs every day at " + schedule.Time;
			if (string.IsNullOrEmpty(schedule.Holidays))
				return details + ".";
			return details + ", except on holidays in " + schedule.Holidays + ".";
		}
	}

	public class ScheduleBinder : IBinder
	{
		public ScheduleBinder(string time, string holidays)
		{
			Time = time;
			Holidays = holidays;
		}

		// Time of day, hh:mm
		public string Time { get; }
		// Countries whose holidays are skipped, comma separated; null keeps the server's default countries
		public string Holidays { get; }

		public void Save(TriggerConstruct construct)
		{
			construct.Settings["Time"] = Time;
			construct.Settings["Holidays"] = Holidays;
		}
	}
}

namespace AutoMate.Triggers.UI
{
	public class ToggleEditorVisibilityEventArgs : EventArgs
	{
		public ToggleEditorVisibilityEventArgs(bool showWindow)
		{
			ShowWindow = showWindow;
		}

		public bool ShowWindow { get; }
	}

	// The pane that edits a condition's settings
	public interface ITriggerEditPane
	{
		object TriggerEditor { get; }
		// Raised by editors that open a window of their own, to hide the wizard meanwhile
		event EventHandler<ToggleEditorVisibilityEventArgs> ToggleEditorVisibility;
		void LoadFrom(IBinder binder);
		bool Validate();
		IBinder GetBinder();
	}
}

namespace AutoMate.Triggers.Stock.UI
{
	public sealed class TriggerUISingleton
	{
		private readonly List<Trigger> m_LoadedTriggers = new List<Trigger> { new ScheduleTrigger() };

		public static TriggerUISingleton Instance { get; } = new TriggerUISingleton();

		public IEnumerable<Trigger> GetLoadedTriggers() => m_LoadedTriggers;

		public TriggerConstruct CreateTriggerConstruct(Trigger trigger) => new TriggerConstruct { TriggerType = trigger.Label };

		// A binder holding the settings saved in the construct, else the defaults
		public IBinder CreateAndInitializeBinder(TriggerConstruct construct)
		{
			string time, holidays;
			if (!construct.Settings.TryGetValue("Time", out time))
				time = "09:00";
			construct.Settings.TryGetValue("Holidays", out holidays);
			return new ScheduleBinder(time, holidays);
		}

		public ITriggerEditPane GetEditor(TriggerConstruct construct) => new ScheduleEditPane();
	}

	public class ScheduleEditPane : UserControl, ITriggerEditPane
	{
		private readonly ScheduleEditor m_Editor = new ScheduleEditor();

		public ScheduleEditPane()
		{
			Content = m_Editor;
		}

		public object TriggerEditor => m_Editor;

		// The schedule editor opens no window of its own
		public event EventHandler<ToggleEditorVisibilityEventArgs> ToggleEditorVisibility { add { } remove { } }

		public void LoadFrom(IBinder binder)
		{
			ScheduleBinder schedule = (ScheduleBinder)binder;
			m_Editor.txtTime.Text = schedule.Time;
			if (schedule.Holidays != null)
				m_Editor.txtHolidays.Text = schedule.Holidays;
		}

		public bool Validate()
		{
			if (ParseTime() != null)
				return true;
			MessageBox.Show("Enter the time of day as hh:mm, from 00:00 to 23:59.", "Schedule");
			return false;
		}

		public IBinder GetBinder()
		{
			return new ScheduleBinder(ParseTime()?.ToString(@"hh\:mm"), m_Editor.txtHolidays.Text.Trim());
		}

		private TimeSpan? ParseTime()
		{
			TimeSpan time;
			if (TimeSpan.TryParseExact(m_Editor.txtTime.Text.Trim(), @"h\:mm", CultureInfo.InvariantCulture, out time) && time.TotalHours < 24)
				return time;
			return null;
		}
	}
}

namespace AutoMate.Triggers.Stock.UI.Editors
{
	public class ScheduleEditor : UserControl
	{
		internal readonly TextBox txtTime = new TextBox();
		internal readonly TextBox txtHolidays = new TextBox();

		public ScheduleEditor()
		{
			StackPanel panel = new StackPanel();
			panel.Children.Add(new TextBlock { Text = "Run every day at (hh:mm):" });
			panel.Children.Add(txtTime);
			panel.Children.Add(new TextBlock { Text = "Except on the holidays of these countries (comma separated):" });
			panel.Children.Add(txtHolidays);
			Content = panel;
		}

		// Preselects the holiday countries, comma separated
		public void SetHolidayContent(string countries)
		{
			txtHolidays.Text = countries;
		}
	}
}
