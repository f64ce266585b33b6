// Stand-in for NHibernate.ByteCode.Castle's ProxyFactoryFactory, which the add-in names in its own
// assembly (Setup.CreateSessionFactory). It hands on to NHibernate's own proxy factory.
namespace NHibernate.ByteCode.Castle
{
    public class ProxyFactoryFactory : NHibernate.Bytecode.StaticProxyFactoryFactory
    {
    }
}
