/*
 * Supplies defaultSettings properties for the nested color grading structs; each getter builds its
 * value anew on every read, and Settings.defaultSettings composes the defaults of the others.
 */
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public partial class ColorGradingModel : PostProcessingModel
    {
        [Serializable]
        public partial struct ChannelMixerSettings
        {
            public static ChannelMixerSettings defaultSettings
            {
                get
                {
                    // Identity mix: each output channel takes all of its own input and none of the
                    // others, so a pixel (0.2, 0.5, 0.9) keeps those values.
                    return new ChannelMixerSettings
                    {
                        red = new Vector3(1f, 0f, 0f),
                        green = new Vector3(0f, 1f, 0f),
                        blue = new Vector3(0f, 0f, 1f),
                        currentEditingChannel = 0
                    };
                }
            }
        }

        [Serializable]
        public partial struct LogWheelsSettings
        {
            public static LogWheelsSettings defaultSettings
            {
                get
                {
                    // Slope, power and offset all start as Color.clear, whose four components are
                    // zero.
                    return new LogWheelsSettings
                    {
                        slope = Color.clear,
                        power = Color.clear,
                        offset = Color.clear,
                    };
                }
            }
        }

        [Serializable]
        public partial struct LinearWheelsSettings
        {
            public static LinearWheelsSettings defaultSettings
            {
                get
                {
                    // Lift, gamma and gain all start as Color.clear, with all four components
                    // zero.
                    return new LinearWheelsSettings
                    {
                        lift = Color.clear,
                        gamma = Color.clear,
                        gain = Color.clear,
                    };
                }
            }
        }

        [Serializable]
        public partial struct ColorWheelsSettings
        {
            public static ColorWheelsSettings defaultSettings
            {
                get
                {
                    // Log mode is the default, but the linear settings are filled as well, so
                    // switching mode starts from their defaults too.
                    return new ColorWheelsSettings
                    {
                        mode = ColorWheelMode.Log,
                        log = LogWheelsSettings.defaultSettings,
                        linear = LinearWheelsSettings.defaultSettings,
                    };
                }
            }
        }

        [Serializable]
        public partial struct Settings
        {
            public static Settings defaultSettings
            {
                get
                {
                    // Builds from each nested struct's own defaultSettings, so changing any nested
                    // default changes this combined default too.
                    return new Settings
                    {
                        tonemapping = TonemappingSettings.defaultSettings,
                        basic = BasicSettings.defaultSettings,
                        channelMixer = ChannelMixerSettings.defaultSettings,
                        colorWheels = ColorWheelsSettings.defaultSettings,
                        curves = CurvesSettings.defaultSettings
                    };
                }
            }
        }
    }
}
