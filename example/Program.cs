using System;
using System.Linq;
using System.Reflection;

/// <summary>
/// The host's part: each job builds what a scene would hold, runs the frames, presses the buttons
/// and prints what the job produced. Jobs are static methods of the partial class Jobs marked [Job].
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		var jobs = typeof(Jobs).GetMethods(BindingFlags.Public | BindingFlags.Static)
			.Where(m => m.GetCustomAttribute<JobAttribute>() != null)
			.ToDictionary(m => m.GetCustomAttribute<JobAttribute>().Name);
		if (args.Length == 0 || !jobs.ContainsKey(args[0]))
		{
			Console.WriteLine("usage: dotnet run --project example -- <job>");
			Console.WriteLine("jobs: " + string.Join(" ", jobs.Keys.OrderBy(k => k)));
			return args.Length == 0 ? 0 : 1;
		}
		jobs[args[0]].Invoke(null, null);
		return 0;
	}
}

[AttributeUsage(AttributeTargets.Method)]
public class JobAttribute : Attribute
{
	public string Name { get; }
	public JobAttribute(string name) { Name = name; }
}

public static partial class Jobs
{
}
