/*
 * Holds the current application mode, starting from the value saved in registry settings. Each
 * change is saved back and announced through an event.
 */
using Library.Domain.Models;
using Library.Logic.RegistrySettingsProvider;
using System;

namespace Library.Logic.ApplicationMode
{
    public class ApplicationModeProvider : IApplicationModeProvider
    {
        private readonly IRegistrySettingsProvider _registrySettingsProvider;

        public ApplicationModeType ApplicationMode { get; private set; }

        public event EventHandler? ApplicationModeChanged;

        public ApplicationModeProvider(IRegistrySettingsProvider registrySettingsProvider)
        {
            _registrySettingsProvider = registrySettingsProvider;
            // Starts from the persisted mode, so the last choice survives a restart.
            ApplicationMode = _registrySettingsProvider.ApplicationModeType;
        }

        public void SetApplicationMode(ApplicationModeType applicationMode)
        {
            // Setting the same mode again neither writes the registry nor raises the event.
            if (ApplicationMode == applicationMode)
            {
                return;
            }

            // The property is updated before the event is raised, so handlers that read
            // ApplicationMode see the new value.
            ApplicationMode = applicationMode;
            _registrySettingsProvider.ApplicationModeType = applicationMode;
            ApplicationModeChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
