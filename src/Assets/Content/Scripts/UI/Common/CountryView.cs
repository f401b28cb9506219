using UnityEngine;
using UnityEngine.UI;

namespace Assets.Content.Scripts.UI.Common
{
    /// <summary>
    /// A country button in the country selection list.
    /// </summary>
    public class CountryView : MonoBehaviour
    {
        [SerializeField] private Button _selectButton;
        [SerializeField] private Text _nameHolder;
        [SerializeField] private Image _flagHolder;

        public Button SelectButton => _selectButton;

        public Text NameHolder => _nameHolder;

        public Image FlagHolder => _flagHolder;
    }
}
