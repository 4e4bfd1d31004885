/*
 * Runs the exported job as a table of named delegates. Execute registers the job's variables, puts
 * "Main" and "RunApplication" into JobFunctionsTable and calls "Main". "Main" reads the
 * command-line arguments into a list variable and calls "RunApplication". "RunApplication" loops
 * over each argument: it splits the argument at backslashes to get a file name and a working
 * folder, splits out argument text when the name breaks into more than one piece, and launches the
 * application. Each step reports its function and action number through OnEnteringStep and checks
 * JobStopRequestReceived around the work. A stop request therefore ends the run at the next step
 * boundary.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using WinAutomation.Shared.Runtime.ControlElements;
using WinAutomation.Shared.Runtime;
using WinAutomation.Shared.Runtime.Variants;
using WinAutomation.Actions.Runtime.Conditionals;
using WinAutomation.Actions.Runtime.Email;
using WinAutomation.Actions.Runtime.Excel;
using WinAutomation.Actions.Runtime.FileFolder;
using WinAutomation.Actions.Runtime.HTMLActions;
using WinAutomation.Actions.Runtime.MailChimp;
using WinAutomation.Actions.Runtime.Math;
using WinAutomation.Actions.Runtime.MouseKeyboardActions;
using WinAutomation.Actions.Runtime.OCR;
using WinAutomation.Actions.Runtime.Pdf;
using WinAutomation.Actions.Runtime.SpeechToText;
using WinAutomation.Actions.Runtime.SQLDatabase;
using WinAutomation.Actions.Runtime.SystemActions;
using WinAutomation.Actions.Runtime.Text;
using WinAutomation.Actions.Runtime.TextActions;
using WinAutomation.Actions.Runtime.TextToSpeech;
using WinAutomation.Actions.Runtime.UIAutomation;
using WinAutomation.Actions.Runtime.Variables;
using WinAutomation.Actions.Runtime.VariablesActions;
using WinAutomation.Actions.Runtime.WinActions;
using WinAutomation.Actions.Runtime.WindowsServices;
using WinAutomation.Actions.Runtime.WinAutomationActions;
using WinAutomation.Actions.Runtime.WinAutomationActions;
using WinAutomation.Actions.Runtime.ZipFiles;



namespace WinAutomation.Actions.Runtime
{
	// Following class contains the compiled code of the job that was designed to be exported as an exe
		// Any changes to this class might result in incorrect execution, or runtime failures.
	
	public class MyJob : CompiledJob
	{
		// This static ctor is for setting the WinAutomationProductVersion.
		static MyJob()
		{
			// The static constructor runs once, before MyJob is first used, so the version is set
			// before any instance executes.
			CompiledJob.WinAutomationProductVersion = "5.0.3.3954";
		}
		/// <summary>
		/// Every later step reads variables through the _Variables indexer by these lowercase
		/// names, so a step may only use a name that is registered here.
		/// UpdateVariablesWithPersistentValues is called after all defaults have been added.
		/// </summary>
		public void InitializeVariables()
		{
			// An empty array means no variable of this job is marked persistent.
			_PersistentVariableNames = new string[0];
			_EncryptPersistent = false;
            // Registers six variables. "commandlinearguments" and "applicationwithargument" start
            // as empty text lists, and the other four start as empty text values.
            _Variables.Add("commandlinearguments", new  ListVariant<TextVariant>());			_Variables.Add("application", new  TextVariant());			_Variables.Add("applicationname", new  TextVariant());			_Variables.Add("workfolder", new  TextVariant());			_Variables.Add("applicationwithargument", new  ListVariant<TextVariant>());			_Variables.Add("argument", new  TextVariant());
			UpdateVariablesWithPersistentValues();
		}

		// This is your entrypoint. Modifying this function could result in incorrect execution. This function has to be public.
		public override void Execute()
		{	
			// Assigned first, before InitializeVariables and before any action call.
			ActionRuntimeBase.Job = this;
			InitializeVariables();
			// These defaults are what OnJobCompleted receives when Main finishes without an
			// exception: error code 0, an empty message and null names.
			string functionNameToReactTo = null;
			int actionNumberToReactTo = 0, winAutomationErrorCode = 0;
			string exceptionMessage = string.Empty;
			Exception exceptionThrown = null;
			_PlaybackSpeed = 0;
			
			int tries = 0;
			// These locals are captured by both delegates. Each OnEnteringStep call assigns them
			// inside its argument list, so after an exception they hold the function name and
			// action number of the last step entered.
			string nameOfFunctionUnderExecution = null;
			int currentActionOfJobFunction = 0;
			JobFunctionsTable["Main"] = delegate(bool invokedThroughJumpstart)
			{
				tries = 0;
				// The assignments inside the argument list are evaluated before OnEnteringStep
				// runs, so the shared locals already point at this step when it reports.
				OnEnteringStep(nameOfFunctionUnderExecution="Main",currentActionOfJobFunction=3,"Get Command Line Arguments");
				if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
				// The pattern used by every action: a copy of the target variable is passed by
				// ref, the action writes its result into that copy, and the copy is then stored
				// back under the same name.
				Variant tempIgnoreActionErrorValue = Variant.CreateVariant(_Variables["commandlinearguments"]);
				WinAutomation.Actions.Runtime.WinAutomationActions.WinAutomationActions.GetCommandLineArguments(ref tempIgnoreActionErrorValue);
				_Variables["commandlinearguments"] = tempIgnoreActionErrorValue;
				if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
				tries = 0;
				OnEnteringStep(nameOfFunctionUnderExecution="Main",currentActionOfJobFunction=4,"Run Function");
				if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
				
				// The delegate is looked up when this line runs. "RunApplication" is added to the
				// table after "Main" but before "Main" is invoked, so the lookup finds it.
				JobFunctionsTable["RunApplication"](false);
				if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
			};
			JobFunctionsTable["RunApplication"] = delegate(bool invokedThroughJumpstart)
			{
				tries = 0;
				OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=1,"For Each");
				if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
				// With no command-line arguments, the loop body never runs and nothing is
				// launched.
				foreach (Variant application in _Variables["commandlinearguments"])
				{
					_Variables["application"] = Variant.CreateVariant(application);
					// The argument text is reset on every pass, so an argument found for one
					// application does not carry over to the next, which may have none.
					_Variables["argument"] = new TextVariant();
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=3,"Split Text");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					Variant tempIgnoreActionErrorValue = Variant.CreateVariant(_Variables["applicationname"]);
					// Splits the full command-line item at backslashes into "applicationname",
					// which the next step then treats as a list of path pieces.
					WinAutomation.Actions.Runtime.TextActions.TextActions.SplitText(_Variables["application"], new TextVariant("\\"), ref tempIgnoreActionErrorValue, 2, 0, 1, false);
					_Variables["applicationname"] = tempIgnoreActionErrorValue;
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=5,"Set Variable");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					// Picks the last piece by index Count minus 1. Example: three pieces give
					// index 2, the file-name part after the final backslash.
					var tempIgnoreActionErrorValue0 = _Variables["applicationname"][_Variables["applicationname"].GetProperty("Count")-new NumericVariant(1)];
					var tempIgnoreActionErrorValue1 = Variant.CreateVariant(_Variables["applicationname"]);
					WinAutomation.Actions.Runtime.VariablesActions.Variables.SetVariable(tempIgnoreActionErrorValue0, ref tempIgnoreActionErrorValue1);
					_Variables["applicationname"] = tempIgnoreActionErrorValue1;
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=6,"Trim Text");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					var tempIgnoreActionErrorValue2 = _Variables["applicationname"];
					var tempIgnoreActionErrorValue3 = Variant.CreateVariant(_Variables["applicationname"]);
					WinAutomation.Actions.Runtime.TextActions.TextActions.TrimText(tempIgnoreActionErrorValue2, ref tempIgnoreActionErrorValue3, 2);
					_Variables["applicationname"] = tempIgnoreActionErrorValue3;
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=10,"Replace Text");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					var tempIgnoreActionErrorValue4 = _Variables["application"];
					var tempIgnoreActionErrorValue5 = _Variables["applicationname"];
					var tempIgnoreActionErrorValue6 = new TextVariant("");
					Variant tempIgnoreActionErrorValue7 = Variant.CreateVariant(_Variables["workfolder"]);
					// Removes the file-name text from the full item and puts the rest into
					// "workfolder", so the folder path is what remains once the name is taken out.
					WinAutomation.Actions.Runtime.TextActions.TextActions.ReplaceText(tempIgnoreActionErrorValue4, tempIgnoreActionErrorValue5, tempIgnoreActionErrorValue6, ref tempIgnoreActionErrorValue7, false, false, false);
					_Variables["workfolder"] = tempIgnoreActionErrorValue7;
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=11,"Trim Text");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					var tempIgnoreActionErrorValue8 = _Variables["workfolder"];
					var tempIgnoreActionErrorValue9 = Variant.CreateVariant(_Variables["workfolder"]);
					WinAutomation.Actions.Runtime.TextActions.TextActions.TrimText(tempIgnoreActionErrorValue8, ref tempIgnoreActionErrorValue9, 2);
					_Variables["workfolder"] = tempIgnoreActionErrorValue9;
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=14,"Split Text");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					var tempIgnoreActionErrorValue10 = _Variables["applicationname"];
					Variant tempIgnoreActionErrorValue11 = Variant.CreateVariant(_Variables["applicationwithargument"]);
					// Splits the file name again, this time with no separator given, into
					// "applicationwithargument". The piece count decides the If below.
					WinAutomation.Actions.Runtime.TextActions.TextActions.SplitText(tempIgnoreActionErrorValue10, null, ref tempIgnoreActionErrorValue11, 1, 0, 1, false);
					_Variables["applicationwithargument"] = tempIgnoreActionErrorValue11;
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=15,"If");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					// Only when more than one piece exists is the file name stripped off to form
					// the argument text. With a single piece this branch is skipped and the launch
					// gets the empty argument text set at the start of the loop.
					if(WinAutomation.Actions.Runtime.Conditionals.Conditionals.If(_Variables["applicationwithargument"].GetProperty("Count"),new NumericVariant(1),2,false))
					{
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						tries = 0;
						OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=18,"Replace Text");
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						var tempIgnoreActionErrorValue12 = _Variables["applicationname"];
						// Piece 0 is removed from the name text, and the remainder becomes the
						// argument. Example: with first piece "app.exe" from "app.exe -v", the
						// result is " -v", which the next step trims.
						var tempIgnoreActionErrorValue13 = _Variables["applicationwithargument"][new NumericVariant(0)];
						var tempIgnoreActionErrorValue14 = new TextVariant("");
						Variant tempIgnoreActionErrorValue15 = Variant.CreateVariant(_Variables["argument"]);
						WinAutomation.Actions.Runtime.TextActions.TextActions.ReplaceText(tempIgnoreActionErrorValue12, tempIgnoreActionErrorValue13, tempIgnoreActionErrorValue14, ref tempIgnoreActionErrorValue15, false, false, false);
						_Variables["argument"] = tempIgnoreActionErrorValue15;
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						tries = 0;
						OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=19,"Trim Text");
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						var tempIgnoreActionErrorValue16 = _Variables["argument"];
						var tempIgnoreActionErrorValue17 = Variant.CreateVariant(_Variables["argument"]);
						WinAutomation.Actions.Runtime.TextActions.TextActions.TrimText(tempIgnoreActionErrorValue16, ref tempIgnoreActionErrorValue17, 2);
						_Variables["argument"] = tempIgnoreActionErrorValue17;
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						tries = 0;
						OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=22,"Set Variable");
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						// After the argument is taken out, the name is reduced to its first piece,
						// so only that piece is launched.
						var tempIgnoreActionErrorValue18 = _Variables["applicationwithargument"][new NumericVariant(0)];
						var tempIgnoreActionErrorValue19 = Variant.CreateVariant(_Variables["applicationname"]);
						WinAutomation.Actions.Runtime.VariablesActions.Variables.SetVariable(tempIgnoreActionErrorValue18, ref tempIgnoreActionErrorValue19);
						_Variables["applicationname"] = tempIgnoreActionErrorValue19;
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						tries = 0;
						OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=23,"Trim Text");
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						var tempIgnoreActionErrorValue20 = _Variables["applicationname"];
						var tempIgnoreActionErrorValue21 = Variant.CreateVariant(_Variables["applicationname"]);
						WinAutomation.Actions.Runtime.TextActions.TextActions.TrimText(tempIgnoreActionErrorValue20, ref tempIgnoreActionErrorValue21, 2);
						_Variables["applicationname"] = tempIgnoreActionErrorValue21;
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						tries = 0;
						OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=24,"End If");
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					}
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=26,"Run Application");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					// The name, argument and folder are read from the variables the steps above
					// have just set. The three ref outputs start as null and are not stored back
					// afterwards.
					try {
						var tempIgnoreActionErrorValue22 = _Variables["applicationname"];
						var tempIgnoreActionErrorValue23 = _Variables["argument"];
						var tempIgnoreActionErrorValue24 = _Variables["workfolder"];
						Variant tempIgnoreActionErrorValue25 = null;
						Variant tempIgnoreActionErrorValue26 = null;
						Variant tempIgnoreActionErrorValue27 = null;
						WinAutomation.Actions.Runtime.SystemActions.SystemActions.RunApplication(tempIgnoreActionErrorValue22, tempIgnoreActionErrorValue23, tempIgnoreActionErrorValue24, ref tempIgnoreActionErrorValue25, ref tempIgnoreActionErrorValue26, ref tempIgnoreActionErrorValue27, 0, 1, true, 10);
					}
					catch (ActionException tempIgnoreActionError2) 
					{ 
						// A stop request noticed while handling the error ends the run as a stop,
						// even if the error ID would otherwise be ignored.
						if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
						// The listed IDs are ignored and the loop goes on; an ActionException with
						// any other ID is passed on and fails the job.
						switch (tempIgnoreActionError2.ID)
						{
							case 626:
							{	
								break;
							}
							case 53:
							{	
								break;
							}
							case 650:
							{	
								break;
							}
							case 651:
							{	
								break;
							}
							default:
								throw;
						}
					}
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
					tries = 0;
					OnEnteringStep(nameOfFunctionUnderExecution="RunApplication",currentActionOfJobFunction=27,"End Loop");
					if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
				}
				if(JobStopRequestReceived) throw new JobStoppedAbruptlyException();
			};
			try
			{
				// Everything runs inside this call. Exceptions from either delegate surface here,
				// because "RunApplication" is invoked from within "Main".
				JobFunctionsTable["Main"](false);
			}
			catch (JobStoppedAbruptlyException)
			{
				 // In this case we just exit the scope, returning the resources to the OS quickly (e.g during reboot or shutdown). Do nothing.
				 return;
			}
			catch (ActionException error)
			{
				// A failure raised while a stop is pending is treated as part of the stop: the
				// method returns without raising the stopping or completed events.
				if(JobStopRequestReceived)
				{
					// In this case we just exit the scope, returning the resources to the OS quickly (e.g during reboot or shutdown). Do nothing.
				 	return;
				}
				
				// Records the action's error ID, the function name and action number of the last
				// step entered, and the inner exception rather than the ActionException itself.
				winAutomationErrorCode = error.ID;
				functionNameToReactTo = nameOfFunctionUnderExecution;
				actionNumberToReactTo = currentActionOfJobFunction;
				exceptionMessage = error.Message;
				exceptionThrown = error.InnerException; //error.InnerException means encapsulated (inner) part of error: e.g the exception that was thrown and caused this ActionException to be thrown
			}
			catch (Exception error)
			{
				// Any other exception is reported with error code -1, and the exception itself is
				// kept as the cause.
				winAutomationErrorCode = -1;
				functionNameToReactTo = nameOfFunctionUnderExecution;
				actionNumberToReactTo = currentActionOfJobFunction;
				exceptionMessage = error.Message;
				exceptionThrown = error;
			
			}
			// Stopping is raised before completion, and both are reached after success and after a
			// recorded error. A stop request returns earlier and reaches neither.
			OnJobStopping(new JobStoppingEventArgs());
			OnJobCompleted(winAutomationErrorCode, exceptionMessage, functionNameToReactTo, actionNumberToReactTo, exceptionThrown);
			
			
		}
	}
}
