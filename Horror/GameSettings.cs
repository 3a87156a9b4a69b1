/*
 * Holds user-adjustable game settings as responsive values and persists them under fixed string
 * keys. The constructor replaces the graphics quality default with the middle quality level and
 * ties VSync to quality changes. Deserialize applies only the keys that are present with the
 * expected type and leaves the others at their current values.
 */
using UnityExtensions.Serialization;

namespace Horror
{
    public class GameSettings : ISerializable
    {
        public readonly ResponsiveValue<float> LookSensitivity = new ResponsiveValue<float>(0.25f);
        public readonly ResponsiveValue<float> AudioVolume = new ResponsiveValue<float>(1.0f);
        public readonly ResponsiveValue<int> GraphicsQuality = new ResponsiveValue<int>(0);
        public readonly ResponsiveValue<int> VSync = new ResponsiveValue<int>(1);
        public readonly ResponsiveValue<int> Framerate = new ResponsiveValue<int>(60);

        public GameSettings()
        {
            // Integer division picks the middle level: six quality names give 3, and five give 2.
            GraphicsQuality.Value = UnityEngine.QualitySettings.names.Length / 2;

            // here we sync the VSync value when the graphics quality changes
            GraphicsQuality.OnValueChange.AddListener(_ =>
            {
                // The number stays the same; whatever ResponsiveValue does on assignment is what
                // reapplies it after a quality change.
                VSync.Value = VSync.Value; 
            });
        }

        #region ISerializable Methods
        public void Deserialize(SerializationContainer container)
        {
            if (container.KeyValueIs<float>("audio_volume"))
                AudioVolume.Value = (float)container["audio_volume"];

            if (container.KeyValueIs<float>("look_sensitivity"))
                LookSensitivity.Value = (float)container["look_sensitivity"];

            if (container.KeyValueIs<int>("graphics_quality"))
                GraphicsQuality.Value = (int)container["graphics_quality"];

            if (container.KeyValueIs<int>("framerate"))
                Framerate.Value = (int)container["framerate"];

            // Read after graphics_quality, so the stored vsync is the value that remains once
            // quality has changed.
            if (container.KeyValueIs<int>("vsync"))
               VSync.Value = (int)container["vsync"];
        }

        public void Serialize(SerializationContainer container)
        {
            container["look_sensitivity"] = LookSensitivity.Value;
            container["audio_volume"] = AudioVolume.Value;
            container["graphics_quality"] = GraphicsQuality.Value;
            container["framerate"] = Framerate.Value;
            container["vsync"] = VSync.Value;
        }
        #endregion
    }
}
