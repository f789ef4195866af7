using System.Net.Http;

namespace Ralvolio.Client
{
    /// <summary>
    /// The interface IPartListRequestBuilder.
    /// </summary>
    public interface IPartListRequestBuilder : Microsoft.Graph.IBaseRequestBuilder
    {
        /// <summary>
        /// Gets the request builder of the collection of the product ids and names
        /// </summary>
        /// <returns>The IPartListProductCollectionRequestBuilder</returns>
        IPartListProductCollectionRequestBuilder ProductData { get; }

        /// <summary>
        /// Gets the request builder of the collection of the search product data
        /// </summary>
        /// <returns>The IPartListProductSearchRequestBuilder</returns>
        IPartListProductSearchRequestBuilder ProductSearch { get; }

        /// <summary>
        /// Gets the request builder of the collection of the search product show columns
        /// </summary>
        /// <returns>The IPartListProductSearchShowColumnsRequestBuilder</returns>
        IPartListProductSearchShowColumnsRequestBuilder ProductSearchShowColumns { get; }

        /// <summary>
        /// Gets the request builder of the collection of the Production process
        /// </summary>
        /// <returns>The IPartListProductionProcessesRequestBuilder</returns>
        IPartListProductionProcessesRequestBuilder ProductionProcesses { get; }

        /// <summary>
        /// Gets the request builder of the collection of the product related material group data
        /// </summary>
        /// <returns>The IPartListMaterialGroupsRequestBuilder</returns>
        IPartListMaterialGroupsRequestBuilder MaterialGroups { get; }

        /// <summary>
        /// Gets the request builder of the collection of the product related production code data
        /// </summary>
        /// <returns>The IPartListProductionCodesRequestBuilder</returns>
        IPartListProductionCodesRequestBuilder ProductionCodes { get; }

        /// <summary>
        /// Gets the request builder of the collection of the product related unit data
        /// </summary>
        /// <returns>The IPartListUnitsRequestBuilder</returns>
        IPartListUnitsRequestBuilder Units { get; }

        /// <summary>
        /// Gets the request builder of the collection of the product related unit calculation data
        /// </summary>
        /// <returns>The IPartListUnitCalculationsRequestBuilder</returns>
        IPartListUnitCalculationsRequestBuilder UnitCalculations { get; }

        /// <summary>
        /// Gets the request builder of the collection of the product related allowance data
        /// </summary>
        /// <returns>The IPartListAllowanceGroupsRequestBuilder</returns>
        IPartListAllowanceGroupsRequestBuilder AllowanceGroups { get; }
    }
}
