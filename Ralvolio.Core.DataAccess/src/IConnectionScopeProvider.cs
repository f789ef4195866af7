/*
 * Creates connection scopes; canReadUncommitted defaults to false when the caller omits it.
 */
namespace Ralvolio.Core.DataAccess
{
    public interface IConnectionScopeProvider
    {
        IConnectionScope CreateConnectionScope(bool canReadUncommitted = false);
    }
}
