/*
 * Gives the vignette settings struct a defaultSettings property that builds a new value on each
 * read.
 */
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public partial class VignetteModel : PostProcessingModel
    {
        [Serializable]
        public partial struct Settings
        {
            public static Settings defaultSettings
            {
                get
                {
                    // Center (0.5, 0.5) is the middle of the screen in normalized coordinates; the
                    // color is opaque black and mask starts null.
                    return new Settings
                    {
                        mode = Mode.Classic,

                        color = new Color(0f, 0f, 0f, 1f),
                        center = new Vector2(0.5f, 0.5f),
                        intensity = 0.45f,
                        smoothness = 0.2f,
                        roundness = 1f,
                        mask = null,
                        opacity = 1f,
                        rounded = false
                    };
                }
            }
        }
    }
}
