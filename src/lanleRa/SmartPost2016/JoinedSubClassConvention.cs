using System;

namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Inspections;
    using FluentNHibernate.Conventions.Instances;

    /// <summary>
    ///   System Convention used for Mapping
    /// </summary>
    public class JoinedSubClassConvention : IJoinedSubclassConvention
    {
        /// <summary>
        ///   Applies the specified target.
        /// </summary>
        /// <param name = "target">The target.</param>
        public void Apply(IJoinedSubclassInstance target)
        {
            // The subclass table joins to its base on a key column named after the type plus "Id".
            target.Key.Column(target.Type.Name + "Id");
            target.Not.LazyLoad();
            // Joined subclass tables get the same "SmartPost_" prefix as class tables, so all
            // tables stay in one named group.
            target.Table("SmartPost_" + target.EntityType.Name);
        }
    }
}
