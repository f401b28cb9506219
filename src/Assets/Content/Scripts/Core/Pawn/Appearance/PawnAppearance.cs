/*
 * Dresses a pawn model. GenerateAppearance first hides all head meshes, then picks hair and beard,
 * a skin colour and a boots texture, either at random or from explicit indexes. SetUniform
 * separately swaps the uniform texture for a team. Skin, boots and uniform materials are found by
 * name among the body renderer's materials. Textures come from the application's content provider
 * and colours come from PlayerPawnAppearanceConfig.SkinColors.
 */
using System;
using System.Linq;
using Assets.Content.Scripts.System;
using UnityEngine;

namespace Assets.Content.Scripts.Core.Pawn.Appearance {
    public class PawnAppearance : MonoBehaviour {
        [SerializeField]
        private HeadAppearance _headAppearances;

        [SerializeField]
        private Renderer _bodyMesh;

        [SerializeField]
        private Texture2D[] _skintTextures;

        [SerializeField]
        private string _skinMaterialName = string.Empty;

        [SerializeField]
        private string _bootsMaterialName = string.Empty;

        [SerializeField]
        private string _uniformMaterialName = string.Empty;

        [SerializeField]
        private int _bootsTexturesMaxIndex = 8;

        private int _randomHaircutIndex;

        public void GenerateAppearance() {
            // Reset runs first so meshes turned on by an earlier call are hidden before new ones
            // are shown.
            ResetAppearance();
            ActivateHeadAppearance();
            ActivateRandomBodySkinAppearance();
            ActivateRandomBootsAppearance();
        }

        /// <summary>
        /// faceIndex selects the skin colour from SkinColors, so it must be below that array's
        /// length of 5.
        /// </summary>
        public void GenerateAppearance(int hairIndex, int beardIndex, int faceIndex, int bootsIndex) {
            ResetAppearance();
            ActivateHeadAppearance(hairIndex, beardIndex);
            ActivateBodySkinAppearance(faceIndex);
            ActivateBootsAppearance(bootsIndex);
        }

        public void SetUniform(int teamId) {
            // Renderer.materials hands back instanced materials whose names end in " (Instance)",
            // so the suffix is added before matching; if no name matches, Find returns null and
            // the assignment throws.
            _bodyMesh.materials.ToList()
                .Find(v => v.name == _uniformMaterialName + " (Instance)")
                .mainTexture = Singleton<ApplicationController>.Instance.ContentProvider.GetPlayerModelTexture(teamId);
        }

        private void ActivateHeadAppearance() {
            _headAppearances.Initialize();
        }

        private void ActivateHeadAppearance(int hairIndex, int beardIndex) {
            _headAppearances.Initialize(hairIndex, beardIndex);
        }

        private void ActivateRandomBootsAppearance() {
            // Range(0, _bootsTexturesMaxIndex) excludes the maximum, so with the default of 8 the
            // boots index runs from 0 to 7.
            _bodyMesh.materials.ToList()
                .Find(v => v.name == _bootsMaterialName + " (Instance)")
                .mainTexture = Singleton<ApplicationController>.Instance.ContentProvider.GetPlayerBootsTexture(UnityEngine.Random.Range(0, _bootsTexturesMaxIndex));
        }

        private void ActivateBootsAppearance(int index) {
            _bodyMesh.materials.ToList()
                .Find(v => v.name == _bootsMaterialName + " (Instance)")
                .mainTexture = Singleton<ApplicationController>.Instance.ContentProvider.GetPlayerBootsTexture(index);
        }

        private void ActivateRandomBodySkinAppearance() {
            // The colour is written onto the instanced material, so only this renderer changes and
            // not the shared asset.
            _bodyMesh.materials.ToList()
                .Find(v => v.name == _skinMaterialName + " (Instance)").color =
                    PlayerPawnAppearanceConfig.SkinColors[UnityEngine.Random.Range(0,
                        PlayerPawnAppearanceConfig.SkinColors.Length)];
        }

        private void ActivateBodySkinAppearance(int index) {
            _bodyMesh.materials.ToList()
                .Find(v => v.name == _skinMaterialName + " (Instance)").color =
                    PlayerPawnAppearanceConfig.SkinColors[index];
        }

        private void ResetAppearance() {
            _headAppearances.Disable();
        }
    }
}
