/*
 * Holds a fixed number of player id slots for one wall, filled in order by AddPlayer, plus an
 * active flag. The copy constructor copies the array element by element and keeps the fill
 * position, so changing the copy leaves the source alone.
 */
namespace Assets.Content.Scripts.Core.Match.WallCore {
    public class WallConfig {
        private readonly int[] _playerIndexes;

        private int _currentIndex;
        
        public bool IsActive { get; set; }
        public int[] PlayerIndexes => _playerIndexes;

        public WallConfig(int playersCount) {
            IsActive = false;
            _playerIndexes = new int[playersCount];
            _currentIndex = 0;
        }

        public WallConfig(WallConfig wallConfig) {
            _playerIndexes = new int[wallConfig.PlayerIndexes.Length];
            for (var index = 0; index < wallConfig.PlayerIndexes.Length; index++) {
                _playerIndexes[index] = wallConfig._playerIndexes[index];
            }

            _currentIndex = wallConfig._currentIndex;
            IsActive = wallConfig.IsActive;
        }

        public void AddPlayer(int playerId) {
            // Once every slot is filled, further ids are dropped without notice; with 3 slots, the
            // fourth call returns without writing.
            if (_currentIndex > _playerIndexes.Length - 1) return;

            _playerIndexes[_currentIndex] = playerId;
            _currentIndex++;
        }
    }
}
