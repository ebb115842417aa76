namespace Library.Grace
{
    using System;
    using global::Grace.DependencyInjection;

    /// <summary>
    /// Every member registered through this builder locates TSourceType first, so TSourceType must
    /// itself be exported in the same container.
    /// </summary>
    public class ExportFrom<TSourceType>
    {
        private readonly IExportRegistrationBlock _registrationBlock;

        // constructor
        public ExportFrom(IExportRegistrationBlock registrationBlock)
        {
            _registrationBlock = registrationBlock;
        }

        /// <summary>
        /// Registers a service for a source
        /// </summary>
        /// <typeparam name="TMember">The service being registered</typeparam>
        /// <param name="memberSelector">how to export the member from the source</param>
        /// <param name="config">What additional configuration the member should have</param>
        /// <returns></returns>
        public ExportFrom<TSourceType> Member<TMember>(Func<TSourceType, TMember> memberSelector, Action<IFluentExportInstanceConfiguration<TMember>> config)
        {
            // The source is located from the requesting scope each time the member is resolved, so
            // the member follows the source's lifestyle unless config caches it.
            _registrationBlock.RegisterType<TMember>(scope => memberSelector(scope.Locate<TSourceType>()), config);

            // Returning this lets several members of one source be registered in a chain.
            return this;
        }

        /// <summary>
        /// Registers a service for a source, where the service is registered as a singleton per scope
        /// </summary>
        /// <typeparam name="TMember">The service being registered</typeparam>
        /// <param name="memberSelector">how to export the member from the source</param>
        /// <returns></returns>
        public ExportFrom<TSourceType> MemberAsSingletonPerScope<TMember>(Func<TSourceType, TMember> memberSelector)
        {
            // One member value is kept per scope, so TSourceType is located at most once per scope
            // for this member.
            return Member(memberSelector, config => config.Lifestyle.SingletonPerScope(false));
        }

        /// <summary>
        /// Registers a service for a source, where the service is registered as a singleton
        /// </summary>
        /// <typeparam name="TMember">The service being registered</typeparam>
        /// <param name="memberSelector">how to export the member from the source</param>
        /// <returns></returns>
        public ExportFrom<TSourceType> MemberAsSingleton<TMember>(Func<TSourceType, TMember> memberSelector)
        {
            // The member is taken from the first source located and then reused app-wide, even if
            // the source itself is scoped.
            return Member(memberSelector, config => config.Lifestyle.Singleton());
        }
    }
}
