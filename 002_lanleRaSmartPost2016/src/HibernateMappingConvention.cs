using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost hibernate mapping convention
    /// </summary>
    public class HibernateMappingConvention : IHibernateMappingConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="target"></param>
        public void Apply(IHibernateMappingInstance target)
        {
            // Turns off lazy loading by default for everything mapped, since objects outlive the
            // session that loaded them.
            target.Not.DefaultLazy();
        }
    }
}
