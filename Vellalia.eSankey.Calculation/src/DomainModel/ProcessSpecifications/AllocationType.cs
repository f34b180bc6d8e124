namespace Vellalia.eSankey.Calculation.DomainModel.ProcessSpecifications
{
    /// <summary>
    /// Values are implicit, from 0 for the first member to 4 for Surplus. Reordering the members
    /// changes their numbers.
    /// </summary>
    public enum AllocationType
    {
        /// <summary>
        /// It is also possible that some substances of a product system are materials that are not main products or co-products, but secondary materials. If this is the case, every one of these materials is allocated among the products proportional to the mass, energy content or other physical relationship. 
        /// 
        /// Attention: The process specification is a linear model.
        /// </summary>
        Allocation_o_Partitioning_c_,
        Cost_m_Based_Partitioning,
        /// <summary>/// The finding that the steam produced with a caloric value of the fuel at the boiler simultaneously generates electricity is influenced by how the coproducts are delimited. The method
        /// of Avoided Burden considers the substitution of the coproduct electricity by electricity derived from the power mix always from a specific province (Netherlands, USA, Brazil etc.) or
        /// from steam generation. The Marked Data may be Time-Variable. 		
        /// 
        /// Attention: The process specification is a linear model.
        /// </summary>
        Avoided_Burden,
        /// <summary>/// System expansion, substitution, displacement/// </summary>
        System_Expansion,
        /// <summary>/// Surplus Method/// </summary>
        Surplus,
        // The same values under the names the calculation UI uses.
        Partitioning = Allocation_o_Partitioning_c_,
        MassFlow = Allocation_o_Partitioning_c_,
        Split = Allocation_o_Partitioning_c_,
        Transform = Cost_m_Based_Partitioning,
        AvoidedBurden = Avoided_Burden
    }
}
