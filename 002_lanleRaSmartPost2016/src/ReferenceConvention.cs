/*
 * Fluent NHibernate convention for many-to-one references: loads eagerly, cascades saves and
 * updates, and names the foreign key column after the property.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost reference convention
    /// </summary>
    public class ReferenceConvention : IReferenceConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="target"></param>
        public void Apply(IManyToOneInstance target)
        {
            // A property named Sender maps to the column SenderId.
            target.Column(target.Property.Name + "Id");
            target.Not.LazyLoad();
            target.Cascade.SaveUpdate();
        }
    }
}
