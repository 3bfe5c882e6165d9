/*
 * Request body with a single field, sent under the JSON key share_scene.
 */
namespace ResClassify.Scripts.Bean
{
    using System;
    using Newtonsoft.Json;
    [System.Serializable]
    public class CopyMapShareBody
    {
        [JsonProperty("share_scene")] public string shareSceneType;
    }
}
