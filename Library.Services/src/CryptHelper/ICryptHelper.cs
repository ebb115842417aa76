namespace Library.Services.CryptHelper
{
    /// <summary>
    /// Представляет экземпляр для взаимодействия с криптографией.
    /// </summary>
    public interface ICryptHelper
    {
        /// <summary>
        /// Создаёт хэш из массива байт.
        /// </summary>
        /// <param name="content">Массив байт.</param>
        /// <returns>Хэш строки.</returns>
        string CalcHash(byte[] content);

        /// <summary>
        /// Хэширует строку.
        /// </summary>
        /// <param name="input">Строка для хэширования.</param>
        /// <returns>Хэш строки.</returns>
        byte[] HashString(string input);

        /// <summary>
        /// Конвертирует массив байт в строку.
        /// </summary>
        /// <param name="array">Массив байт.</param>
        /// <returns>Строка.</returns>
        string ArrayToString(byte[] array);

    }
}
