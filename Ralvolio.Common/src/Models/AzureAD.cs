/*
 * Three Azure AD credential strings, left null until a caller assigns them.
 */
namespace Ralvolio.Common.Models;

public class AzureAD
{
    public string ClientId { get; set; } = null!;
    public string ClientSecret { get; set; } = null!;
    public string TenantId { get; set; } = null!;
}
