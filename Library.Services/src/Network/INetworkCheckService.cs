using System;
using System.Threading.Tasks;
using Library.Services.Network.Events;

namespace Library.Services.Network
{
    /// <summary>
    /// Предоставляет методы для проверки состояния сети.
    /// </summary>
    public interface INetworkCheckService
    {
        /// <summary>
        /// Событие, сообщающее о том, что состояние сети изменилось.
        /// </summary>
        event EventHandler<NetworkStateChangedEvent> OnNetworkStateChanged;

        /// <summary>
        /// Возвращает последнее запомненное состояние сети.
        /// </summary>
        /// <returns>True, если есть подключение.</returns>
        Task<bool> GetIsConnectedAsync();

        /// <summary>
        /// Обновляет состояние сети и возвращает его.
        /// </summary>
        /// <param name="timeout">Таймаут ожидания.</param>
        /// <returns>True, если есть подключение.</returns>
        Task<bool> RefreshAndGetIsConnectedAsync(TimeSpan timeout);

        /// <summary>
        /// Начинает фоновую проверку состояния сети.
        /// </summary>
        void BeginBackgroundChecking();
    }
}
