/*
 * Lists countries as buttons and changes the player's country when one is tapped. Initialize
 * copies the country list from the UI controller's data, creates one CountryView per country the
 * first time only, fills in names (and flags outside auto mode) and wires each button to its
 * country id. Outside auto mode a tap sends a change request to the server provider, and the
 * screen closes when the response event reports success; in auto mode the id is written straight
 * into the player data and the screen closes at once. The response handler is subscribed in
 * Initialize and removed in Close, so the two have to be called in pairs.
 */
using Assets.Content.Scripts.System;
using Assets.Content.Scripts.System.ServerProvider;
using Assets.Content.Scripts.System.ServerProvider.SQLite;
using Assets.Content.Scripts.UI.Common;
using UnityEngine;
using UnityEngine.UI;
using Assets.Content.Scripts.Logic;

namespace Assets.Content.Scripts.UI.Screens.CountrySelection
{
    public class CountrySelectionScreen : MonoBehaviour, IScreen
    {
        [SerializeField]
        private UIController _uiController;

        [Space(), SerializeField]
        private CountryView _countryViewPrefab;
        [SerializeField]
        private Transform _contentParentTransform;

        /// <summary>
        /// Only set outside auto mode, the only mode that uses it.
        /// </summary>
        private IServerProviderGameLogick _serverProviderGameLogick;

        private CountryView[] _countryViews;
        private CountrysList[] _countriesArray;

        /// <summary>
        /// Views are created once for the life of this component; later Initialize calls reuse them
        /// and only rewrite text and sprites.
        /// </summary>
        private bool _isInitialized;
        /// <summary>
        /// Blocks a second change request until the response to the first one arrives.
        /// </summary>
        private bool _requestIsSent;

        public void Initialize()
        {
            if (!_uiController.IsAutoWork)
            {
                _serverProviderGameLogick = Singleton<ApplicationController>.Instance.ServerProvider;
            }

            SignRequestResponseEvents();

            // This must run before the table and buttons are built, because both read
            // _countriesArray by index.
            InitializeCountriesArray();

            UpdateCountriesTable(_countriesArray);

            InitializeCountryButtons();

            _uiController.PlayerInfoPanel.Hide();
        }

        public void Close()
        {
            UnSignRequestResponseEvents();

            _uiController.CloseScreen();
        }


        private void OnCountrySelected(int countryId)
        {
            // While a request is pending, further taps are ignored.
            if (_requestIsSent)
            {
                return;
            }

            // Set before the request goes out so that taps made during the call are ignored;
            // HandleRequestResponse clears it.
            _requestIsSent = true;

            if (!_uiController.IsAutoWork)
            {
                _serverProviderGameLogick.ChangeCountry(countryId);
            }//automatic mode
            else
            {
                _uiController.GetData.PlayerInformation.CountryId = countryId;
                // No response event comes in auto mode, so the flag is cleared here before
                // closing.
                _requestIsSent = false;
                Close();
            }
        }


        private void SignRequestResponseEvents()
        {
            if (!_uiController.IsAutoWork)
            {
                Singleton<EventsHolder>.Instance.ChangeCountryResponseEvent += HandleRequestResponse;
            }
        }

        private void UnSignRequestResponseEvents()
        {
            if (!_uiController.IsAutoWork)
            {
                Singleton<EventsHolder>.Instance.ChangeCountryResponseEvent -= HandleRequestResponse;
            }
        }

        private void HandleRequestResponse(ServerProviderResponseStatus responseStatus)
        {
            // The request is over either way, so after an error the player can tap again.
            _requestIsSent = false;

            if (responseStatus == ServerProviderResponseStatus.Error)
            {
                Debug.LogError(string.Format("[{0}][CheckErrors]ERROR: cannot change country!", GetType().Name));
                return;
            }

            Close();
        }


        private void InitializeCountryButtons()
        {
            for (int i = 0; i < _countryViews.Length; i++)
            {
                // Copied to a local so each lambda captures its own id; the for-loop variable i is
                // shared by all iterations.
                var tempId = _countriesArray[i].countryId;
                // Old listeners are removed first so that a repeated Initialize does not stack
                // callbacks on the reused buttons.
                _countryViews[i].SelectButton.onClick.RemoveAllListeners();
                _countryViews[i].SelectButton.onClick.AddListener(() => OnCountrySelected(tempId));
            }
        }

        //Table
        private void UpdateCountriesTable(global::System.Collections.Generic.IList<CountrysList> countries)
        {
            if (!_isInitialized)
            {
                // The table is sized from the count at the first call only; later calls expect the
                // same number of countries.
                InitializeCountriesTable(countries.Count);
            }

            InitializeCountryViews(countries);
        }

        private void InitializeCountriesTable(int numberOfCountries)
        {
            InitializeCountryViewsArray(numberOfCountries);
            InstantiateCountryViews(numberOfCountries);

            _isInitialized = true;
        }

        private void InitializeCountryViews(global::System.Collections.Generic.IList<CountrysList> countries)
        {
            for (int i = 0; i < countries.Count; i++)
            {
                _countryViews[i].NameHolder.text = countries[i].name;
                if (!_uiController.IsAutoWork)
                {
                    // Flags are loaded by numeric country id; in auto mode the prefab's own sprite
                    // stays.
                    _countryViews[i].FlagHolder.sprite = Singleton<ApplicationController>.Instance.ContentProvider.GetCountryFlag(countries[i].countryId);
                }
            }
        }

        private void InstantiateCountryViews(int numberOfViews)
        {
            for (int i = 0; i < numberOfViews; i++)
            {
                _countryViews[i] = ObjectCreator<CountryView>.CreateObjectWithComponent(_countryViewPrefab, _contentParentTransform);
            }
        }

        private void InitializeCountryViewsArray(int length)
        {
            _countryViews = new CountryView[length];
        }

        //Other
        private void InitializeCountriesArray()
        {
            _countriesArray = _uiController.GetData.CountrysList.ToArray();
        }
    }
}
