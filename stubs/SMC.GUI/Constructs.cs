// Stand-in for the product's construct library (the objects that the console and its server exchange),
// with only the members the wizard calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace AutoMate.Constructs.v11
{
	public enum ConstructType
	{
		Task,
		ServerProperties,
		AgentProperties
	}

	public class ObjectConstruct
	{
		public string ID { get; set; } = Guid.NewGuid().ToString("B");
		public string ParentID { get; set; }
		public string Name { get; set; }
	}

	public class WorkFlowConstruct : ObjectConstruct
	{
	}

	public class TaskConstruct : ObjectConstruct
	{
		public string AML { get; set; }
		public TaskPropertiesConstruct TaskProperties { get; set; }
	}

	// A condition: its trigger's binder saves the trigger's settings in Settings
	public class TriggerConstruct : ObjectConstruct
	{
		// The Label of the condition's trigger
		public string TriggerType { get; set; }
		public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();
	}

	// The task's logon: the default logon, or a user, password and domain
	public class TaskPropertiesConstruct : ObjectConstruct
	{
		public bool UseDefaultLogon { get; set; } = true;
		public string UserName { get; set; }
		public string Password { get; set; }
		public string Domain { get; set; }
	}

	public class ServerPropertiesConstruct : ObjectConstruct
	{
		// Countries on whose holidays schedules do not run, comma separated
		public string DefaultHolidays { get; set; }
	}

	public class AgentPropertiesConstruct : ObjectConstruct
	{
		public string UserName { get; set; }
		public string Domain { get; set; }

		public string SerializeToXml()
		{
			StringWriter writer = new StringWriter();
			new XmlSerializer(typeof(AgentPropertiesConstruct)).Serialize(writer, this);
			return writer.ToString();
		}
	}

	public class AutomationObjectInfoConstruct
	{
		public string ID { get; set; }
		public ConstructType Type { get; set; }
		public string ParentID { get; set; }
	}
}
