using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// The bracket: one match view per match of each knockout round (8, 4, 2 and 1). The first
    /// round is used only by tournament types above Ucl32Teams.
    /// </summary>
    public class PlayOffView : MonoBehaviour
    {
        [SerializeField] private MatchView[] _firstPlayOffStageMatchViews;
        [SerializeField] private MatchView[] _secondPlayOffStageMatchViews;
        [SerializeField] private MatchView[] _quaterFinalMatchViews;
        [SerializeField] private MatchView[] _finalMatchView;
        [SerializeField] private Text _currentStageInfo;

        public MatchView[] FirstPlayOffStageMatchViews { get { return _firstPlayOffStageMatchViews; } }
        public MatchView[] SecondPlayOffStageMatchViews { get { return _secondPlayOffStageMatchViews; } }
        public MatchView[] QuaterFinalMatchViews { get { return _quaterFinalMatchViews; } }
        public MatchView[] FinalMatchView { get { return _finalMatchView; } }

        public void SetCurrentStageInfo(string info)
        {
            _currentStageInfo.text = info;
        }
    }
}
