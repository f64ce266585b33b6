using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost id convention
    /// </summary>
    public class IdConvention : IIdConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="target"></param>
        public void Apply(IIdentityInstance target)
        {
            // An entity Batch gets the key column BatchId.
            target.Column(target.EntityType.Name + "Id");
        }
    }
}
