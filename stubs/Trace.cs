// Stand-in for SQL Server's trace replay engine (Microsoft.SqlServer.Management.Trace). No package
// registry serves it, and the real one needs SQL Server's own trace components and a SQL Server.
// Only what ReplayTrace calls is here. Its trace file is plain text, one T-SQL event a line; no
// statement is sent to any server. Each replayed record is written to the output file as one line:
// record number, server name and event text, separated by tabs.
using System;
using System.IO;
using Microsoft.SqlServer.Management.Common;

namespace Microsoft.SqlServer.Management.Trace
{
    //-----------------------------------------------
    public delegate void ReplayStartHandler(object sender, EventArgs args);
    public delegate void ReplayEventHandler(object sender, ReplayEventArgs args);

    //-----------------------------------------------
    public class ReplayEventArgs : EventArgs
    {
        public int RecordNumber { get; internal set; }
        public bool SkipRecord { get; set; }
    }

    //-----------------------------------------------
    public class TraceFile
    {
        internal string FileName;
        internal StreamWriter Writer;

        //-------------------------------------------
        public void InitializeAsReader(string fileName)
        {
            FileName = fileName;
        }

        //-------------------------------------------
        public void InitializeAsReplayOutputWriter(string fileName)
        {
            Writer = new StreamWriter(fileName);
        }
    }

    //-----------------------------------------------
    public class TraceReplay : IDisposable
    {
        public TraceFile Source { get; set; }
        public TraceFile OutputFile { get; set; }
        public SqlConnectionInfo Connection { get; set; }
        public event ReplayStartHandler ReplayStart;
        public event ReplayEventHandler ReplayEvent;

        //-------------------------------------------
        public void Start()
        {
            string server = Connection.ServerName;
            // Without a server the replay cannot start, and ReplayStart is not fired.
            if (string.IsNullOrEmpty(server))
                return;
            if (ReplayStart != null)
                ReplayStart(this, EventArgs.Empty);
            int recordNumber = 0;
            foreach (string line in File.ReadLines(Source.FileName))
            {
                ReplayEventArgs args = new ReplayEventArgs();
                args.RecordNumber = ++recordNumber;
                if (ReplayEvent != null)
                    ReplayEvent(this, args);
                if (!args.SkipRecord)
                    OutputFile.Writer.WriteLine("{0}\t{1}\t{2}", args.RecordNumber, server, line);
            }
        }

        //-------------------------------------------
        public void Dispose()
        {
            OutputFile.Writer.Dispose();
        }
    }
}
