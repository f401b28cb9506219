/*
 * Positions the defenders' wall: the one-argument SetWall draws a random wall size, builds a
 * WallConfig and passes it to the two-argument SetWall, which also takes recorded configs for
 * replays. Placement hides every pawn, then shows only the configured ones in a row centred
 * _distance metres from the ball toward the world origin.
 */
using Assets.Content.Scripts.Core.Match.Replay;
using Assets.Content.Scripts.Core.Pawn.Appearance;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Match.WallCore
{
    /// <summary>
    /// The defenders' wall: stands _distance metres from the ball on the line to the goal's centre,
    /// its pawns side by side across that line. Pawns not in the wall are hidden.
    /// </summary>
    public class Wall : MonoBehaviour
    {
        public static Wall Share;

        [SerializeField]
        private PawnAppearance[] _pawns;
        [SerializeField]
        private int _minPlayersCount = 3;
        [SerializeField]
        private float _distance = 9.15f;
        [SerializeField]
        private float _pawnSpacing = 0.6f;

        public bool IsWall { get; set; }

        private void Awake()
        {
            Share = this;
        }

        public void SetWallUniform(int teamId)
        {
            foreach (var pawn in _pawns)
            {
                pawn.SetUniform(teamId);
            }
        }

        public void SetWallAppearance()
        {
            foreach (var pawn in _pawns)
            {
                pawn.GenerateAppearance();
            }
        }

        /// <summary>
        /// Picks how many pawns stand in the wall, places them and records the choice for the
        /// replay.
        /// </summary>
        public void SetWall(Vector3 ballPosition)
        {
            // Unity's integer Random.Range excludes its upper bound, so with a minimum of 3 and 5
            // pawns the wall has 3, 4 or 5 players.
            var wallConfig = new WallConfig(Random.Range(_minPlayersCount, _pawns.Length + 1)) { IsActive = IsWall };
            for (var index = 0; index < wallConfig.PlayerIndexes.Length; index++)
            {
                wallConfig.AddPlayer(index);
            }

            SetWall(ballPosition, wallConfig);

            if (ReplaySystem.Instance)
            {
                ReplaySystem.Instance.WallRecorder.RecordWallData(wallConfig);
            }
        }

        public void SetWall(Vector3 ballPosition, WallConfig wallConfig)
        {
            // The config's flag overrides IsWall, so a replayed config also restores whether a
            // wall stood.
            IsWall = wallConfig.IsActive;
            foreach (var pawn in _pawns)
            {
                pawn.gameObject.SetActive(false);
            }

            if (!IsWall)
            {
                return;
            }

            Vector3 toGoal = new Vector3(-ballPosition.x, 0f, -ballPosition.z).normalized;
            // The direction toward the goal turned a quarter turn on the ground plane; the pawns
            // line up along it.
            var across = new Vector3(toGoal.z, 0f, -toGoal.x);
            Vector3 center = new Vector3(ballPosition.x, 0f, ballPosition.z) + toGoal * _distance;
            int count = wallConfig.PlayerIndexes.Length;

            for (var slot = 0; slot < count; slot++)
            {
                Transform pawn = _pawns[wallConfig.PlayerIndexes[slot]].transform;
                // Offsets are centred on the middle slot: four pawns at 0.6 spacing stand at -0.9,
                // -0.3, 0.3 and 0.9 metres.
                pawn.position = center + across * ((slot - (count - 1) * 0.5f) * _pawnSpacing);
                // Looking at the ball's point at the pawn's own height turns the pawn without
                // tilting it.
                pawn.LookAt(new Vector3(ballPosition.x, pawn.position.y, ballPosition.z));
                pawn.gameObject.SetActive(true);
            }
        }
    }
}
