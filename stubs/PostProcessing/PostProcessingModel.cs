// Stand-in for the post-processing library: the base model and the halves of ColorGradingModel and
// VignetteModel that the files in src/UnityEngine/PostProcessing name (settings fields, nested
// settings and enums). It compiles into the game assembly beside those files.
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable]
    public abstract class PostProcessingModel
    {
    }

    public partial class ColorGradingModel
    {
        public enum ColorWheelMode
        {
            Linear,
            Log,
        }

        [Serializable]
        public struct TonemappingSettings
        {
            public static TonemappingSettings defaultSettings { get { return new TonemappingSettings(); } }
        }

        [Serializable]
        public struct BasicSettings
        {
            public static BasicSettings defaultSettings { get { return new BasicSettings(); } }
        }

        [Serializable]
        public struct CurvesSettings
        {
            public static CurvesSettings defaultSettings { get { return new CurvesSettings(); } }
        }

        public partial struct ChannelMixerSettings
        {
            public Vector3 red, green, blue;
            public int currentEditingChannel;
        }

        public partial struct LogWheelsSettings
        {
            public Color slope, power, offset;
        }

        public partial struct LinearWheelsSettings
        {
            public Color lift, gamma, gain;
        }

        public partial struct ColorWheelsSettings
        {
            public ColorWheelMode mode;
            public LogWheelsSettings log;
            public LinearWheelsSettings linear;
        }

        public partial struct Settings
        {
            public TonemappingSettings tonemapping;
            public BasicSettings basic;
            public ChannelMixerSettings channelMixer;
            public ColorWheelsSettings colorWheels;
            public CurvesSettings curves;
        }
    }

    public partial class VignetteModel
    {
        public enum Mode
        {
            Classic,
            Masked,
        }

        public partial struct Settings
        {
            public Mode mode;
            public Color color;
            public Vector2 center;
            public float intensity, smoothness, roundness, opacity;
            public Texture mask;
            public bool rounded;
        }
    }
}
