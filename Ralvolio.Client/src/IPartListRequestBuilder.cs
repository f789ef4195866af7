using System.Net.Http;
using Microsoft.Graph;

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

    /// <summary>
    /// Builds the part-list requests, each a segment below ".../part-list".
    /// </summary>
    public class PartListRequestBuilder : BaseRequestBuilder, IPartListRequestBuilder {
        public PartListRequestBuilder (string requestUrl, IBaseClient client) : base (requestUrl, client) { }

        public IPartListProductCollectionRequestBuilder ProductData => new PartListProductCollectionRequestBuilder (AppendSegmentToRequestUrl ("product-data"), Client);

        public IPartListProductSearchRequestBuilder ProductSearch => new PartListProductSearchRequestBuilder (AppendSegmentToRequestUrl ("product-search"), Client);

        public IPartListProductSearchShowColumnsRequestBuilder ProductSearchShowColumns => new PartListProductSearchShowColumnsRequestBuilder (AppendSegmentToRequestUrl ("product-search-show-columns"), Client);

        public IPartListProductionProcessesRequestBuilder ProductionProcesses => new PartListProductionProcessesRequestBuilder (AppendSegmentToRequestUrl ("production-processes"), Client);

        public IPartListMaterialGroupsRequestBuilder MaterialGroups => new PartListMaterialGroupsRequestBuilder (AppendSegmentToRequestUrl ("material-groups"), Client);

        public IPartListProductionCodesRequestBuilder ProductionCodes => new PartListProductionCodesRequestBuilder (AppendSegmentToRequestUrl ("production-codes"), Client);

        public IPartListUnitsRequestBuilder Units => new PartListUnitsRequestBuilder (AppendSegmentToRequestUrl ("units"), Client);

        public IPartListUnitCalculationsRequestBuilder UnitCalculations => new PartListUnitCalculationsRequestBuilder (AppendSegmentToRequestUrl ("unit-calculations"), Client);

        public IPartListAllowanceGroupsRequestBuilder AllowanceGroups => new PartListAllowanceGroupsRequestBuilder (AppendSegmentToRequestUrl ("allowance-groups"), Client);
    }
}
