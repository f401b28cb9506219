/*
 * Central publish–subscribe hub for game, server and panel events, shared through a singleton.
 * Publishers call the public methods and listeners attach to the matching events. C# events can
 * only be raised inside their class, so outside code has to go through these methods. Each method
 * raises its event with ?.Invoke, so raising an event that has no listeners does nothing. Handlers
 * run synchronously on the caller's thread, in the order they subscribed. An exception in one
 * handler reaches the caller and skips the handlers after it.
 */
using System;
using Assets.Content.Scripts.Core.Pawn;
using Assets.Content.Scripts.System.ServerProvider;

namespace Assets.Content.Scripts.System
{
    public class EventsHolder : Singleton<EventsHolder>
    {
        #region Game events

        public event Action OnEnergyBarIsEmpty;
        public event Action OnEnergyBarIsFull;
        /// <summary>
        /// The float argument is passed through untouched; its range is set by whoever calls
        /// InvokeOnEnergyBarUpdated.
        /// </summary>
        public event Action<float> OnEnergyBarUpdated;
        public event Action OnPointsDoubled;
        public event Action OnProgressSaved;

        public event Action OnShootStarted;
        /// <summary>
        /// Carries the direction the goalkeeper input chose, forwarded as given to every listener.
        /// </summary>
        public event Action<PawnMoveDirection> OnGoalkeeperInputReceived;
        public event Action OnForwardInputReceived;
        public event Action OnAITurnStarted;

        public void InvokeOnEnergyBarIsEmpty()
        {
            OnEnergyBarIsEmpty?.Invoke();
        }

        public void InvokeOnEnergyBarIsFull()
        {
            OnEnergyBarIsFull?.Invoke();
        }

        public void InvokeOnEnergyBarUpdated(float amount)
        {
            OnEnergyBarUpdated?.Invoke(amount);
        }

        public void InvokeOnOnPointsDoubled()
        {
            OnPointsDoubled?.Invoke();
        }

        public void InvokeOnProgressSaved()
        {
            OnProgressSaved?.Invoke();
        }

        public void InvokeShoot()
        {
            OnShootStarted?.Invoke();
        }

        public void InvokeGoalkeeperInput(PawnMoveDirection direction)
        {
            OnGoalkeeperInputReceived?.Invoke(direction);
        }

        public void InvokeForwardInput()
        {
            OnForwardInputReceived?.Invoke();
        }

        public void InvokeAITurn()
        {
            OnAITurnStarted?.Invoke();
        }

        #endregion

        #region ServerProvider events

        public event Action SetOfflineEvent;
        /// <summary>
        /// Carries an integer error id; its meaning is defined by the caller of ServerError.
        /// </summary>
        public event Action<int> ServerErrorEvent;
        public event Action<DownloadStatus> ServerDownloadStatusEvent;
        public event Action<ServerDataUpdateStatus> UpdateServerDataEvent;
        /// <summary>
        /// ApplicationController subscribes to this in Awake, and its second start-up stage runs
        /// only when this event is raised.
        /// </summary>
        public event Action ServerProviderInitializeCompliteEvent;
        /// <summary>
        /// The response events each report a ServerProviderResponseStatus for a single server
        /// request type, so a listener can tell which request finished.
        /// </summary>
        public event Action<ServerProviderResponseStatus> AddNewIdResponseEvent;
        public event Action<ServerProviderResponseStatus> ChangeCountryResponseEvent;
        public event Action<ServerProviderResponseStatus> SetRankingsResponseEvent;
        public event Action<ServerProviderResponseStatus> SetPlayerStatisticResponseEvent;

        public void SetOffline()
        {
            SetOfflineEvent?.Invoke();
        }

        public void ServerError(int errorId)
        {
            ServerErrorEvent?.Invoke(errorId);
        }

        public void ServerDownloadStatus(DownloadStatus downloadStatus)
        {
            ServerDownloadStatusEvent?.Invoke(downloadStatus);
        }

        public void UpdateServerData(ServerDataUpdateStatus status)
        {
            UpdateServerDataEvent?.Invoke(status);
        }

        /// <summary>
        /// If this is never called, ApplicationController never creates the game logic objects or
        /// shows the login screen.
        /// </summary>
        public void ServerProviderInitializeComplite()
        {
            ServerProviderInitializeCompliteEvent?.Invoke();
        }

        public void AddNewIdResponse(ServerProviderResponseStatus status)
        {
            AddNewIdResponseEvent?.Invoke(status);
        }

        public void ChangeCountryResponse(ServerProviderResponseStatus status)
        {
            ChangeCountryResponseEvent?.Invoke(status);
        }

        public void SetRankingsResponse(ServerProviderResponseStatus status)
        {
            SetRankingsResponseEvent?.Invoke(status);
        }

        public void SetPlayerStatisticResponse(ServerProviderResponseStatus status)
        {
            SetPlayerStatisticResponseEvent?.Invoke(status);
        }

        #endregion

        #region Panels events

        /// <summary>
        /// Panel events carry no data; listeners decide what to show or reload.
        /// </summary>
        public event Action ShowDownloadPanelEvent;
        public event Action ShowCriticalPanelEvent;
        public event Action ReloadSeasonFinalDataEvent;
        public event Action LocalizationIsLoadEvent;

        public void ShowDownloadPanel()
        {
            ShowDownloadPanelEvent?.Invoke();
        }

        public void ShowCriticalPanel()
        {
            ShowCriticalPanelEvent?.Invoke();
        }

        public void ReloadSeasonFinalData()
        {
            ReloadSeasonFinalDataEvent?.Invoke();
        }

        public void LocalizationIsLoad()
        {
            LocalizationIsLoadEvent?.Invoke();
        }

        #endregion
    }
}
