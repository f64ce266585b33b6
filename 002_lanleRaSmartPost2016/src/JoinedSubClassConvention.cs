/*
 * Fluent NHibernate convention for joined subclasses: loads them eagerly and maps each to a
 * SmartPost_-prefixed table keyed by a column built from the type name.
 */
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost joined subclass convention
    /// </summary>
    public class JoinedSubClassConvention : IJoinedSubclassConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="target"></param>
        public void Apply(IJoinedSubclassInstance target)
        {
            // The key column is the type name plus "Id"; a type named Parcel gives ParcelId.
            target.Key.Column(target.Type.Name + "Id");
            target.Not.LazyLoad();
            target.Table("SmartPost_" + target.EntityType.Name);
        }
    }
}
