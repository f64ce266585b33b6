namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Inspections;
    using FluentNHibernate.Conventions.Instances;

    /// <summary>
    ///   System Convention used for Mapping
    /// </summary>
    public class ReferenceConvention : IReferenceConvention
    {
        /// <summary>
        ///   Applies the specified target.
        /// </summary>
        /// <param name = "target">The target.</param>
        public void Apply(IManyToOneInstance target)
        {
            // The column is named after the property plus "Id", so a property Customer maps to
            // CustomerId.
            target.Column(target.Property.Name + "Id");

            target.Not.LazyLoad();
            // Saving the owner also saves or updates the referenced entity, but deletes do not
            // cascade.
            target.Cascade.SaveUpdate();
        }
    }
}
