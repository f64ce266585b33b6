using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost one to many convention
    /// </summary>
    public class OneToManyConvention : IHasManyConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="target"></param>
        public void Apply(IOneToManyCollectionInstance target)
        {
            // Foreign key is named after the owning entity, so a Batch collection joins on BatchId
            // in the child table.
            target.Key.Column(target.EntityType.Name + "Id");
            // Inverse means the child side writes the key, so children must reference their parent
            // to be saved correctly.
            target.Inverse();
            // Saving or deleting the parent does the same to its children; a child removed from
            // the collection is deleted.
            target.Cascade.AllDeleteOrphan();
            target.Not.LazyLoad();
        }
    }
}
