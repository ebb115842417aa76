namespace Library.Grace
{
    using System;
    using global::Grace.DependencyInjection;

    /// <summary>
    /// Class GraceUnityStyleRegistationExtensions.
    /// </summary>
    public static class GraceUnityStyleRegistationExtensions
    {
        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <typeparam name="TTo">The type of to.</typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        /// <param name="registrationAction">The registration action.</param>
        public static void RegisterType<TFrom, TTo>(this IExportRegistrationBlock registrationBlock, Action<IFluentExportStrategyConfiguration<TTo>> registrationAction = null)
            where TTo : TFrom
        {
            // TTo is the concrete type built, and it is exported under TFrom; the constraint
            // guarantees TTo can be used as a TFrom.
            var export = registrationBlock.Export<TTo>().As<TFrom>();

            // The action runs after As has been applied, so any further configuration goes onto
            // the TFrom export; a null action leaves the export with Grace's defaults.
            registrationAction?.Invoke(export);
        }

        /// <summary>
        /// Registers the type.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        /// <param name="injectionFactory">The injection factory.</param>
        /// <param name="registrationAction">The registration action.</param>
        public static void RegisterType<TFrom>(this IExportRegistrationBlock registrationBlock, Func<IExportLocatorScope, TFrom> injectionFactory, Action<IFluentExportInstanceConfiguration<TFrom>> registrationAction = null)
        {
            // The factory runs each time TFrom is located and gets the requesting scope, so it can
            // locate its own dependencies there.
            var export = registrationBlock.ExportFactory(injectionFactory).As<TFrom>();

            // Lifestyle or other settings must be applied through this action, because the method
            // returns nothing to chain on.
            registrationAction?.Invoke(export);
        }

        /// <summary>
        /// Registers the singleton.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <typeparam name="TTo">The type of to.</typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        public static void RegisterSingleton<TFrom, TTo>(this IExportRegistrationBlock registrationBlock)
            where TTo : TFrom
        {
            // One TTo instance is created for the whole container and handed out for every TFrom
            // request.
            registrationBlock.Export<TTo>().As<TFrom>().Lifestyle.Singleton();
        }

        /// <summary>
        /// Registers the singleton.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        public static void RegisterSingleton<TFrom>(this IExportRegistrationBlock registrationBlock)
        {
            // With no As call the type is exported under its own type, so it is only located as
            // TFrom.
            registrationBlock.Export<TFrom>().Lifestyle.Singleton();
        }

        /// <summary>
        /// Registers the singleton.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        /// <param name="injectionFactory">The injection factory.</param>
        public static void RegisterSingleton<TFrom>(this IExportRegistrationBlock registrationBlock, Func<IExportLocatorScope, TFrom> injectionFactory)
        {
            // The factory runs once, on the first request; later requests get that same instance.
            registrationBlock.ExportFactory(injectionFactory).As<TFrom>().Lifestyle.Singleton();
        }

        /// <summary>
        /// Registers the singleton.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        /// <param name="injectionFactory">The injection factory.</param>
        /// <param name="key">The key.</param>
        public static void RegisterSingleton<TFrom>(this IExportRegistrationBlock registrationBlock, Func<IExportLocatorScope, TFrom> injectionFactory, object key)
        {
            // Keyed exports are only found when located with the same key; a plain TFrom request
            // does not match this registration.
            registrationBlock.ExportFactory(injectionFactory).AsKeyed<TFrom>(key).Lifestyle.Singleton();
        }

        /// <summary>
        /// Registers the singleton.
        /// </summary>
        /// <typeparam name="TFrom">The type of from.</typeparam>
        /// <typeparam name="TTo">The type of to.</typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        /// <param name="key">The key.</param>
        public static void RegisterSingleton<TFrom, TTo>(this IExportRegistrationBlock registrationBlock, object key)
            where TTo : TFrom
        {
            // Each distinct key registers its own export, and so gets its own singleton instance.
            registrationBlock.Export<TTo>().AsKeyed<TFrom>(key).Lifestyle.Singleton();
        }

        /// <summary>
        /// Registers the instance.
        /// </summary>
        /// <typeparam name="TFrom"></typeparam>
        /// <param name="registrationBlock">The registration block.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="registrationAction">The registration action.</param>
        public static void RegisterInstance<TFrom>(this IExportRegistrationBlock registrationBlock, TFrom instance, Action<IFluentExportInstanceConfiguration<TFrom>> registrationAction = null)
        {
            // The given instance is handed out as it is rather than built by the container, so its
            // construction and dependencies are the caller's responsibility.
            var export = registrationBlock.ExportInstance(instance).As<TFrom>();

            registrationAction?.Invoke(export);
        }
    }
}
