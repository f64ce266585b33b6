using System;

namespace lanleRa.SmartPost2016
{
    using FluentNHibernate;
    using FluentNHibernate.Automapping;

    /// <summary>
    /// What the automapper maps: every entity, abstract bases included, with joined subclasses;
    /// of their properties only those that can be written, and none of EntityBase's own.
    /// </summary>
    public class AutomappingConfiguration : DefaultAutomappingConfiguration
    {
        public override bool ShouldMap(Type type)
        {
            return type.IsSubclassOf(typeof(EntityBase));
        }

        public override bool ShouldMap(Member member)
        {
            return base.ShouldMap(member) && member.CanWrite && member.DeclaringType != typeof(EntityBase);
        }

        public override bool IsDiscriminated(Type type)
        {
            return false;
        }

        public override bool AbstractClassIsLayerSupertype(Type type)
        {
            return type == typeof(EntityBase);
        }
    }
}
