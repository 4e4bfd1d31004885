using System;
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
	internal static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			bool createdNew;
			// The named mutex allows only one instance at a time; a second instance does not run
			// the job and exits with code -1.
			using (Mutex mutex = new Mutex(true, "d878ea00-bd5e-4f19-8fc0-eba471b10023", out createdNew))
			{
				if (createdNew)
				{
					// Embedded assemblies are loaded before the resolve handler is attached, so
					// the handler only has to match names among already loaded assemblies.
					LoadAssembliesFromResources();
					//Load dependency assemblies on demand.
					AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
						
					Application.EnableVisualStyles();
					Application.SetCompatibleTextRenderingDefault(false);
					Application.Run(new FormContainerOfExeJob(args));
					// If your job needs GUI processing (e.g. notification windows) please use the form provided by this exe.
					// Be cautious not to create a new form, as this might result in incorrect job execution.
					// Besides shutting down the applicatoin requires a winform.
					mutex.ReleaseMutex();
				}
				else
				{
					Environment.ExitCode = -1;
				}
			}
		}
		private static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
	    {
			foreach(Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// The simple name is the text before the first comma of the full assembly name, or
				// the whole name when it has no comma.
				if(args.Name.Split(',')[0] == assembly.GetName().Name)
					return assembly;
			}
			return null;
	    }
		/// <summary>
		/// Resources that are not valid assemblies throw BadImageFormatException and are skipped.
		/// </summary>
		private static void LoadAssembliesFromResources()
		{
			foreach (string resource in Assembly.GetExecutingAssembly().GetManifestResourceNames())
			{
				try
				{
					using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource))
					{
						stream.Position = 0;
						byte[] dep =  new byte[stream.Length];
						stream.Read(dep,0,dep.Length);
						Assembly.Load(dep);
					}
				}
				catch(System.BadImageFormatException){}
			}
		}
	}
}
