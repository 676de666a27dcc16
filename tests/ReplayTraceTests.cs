/*
 * Tests the ReplayTrace program end to end. Each test writes a small numbered trace into a fresh
 * temporary folder and launches the built program as a separate dotnet process. It then checks the
 * exit code, standard output, standard error and the result file the program names. Line i of
 * every trace reads "SELECT i", so the expected text of any record follows from its number. The
 * last test instead calls StartReplay directly in this process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ReplayTrace.Tests
{
    //-----------------------------------------------
    public class ReplayTraceTests
    {
        //-------------------------------------------
        // Writes a trace of the given number of lines in a new temporary folder.
        static string WriteTrace(int lines)
        {
            // A new folder per call means the first replay of a trace finds no earlier result, so
            // the fixed name ReplayResult_a.trc can be expected.
            string dir = Directory.CreateTempSubdirectory("replaytrace").FullName;
            string trace = Path.Combine(dir, "a.trc");
            // Produces lines "SELECT 1" through "SELECT n"; a count of 0 gives an empty trace.
            File.WriteAllLines(trace, Enumerable.Range(1, lines).Select(i => "SELECT " + i));
            return trace;
        }

        //-------------------------------------------
        // Runs the built program as its own process, since its switches live in static fields.
        static (int Code, string Out, string Err) Run(params string[] args)
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet");
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ReplayTrace.dll"));
            foreach (string arg in args)
                psi.ArgumentList.Add(arg);
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            using Process p = Process.Start(psi);
            string output = p.StandardOutput.ReadToEnd();
            string error = p.StandardError.ReadToEnd();
            // WaitForExit comes after both streams are read to the end, so ExitCode is only read
            // once the process has ended.
            p.WaitForExit();
            return (p.ExitCode, output, error);
        }

        //-------------------------------------------
        static string ResultFile(string output)
        {
            // Takes the rest of the "Replay result file: " line, since '.' stops at the newline,
            // and Trim drops a trailing carriage return; with no match the group value is an empty
            // string.
            return Regex.Match(output, @"Replay result file: (.+)").Groups[1].Value.Trim();
        }

        //-------------------------------------------
        [Fact]
        public void TrustedReplayPrintsProgressAndWritesEveryRecordNextToTheTrace()
        {
            string trace = WriteTrace(23);
            // With 23 records the output should show progress at 10 and 20 but not 30. Each record
            // line holds number, server and event text, separated by tabs.
            var run = Run(trace, "/S", "MYSERVER", "/E");

            Assert.Equal(0, run.Code);
            Assert.Contains("Replaying: 10...", run.Out);
            Assert.Contains("Replaying: 20...", run.Out);
            Assert.Contains("Records replayed: 23", run.Out);
            string result = ResultFile(run.Out);
            Assert.Equal(Path.Combine(Path.GetDirectoryName(trace), "ReplayResult_a.trc"), result);
            string[] records = File.ReadAllLines(result);
            Assert.Equal(23, records.Length);
            // records[22] is record 23, and WriteTrace gave it the text "SELECT 23".
            Assert.Equal("23\tMYSERVER\tSELECT 23", records[22]);
        }

        //-------------------------------------------
        [Fact]
        public void QuietLoginReplayPrintsNoProgress()
        {
            string trace = WriteTrace(23);
            // The switches use '-' instead of '/' and come in another order; -Q is expected to
            // suppress every "Replaying:" line.
            var run = Run(trace, "-U", "sa", "-P", "secret", "-Q", "-S", "MYSERVER");

            Assert.DoesNotContain("Replaying:", run.Out);
            Assert.Contains("Records replayed: 23", run.Out);
        }

        //-------------------------------------------
        [Fact]
        public void SecondReplayWritesANewResultAndKeepsTheFirst()
        {
            string trace = WriteTrace(3);
            string first = ResultFile(Run(trace, "/S", "MYSERVER", "/E").Out);
            // ReplayResult_a.trc is already taken by the first run, so the second result is
            // expected to get a GUID-named file in the same folder while the first file stays.
            string second = ResultFile(Run(trace, "/S", "MYSERVER", "/E").Out);

            Assert.True(File.Exists(first));
            Assert.Equal(Path.GetDirectoryName(trace), Path.GetDirectoryName(second));
            Assert.Matches(@"^[0-9a-f]{8}(-[0-9a-f]{4}){3}-[0-9a-f]{12}_a\.trc$", Path.GetFileName(second));
            Assert.Equal(3, File.ReadAllLines(second).Length);
        }

        //-------------------------------------------
        [Fact]
        public void UsageAndMissingTraceFile()
        {
            Assert.Contains("Usage: ReplayTrace <trace file>", Run("/?").Out);
            // A trace and server given without /E or a login are expected to produce the usage
            // text.
            Assert.Contains("Usage: ReplayTrace <trace file>", Run("a.trc", "/S", "MYSERVER").Out);
            // A fresh GUID name under the temp path gives a trace path that does not exist.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".trc");
            var run = Run(missing, "/S", "MYSERVER", "/E");
            Assert.Contains("Trace file not found: " + missing, run.Out);
            Assert.DoesNotContain("Usage:", run.Out);
        }

        //-------------------------------------------
        [Fact]
        public void ReplayWithoutServerFailsToStart()
        {
            // With no server name, TraceReplay.Start returns before firing ReplayStart; the
            // program is expected to report this on standard error and exit with a nonzero code.
            var run = Run(WriteTrace(3), "/U", "sa", "/P", "secret");

            Assert.NotEqual(0, run.Code);
            Assert.Contains("The trace replay could not be started.", run.Err);
        }

        //-------------------------------------------
        [Fact]
        public void CallerReplaysThroughStartReplay()
        {
            string trace = WriteTrace(12);
            // Uses the same server, login and password values as the command-line tests, and
            // expects the fixed result name next to the trace.
            new global::ReplayTrace.ReplayTrace().StartReplay(trace, "MYSERVER", "sa", "secret", true);

            string result = Path.Combine(Path.GetDirectoryName(trace), "ReplayResult_a.trc");
            Assert.Equal(12, File.ReadAllLines(result).Length);
        }
    }
}
