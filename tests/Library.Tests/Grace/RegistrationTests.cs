using Grace.DependencyInjection;
using Library.Grace;
using Xunit;

namespace Library.Tests.Grace
{
    public class RegistrationTests
    {
        public interface IService { }

        public class Service : IService { }

        public class Source
        {
            public IService Member { get; } = new Service();
        }

        [Fact]
        public void RegisteredServicesResolveAsTheirCommentsSay()
        {
            var instance = new Service();
            var container = new DependencyInjectionContainer();
            container.Configure(block =>
            {
                block.RegisterType<IService, Service>();
                block.RegisterSingleton<Service>();
                block.RegisterSingleton<IService, Service>("keyed");
                block.RegisterInstance<object>(instance);
                block.RegisterSingleton<Source>();
                block.ExportFrom<Source>().MemberAsSingleton(source => source.Member.ToString());
            });

            Assert.NotSame(container.Locate<IService>(), container.Locate<IService>());
            Assert.Same(container.Locate<Service>(), container.Locate<Service>());
            Assert.Same(container.Locate<IService>(withKey: "keyed"), container.Locate<IService>(withKey: "keyed"));
            Assert.NotSame(container.Locate<IService>(withKey: "keyed"), container.Locate<Service>());
            Assert.Same(instance, container.Locate<object>());
            Assert.Equal(container.Locate<Source>().Member.ToString(), container.Locate<string>());
        }
    }
}
