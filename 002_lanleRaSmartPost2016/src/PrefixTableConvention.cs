using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Instances;

namespace lanleRa.SmartPost2016
{
    /// <summary>
    /// SmartPost prefix table convention
    /// </summary>
    public class PrefixTableConvention : IClassConvention
    {
        /// <summary>
        /// Apply
        /// </summary>
        /// <param name="instance"></param>
        public void Apply(IClassInstance instance)
        {
            // A Batch entity is stored in table SmartPost_Batch; renaming a class changes its
            // table name.
            instance.Table("SmartPost_" + instance.EntityType.Name);
        }
    }
}
