/*
 * Holds the DisableFallbackAdminPassword switch, which is false unless set.
 */
namespace Ralvolio.Common;

public class Settings
{
    public bool DisableFallbackAdminPassword { get; set; }
}
