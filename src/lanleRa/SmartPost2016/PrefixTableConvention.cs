/*
 * Class convention naming each mapped entity's table "SmartPost_" plus its type name, e.g. Invoice
 * becomes SmartPost_Invoice.
 */
namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Instances;

    public class PrefixTableConvention : IClassConvention
    {
        public void Apply(IClassInstance instance)
        {
            instance.Table("SmartPost_" + instance.EntityType.Name);
        }
    }
}
