/*
 * Drives a pawn's Animator by setting a trigger and, for some states, a variant index. SetAction
 * routes by the serialized role, and only the wall-defender role reacts, with a ready or
 * ball-reaction clip. SetPosingAction plays happy, sad or warm-up poses. Variant indexes come from
 * UniqueRandomStack objects kept in static fields, so every pawn shares them, and each Initialize
 * call replaces them for all pawns. Initialize must run first because it fetches the Animator the
 * other methods use.
 */
using Assets.Content.Scripts.Utils;

using UnityEngine;

namespace Assets.Content.Scripts.Core.Pawn {
    /// <summary>
    /// RequireComponent makes Unity add an Animator alongside this component, which the
    /// GetComponent call in Initialize depends on.
    /// </summary>
    [RequireComponent(typeof(Animator))]
    public class PawnAnimatorControllerManager : MonoBehaviour {
        [SerializeField]
        private PawnRole _pawnRole;

        private Animator _animator;

        private static UniqueRandomStack _inWallBallReactionAnimationStack;
        private static UniqueRandomStack _posingHappyAnimationStack;
        private static UniqueRandomStack _posingWarmUpAnimationStack;
        private static UniqueRandomStack _inWallReadyAnimationStack;

        public void Initialize() {
            _animator = gameObject.GetComponent<Animator>();

            _inWallBallReactionAnimationStack = new UniqueRandomStack(3);
            _posingHappyAnimationStack = new UniqueRandomStack(5);
            _posingWarmUpAnimationStack = new UniqueRandomStack(3);
            _inWallReadyAnimationStack = new UniqueRandomStack(3);
        }

        public float GetAnimationSpeed() {
            return _animator.speed;
        }

        /// <summary>
        /// Forward and Goalkeeper roles leave the Animator untouched; only WallDefender is passed
        /// on.
        /// </summary>
        public void SetAction(PawnStatus pawnStatus, PawnFinalStatus pawnFinalStatus) {
            switch (_pawnRole) {
                case PawnRole.Forward:
                    break;
                case PawnRole.Goalkeeper:
                    break;
                case PawnRole.WallDefender:
                    SetWallDefenderAction(pawnStatus, pawnFinalStatus);
                    break;
                default:
                    break;
            }
        }

        public void SetPosingAction(PawnPosingType posingType) {
            switch (posingType) {
                case PawnPosingType.Happy:
                    _animator.SetTrigger("isHappy");
                    // Happy poses draw their variant from the stack built with argument 5; sad
                    // poses set no variant index.
                    _animator.SetInteger("happyIndex", _posingHappyAnimationStack.GetIndex());
                    break;
                case PawnPosingType.Sad:
                    _animator.SetTrigger("isSad");
                    break;
                case PawnPosingType.WarmUp:
                    _animator.SetTrigger("isWarmUp");
                    _animator.SetInteger("warmUpIndex", _posingWarmUpAnimationStack.GetIndex());
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Ready and ball-reaction each pair their trigger with an index from their own shared
        /// stack.
        /// </summary>
        private void SetWallDefenderAction(PawnStatus pawnStatus, PawnFinalStatus pawnFinalStatus) {
            switch (pawnStatus) {
                case PawnStatus.Ready:
                    _animator.SetTrigger("isReady");
                    _animator.SetInteger("readyIndex", _inWallReadyAnimationStack.GetIndex());
                    break;
                case PawnStatus.BallReaction:
                    _animator.SetTrigger("isBallReaction");
                    _animator.SetInteger("ballReactionIndex", _inWallBallReactionAnimationStack.GetIndex());
                    break;
                case PawnStatus.FinalReaction:
                    switch (pawnFinalStatus) {
                        case PawnFinalStatus.Win:
                            break;
                        case PawnFinalStatus.Lose:
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
