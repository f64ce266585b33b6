namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Inspections;
    using FluentNHibernate.Conventions.Instances;

    /// <summary>
    ///   System Convention used for Mapping
    /// </summary>
    public class OneToManyConvention : IHasManyConvention
    {
        /// <summary>
        ///   Applies the specified target.
        /// </summary>
        /// <param name = "target">The target.</param>
        public void Apply(IOneToManyCollectionInstance target)
        {
            // The foreign key column on the child table is the owning entity's name plus "Id", so
            // an owner type named Company gives CompanyId.
            target.Key.Column(target.EntityType.Name + "Id");
            // The child side owns the relationship, so the key is written from the child's
            // reference and not by a separate update from the collection.
            target.Inverse();
            target.Cascade.AllDeleteOrphan();

            // Collections load eagerly, so entities used after their session closes do not need a
            // lazy proxy.
            target.Not.LazyLoad();
        }
    }
}
