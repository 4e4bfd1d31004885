using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using WinAutomation.Actions.Runtime;
using Xunit;

// Each test runs Program.exe as a user does: in its own process under mono, with the display
// that the test command's xvfb-run gives.
public class ProgramTests : IDisposable
{
	private readonly string _Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
	private readonly string _Tools;
	private readonly string _Log;

	public ProgramTests()
	{
		_Tools = Path.Combine(_Root, "tools");
		_Log = Path.Combine(_Root, "log");
		Directory.CreateDirectory(_Tools);
		// Each tool records its name, the folder it runs in and its arguments.
		foreach (string tool in new[] { "a.sh", "b.sh", "c.sh" })
			File.WriteAllText(Path.Combine(_Tools, tool), "#!/bin/sh\necho \"$(basename \"$0\")|$PWD|$*\" >> '" + _Log + "'\n");
		Process.Start("chmod", "+x " + _Tools + "/a.sh " + _Tools + "/b.sh " + _Tools + "/c.sh").WaitForExit();
	}

	public void Dispose()
	{
		Directory.Delete(_Root, true);
	}

	private static int RunProgram(params string[] arguments)
	{
		// A backslash before the closing quote is doubled so that it stays a backslash.
		string commandLine = string.Join(" ", arguments.Select(argument => "\"" + (argument.EndsWith("\\") ? argument + "\\" : argument) + "\""));
		using (Process program = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(MyJob).Assembly.Location + "\" " + commandLine) { UseShellExecute = false }))
		{
			if (!program.WaitForExit(60000))
			{
				program.Kill();
				throw new TimeoutException("Program.exe did not end.");
			}
			return program.ExitCode;
		}
	}

	private string[] WaitForLog(int lines)
	{
		for (int tries = 0; tries < 100 && (!File.Exists(_Log) || File.ReadAllLines(_Log).Length < lines); tries++)
			Thread.Sleep(100);
		return File.ReadAllLines(_Log).OrderBy(line => line).ToArray();
	}

	[Fact]
	public void StartsEachProgramInItsFolderWithItsOwnArgumentsAndSkipsAMissingOne()
	{
		Assert.Equal(0, RunProgram(_Tools + "\\a.sh -x y", _Tools + "\\missing.sh", _Tools + "\\b.sh -z", _Tools + "\\c.sh"));
		Assert.Equal(new[] { "a.sh|" + _Tools + "|-x y", "b.sh|" + _Tools + "|-z", "c.sh|" + _Tools + "|" }, WaitForLog(3));
	}

	[Fact]
	public void ARunWithoutArgumentsEndsWithZero()
	{
		// The job completes before the form's message loop runs.
		Assert.Equal(0, RunProgram());
	}

	[Fact]
	public void AFailedRunExitsWithOne()
	{
		// An argument that names only a folder leaves no program name to start.
		Assert.Equal(1, RunProgram(_Tools + "\\"));
	}

	[Fact]
	public void ASecondCopyExitsWithMinusOneAndStartsNothing()
	{
		// Mono's named mutexes are per process, so the first copy's mutex is held here.
		MethodInfo main = typeof(MyJob).Assembly.GetType("WinAutomation.Actions.Runtime.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
		using (new Mutex(true, "d878ea00-bd5e-4f19-8fc0-eba471b10023"))
		{
			try
			{
				main.Invoke(null, new object[] { new[] { _Tools + "\\a.sh" } });
				Assert.Equal(-1, Environment.ExitCode);
			}
			finally
			{
				Environment.ExitCode = 0;
			}
		}
		Thread.Sleep(500);
		Assert.False(File.Exists(_Log));
	}
}
