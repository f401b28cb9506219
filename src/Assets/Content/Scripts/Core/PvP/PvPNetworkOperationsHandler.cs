/*
 * Turns the byte-keyed payload dictionaries raised by the static events of PvPNetworkClient into
 * typed values and passes them on to the matching Invoke method of PvPEventsHolder.Instance. Each
 * listener reads its arguments by position, at keys 0, 1, 2 and so on, so sender and listener must
 * agree on key order and boxed types. Subscription happens in Start or Initialize and ends in
 * OnDestroy. OnEvent_A, OnEvent_B and OnEvent_C are not subscribed here and only write their
 * arguments to GameLogger.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Assets.Content.Scripts.Core.PvP.Player;

namespace Assets.Content.Scripts.Core.PvP
{
  public class PvPNetworkOperationsHandler : MonoBehaviour
  {
    /// <summary>
    /// May run before Start. Because SignEvents unsubscribes first, calling both still leaves one
    /// subscription per event.
    /// </summary>
    public void Initialize()
    {
      SignEvents();
    }

    private void Start()
    {
      SignEvents();
    }

    /// <summary>
    /// The events are static and outlive this component. Without this step their delegates would
    /// keep the destroyed object reachable and would still call its listeners.
    /// </summary>
    private void OnDestroy()
    {
      UnsignEvents();
    }

    /// <summary>
    /// Each += here is paired with a -= in UnsignEvents, so handlers added here must also be
    /// removed there. Those are removed first, so Initialize and Start sign them once.
    /// </summary>
    private void SignEvents()
    {
      UnsignEvents();
      PvPNetworkClient.OnPlayerConnected += OnPlayerConnectedListener;
      PvPNetworkClient.OnPlayerDisconnected += OnPlayerDisconnectedListener;
      PvPNetworkClient.OnWallStateSet += OnWallStateSetListener;
      PvPNetworkClient.OnBallPositionSet += OnBallPositionSetListener;
      PvPNetworkClient.OnTurnPrepared += OnTurnPreparedListener;
      PvPNetworkClient.OnTurnCompleted += OnTurnCompletedListener;
      PvPNetworkClient.OnShotStarted += OnShotStartedListener;
      PvPNetworkClient.OnShotFinished += OnShotFinishedListener;
      PvPNetworkClient.OnMatchEnded += OnMatchEndedListener;
      PvPNetworkClient.OnGoalkeeperMoveStarted += OnGoalkeeperMoveStartedListener;
      PvPNetworkClient.OnGoalkeeperMoveEnded += OnGoalkeeperMoveEndedListener;
      PvPNetworkClient.OnGoalkeeperPlaced += OnGoalkeeperPlacedListener;
    }

    /// <summary>
    /// Removing a handler that was never added does nothing in C#, so this is harmless on the first
    /// call from SignEvents.
    /// </summary>
    private void UnsignEvents()
    {
      PvPNetworkClient.OnPlayerConnected -= OnPlayerConnectedListener;
      PvPNetworkClient.OnPlayerDisconnected -= OnPlayerDisconnectedListener;
      PvPNetworkClient.OnWallStateSet -= OnWallStateSetListener;
      PvPNetworkClient.OnBallPositionSet -= OnBallPositionSetListener;
      PvPNetworkClient.OnTurnPrepared -= OnTurnPreparedListener;
      PvPNetworkClient.OnTurnCompleted -= OnTurnCompletedListener;
      PvPNetworkClient.OnShotStarted -= OnShotStartedListener;
      PvPNetworkClient.OnShotFinished -= OnShotFinishedListener;
      PvPNetworkClient.OnMatchEnded -= OnMatchEndedListener;
      PvPNetworkClient.OnGoalkeeperMoveStarted -= OnGoalkeeperMoveStartedListener;
      PvPNetworkClient.OnGoalkeeperMoveEnded -= OnGoalkeeperMoveEndedListener;
      PvPNetworkClient.OnGoalkeeperPlaced -= OnGoalkeeperPlacedListener;
    }

    public void OnEvent_A(Dictionary<byte, object> inputData)
    {
      string stringParameter = inputData[0].ToString();
      float floatParameter = (float)Convert.ToDouble(inputData[1]);
      bool boolParameter = Convert.ToBoolean(inputData[2]);

      GameLogger.WriteLog("OnEvent_A with parameters: " + stringParameter + " " + floatParameter + " " + boolParameter);
    }

    public void OnEvent_B(Dictionary<byte, object> inputData)
    {
      // The as cast gives null unless key 0 holds a float[], and the loop then throws when it
      // reads Length.
      float[] floatsParameters = inputData[0] as float[];
      string stringParameter = inputData[1].ToString();

      string floats = string.Empty;
      // For floats 1.5 and 2 with string "x", the log ends "1.5 2 ", then a newline, then "x".
      for (int i = 0; i < floatsParameters.Length; i++)
        floats += floatsParameters[i] + " ";
      floats += "\n";

      GameLogger.WriteLog("OnEvent_B with parameters: " + floats + string.Empty + stringParameter);
    }

    public void OnEvent_C(Dictionary<byte, object> inputData)
    {
      string stringParameter = inputData[0].ToString();
      GameLogger.WriteLog("OnEvent_C with parameters: " + stringParameter);
    }

    public void OnPlayerConnectedListener(Dictionary<byte, object> inputData)
    {
      // Plain unboxing needs each number boxed as int exactly, so a boxed long or short throws
      // InvalidCastException. Keys are read as team, name, ranking, country, but the constructor
      // takes name, team, country, ranking.
      int teamId = (int)inputData[0];
      string name = inputData[1].ToString();
      int ranking = (int)inputData[2];
      int countryId = (int)inputData[3];
      PvPEventsHolder.Instance.InvokeOnPlayerConnected(new PvPPlayerInfo(name, teamId, countryId, ranking));
    }

    public void OnPlayerDisconnectedListener(Dictionary<byte, object> inputData)
    {
      PvPEventsHolder.Instance.InvokeOnPlayerDisconnected();
    }

    public void OnBallPositionSetListener(Dictionary<byte, object> inputData)
    {
      // The payload must hold a boxed Vector2, so a boxed Vector3 throws InvalidCastException.
      Vector2 position = (Vector2)inputData[0];
      PvPEventsHolder.Instance.InvokeOnBallPositionSet(position);
    }

    public void OnWallStateSetListener(Dictionary<byte, object> inputData)
    {
      bool spawnWall = Convert.ToBoolean(inputData[0]);
      PvPEventsHolder.Instance.InvokeOnWallStateSet(spawnWall);
    }

    public void OnTurnPreparedListener(Dictionary<byte, object> inputData)
    {
      PvPEventsHolder.Instance.InvokeOnTurnPrepared();
    }

    public void OnTurnCompletedListener(Dictionary<byte, object> inputData)
    {
      // Convert.ToBoolean maps any nonzero number to true.
      bool newTurn = Convert.ToBoolean(inputData[0]);
      PvPEventsHolder.Instance.InvokeOnTurnCompleted(newTurn);
    }

    public void OnShotStartedListener(Dictionary<byte, object> inputData)
    {
      // Keys 0 to 3 hold position, direction, strength and rotation. Only strength goes through
      // Convert, so it may arrive as int or double.
      Vector3 position = (Vector3)inputData[0];
      Vector3 powerDirection = (Vector3)inputData[1];
      float strength = (float)Convert.ToDouble(inputData[2]);
      Quaternion rotation = (Quaternion)inputData[3];
      PvPEventsHolder.Instance.InvokeOnShotStarted(position, powerDirection, strength, rotation);
    }

    public void OnShotFinishedListener(Dictionary<byte, object> inputData)
    {
      // The turn count must arrive boxed as int, while the goal flag goes through Convert.ToBoolean and
      // also accepts numbers or "True"/"False" strings.
      int turnsCount = (int)inputData[0];
      bool goal = Convert.ToBoolean(inputData[1]);
      PvPEventsHolder.Instance.InvokeOnShotFinished(turnsCount, goal);
    }

    public void OnMatchEndedListener(Dictionary<byte, object> inputData)
    {
      PvPEventsHolder.Instance.InvokeOnMatchEnded();
    }

    public void OnGoalkeeperMoveStartedListener(Dictionary<byte, object> inputData)
    {
      // Unboxing works when key 0 holds this enum or a boxed value of its underlying integral
      // type.
      GoalkeeperMoveDirection direction = (GoalkeeperMoveDirection)inputData[0];
      PvPEventsHolder.Instance.InvokeOnGoalkeeperMoveStarted(direction);
    }

    public void OnGoalkeeperMoveEndedListener(Dictionary<byte, object> inputData)
    {
      PvPEventsHolder.Instance.InvokeOnGoalkeeperMoveEnded();
    }

    public void OnGoalkeeperPlacedListener(Dictionary<byte, object> inputData)
    {
      // Key 0 must hold a boxed Vector3.
      Vector3 position = (Vector3)inputData[0];
      PvPEventsHolder.Instance.InvokeOnGoalkeeperPlaced(position);
    }
  }
}
