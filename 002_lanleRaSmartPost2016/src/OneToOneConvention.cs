using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost one to one convention
    /// </summary>
    public class OneToOneConvention : IHasOneConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="target"></param>
        public void Apply(IOneToOneInstance target)
        {
            // Every operation, including delete, passes through to the related record.
            target.Cascade.All();
            // Loaded eagerly because the records are used after their session has closed.
            target.Not.LazyLoad();
        }
    }
}
