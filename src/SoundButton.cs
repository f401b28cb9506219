using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sound on/off in the options, remembered in PlayerPrefs and applied through the listener's
/// volume.
/// </summary>
public class SoundButton : MonoBehaviour
{
    private const string SoundSaveKey = "SOUND_ON";

    [SerializeField] private Button _button;
    [SerializeField] private Text _stateHolder;

    private static bool SoundIsOn => PlayerPrefs.GetInt(SoundSaveKey, 1) == 1;

    /// <summary>
    /// Called on every options opening, so the listener is replaced rather than added again.
    /// </summary>
    public void Initialize()
    {
        _button.onClick.RemoveListener(Toggle);
        _button.onClick.AddListener(Toggle);
        ApplyState();
    }

    private void Toggle()
    {
        PlayerPrefs.SetInt(SoundSaveKey, SoundIsOn ? 0 : 1);
        ApplyState();
    }

    private void ApplyState()
    {
        AudioListener.volume = SoundIsOn ? 1f : 0f;
        _stateHolder.text = SoundIsOn ? "SOUND ON" : "SOUND OFF";
    }
}
