using System.Diagnostics;
using System.Runtime.InteropServices;
using Landeno.WindowsProcessing;
using Xunit;

namespace Landeno.Tests;

public class ProcessingTests
{
	[Fact]
	public void J65_StartProcessSeeItRunningAndKillIt()
	{
		var process = Processing.StartProcess("sleep", ProcessWindowStyle.Normal, "30", true);
		Assert.NotNull(process);
		Assert.True(Processing.IsProcessRunning(process.Id));

		Processing.KillProcess(process.Id);
		Assert.True(process.WaitForExit(5000));
		process.Dispose();
		Assert.False(Processing.IsProcessRunning(int.MaxValue));
	}

	[Fact]
	public void J65_StartErrorIsRethrownOnlyWithErrorHandling()
	{
		var missing = "/nonexistent/" + Guid.NewGuid();
		Assert.Null(Processing.StartProcess(missing));
		Assert.Throws<Exception>(() => Processing.StartProcess(missing, true));
	}

	// Under Mono a program's own process name is its assembly's name, while other managed
	// processes are listed under the runtime's name. The check runs in a C# shell copied under the
	// runtime's name, so this test host counts as a second copy of it; under a unique name there is none.
	[Fact]
	public void J65_AlreadyRunningCheckSeesASecondCopy()
	{
		var runtimeName = Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);
		Assert.Equal("true", IsProcessRunningInShellNamed(runtimeName));
		Assert.Equal("false", IsProcessRunningInShellNamed("single" + Guid.NewGuid().ToString("N")));
	}

	private static string IsProcessRunningInShellNamed(string name)
	{
		var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
		Directory.CreateDirectory(dir);
		var shell = Path.Combine(dir, name + ".exe");
		File.Copy(Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "csharp.exe"), shell);
		var info = new ProcessStartInfo("mono", "\"" + shell + "\"")
		{
			UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
		};
		using var process = Process.Start(info);
		process.StandardInput.WriteLine("LoadAssembly(\"" + typeof(Processing).Assembly.Location + "\");");
		process.StandardInput.WriteLine("Landeno.WindowsProcessing.Processing.IsProcessRunning();");
		process.StandardInput.Close();
		var output = process.StandardOutput.ReadToEnd().Trim().ToLowerInvariant();
		process.WaitForExit();
		return output;
	}
}
