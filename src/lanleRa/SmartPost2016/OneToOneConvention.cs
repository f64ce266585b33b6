namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Inspections;
    using FluentNHibernate.Conventions.Instances;

    /// <summary>
    ///   System Convention used for Mapping
    /// </summary>
    public class OneToOneConvention : IHasOneConvention
    {
        /// <summary>
        ///   Applies the specified target.
        /// </summary>
        /// <param name = "target">The target.</param>
        public void Apply(IOneToOneInstance target)
        {
            // Every operation, delete included, cascades to the one-to-one partner.
            target.Cascade.All();

            target.Not.LazyLoad();
        }
    }
}
