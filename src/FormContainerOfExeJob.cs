/*
 * Runs the compiled job behind a hidden form that never takes focus. On Load the form creates
 * MyJob, subscribes to its events, loads persistent variables and starts Execute on a separate STA
 * thread, leaving the UI thread free to run the message loop. When the job raises completion, the
 * handler moves to the form's thread, sets the process exit code, writes any persistent variables
 * to a ".config" file beside the executable and ends the application loop.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Configuration.Install;
using WinAutomation.Shared.Runtime;

namespace WinAutomation.Actions.Runtime
{
	public class FormContainerOfExeJob : Form
	{
		/// <summary>
		/// Created in the Load handler rather than the constructor; Job_JobCompleted reads it, so
		/// completion handling depends on Load having already run.
		/// </summary>
		private MyJob myJob;
		private string[] _CommandLineArguments;
		private string _CurrentFunction;
		private int _CurrentStepNumber;
		
		delegate void Job_DisplayNotificationDelegate(string message);
		
		delegate void Job_JobCompletedDelegate(RunResult runResult);

		/// <summary>
		/// The thread that runs MyJob.Execute, started at the end of the Load handler.
		/// </summary>
		Thread _JobThread;
		/// <summary>
		/// Works with the extended styles in CreateParams so that showing the form never takes
		/// focus from the user's active window.
		/// </summary>
		protected override bool ShowWithoutActivation
		{
			get { return true; }
		}
		public FormContainerOfExeJob(string[] args)
		{
			this.Enabled = false;
			_CommandLineArguments = args;
			Load += new EventHandler(FormContainerOfExeJob_Load);
			_CurrentFunction = "Main";
			_CurrentStepNumber = 1;
			
			#pragma warning disable RECS0165
			// The title becomes the executable's file name without its extension, so "Report.exe"
			// gives "Report"; any exception leaves the default title.
			try
			{
				this.Text = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
			}
			catch {}
			#pragma warning restore RECS0165
			ShowInTaskbar = false;
		}
		
		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Hides the form as soon as it is first shown, while Application.Run keeps its message
			// loop running for the job's completion callback.
			this.Hide();
		}
		
		protected override CreateParams CreateParams
        {
            get {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x8000000; // WS_EX_NOACTIVATE
                cp.ExStyle |= 0x80; // WS_EX_TOOLWINDOW
                return cp;
            }
        }
		private void Job_JobCompleted(RunResult runResult)
		{
			// The job completes on its own thread, so the completion is handed to the form's thread.
			if (InvokeRequired) { BeginInvoke(new Job_JobCompletedDelegate(Job_JobCompleted), runResult); return; }
			// Example: a failed run with CompiledJob.ExitCode 0 exits with 1, while a job that set
			// ExitCode to 5 exits with 5 whether it failed or not.
			Environment.ExitCode = CompiledJob.ExitCode;
			if (runResult.RunStatus == RunStatus.Failed && CompiledJob.ExitCode == 0)
				Environment.ExitCode = 1;
			if(myJob.PersistentVariableNames.Length>0)
			{
				// The file is named after the executable and placed in its folder, so
				// "C:\Jobs\Report.exe" writes "C:\Jobs\Report.config", replacing any earlier
				// content.
				File.WriteAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location),
					Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location) + ".config"),
					new SerializedVariablesCollection(myJob.JobVariables, myJob.PersistentVariableNames, myJob.EncryptPersistent).CollectionInXml);
			}
			// Ends Application.Run in Program.Main, which then releases the single-instance mutex.
			Application.Exit();
			return;
		}
		
		private void Job_DisplayNotification(string message)
		{
		}
		private void Job_RequestSettings(SettingsForRunningJob eventArgs, SettingsGroup settingsGroup)
		{
		}
		void FormContainerOfExeJob_Load(object sender, EventArgs e)
		{
			// Places the form far off-screen so it cannot be seen during the moment before OnShown
			// hides it.
			this.Location = new System.Drawing.Point(-3000, -3000);
			myJob = new MyJob();
			// The arguments go into static CompiledJob state before the job thread starts, so they
			// are in place when the job's first step reads them.
			CompiledJob.CommandLineArguments = new List<string>(_CommandLineArguments);
			// Handlers are attached before the thread starts, so an event raised early in the run
			// still reaches this form.
			myJob.JobCompleted += new JobCompletedEventHandler(Job_JobCompleted);
			myJob.RequestSettings +=new RequestSettingsEventHandler(Job_RequestSettings);
			myJob.DisplayNotification += new DisplayNotificationEventHandler(Job_DisplayNotification);
			myJob.LoadPersistentVariablesForCompiledJobs();
			CompiledJob.RawDate1 = "RAW_DATE_PLACEHOLDER";
			_JobThread = new Thread (new ThreadStart(myJob.Execute));
			// The apartment state must be set before Start; setting it on a thread that is already
			// running throws.
			_JobThread.SetApartmentState(ApartmentState.STA);
			_JobThread.Start();
			
		}
	}
}
