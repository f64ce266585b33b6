namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Inspections;
    using FluentNHibernate.Conventions.Instances;

    /// <summary>
    ///   System Convention used for Mapping
    /// </summary>
    public class HibernateMappingConvention : IHibernateMappingConvention
    {
        /// <summary>
        ///   Applies the specified target.
        /// </summary>
        /// <param name = "target">The target.</param>
        public void Apply(IHibernateMappingInstance target)
        {
            // Lazy loading is off by default for every mapping, so entities do not need to be
            // proxyable.
            target.Not.DefaultLazy();
        }
    }
}
