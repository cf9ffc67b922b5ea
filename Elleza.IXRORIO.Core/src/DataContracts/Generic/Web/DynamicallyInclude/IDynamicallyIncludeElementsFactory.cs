namespace Elleza.IXRORIO.Core.DataContracts.Generic.Web.DynamicallyInclude
{
    /// <summary>
    /// Defines the operations that an DynamicallyIncludeFactory must implement.
    /// </summary>
    public interface IDynamicallyIncludeElementsFactory
    {
        /// <summary>
        /// Populates all the elements in the container for an DynamicallyInclude
        /// </summary>           
        void ProcessDynamicallyIncludeElements();

        /// <summary>
        /// Retrieves the active plants list.
        /// </summary>        
        /// <param name="p_dynamicallyIncludeElements">The DynamicallyInclude Elements</param>
        void ApplyActivePlantList(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElements);

        /// <summary>
        /// Retrieves the active reportGroup list that we could use in a WebReport.
        /// </summary>
        /// <param name="p_dynamicallyIncludeElementsFactory">the resultset</param>
        void ApplyActiveReportGroups(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory);

        /// <summary>
        /// Retrieves the active equipment list.
        /// </summary>        
        /// <param name="p_dynamicallyIncludeElementsFactory">the resultset</param>
        void ApplyActiveEquipmentList(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory);

        /// <summary>
        /// Retrieves the active equipment order-ordinal.
        /// </summary>
        /// <param name="p_dynamicallyIncludeElementsFactory">The equipment element</param>
        void ApplyDynamicallyIncludeEquipmentExistingList(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory);

        /// <summary>
        /// Returns void like the other Apply methods; its result can only be left on the factory
        /// object passed in.
        /// </summary>
        void ApplyEquipmentOrdinal(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElementsFactory);

        /// <summary>
        /// Takes the same abstract factory type as the Apply methods, so all of them can work
        /// against one shared results object.
        /// </summary>
        void BuildEquipmentMapping(ADynamicallyIncludeElementsFactory p_dynamicallyIncludeElements);
    }
}
