// Stand-in for the runtime library of the automation tool that exported the job (outside code
// that can't be had here): the job base class and the types around it, with only the members
// that src/ uses, written from those callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using WinAutomation.Shared.Runtime.Variants;

namespace WinAutomation.Shared.Runtime
{
	public delegate void JobFunction(bool invokedThroughJumpstart);
	public delegate void JobCompletedEventHandler(RunResult runResult);
	public delegate void RequestSettingsEventHandler(SettingsForRunningJob eventArgs, SettingsGroup settingsGroup);
	public delegate void DisplayNotificationEventHandler(string message);

	public abstract class CompiledJob
	{
		public static string WinAutomationProductVersion;
		public static List<string> CommandLineArguments = new List<string>();
		public static string RawDate1;
		public static int ExitCode;

		protected string[] _PersistentVariableNames = new string[0];
		protected bool _EncryptPersistent;
		protected Dictionary<string, Variant> _Variables = new Dictionary<string, Variant>();
		protected int _PlaybackSpeed;
		protected Dictionary<string, JobFunction> JobFunctionsTable = new Dictionary<string, JobFunction>();
		// Nothing in this program asks the job to stop, so this stays false.
		protected bool JobStopRequestReceived;
		private Dictionary<string, Variant> _PersistentValues = new Dictionary<string, Variant>();

		public event JobCompletedEventHandler JobCompleted;
		public event RequestSettingsEventHandler RequestSettings;
		public event DisplayNotificationEventHandler DisplayNotification;

		public string[] PersistentVariableNames { get { return _PersistentVariableNames; } }
		public Dictionary<string, Variant> JobVariables { get { return _Variables; } }
		public bool EncryptPersistent { get { return _EncryptPersistent; } }

		public abstract void Execute();

		protected void OnEnteringStep(string functionName, int stepNumber, string stepTitle)
		{
			Thread.Sleep(_PlaybackSpeed);
		}

		// No one listens for the stop here; the hook is kept for the job that calls it.
		protected virtual void OnJobStopping(JobStoppingEventArgs e)
		{
		}

		protected void OnJobCompleted(int errorCode, string message, string functionName, int stepNumber, Exception exception)
		{
			if (JobCompleted != null)
				JobCompleted(new RunResult(errorCode != 0 ? RunStatus.Failed : RunStatus.Succeeded));
		}

		/// <summary>
		/// Reads the file that the form writes after a run (the exe's name with ".config", beside it).
		/// </summary>
		public void LoadPersistentVariablesForCompiledJobs()
		{
			string exe = Assembly.GetEntryAssembly().Location;
			string file = Path.Combine(Path.GetDirectoryName(exe), Path.GetFileNameWithoutExtension(exe) + ".config");
			if (File.Exists(file))
				foreach (XElement variable in XElement.Parse(File.ReadAllText(file)).Elements("Variable"))
					_PersistentValues[(string)variable.Attribute("Name")] = new TextVariant(variable.Value);
		}

		protected void UpdateVariablesWithPersistentValues()
		{
			foreach (string name in _PersistentVariableNames)
				if (_PersistentValues.ContainsKey(name))
					_Variables[name] = _PersistentValues[name];
		}
	}

	public class SerializedVariablesCollection
	{
		private readonly XElement _Collection;

		public SerializedVariablesCollection(Dictionary<string, Variant> variables, string[] names, bool encrypt)
		{
			if (encrypt)
				throw new NotSupportedException("Encrypted persistent variables are not supported.");
			_Collection = new XElement("Variables", names.Select(name =>
				new XElement("Variable", new XAttribute("Name", name), variables[name].ToString())));
		}

		public string CollectionInXml { get { return _Collection.ToString(); } }
	}

	public static class ActionRuntimeBase
	{
		public static CompiledJob Job { get; set; }
	}

	public class ActionException : Exception
	{
		public ActionException(int id, string message, Exception innerException) : base(message, innerException)
		{
			ID = id;
		}

		public int ID { get; private set; }
	}

	public class JobStoppedAbruptlyException : Exception
	{
	}

	public class JobStoppingEventArgs : EventArgs
	{
	}

	public enum RunStatus
	{
		Succeeded,
		Failed
	}

	public class RunResult
	{
		public RunResult(RunStatus runStatus)
		{
			RunStatus = runStatus;
		}

		public RunStatus RunStatus { get; private set; }
	}

	public class SettingsForRunningJob
	{
	}

	public class SettingsGroup
	{
	}
}

namespace WinAutomation.Shared.Runtime.ControlElements
{
}
