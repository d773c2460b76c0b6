using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace ReminderSystem.SingleInstance
{
    /// <summary>
    /// Представляет интерфейс сервиса
    /// </summary>
    [ServiceContract]
    public interface ISingleInstanceService
    {
        /// <summary>
        /// Получает идентификатор приложения.
        /// </summary>
        [OperationContract]
        string GetID();

        /// <summary>
        /// Посылает приложению аргументы командной строки, с которыми его запустил пользователь.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void SendArguments(string[] args);
    }
}
