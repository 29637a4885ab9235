using ZenraVel.Models;
using ZenraVel.VPN;
using System.Threading.Tasks;

namespace ZenraVel.Models
{
    /// <summary>
    /// Implementers return a description that can be shown or logged in place of the full object.
    /// </summary>
    public interface ISafeDescriptable { string SafeDescription(); }
}

namespace ZenraVel.Models.Api
{
    /// <summary>
    /// Статус VPN-сервера
    /// </summary>
    public enum ServerStatus
    {
        /// <summary>
        /// Values start at 1, so a default zero value matches no named status.
        /// </summary>
        ServerIsAvailable = 1, // Доступен
        ServerIsUnavailable = 2, // Недоступен
        ServerIsChecking = 3, // Проверяется
        ServerIsRechecking = 4 // Идёт перепроверка
    }

    /// <summary>
    /// Тип VPN-сервера
    /// </summary>
    public enum ServerType
    {
        /// <summary>
        /// Numbering starts at 1, leaving zero outside the defined server types.
        /// </summary>
        PublicServer = 1, // Общедоступный сервер
        PremiumServer = 2, // Премиум-сервер
        TrialServer = 3 // Пробный сервер
    }

    /// <summary>
    /// Статус платежа
    /// </summary>
    public enum PaymentStatus
    {
        /// <summary>
        /// Zero is not a defined payment status; a default value must not be read as waiting.
        /// </summary>
        PaymentIsWaiting = 1, // Платеж ожидается
        PaymentIsCompletedSuccessfully = 2, // Платеж прошёл успешно
        PaymentIsCompletedWithError = 3, // При оплате платежа произошла ошибка
        PaymentIsAbortedByUser = 4, // Платеж отменён пользователем
        PaymentIsRejectedByBank = 5 // Платеж отменён банком
    }
}

namespace ZenraVel.VPN
{
    /// <summary>
    /// Every tunnel protocol implements this contract; each call reports success as a bool rather
    /// than throwing.
    /// </summary>
    public interface IVPNProtocol
    {
        Task<bool> Connect();
        Task<bool> Disconnect();
        Task<bool> IsConnected();
        string GetProtocolName();
    }

    /// <summary>
    /// Members have implicit values 0 to 3, so a default Status is Disconnected and reordering
    /// changes stored numbers.
    /// </summary>
    public enum Status
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
    }

    /// <summary>Триггер срабатывания Kill Switch</summary>
    internal enum KillSwitchTrigger
    {
        /// <summary>
        /// Values are explicit, so reordering the members keeps their numbers.
        /// </summary>
        VpnAdapterDown = 0, // упал VPN-интерфейс
        RouteHijack = 1, // перехват маршрута
        ProcessLeak = 2, // утечка не-разрешённого трафика
        VpnClientCrash = 3, // VPN-клиент завершился аварийно
    }
}
