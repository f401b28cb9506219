// Stand-in for the outside plugin's GoalKeeperLevel: the AI keeper's skill, which sets how far its
// guess of the ball's crossing point may be off.
using UnityEngine;

public class GoalKeeperLevel : MonoBehaviour
{
    public static GoalKeeperLevel share;

    [SerializeField]
    private int _maxLevel = 11;
    [SerializeField]
    private float _errorAtMaxLevel = 2.5f;
    [SerializeField]
    private float _errorPerLevel = 0.4f;

    private int _level;

    /// <summary>
    /// Largest guess error in metres: 2.5 at level 11, 4.9 at level 5.
    /// </summary>
    public float Error => _errorAtMaxLevel + (_maxLevel - _level) * _errorPerLevel;

    private void Awake()
    {
        share = this;
        _level = _maxLevel;
    }

    public void setLevel(int level)
    {
        _level = Mathf.Clamp(level, 0, _maxLevel);
    }
}
