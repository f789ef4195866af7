/*
 * Descriptive server strings, plus optional SQL connection and Azure AD settings that may be null.
 */
namespace Ralvolio.Common.Models;

public class ServerInfoResult
{
    public string Version { get; set; } = null!;
    public string Copyright { get; set; } = null!;
    public string ProductName { get; set; } = null!;
    public string ProductOwner { get; set; } = null!;

    public RalvolioSqlConnectionInfo? RalvolioSqlSettings { get; set; }
    public AzureAD? AzureAdSettings { get; set; }
}
