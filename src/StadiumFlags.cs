/*
 * Puts country flag textures on the stadium's home and guest flag renderers, loading each team's
 * texture from Resources by its team id.
 */
using System.Collections.Generic;
using UnityEngine;

public class StadiumFlags : MonoBehaviour
{
    public static StadiumFlags Instance;

    [SerializeField] private List<MeshRenderer> _homeTeamFlagHolders;
    [SerializeField] private List<MeshRenderer> _guestTeamFlagHolders;

    private void Awake()
    {
        // The most recently awakened instance replaces any earlier one.
        Instance = this;
    }

    public void SetTeamFlags(int homeTeam, int guestTeam)
    {
        SetFlags(homeTeam, _homeTeamFlagHolders);
        SetFlags(guestTeam, _guestTeamFlagHolders);
    }

    private void SetFlags(int teamId, IList<MeshRenderer> teamFlagHolders)
    {
        var countryFlag = GetCountryFlag(teamId);

        for (var i = 0; i < teamFlagHolders.Count; i++)
        {
            teamFlagHolders[i].material.mainTexture = countryFlag;
        }
    }

    private Texture2D GetCountryFlag(int teamId)
    {
        // For example, team 7 loads "Flags/Flag_7"; a missing or non-texture asset yields null.
        return Resources.Load($"Flags/Flag_{teamId}") as Texture2D;
    }
}
