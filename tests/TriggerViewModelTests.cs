/*
 * Checks TriggerViewModel, the wizard's model of one condition. A new condition's construct must
 * carry the given parent ID and name. Renaming must write through to the construct and raise only
 * a Name change. Description must come from the trigger's details for the current binder, and be
 * raised again when SetBinder replaces the binder. Each test builds its condition from the first
 * loaded trigger and records PropertyChanged names through Changes.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMate.SMC.GUI;
using AutoMate.Triggers;
using AutoMate.Triggers.Stock.UI;
using AutoMate.WorkflowWizard;
using Xunit;

namespace WorkflowWizard.Tests
{
	public class TriggerViewModelTests
	{
		/// <summary>
		/// Any fixed ID serves; the tests only check that it reaches the construct unchanged.
		/// </summary>
		private const string ParentID = "{5B0F5C2E-0D2B-4E55-9E0A-3C1B2A9F7D10}";

		// As the window makes a condition from the trigger chosen in its list
		private static TriggerViewModel NewCondition(string name)
		{
			Trigger trigger = TriggerUISingleton.Instance.GetLoadedTriggers().First();
			return new TriggerViewModel(new TriggerGUIConstruct(trigger), ParentID, name);
		}

		/// <summary>
		/// Subscribes after the condition exists, so only changes raised after this call are
		/// recorded, in the order they are raised.
		/// </summary>
		private static List<string> Changes(TriggerViewModel condition)
		{
			List<string> changes = new List<string>();
			condition.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
			return changes;
		}

		[Fact]
		public void NewConditionCarriesParentIdAndName()
		{
			TriggerViewModel condition = NewCondition("Schedule Condition");

			Assert.Equal(ParentID, condition.Construct.ParentID);
			Assert.Equal("Schedule Condition", condition.Construct.Name);
			Assert.Equal("Schedule Condition", condition.Name);
		}

		[Fact]
		public void RenamingChangesTheConstructAndRaisesName()
		{
			TriggerViewModel condition = NewCondition("Schedule Condition");
			List<string> changes = Changes(condition);

			condition.Name = "Nightly";

			Assert.Equal("Nightly", condition.Construct.Name);
			Assert.Equal(new[] { "Name" }, changes);
		}

		[Fact]
		public void DescriptionFollowsTheBinder()
		{
			TriggerViewModel condition = NewCondition("Schedule Condition");
			Assert.Equal(condition.Trigger.GetDetails(condition.Binder), condition.Description);
			List<string> changes = Changes(condition);

			// GetDetails gives "Runs every day at 17:30", then appends ", except on holidays in
			// Canada." because Holidays is not empty.
			condition.SetBinder(new ScheduleBinder("17:30", "Canada"));

			Assert.Equal("Runs every day at 17:30, except on holidays in Canada.", condition.Description);
			// Exactly one entry, so SetBinder must raise Description once and no other property.
			Assert.Equal(new[] { "Description" }, changes);
		}
	}
}
