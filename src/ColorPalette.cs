using UnityEngine;

namespace Heist
{
    /// <summary>
    /// A list of colours loaded from Resources, picked by index.
    /// </summary>
    public class ColorPalette : ScriptableObject
    {
        [SerializeField] private Color[] colors;

        public int Count { get { return colors.Length; } }

        public Color GetColor(int index)
        {
            return colors[index];
        }
    }
}
