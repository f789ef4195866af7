/*
 * Builds one connection-scope provider over PostgreSQL and hands it to a permission checker, a
 * repository and a system-parameter reader. It prints what each returns for the user, program and
 * keys given on the command line.
 */
using System;
using Ralvolio.Core.DataAccess;
using Ralvolio.Core.DataAccess.Postgres;

namespace DataAccessExample
{
    /// <summary>
    /// Usage: DataAccessExample USER PROGRAM BASEKEY SECTION KEY
    /// Checks the user's permission 1 on the program, reads a repository value for the user and
    /// lists the system parameters.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The RALVOLIO_PG environment variable, when set, takes precedence over the built-in
            // local connection string.
            var connectionString = Environment.GetEnvironmentVariable("RALVOLIO_PG")
                ?? "Host=127.0.0.1;Username=ralvolio;Password=ralvolio;Database=ralvolio";
            var provider = new OwningConnectionScopeProvider(new PostgresConnectionFactory(connectionString));

            var permission = new Permission(provider);
            Console.WriteLine("Permission check active: " + permission.IsPermissionCheckActive());
            Console.WriteLine($"{args[0]} may use {args[1]}: " + permission.HasProgramPermission(args[1], 1, args[0]));
            Console.WriteLine($"{args[0]}'s permissions: " + string.Join(", ", permission.GetPermissions(args[0])));

            var repository = new Repository(provider, 1);
            Console.WriteLine($"{args[2]}/{args[3]}/{args[4]} for {args[0]}: " + repository.GetValueAsString(0, args[2], args[3], args[4], args[0]));

            // Each entry's value is itself a collection of parameters, so both levels are walked
            // to print every parameter.
            foreach (var part in new SysParamSerializer(provider).GetAllSysParams())
            {
                foreach (var param in part.Value.Values)
                {
                    Console.WriteLine($"{param.ParamPart}.{param.ParamName} = {param.ParamOverrideValue} (default {param.ParamDefaultValue})");
                }
            }
        }
    }
}
