using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost subclass convention
    /// </summary>
    public class SubClassConvention : ISubclassConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="target"></param>
        public void Apply(ISubclassInstance target)
        {
            // Subclass records load eagerly, matching the rest of the mapping, since sessions
            // close right after each call.
            target.Not.LazyLoad();
        }
    }
}
