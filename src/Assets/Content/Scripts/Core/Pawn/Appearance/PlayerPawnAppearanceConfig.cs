/*
 * Saves the player's chosen skin, haircut, beard and boots indexes in PlayerPrefs under fixed keys
 * and reads them back. It also holds the five skin colours those indexes pick from.
 * PlayerPrefs.GetInt returns 0 for a key that was never saved, so a new player reads all zeros.
 */
using UnityEngine;
using Assets.Content.Scripts.System;

namespace Assets.Content.Scripts.Core.Pawn.Appearance {
    public static class PlayerPawnAppearanceConfig {
        private static string _skinIndexKey = "skin";
        private static string _haircutIndexKey = "haircut";
        private static string _beardIndexKey = "beard";
        private static string _bootsIndexKey = "boots";
        private static string _skinColorIndexKey = "skin_color";

        public static readonly Color[] SkinColors = { new Color(1f, 1f, 1f, 1f),
            new Color(0.76f, 0.69f, 0.63f, 1f), new Color(0.8f, 0.72f, 0.47f, 1f),
            new Color(0.62f, 0.47f, 0.4f, 1f), new Color(0.52f, 0.41f, 0.36f, 1f) };

        public static int SkinIndex => PlayerPrefs.GetInt(_skinIndexKey);

        /// <summary>
        /// On first launch the haircut is forced to index 2 whatever was saved; otherwise the
        /// stored value is used, or 0 if none.
        /// </summary>
        public static int HairCutIndex => Singleton<ApplicationController>.Instance.FirstLaunch ? 2 : PlayerPrefs.GetInt(_haircutIndexKey);

        public static int BeardIndex => PlayerPrefs.GetInt(_beardIndexKey);

        public static int BootsIndex => PlayerPrefs.GetInt(_bootsIndexKey);

        /// <summary>
        /// Nothing here calls PlayerPrefs.Save, so writing to disk is left to Unity's usual saving.
        /// </summary>
        public static void Save(int skinIndex, int haircutIndex, int beardIndex, int bootsIndex) {
            PlayerPrefs.SetInt(_skinIndexKey, skinIndex);
            PlayerPrefs.SetInt(_haircutIndexKey, haircutIndex);
            PlayerPrefs.SetInt(_beardIndexKey, beardIndex);
            PlayerPrefs.SetInt(_bootsIndexKey, bootsIndex);
        }

        public static Texture GetSkin() {
            // The Resources path is built from the saved index alone; Resources.Load returns null
            // when nothing exists at that path.
            return Resources.Load<Texture>(string.Empty + SkinIndex.ToString());
        }

        public static Texture GetHaircut() {
            return Resources.Load<Texture>(string.Empty + HairCutIndex.ToString());
        }

        public static Texture GetBoots() {
            return Resources.Load<Texture>(string.Empty + BootsIndex.ToString());
        }
    }
}
