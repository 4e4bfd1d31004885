// Stand-in for the runtime library of the automation tool that exported the job: the actions
// that src/MyJob.cs calls, with only the parameter values that it passes, written from that
// caller and handing on to .NET. The namespaces that only its using lines name are empty.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using WinAutomation.Shared.Runtime;
using WinAutomation.Shared.Runtime.Variants;

namespace WinAutomation.Actions.Runtime.WinAutomationActions
{
	public static class WinAutomationActions
	{
		public static void GetCommandLineArguments(ref Variant arguments)
		{
			arguments = new ListVariant<TextVariant>(CompiledJob.CommandLineArguments.Select(argument => new TextVariant(argument)));
		}
	}
}

namespace WinAutomation.Actions.Runtime.TextActions
{
	public static class TextActions
	{
		private const int SplitOnWhitespace = 1, SplitOnDelimiter = 2;

		/// <summary>
		/// Splits on the given delimiter text, or on whitespace; the job always passes the standard
		/// delimiter 0, times 1 and no regular expression.
		/// </summary>
		public static void SplitText(Variant text, Variant delimiter, ref Variant pieces, int delimiterKind, int standardDelimiter, int times, bool isRegex)
		{
			string[] parts;
			if (delimiterKind == SplitOnWhitespace)
				parts = text.ToString().Split((char[])null);
			else if (delimiterKind == SplitOnDelimiter)
				parts = text.ToString().Split(new[] { delimiter.ToString() }, StringSplitOptions.None);
			else
				throw new NotSupportedException("Delimiter kind " + delimiterKind + " is not supported.");
			pieces = new ListVariant<TextVariant>(parts.Select(part => new TextVariant(part)));
		}

		/// <summary>The job trims both ends (2) only.</summary>
		public static void TrimText(Variant text, ref Variant trimmed, int whereToTrim)
		{
			if (whereToTrim != 2)
				throw new NotSupportedException("Trimming mode " + whereToTrim + " is not supported.");
			trimmed = new TextVariant(text.ToString().Trim());
		}

		/// <summary>Replaces every occurrence as plain, case-sensitive text, as the job asks.</summary>
		public static void ReplaceText(Variant text, Variant textToFind, Variant replaceWith, ref Variant replaced, bool ignoreCase, bool useRegex, bool escapeSequences)
		{
			if (ignoreCase || useRegex || escapeSequences)
				throw new NotSupportedException("Only plain, case-sensitive replacing is supported.");
			replaced = new TextVariant(text.ToString().Replace(textToFind.ToString(), replaceWith.ToString()));
		}
	}
}

namespace WinAutomation.Actions.Runtime.VariablesActions
{
	public static class Variables
	{
		public static void SetVariable(Variant value, ref Variant variable)
		{
			variable = Variant.CreateVariant(value);
		}
	}
}

namespace WinAutomation.Actions.Runtime.Conditionals
{
	public static class Conditionals
	{
		private const int GreaterThan = 2;

		public static bool If(Variant left, Variant right, int comparison, bool ignoreCase)
		{
			if (comparison != GreaterThan)
				throw new NotSupportedException("Comparison " + comparison + " is not supported.");
			return ((NumericVariant)left).Value > ((NumericVariant)right).Value;
		}
	}
}

namespace WinAutomation.Actions.Runtime.SystemActions
{
	public static class SystemActions
	{
		// One of the IDs that the job catches around the launch.
		private const int ApplicationNotStarted = 53;
		private const int WaitForApplicationToLoad = 1;

		/// <summary>
		/// Starts the application found in the working folder, in that folder. The job asks for the
		/// normal window style (0), which a program without a window ignores, and to wait for the
		/// application to load (1) for at most the given seconds. Only the process id is filled.
		/// </summary>
		public static void RunApplication(Variant application, Variant arguments, Variant workingFolder, ref Variant processId, ref Variant output, ref Variant error,
			int windowStyle, int afterLaunch, bool waitWithTimeout, int timeoutSeconds)
		{
			// The job derives the folder with backslashes; they become this system's separator.
			string folder = workingFolder.ToString().Replace('\\', Path.DirectorySeparatorChar);
			ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(folder, application.ToString()), arguments.ToString());
			startInfo.WorkingDirectory = folder;
			startInfo.UseShellExecute = false;
			Process process;
			try
			{
				process = Process.Start(startInfo);
			}
			catch (Win32Exception e)
			{
				throw new ActionException(ApplicationNotStarted, "Cannot start " + startInfo.FileName + ": " + e.Message, e);
			}
			processId = new NumericVariant(process.Id);
			if (afterLaunch == WaitForApplicationToLoad)
			{
				try
				{
					process.WaitForInputIdle(waitWithTimeout ? timeoutSeconds * 1000 : -1);
				}
				catch (InvalidOperationException)
				{
					// The application has already ended, or has no window to wait for.
				}
			}
		}
	}
}

namespace WinAutomation.Actions.Runtime.Email { }
namespace WinAutomation.Actions.Runtime.Excel { }
namespace WinAutomation.Actions.Runtime.FileFolder { }
namespace WinAutomation.Actions.Runtime.HTMLActions { }
namespace WinAutomation.Actions.Runtime.MailChimp { }
namespace WinAutomation.Actions.Runtime.Math { }
namespace WinAutomation.Actions.Runtime.MouseKeyboardActions { }
namespace WinAutomation.Actions.Runtime.OCR { }
namespace WinAutomation.Actions.Runtime.Pdf { }
namespace WinAutomation.Actions.Runtime.SpeechToText { }
namespace WinAutomation.Actions.Runtime.SQLDatabase { }
namespace WinAutomation.Actions.Runtime.Text { }
namespace WinAutomation.Actions.Runtime.TextToSpeech { }
namespace WinAutomation.Actions.Runtime.UIAutomation { }
namespace WinAutomation.Actions.Runtime.Variables { }
namespace WinAutomation.Actions.Runtime.WinActions { }
namespace WinAutomation.Actions.Runtime.WindowsServices { }
namespace WinAutomation.Actions.Runtime.ZipFiles { }
