/*
 * Turns on one hair mesh and one beard mesh from arrays set in the inspector, chosen either by
 * given indexes or at random. Disable turns every mesh off again. Initialize only activates meshes
 * and never hides earlier choices, so callers run Disable before choosing again.
 */
using System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Pawn.Appearance {
    [Serializable]
    public class HeadAppearance {
        [SerializeField]
        private GameObject[] _hairMesheGameObjects;
        
        [SerializeField]
        private GameObject[] _beardMeshGameObjects;

        private bool _isInitialized;
        private int _currentIndex;

        public void Initialize(int haircutIndex, int beardIndex) {
            // Indexes are not range-checked; one outside its array throws.
            _hairMesheGameObjects[haircutIndex].SetActive(true);
            _beardMeshGameObjects[beardIndex].SetActive(true);

            _isInitialized = true;
        }

        public void Initialize() {
            // Random.Range with int arguments excludes the upper bound, so any index from 0 to
            // Length - 1 can come out; an empty array throws here.
            _hairMesheGameObjects[UnityEngine.Random.Range(0, _hairMesheGameObjects.Length)].SetActive(true);
            _beardMeshGameObjects[UnityEngine.Random.Range(0, _beardMeshGameObjects.Length)].SetActive(true);
            _isInitialized = true;
        }

        public void Disable() {
            for (var index = 0; index < _hairMesheGameObjects.Length; index++) {
                _hairMesheGameObjects[index].SetActive(false);
            }

            for (var index = 0; index < _beardMeshGameObjects.Length; index++) {
                _beardMeshGameObjects[index].SetActive(false);
            }
        }
    }
}
