// Stand-in for the phone's touch screen: the console program that runs the app on the Device, reads one command a
// line from standard input and prints the screen after each. Usage: Device [--data <folder>]; the data folder is
// by default $GALRITRO_DATA, else ~/Galritro. What the app writes to the console (Android's log) goes to standard error.
using System;
using System.IO;

namespace AndroidDevice
{
	public static class Program
	{
		private static TextWriter screen;

		public static void Main(string[] args)
		{
			screen = Console.Out;
			Console.SetOut(Console.Error);
			string data = args.Length == 2 && args[0] == "--data" ? args[1]
				: Environment.GetEnvironmentVariable(Device.DataFolderVariable) ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Galritro");
			var device = new Device(data);
			screen.WriteLine("Commands: type <id> <text>, tap <id>, tap <list-id> <row> <id>, pick <list-id> <row>, dialog <button text>,");
			screen.WriteLine("menu <item-id>, back, result <file>, network wifi|mobile|none, show, quit.");
			screen.WriteLine();
			Run(device, null);
			while (true)
			{
				if (!Console.IsInputRedirected)
				{
					screen.Write("> ");
				}
				string line = Console.ReadLine();
				if (line == null || line.Trim() == "quit")
				{
					break;
				}
				if (line.Trim().Length > 0)
				{
					if (Console.IsInputRedirected)
					{
						screen.WriteLine("> " + line);
					}
					Run(device, line);
				}
			}
		}

		// A mistake in a command, or the app failing, is reported; the device goes on.
		private static void Run(Device device, string line)
		{
			try
			{
				screen.WriteLine(line == null ? device.Start() : device.Execute(line));
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e is ArgumentException || e is InvalidOperationException ? "error: " + e.Message : e.ToString());
				try
				{
					screen.WriteLine(device.Screen);
				}
				catch (Exception again)
				{
					Console.Error.WriteLine("error: " + again.Message);
				}
			}
		}
	}
}
