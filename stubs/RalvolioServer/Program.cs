// Stand-in for the Ralvolio server: a plain server on 127.0.0.1 for the client library's jobs.
// Usage: RalvolioServer PORT [--user NAME:PASSWORD[:IDP]]... [--company-password PASSWORD]
using System;
using System.Collections.Generic;

namespace RalvolioServer;

public static class Program
{
    public static void Main(string[] args)
    {
        var users = new List<string>();
        string? companyPassword = null;
        for (var i = 1; i < args.Length; i++)
        {
            if (args[i] == "--user") users.Add(args[++i]);
            else if (args[i] == "--company-password") companyPassword = args[++i];
        }

        var server = new StandInServer(users, companyPassword);
        server.Start(int.Parse(args[0]));
        Console.WriteLine($"Ralvolio stand-in server on http://127.0.0.1:{args[0]}/");
        server.WaitForShutdown();
    }
}
