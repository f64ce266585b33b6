namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Inspections;
    using FluentNHibernate.Conventions.Instances;

    /// <summary>
    ///   System Convention used for Mapping
    /// </summary>
    public class SubClassConvention : ISubclassConvention
    {
        /// <summary>
        ///   Applies the specified target.
        /// </summary>
        /// <param name = "target">The target.</param>
        public void Apply(ISubclassInstance target)
        {
            // Subclasses load eagerly, matching the no-lazy rule set for the other mappings.
            target.Not.LazyLoad();
        }
    }
}
