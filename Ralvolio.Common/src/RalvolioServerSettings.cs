/*
 * SQL connection details and the server settings that group them. Instance, user and password may
 * be null. The server settings type exposes public fields rather than properties.
 */
namespace Ralvolio.Common;

public class RalvolioSqlConnectionInfo
{
    public string Server { get; set; } = null!;
    public string? Instance { get; set; }
    public string Database { get; set; } = null!;
    public string? User { get; set; }
    public string? Password { get; set; }
}

public class RalvolioServerSettings
{
    public RalvolioSqlConnectionInfo SqlConnectionInfo = null!;
    public RalvolioEnvironmentInfo Environment = null!;

    public Settings Settings = null!;
}
