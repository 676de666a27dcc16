/*
 * Replays a trace file against a SQL Server from the command line. Main reads the switches through
 * ParseArgument into static fields, prints a banner, then passes those fields to
 * ReplayTrace.StartReplay. The overload it calls depends on whether -E was given: with -E it
 * passes only the server, and without it, it also passes the login and password. A bad argument
 * count, a help request or a missing trace file shows usage or an error and stops before any
 * replay.
 */
using System;
using System.IO;
using ReplayTrace;
using System.Reflection;
namespace ReplayTrace
{
    //-----------------------------------------------
    class Program
    {
        /// <summary>
        /// Set first in Main because DisplayUsage, which ParseArgument can call, formats the
        /// assembly name into the banner and usage lines.
        /// </summary>
        static string AsmName;
        static string TrcFile;
        static string ServerName;
        /// <summary>
        /// Set by /E or -E; picks the StartReplay overload without login and password.
        /// </summary>
        static bool NTAuthentication;
        static string LoginName;
        static string Password;
        static bool Quiet = false;
        
        //-------------------------------------------
        static void Main(string[] args)
        {
            AsmName = Assembly.GetExecutingAssembly().GetName().Name;
            // A false result means usage or an error was already printed, so Main just exits.
            if (!ParseArgument(args))
                return;

            System.Console.WriteLine(Resource1.Copyright, AsmName);
            System.Console.WriteLine();

            ReplayTrace replayTrace = new ReplayTrace();
            if (NTAuthentication)
            {
                replayTrace.StartReplay(TrcFile, ServerName, Quiet);
            }
            else
            {
                replayTrace.StartReplay(TrcFile, ServerName, LoginName, Password, Quiet);

            }
            
        }

        //-------------------------------------------
        static private bool ParseArgument(string[] args)
        {

            // A lone argument that is not a help switch still fails the count check below, so it
            // also shows usage.
            if (args.Length == 1)
            {
                if (args[0] == "/?" || args[0] == "-?")
                {
                    DisplayUsage();
                    return false;
                }
            }            

            // Between 4 and 8 arguments are accepted, the trace file plus switches and their
            // values; "a.trc /S srv /E" gives 4.
            if ((args.Length < 4) || (args.Length > 8))
            {
                DisplayUsage();
                return false;
            }            
            TrcFile = args[0];
            // The trace file must be the first argument and must exist before any switch is read.
            if (!File.Exists(TrcFile))
            {
                System.Console.WriteLine(Resource1.FileNotFound, TrcFile);
                return false;
            }

            // Switches may come in any order. Value tokens are also visited, and those matching no
            // case are ignored. For "a.trc /S srv /E", index 1 sets ServerName to srv, index 2
            // matches nothing, and index 3 sets NTAuthentication. A repeated switch keeps its last
            // value.
            for (int index = 1; index < args.Length; index++)
            {
                switch (args[index])
                {
                    case "/S":
                    case "-S":
                        // A value switch at the end has no following argument, so the field is
                        // left unset.
                        if (index + 1 < args.Length)
                            ServerName = args[index+1];
                        break;
                    case "/E":
                    case "-E":
                        NTAuthentication = true;
                        break;
                    case "/U":
                    case "-U":
                        if (index + 1 < args.Length)
                            LoginName = args[index+1];
                        break;
                    case "/P":
                    case "-P":
                        if (index + 1 < args.Length)
                            Password = args[index+1];
                        break;
                    case "/Q":
                    case "-Q":
                        Quiet = true;
                        break;
                }
            }

            return true;

        }

        //-------------------------------------------
        static private void DisplayUsage()
        {
            // Usage2 to Usage4 take the assembly name as a format argument, like the banner.
            System.Console.WriteLine();            
            System.Console.WriteLine(Resource1.Copyright, AsmName);
            System.Console.WriteLine(Resource1.Usage1);
            System.Console.WriteLine();
            System.Console.WriteLine(Resource1.Usage2, AsmName);
            System.Console.WriteLine();
            System.Console.WriteLine(Resource1.Usage3, AsmName);
            System.Console.WriteLine(Resource1.Usage4, AsmName);
            System.Console.WriteLine();
        }
    }
}
