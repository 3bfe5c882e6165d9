using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Tests.Support;
using Xunit;

namespace Tests.FiveChess
{
    public class ExampleStartTests
    {
        [Fact]
        public async Task Start_ReadsLauncherTempAndRunsUpToTheLoadingScreen()
        {
            string bin = AppContext.BaseDirectory.TrimEnd('/', '\\');
            string root = Repo.Root;
            string configuration = Path.GetFileName(Path.GetDirectoryName(bin));
            string example = Path.Combine(root, "003_FiveChess", "Example", "bin", configuration, "net10.0", "Example.dll");
            var start = new ProcessStartInfo("dotnet", example) { RedirectStandardOutput = true, RedirectStandardError = true };

            using Process process = Process.Start(start);
            Task<string> output = process.StandardOutput.ReadToEndAsync();
            Task<string> errors = process.StandardError.ReadToEndAsync();
            await process.WaitForExitAsync().WaitAsync(TimeSpan.FromSeconds(60));

            // The user name and account id come from Launcher.temp, the host from the config file it names.
            Assert.Contains("Playerhttp://127.0.0.1:8082/v0.1/static/cscommon/avatar/1001/1001.jpg", await output);
            Assert.Contains("\"MmoServer\":\"127.0.0.1:8085\"", await output);
            // Everything up to the hand-over ran: the only failure is the loading screen the scene would hold.
            string firstFrame = (await errors).Split('\n').First(l => l.TrimStart().StartsWith("at "));
            Assert.Contains("Launcher.Start()", firstFrame);
        }
    }
}
