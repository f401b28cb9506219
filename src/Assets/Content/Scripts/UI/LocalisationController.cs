/*
 * Puts a localised string into the Text on the same GameObject, looked up in the database holder's
 * language table by a key set in the Inspector. Nothing happens until Initialize is called; an
 * empty key or a key missing from the table only logs an error and leaves the text as it was.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Content.Scripts.System;

namespace Assets.Content.Scripts.UI
{
    /// <summary>
    /// RequireComponent makes sure that GetComponent&lt;Text&gt; in Initialize finds a Text.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalisationController : MonoBehaviour
    {
        [SerializeField]
        private string _key;

        private Text _text;

        void Start()
        {
            
        }

        public void Initialize()
        {
            UIController uiController = GetComponentInParent<UIController>();

            if (!string.IsNullOrEmpty(_key))
            {
                _text = GetComponent<Text>();

                if (Singleton<ApplicationController>.Instance.DataBaseHolder.Languages.ContainsKey(_key))
                {
                    _text.text = Singleton<ApplicationController>.Instance.DataBaseHolder.Languages[_key];
                }
                else
                {
                    Debug.LogError(string.Format("[{0}][Initialize]Key - '{1}' not contains!", GetType().Name, _key));
                }
            }
            else
            {
                Debug.LogError(string.Format("[{0}][Initialize]Key is Empty!", GetType().Name));
            }
        }
    }
}
