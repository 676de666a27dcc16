/*
 * Replays a trace file against a SQL Server through the SMO TraceReplay class and records the
 * results in a replay output trace file beside the input. The public overloads only build a
 * SqlConnectionInfo, using the server alone or the server with a login and password, and then pass
 * it to the private StartReplay. That method wires the source, the output and the connection,
 * hooks static event handlers, and runs the replay. The handlers share static state with it: a
 * flag showing that the replay started and the last record number seen, both read after Start
 * returns to report success and print a summary.
 */
using System;
using Microsoft.SqlServer.Management.Trace;
using Microsoft.SqlServer.Management.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
namespace ReplayTrace
{
    //-----------------------------------------------
    public class ReplayTrace
    {        
        //-------------------------------------------        
        static bool bStartEvent = false;
        /// <summary>
        /// Holds the RecordNumber of the latest replayed record, assigned only by the event
        /// handlers and printed in the summary.
        /// </summary>
        static int traceCounter;        
        string traceFile;
        string outputFile;        

        /// <summary>
        /// Trace String with Trusted Connection
        /// </summary>
        /// <param name="trcFile"></param>
        /// <param name="server"></param>
        //-------------------------------------------
        public void StartReplay(string trcFile, string server)
        {
            // Defaults to printing progress.
            StartReplay(trcFile, server, false);
        }

        /// <summary>
        /// Trace String with Trusted Connection
        /// </summary>
        /// <param name="trcFile"></param>
        /// <param name="server"></param>
        /// <param name="quiet"></param>
        //-------------------------------------------
        public void StartReplay(string trcFile, string server, bool quiet)
        {
            // Built from the server name only, with no login or password.
            SqlConnectionInfo connInfo = new SqlConnectionInfo(server);
            StartReplay(trcFile, connInfo, quiet);
        }

        /// <summary>
        /// SQL Server Authentication
        /// </summary>
        /// <param name="trcFile"></param>
        /// <param name="server"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        //-------------------------------------------
        public void StartReplay(string trcFile, string server, string login, string password)
        {
            StartReplay(trcFile, server, login, password, false);
        }

        /// <summary>
        /// SQL Server Authentication
        /// </summary>
        /// <param name="trcFile"></param>
        /// <param name="server"></param>
        /// <param name="login"></param>
        /// <param name="password"></param>
        /// <param name="quiet"></param>
        //-------------------------------------------
        public void StartReplay(string trcFile, string server, string login, string password, bool quiet)
        {
            // Carries the login and password for SQL Server authentication.
            SqlConnectionInfo connInfo = new SqlConnectionInfo(server, login, password);
            StartReplay(trcFile, connInfo, quiet);
        }

        //-------------------------------------------
        private void StartReplay(string trcFile, SqlConnectionInfo connInfo, bool quiet)
        {
            traceFile = trcFile;
            TraceReplay tr = new TraceReplay();
            TraceFile source = new TraceFile();
            // The input trace becomes the replay source, read record by record.
            source.InitializeAsReader(trcFile);
            tr.Source = source;

            FileInfo fi = new FileInfo(trcFile);

            // The output goes in the input's directory, so C:\t\a.trc gives
            // C:\t\ReplayResult_a.trc.
            outputFile = Path.Combine(fi.DirectoryName, String.Format("ReplayResult_{0}", fi.Name));
            if (File.Exists(outputFile))
            {
                // If that name already exists, a GUID prefix is used instead, such as
                // C:\t\<guid>_a.trc, so the earlier result is not overwritten.
                outputFile = Path.Combine(fi.DirectoryName,
                                String.Format("{0}_{1}", Guid.NewGuid().ToString(), fi.Name));
                                
            }
            TraceFile tfOut = new TraceFile();
            // Opened as a replay output writer, which records the server's results for each
            // replayed event.
            tfOut.InitializeAsReplayOutputWriter(outputFile);
            tr.OutputFile = tfOut;          // Set Replay Result Oupt
                        
            tr.Connection = connInfo;       // Connection Info
            

            // Event Handling            
            bStartEvent = false;
            // OnReplayStart sets bStartEvent, which is cleared just above so a flag from an
            // earlier call cannot count for this one.
            tr.ReplayStart += new ReplayStartHandler(OnReplayStart);
            // Quiet mode only records record numbers. The other handler also prints progress.
            if (quiet)            
                tr.ReplayEvent += new ReplayEventHandler(OnQuietReplayEvent);
            else            
                tr.ReplayEvent += new ReplayEventHandler(OnReplayEvent);

            tr.Start();
            tr.Dispose();

            // If ReplayStart never fired, the replay is treated as failed to start and no summary
            // is printed.
            if (!bStartEvent)            
                throw new ApplicationException(Resource1.ErrorStartReplay);
            
            System.Console.WriteLine();
            // Builds a separator of 80 '=' characters.
            string hline = string.Empty.PadRight(80, '=');
            System.Console.WriteLine(hline);
            System.Console.WriteLine(Resource1.ReplayResult, traceCounter);
            // The output path is reported only if the writer actually produced the file.
            if (File.Exists(outputFile))
                System.Console.WriteLine(Resource1.ReplayOutputFile, outputFile);
            else
                System.Console.WriteLine(Resource1.ErrorOutputFileNotFound, outputFile);
            System.Console.WriteLine(hline);
        }

        //-------------------------------------------
        private static void OnReplayStart(object sender, EventArgs args)
        {            
            bStartEvent = true;            
        }

        //-------------------------------------------
        private static void OnQuietReplayEvent(Object sender, ReplayEventArgs args)
        {
            traceCounter = args.RecordNumber;
            // Leaving SkipRecord false lets every record be replayed.
            args.SkipRecord = false;
        }

        //-------------------------------------------
        private static void OnReplayEvent(Object sender, ReplayEventArgs args)
        {
            traceCounter = args.RecordNumber;
            // Prints progress every tenth record, for example at records 10, 20 and 30.
            if ((traceCounter % 10) == 0)
                System.Console.WriteLine("Replaying: {0}...", args.RecordNumber);
            args.SkipRecord = false;
        }      

    }
}
