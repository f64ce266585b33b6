namespace lanleRa.SmartPost2016
{
    using FluentNHibernate.Conventions;
    using FluentNHibernate.Conventions.Instances;

    /// <summary>
    ///   System Convention used for Mapping
    /// </summary>
    public class PropertyConvention : IPropertyConvention
    {
        /// <summary>
        ///   Each property is stored in a column of its own name, which the add-in's SQL relies on.
        /// </summary>
        /// <param name = "instance">The target.</param>
        public void Apply(IPropertyInstance instance)
        {
            instance.Column(instance.Property.Name);
        }
    }
}
