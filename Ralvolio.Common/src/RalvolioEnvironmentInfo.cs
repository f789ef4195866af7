/*
 * Environment details: a repository number and two optional strings.
 */
namespace Ralvolio.Common;

public class RalvolioEnvironmentInfo
{
    public int Repository { get; set; }
    public string? Identifier { get; set; }
    public string? LiveSubFolder { get; set; }
}
