using UnityEngine;

namespace Heist
{
    /// <summary>
    /// A card's colour and the darker shade drawn beside it.
    /// </summary>
    [System.Serializable]
    public class CharacterColors
    {
        private const float darkening = 0.6f;

        [SerializeField] private Color mainColor;

        public Color MainColor { get { return mainColor; } }
        public Color DarkenedColor { get { return new Color(mainColor.r * darkening, mainColor.g * darkening, mainColor.b * darkening, mainColor.a); } }
    }

    /// <summary>
    /// One colour set per recruit card, by the card's index; loaded from Resources.
    /// </summary>
    public class CharacterPalette : ScriptableObject
    {
        [SerializeField] private CharacterColors[] colors;

        public CharacterColors GetColors(int index)
        {
            return colors[index];
        }
    }
}
